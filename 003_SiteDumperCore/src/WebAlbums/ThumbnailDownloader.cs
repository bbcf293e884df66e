/*
 * Declares the abstract base for thumbnail downloading and an empty event-args type; subclasses
 * supply DownloadThumbnails.
 */
using System;

namespace SiteDumperCore.WebAlbums
{
	/// <summary>
	/// Base class for downloading thumbnails.
	/// </summary>
	abstract public class ThumbnailDownloader
	{
		public abstract void DownloadThumbnails();

		/// <summary>
		/// With no access modifier, these events are private to this class.
		/// </summary>
		event EventHandler<ThumbnailDownloadedEventArgs> ThumbnailDownloaded;
		event EventHandler<ThumbnailDownloadExceptionEventArgs> ThumbnailDownloadException;
		event EventHandler<ThumbnailDownloadCompletedEventArgs> ThumbnailDownloadCompleted;

	}

	public class ThumbnailDownloadedEventArgs : EventArgs
	{
		public ThumbnailDownloadedEventArgs()
		{
		}
	}

}
