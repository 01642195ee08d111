/*
 * Reserves unique names in the system temp folder by creating empty files, and records them so
 * that all of them are deleted when the process exits.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PrivoTra.Forms {
	internal static class TemporaryFile {
		private static List<string> files = new List<string>();

		public static string GetFileName(string fileName, string ext) {
			string tmpDirectory = Path.GetTempPath();
			// Tries "name.ext", then "name (2).ext", up to "name (999).ext". If another process
			// creates the name between the check and CreateNew, the IOException moves the loop on.
			for (int i = 1; i < 1000; i++) {
				string fileNamePostfix;
				if (i == 1)
					fileNamePostfix = "";
				else
					fileNamePostfix = " (" + i + ")";
				string fileFullName = Path.Combine(tmpDirectory, fileName + fileNamePostfix + ext);
				if (!File.Exists(fileFullName)) {
					try {
						using (FileStream fs = File.Open(fileFullName, FileMode.CreateNew, FileAccess.Write)) { }
						lock (files) {
							// The list only grows, so the exit handler is attached exactly once,
							// with the first file.
							if (files.Count == 0)
								AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
							files.Add(fileFullName);
						}
						return fileFullName;
					}
					catch (IOException) { }
				}
			}
			// All 999 candidate names were taken.
			throw new InvalidOperationException();
		}

		public static string GetFileName(string ext) {
			Random rnd = new Random();
			return GetFileName("t" + rnd.Next(10000000).ToString(), ext);
		}

		static void CurrentDomain_ProcessExit(object sender, EventArgs e) {
			foreach (string file in files) {
				try {
					File.Delete(file);
				}
				catch (IOException) { }
			}
		}
	}
}
