using System;

namespace AppLife.Update.Controller.Internal
{
	/// <summary>
	/// Represents the event data generated from 
	/// <see cref="DownloadBase.AddProgressHandler">download progress</see> events.
	/// </summary>
	internal class ProgressEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressEventArgs"/> class.
		/// </summary>
		/// <param name="progress">The number of bytes received.</param>
		/// <param name="length">The total number of bytes being received.</param>
		public ProgressEventArgs(long progress, long length)
		{
			this.SetBytesReceived(progress);
			this.SetTotalBytes(length);
		}

		#region Properties

		/// <summary>The number of bytes received.</summary>
		private long bytesReceived;
		public long GetBytesReceived() => this.bytesReceived;
		public void SetBytesReceived(long value) => this.bytesReceived = value;

		/// <summary>The total number of bytes being received.</summary>
		private long totalBytes;
		public long GetTotalBytes() => this.totalBytes;
		public void SetTotalBytes(long value) => this.totalBytes = value;

		#endregion
	}
}
