/*
 * Carries the state of one page download to event handlers: the page and its collection, bytes
 * received so far, total size and content type. It also holds a writable CancelDownload flag that
 * a handler can set. DownloadProgress turns the byte counts into a display string.
 */
using System;

namespace SiteDumperCore
{
	public class PageDownloadProgressEventArgs : EventArgs
	{
		private Page page;
		private PageCollection pages;

		private long bytesDownloaded;
		private long totalBytes;
		private string contentType;

		private bool cancelDownload;

		public Page Page { get { return page; } set { page = value; } }
		public long BytesDownloaded { get { return bytesDownloaded; } set { bytesDownloaded = value; } }
		public long TotalBytes { get { return totalBytes; } set { totalBytes = value; } }
		public PageCollection Pages { get { return pages; } set { pages = value; } }

		#region Properties
		public string DownloadProgress
		{
			get
			{
				// A TotalBytes of -1 means the size is unknown, so a byte count is shown instead
				// of a percentage. For example, 500 gives "500 bytes". 2500 gives 2 KB, because
				// integer division by 1000 drops the remainder before formatting.
				if (totalBytes == -1)
				{
					if (bytesDownloaded < 1000L)
					{
						return string.Format("{0} bytes", bytesDownloaded);
					}
					else
					{
						return string.Format("{0:N} KB", bytesDownloaded / 1000L);
					}
				}
				else
				{
					// The count is cast to double before dividing, so partial percentages survive.
					// For example, 250 of 1000 bytes gives 25 formatted with two decimals.
					return string.Format("{0:N} %", ((double)bytesDownloaded * 100) / totalBytes);
				}
			}
		}

		public string ContentType
		{
			get
			{
				return contentType;
			}
			set
			{
				contentType = value;
			}
		}

		public bool CancelDownload
		{
			get
			{
				return cancelDownload;
			}

			set
			{
				cancelDownload = value;
			}
		} // CancelDownload
		#endregion

		public PageDownloadProgressEventArgs()
			: base()
		{ }

		public PageDownloadProgressEventArgs(Page page, PageCollection pages, long bytesDownloaded, long totalBytes, string contentType)
			: base()
		{
			this.Page = page;
			this.Pages = pages;
			this.BytesDownloaded = bytesDownloaded;
			this.TotalBytes = totalBytes;
			this.ContentType = contentType;
		}
	} // PageDownloadProgressEventArgs
}
