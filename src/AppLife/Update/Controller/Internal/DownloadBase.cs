using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using Ralbevio.AppLife.Update.Controller;
using Ralbevio.AppLife.Update.Controller.Properties;

namespace AppLife.Update.Controller.Internal
{
	/// <summary>
	/// Represents a type that downloads an update file.
	/// </summary>
	internal class DownloadBase
	{
		/// <summary>
		/// Raised when progress is made downloading the update.
		/// </summary>
		private EventHandler<ProgressEventArgs> progress;

		/// <summary>Indicates whether or not download was cancelled.</summary>
		bool cancelled;

		/// <summary>The download size.</summary>
		long totalLength;

		/// <summary>The saved progress.</summary>
		long bytesDownloaded;

		/// <summary>The directory where downloaded data is stored temporarily.</summary>
		private string tempDirectory = string.Empty;

		/// <summary>The location of the file to download.</summary>
		string url;

		/// <summary>The path on the local system where downloaded data should be stored.</summary>
		string tempFilePath;

		/// <summary>The exception that resulted in an aborted download.</summary>
		Exception error;

		/// <summary>The memory buffer storing the downloaded data.</summary>
		byte[] buffer;

		/// <summary>
		/// The number of bytes downloaded in for <see cref="buffer">the memory buffer</see>.
		/// </summary>
		int bufferLength;

		/// <summary>The operation mode for downloads.</summary>
		MessageKind mode;

		/// <summary>The user for authenticating with the server.</summary>
		string userName;

		/// <summary>The password for authenticating with the server.</summary>
		string password;

		/// <summary>The domain for authenticating with the server.</summary>
		string domain;
		
		/// <summary>The ID of the application the download belongs to.</summary>
		Guid applicationId;

		/// <summary>The version of the update being downloaded.</summary>
		Version version;

		/// <summary>The public key token of the application the update belongs to.</summary>
		string publicKeyToken;

		/// <summary>The digital signature of the update being downloaded.</summary>
		string signature;

		object syncRoot = new object();

		#region Construction

		protected DownloadBase(UpdateController controller, string localFilePath, string userName, string password, string account, MessageKind operationMode)
		{
			switch (operationMode)
			{
				case MessageKind.Notification:
					if (controller == null)
						throw new InvalidOperationException(Resources.InvalidOperationException_CannotSaveUpdateWithoutCurrent);
					if (controller.CurrentUpdate == null)
						throw new InvalidOperationException(Resources.InvalidOperationException_CannotSaveUpdateWithoutCurrent);
					this.applicationId = controller.ApplicationId;
					this.publicKeyToken = controller.PublicKeyToken;
					this.version = controller.CurrentUpdate.Version;
					this.signature = controller.CurrentUpdate.Signature;
					break;
				case MessageKind.Request:
				case MessageKind.Response:
					break;
				default:
					throw new InvalidEnumArgumentException("operationMode", (int)operationMode, typeof(MessageKind));
			}

			this.url = localFilePath;
			this.userName = userName;
			this.password = password;
			this.domain = account;
			this.mode = operationMode;
		}

		#endregion

		#region Events

		/// <summary>Adds a handler for the progress made downloading the update.</summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void AddProgressHandler(EventHandler<ProgressEventArgs> handler)
		{
			this.progress += handler;
		}

