using System;

namespace RenreNia.Net
{
    /// <summary>
    /// Progress of a download; a handler sets CancelDownload to stop it.
    /// </summary>
    public class DownloadProgressEventArgs : EventArgs
    {
        private long bytesDownloaded;
        private long totalBytes;
        private string contentType;
        private bool cancelDownload = false;

        public DownloadProgressEventArgs(long bytesDownloaded, long totalBytes, string contentType)
        {
            this.bytesDownloaded = bytesDownloaded;
            this.totalBytes = totalBytes;
            this.contentType = contentType;
        }

        public long BytesDownloaded
        {
            get
            {
                return this.bytesDownloaded;
            }
        }
        public long TotalBytes
        {
            get
            {
                return this.totalBytes;
            }
        }
        public string ContentType
        {
            get
            {
                return this.contentType;
            }
        }
        public bool CancelDownload
        {
            get
            {
                return this.cancelDownload;
            }
            set
            {
                this.cancelDownload = value;
            }
        }
    }
}
