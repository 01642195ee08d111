/*
 * Carries one download progress report: the base class holds the percentage and user state, and
 * this type adds downloaded and total byte counts, which are fixed at construction.
 */
namespace Ralbevio.AppLife.Update.Controller
{
    using System.ComponentModel;

    public class DownloadUpdateProgressChangedEventArgs : ProgressChangedEventArgs
    {
        private long mDownloadedBytes;
        private long mTotalBytes;

        internal DownloadUpdateProgressChangedEventArgs(int progressPercentage, long downloadedBytes, long totalBytes, object userState) : base(progressPercentage, userState)
        {
            this.mDownloadedBytes = downloadedBytes;
            this.mTotalBytes = totalBytes;
        }

        public long DownloadedBytes
        {
            get
            {
                return this.mDownloadedBytes;
            }
        }

        /// <summary>
        /// The download form reads a negative value as an unknown total.
        /// </summary>
        public long TotalBytes
        {
            get
            {
                return this.mTotalBytes;
            }
        }
    }
}
