using System;
using System.IO;
using System.Security.Principal;
using Ralbevio.AppLife.Update.Controller;
using Microsoft.Win32.SafeHandles;

namespace AppLife.Update.Controller.Internal
{
	internal class FileDownloader : DownloadBase
	{
		internal FileDownloader(UpdateController controller, string localFilePath, string userName, string password, string account, MessageKind operationMode) : base(controller, localFilePath, userName, password, account, operationMode)
		{
		}

		protected override bool IsFileAvailable(string path) => System.IO.File.Exists(path);

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		protected override long WriteStreamData(string path, Stream outputStream, long skipBytes)
		{
			long bytesDownloaded = 0;
			using (new Impersonation(this.GetUserName(), this.GetPassword(), this.GetDomain()))
			{
				using (var inputStream = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					this.SetTotalLength(inputStream.Length);

					const int copyBufferSize = 4096;
					const int progressReportThreshold = 65536;
					var data = new byte[copyBufferSize];
					this.SetBytesDownloaded(skipBytes);
					inputStream.Seek(skipBytes, SeekOrigin.Begin);
					int bytesInCopyBuffer;
					while ((bytesInCopyBuffer = inputStream.Read(data, 0, copyBufferSize)) > 0)
					{
						if (this.IsCancelled())
						{
							break;
						}
						outputStream.Write(data, 0, bytesInCopyBuffer);
						bytesDownloaded += bytesInCopyBuffer;
						while (bytesDownloaded > progressReportThreshold)
						{
							this.SetBytesDownloaded(this.GetBytesDownloaded() + progressReportThreshold);
							bytesDownloaded -= progressReportThreshold;
							this.OnProgress(new ProgressEventArgs(this.GetBytesDownloaded(), this.GetTotalLength()));
						}
					}

					// Raise a final progress event to let listeners know that we're completed.
					if (bytesDownloaded > 0)
					{
						this.SetBytesDownloaded(this.GetBytesDownloaded() + bytesDownloaded);
						this.OnProgress(new ProgressEventArgs(this.GetBytesDownloaded(), this.GetTotalLength()));
					}
					bytesDownloaded = this.GetBytesDownloaded() - skipBytes;
				}
			}
			this.SetBytesDownloaded(0);
			return bytesDownloaded;
		}

		protected override bool IsHandledException(Exception ex)
		{
			if (ex is FileNotFoundException)
				return true;

			return base.IsHandledException(ex);
		}

		/// <summary>Runs code as another Windows user while it is alive.</summary>
		private class Impersonation : IDisposable
		{
			/// <summary>Logon type for a user who logs on interactively.</summary>
			private const int LogonInteractive = 2;

			/// <summary>The default logon provider.</summary>
			private const int LogonProviderDefault = 0;

			private WindowsImpersonationContext impersonationContext;
			private SafeTokenHandle tokenHandle;

			/// <summary>
			/// Initializes a new instance of the <see cref="Impersonation" /> class.
			/// </summary>
			/// <param name="userName">A <see cref="T:System.String" /> that specifies 
			/// the user name.</param>
			/// <param name="password">A <see cref="T:System.String" /> that specifies 
			/// the password.</param>
			/// <param name="domain">A <see cref="T:System.String" /> that specifies 
			/// the domain.</param>
			public Impersonation(string userName, string password, string domain)
			{
				if (!string.IsNullOrEmpty(userName))
				{
					// Log the user on.
					NativeMethods.LogonUser(userName, domain, password, LogonInteractive, LogonProviderDefault, out this.tokenHandle);
					if (!this.tokenHandle.IsInvalid)
						this.impersonationContext = WindowsIdentity.Impersonate(this.tokenHandle.DangerousGetHandle());
				}
			}

			/// <summary>
			/// Releases unmanaged resources
			/// </summary>
			/// <filterpriority>2</filterpriority>
			public void Dispose()
			{
				this.impersonationContext?.Undo();
				this.tokenHandle?.Close();
			}
		}
	}
}
