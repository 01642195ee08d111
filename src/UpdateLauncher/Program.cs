/*
 * The update launcher that UpdateController.ApplyUpdate extracts and starts on its simple path:
 *   Simple "process name" "host assembly path" "package path" "options" "host arguments"
 * It waits for the host process to end, unpacks every file of the package (except its Update.xml
 * manifest) into the host's folder, and starts the host again with its arguments unless the
 * NoRestart option (1) is set. It has no window; a failure is written to standard error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Ralbevio.AppLife.Update.UpdateLauncher.Zip;

namespace Ralbevio.AppLife.Update.UpdateLauncher
{
	internal static class Program
	{
		private const int NoRestart = 0x01;

		/// <summary>
		/// How long to wait for the host to end before unpacking anyway.
		/// </summary>
		private const int HostExitTimeout = 60000;

		private static int Main(string[] args)
		{
			if (args.Length < 5 || args[0] != "Simple")
			{
				Console.Error.WriteLine("Usage: Simple \"process name\" \"host assembly path\" \"package path\" \"options\" \"host arguments\"");
				return 2;
			}

			string processName = args[1];
			string hostPath = args[2];
			string packagePath = args[3];
			int options = int.Parse(args[4], CultureInfo.InvariantCulture);
			string hostArguments = args.Length > 5 ? args[5] : string.Empty;

			WaitForHostExit(processName);

			int result = 0;
			try
			{
				Unpack(packagePath, Path.GetDirectoryName(Path.GetFullPath(hostPath)));
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
				result = 1;
			}

			if ((options & NoRestart) == 0)
			{
				ProcessStartInfo startInfo = new ProcessStartInfo(hostPath, hostArguments);
				startInfo.UseShellExecute = false;
				Process.Start(startInfo);
			}
			return result;
		}

		private static void WaitForHostExit(string processName)
		{
			Stopwatch waited = Stopwatch.StartNew();
			while (Process.GetProcessesByName(processName).Length > 0 && waited.ElapsedMilliseconds < HostExitTimeout)
			{
				Thread.Sleep(250);
			}
		}

		/// <summary>
		/// Writes each entry to the folder under its name, creating subfolders as needed. The
		/// entries are listed first: opening one moves the shared package stream.
		/// </summary>
		private static void Unpack(string packagePath, string folder)
		{
			using (ZipReader zip = new ZipReader(File.OpenRead(packagePath)))
			{
				foreach (ZipEntry entry in new List<ZipEntry>(zip.Entries))
				{
					if (string.Compare(entry.FileName, "Update.xml", StringComparison.OrdinalIgnoreCase) == 0)
					{
						continue;
					}

					string target = Path.Combine(folder, entry.FileName.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar));
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					using (Stream source = entry.Open())
					using (Stream destination = File.Create(target))
					{
						source.CopyTo(destination);
					}
				}
			}
		}
	}
}