		/// <summary>Removes a handler for the progress made downloading the update.</summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void RemoveProgressHandler(EventHandler<ProgressEventArgs> handler)
		{
			this.progress -= handler;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The resulting aborting exception when <see cref="DownloadFile">Download</see> is aborted.
		/// </summary>
		public Exception GetError() => this.error;

		/// <summary>The location of the file to be downloaded.</summary>
		public string GetUrl() => this.url;

		/// <summary>The user to be used to authenticate with the server.</summary>
		public string GetUserName() => this.userName;

		/// <summary>The password to be used to authenticate with the server.</summary>
		public string GetPassword() => this.password;

		/// <summary>The domain to be used to authenticate with the server.</summary>
		public string GetDomain() => this.domain;

		/// <summary>Controls where the downloaded data should be stored.</summary>
		public MessageKind GetMode() => this.mode;

		/// <summary>
		/// The number of bytes downloaded in the active file transfer operation.
		/// </summary>
		protected long GetBytesDownloaded()
		{
			long result;
			lock (this.syncRoot)
			{
				result = this.bytesDownloaded;
			}
			return result;
		}

		/// <summary>
		/// Sets the number of bytes downloaded in the active file transfer operation.
		/// </summary>
		protected void SetBytesDownloaded(long value)
		{
			lock (this.syncRoot)
			{
				this.bytesDownloaded = value;
			}
		}

		/// <summary>The size during the active file transfer operation.</summary>
		protected long GetTotalLength() => this.totalLength;

		/// <summary>Sets the size during the active file transfer operation.</summary>
		protected void SetTotalLength(long value) => this.totalLength = value;

		/// <summary>Indicates whether or not the download was cancelled.</summary>
		public bool IsCancelled() => this.cancelled;

		/// <summary>
		/// Indicates whether or not the download was aborted due to an exception.
		/// </summary>
		public bool HandleError() => this.IsAbortive(this.error);

		#endregion

		#region Internal Methods

		/// <summary>Sets the directory where downloaded data is stored temporarily.</summary>
		internal void SetTempDirectory(string name)
		{
			if (name == this.tempDirectory)
				return;

			if (name != null)
				this.tempDirectory = name;
		}

		internal string GetTempFilePath()
		{
			if (this.tempFilePath == null)
			{
				switch (this.mode)
				{
					case MessageKind.Request:
						this.tempFilePath = Path.GetTempFileName();
						break;
					case MessageKind.Response:
						this.tempFilePath = String.Empty;
						break;
					case MessageKind.Notification:
						var path = !String.IsNullOrEmpty(this.tempDirectory) ? this.tempDirectory : Path.GetTempPath();
						this.tempFilePath = Path.Combine(path,
							String.Format(
								CultureInfo.InvariantCulture,
								"Ralbevio.AppLife.Update.Download.{0:N}.{1}.tmp",
								this.applicationId,
								this.version
								)
							);
						break;
				}
			}
			return this.tempFilePath;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Gets the network credentials to be used when connecting to a server.
		/// </summary>
		protected System.Net.ICredentials GetCredentials()
		{
			if (!String.IsNullOrEmpty(this.userName))
				return new System.Net.NetworkCredential(this.userName, this.password, this.domain);
			return null;
		}

		#endregion

		#region Public Methods

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public bool IsAlreadyDownloaded() => this.IsFileAvailable(this.GetUrl());

		protected virtual bool IsFileAvailable(string path) => false;

		/// <summary>Opens a stream that represents the downloaded file.</summary>
		/// <returns>The stream for the downloaded file.</returns>
		/// <exception cref="T:System.InvalidOperationException">The download is not in stream mode, 
		/// or it has not been completed.</exception>
		public Stream GetDownloadedStream()
		{
			if (this.mode != MessageKind.Response)
				throw new InvalidOperationException(Resources.InvalidOperationException_NotInStreamMode);
			if (this.buffer == null)
				throw new InvalidOperationException(Resources.InvalidOperationException_NoDataForDownloadedStream);
			return new MemoryStream(this.buffer, 0, this.bufferLength);
		}

		/// <summary>Initiates a download of an update file.</summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void DownloadFile()
		{
			try
			{
				Stream stream = null;
				long bytesDownloaded = 0L;
				try
				{
					switch (this.mode)
					{
						case MessageKind.Request:
							// Erase an existing download to ensure that one from a different version is not inadvertently used.
							stream = File.Open(this.GetTempFilePath(), FileMode.Create, FileAccess.Write, FileShare.Read);
							break;
						case MessageKind.Response:
							stream = new MemoryStream();
							break;
						case MessageKind.Notification:
							if (File.Exists(this.GetTempFilePath()))
							{
								if (SignatureVerifier.VerifySignature(this.GetTempFilePath(), this.signature, this.publicKeyToken))
								{
									// The update has already been downloaded completely.
									return;
								}

								bool tryAppend = false;
								using (Stream outputStream = File.Open(this.GetTempFilePath(), FileMode.Append, FileAccess.Write, FileShare.Read))
								{
									try
									{
										this.WriteStreamData(this.GetUrl(), outputStream, outputStream.Length);
										tryAppend = true;
									}
									catch (NotSupportedException)
									{
										// Stream does not support appending.  So just write it instead.
									}
								}

								if (this.IsCancelled())
									return;

								if (tryAppend && SignatureVerifier.VerifySignature(this.GetTempFilePath(), this.signature, this.publicKeyToken))
									return;
							}

							// Erase an existing download to ensure that one from a different version is not inadvertently used.
							stream = File.Open(this.GetTempFilePath(), FileMode.Create, FileAccess.Write, FileShare.Read);
							break;
					}

					bytesDownloaded = this.WriteStreamData(this.GetUrl(), stream, 0L);
				}
				finally
				{
					if (stream != null)
					{
						if (this.mode == MessageKind.Response)
						{
							// Use the buffer from the stream.
							this.buffer = ((MemoryStream)stream).GetBuffer();
							this.bufferLength = (int)bytesDownloaded;
						}
						stream.Close();
					}
				}
			}
			catch (Exception x)
			{
				this.HandleException(x);
			}
		}

		/// <summary>
		/// Performs the actual work of downloading the data and placing it in a target stream.
		/// </summary>
		/// <param name="path">The full downloaded file path.</param>
		/// <param name="outputStream">The <see cref="Stream"/> for the downloaded bits.</param>
		/// <param name="skipBytes">The number of bytes to skip over when reading from
		/// the file at <paramref name="path"/>.</param>
		/// <returns>The number of bytes downloaded.</returns>
		protected virtual long WriteStreamData(string path, Stream outputStream, long skipBytes) => 0L;

		public virtual void Cancel() => this.cancelled = true;

		#endregion

		#region Overridable Methods

		/// <summary>Raises the progress event.</summary>
		/// <param name="e">A <see cref="ProgressEventArgs"/> that contains the event data.</param>
		protected void OnProgress(ProgressEventArgs e)
		{
			EventHandler<ProgressEventArgs> handler = this.progress;
			handler?.Invoke(this, e);
		}

		/// <summary>
		/// Conditionally sets the <see cref="error">download exception</see> if 
		/// <paramref name="ex"/> is not of type 
		/// <see cref="DownloadException">DownloadException</see>.
		/// </summary>
		/// <param name="ex">The exception that prevented the download from being compeleted,
		/// but was not of type <see cref="DownloadException">DownloadException</see>.</param>
		protected void HandleException(Exception ex) => this.SetError(ex, Resources.DownloadException_Unknown);

		/// <summary>
		/// Conditionally sets the <see cref="error">download exception</see> if 
		/// <paramref name="ex"/> is not of type 
		/// <see cref="DownloadException">DownloadException</see>.
		/// </summary>
		/// <param name="ex">The exception that prevented the download from being compeleted,
		/// but was not of type <see cref="DownloadException">DownloadException</see>.</param>
		/// <param name="defaultMessage">A value for the 
		/// <see cref="Exception.Message">Message</see> if 
		/// <paramref name="ex"/> is not of type <see cref="DownloadException">DownloadException</see>.
		/// </param>
		protected void SetError(Exception ex, string defaultMessage)
		{
			if (ex is DownloadException)
			{
				this.error = ex;
			}
			else
			{
				this.error = new DownloadException(defaultMessage, ex);
			}
		}

		/// <summary>Reports whether or not an exception or one of its inner exceptions is abortive.</summary>
		/// <param name="ex">An exception that may be one from
		/// which <see cref="DownloadFile">Download</see> has aborted.</param>
		/// <returns><c>true</c>, if the exception is abortive, <c>false</c> otherwise.</returns>
		private bool IsAbortive(Exception ex)
		{
			if (ex == null)
				return false;

			if (this.IsAbortive(ex.InnerException))
				return true;

			return this.IsHandledException(ex);
		}

		/// <summary>Reports whether or not an exception is abortive.</summary>
		/// <param name="ex">An exception that may be one from
		/// which <see cref="DownloadFile">Download</see> has aborted.</param>
		/// <returns><c>true</c>, if the exception is abortive, <c>false</c> otherwise.</returns>
		protected virtual bool IsHandledException(Exception ex) => false;

		#endregion

		#region Public Static Factory Methods

		public static DownloadBase Create(UpdateController controller, string localFilePath, string userName, string password, string account, MessageKind operationMode, System.Net.IWebProxy proxy)
		{
			DownloadBase result;
			try
			{
				var uri = new Uri(localFilePath ?? string.Empty);
				if (uri.Scheme == Uri.UriSchemeFile)
				{
					// Look for a local file.
					result = new FileDownloader(controller, localFilePath, userName, password, account, operationMode);
				}
				else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeFtp || uri.Scheme == Uri.UriSchemeHttps)
				{
					// Well use a network-based downloader.
					result = new WebDownloader(controller, localFilePath, userName, password, account, operationMode, proxy);
				}
				else
				{
					if (Uri.CheckSchemeName(uri.Scheme))
					{
						// The URI scheme is invalid for downloading.
						throw new ArgumentException(Resources.InvalidDownloadPath_Scheme);
					}
					else
					{
						// The URI scheme is not valid.
						throw new ArgumentException(Resources.InvalidDownloadPath_Scheme);
					}
				}
			}
			catch (UriFormatException ex)
			{
				throw new ArgumentException(Resources.InvalidDownloadPath_Format, ex);
			}
			return result;
		}

		#endregion
	}
}
