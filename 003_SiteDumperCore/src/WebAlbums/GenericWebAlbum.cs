using System;

using SiteDumperCore.Settings;

namespace SiteDumperCore.WebAlbums
{
	/// <summary>
	/// Generic website.
	/// </summary>
	public class GenericWebAlbum : WebAlbum
	{
		#region members
		/// <summary>
		/// Project settings.
		/// </summary>
		private ProjectSettings webAlbumSettings;
		#endregion
		#region constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public GenericWebAlbum()
		{
			webAlbumSettings = null;
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="settings">Project settings.</param>
		public GenericWebAlbum(ProjectSettings settings)
		{
			webAlbumSettings = settings;
		}
		#endregion
		#region methods
		#region thumbnails support methods
		/// <summary>
		/// Get the thumbnails available at the album.
		/// </summary>
		/// <returns></returns>
		public ThumbnailCollection GetThumbnails()
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Initialize the thumbnails list.
		/// </summary>
		public void InitializeThumbnailList()
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Get the web album type.
		/// </summary>
		/// <returns>WebAlbumType</returns>
		public WebAlbumType GetWebAlbumType()
		{
			return WebAlbumType.Generic;
		}
		/// <summary>
		/// Determine if credentials are needed to process the album.
		/// </summary>
		/// <returns></returns>
		public bool CredentialsNeeded()
		{
			return false;
		}
		/// <summary>
		/// Verify the entered credentials.
		/// </summary>
		/// <param name="username">User name.</param>
		/// <param name="password">Password.</param>
		/// <returns>True to continue, false otherwise.</returns>
		public bool VerifyCredentials(string username, string password)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Determine if thumbanils are available.
		/// </summary>
		public bool ThumbnailsAvailable()
		{
			return false;
		}
		/// <summary>
		/// Get a thumbnail downloader.
		/// </summary>
		/// <returns>Thumbnail downloaders.</returns>
		public ThumbnailDownloader GetThumbnailDownloader()
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Start the thumbnail download.
		/// </summary>
		/// <param name="targetFolder">Location of the info folder.</param>
		public void DownloadThumbnails(string targetFolder)
		{
		}
		#endregion
		/// <summary>
		/// Get project settings for. Used to create a new project to download the current
		/// site.
		/// </summary>
		/// <returns>A project settings object.</returns>
		public ProjectSettings GetDownloaderProjectSettings()
		{
			if (CanHandleGivenSettings())
			{
				webAlbumSettings.IncludeThirdPartyImages = true;

				return webAlbumSettings;
			}

			throw new InvalidOperationException("The album cannot handle the given settings");
		}
		/// <summary>
		/// Get project settings for. Used to create a new project to download the current
		/// site.
		/// </summary>
		/// <param name="thumbnailsToDownload">Thumbnails to download</param>
		/// <returns>A project settings object.</returns>
		public ProjectSettings GetDownloaderProjectSettings(System.Collections.Generic.IEnumerable<Thumbnail> thumbnailsToDownload)
		{
			throw new InvalidOperationException("The album cannot handle the given settings");
		}
		/// <summary>
		/// Determine if the albulm can handle the given settings.
		/// </summary>
		/// <returns>True if possible, false otherwise.</returns>
		public bool CanHandleGivenSettings()
		{
			if (webAlbumSettings == null || webAlbumSettings.SiteUrls.Length == 0)
			{
				return false;
			}
			foreach (string urlString in webAlbumSettings.SiteUrls)
			{
				if (!Uri.IsWellFormedUriString(urlString, UriKind.Absolute))
				{
					return false;
				}

				Uri publicUrl = new Uri(urlString, UriKind.Absolute);

				string originalScheme = publicUrl.Scheme.ToUpper();
				if (originalScheme != "HTTP" && originalScheme != "HTTPS")
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Called when a page has been downloaded.
		/// </summary>
		/// <param name="settings">Project Settings.</param>
		/// <param name="sender">sender.</param>
		/// <param name="e">event args.</param>
		public void PageDownloaded(ProjectSettings settings, object sender, PageDownloadCompletedEventArgs e)
		{
			// Do nothing!
		}
		/// <summary>
		/// Get a message to display after the dump completes.
		/// </summary>
		/// <returns>A string.</returns>
		public string WebAlbumMessage()
		{
			return string.Empty;
		}
		/// <summary>
		/// Determine if website settings for this type can be combined with other
		/// website types.
		/// </summary>
		/// <returns>True if it can be mixed, false otherwise.</returns>
		public virtual bool CanBeMixedWithOtherAlbums()
		{
			return false;
		}
		#endregion
	}
}
