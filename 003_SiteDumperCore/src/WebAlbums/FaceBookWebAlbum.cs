using System;
using System.Collections.Generic;
using System.Text;

namespace SiteDumperCore.WebAlbums
{
	public class FaceBookWebAlbum : WebAlbumWithThumbnails, WebAlbum
	{
		private SiteDumperCore.Settings.ProjectSettings webAlbumSettings;
		private string loginCookies;
		private ThumbnailCollection thumbnails;
		private string homePageUrl = "https://www.facebook.com/";
		private string loginUrl = "https://login.facebook.com/login.php";
		private string albumUrl = "http://www.facebook.com/album.php";

		/// <summary>
		/// Initializes a new instance of the <see cref="T:FaceBookWebAlbum"/> class.
		/// </summary>
		public FaceBookWebAlbum()
		{
			webAlbumSettings = null;
		} // ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="T:FaceBookWebAlbum"/> class.
		/// </summary>
		/// <param name="settings">The settings.</param>
		public FaceBookWebAlbum(SiteDumperCore.Settings.ProjectSettings settings)
		{
			webAlbumSettings = settings;
			if (settings != null)
			{
				loginCookies = settings.Cookies;
			}
		} // ctor

		/// <summary>
		/// The facebook user id.
		/// </summary>
		/// <value>The user id.</value>
		public string UserId
		{
			get
			{
				if (!this.CanHandleGivenSettings())
				{
					throw new InvalidOperationException("The album cannot handle the given settings");
				}

				string siteTarget = webAlbumSettings.SiteUrls[0].ToLower();
				int startIndex1 = siteTarget.IndexOf("?id=");
				int startIndex2 = siteTarget.IndexOf("&id=");
				if (startIndex1 == -1 && startIndex2 == -1)
				{
					return null;
				}
				int startIndex = Math.Max(startIndex1, startIndex2);
				startIndex = startIndex + 4;

				int endIndex = siteTarget.IndexOf("&", startIndex);
				if (endIndex == -1)
				{
					return siteTarget.Substring(startIndex);
				}

				 string uid = siteTarget.Substring(startIndex, endIndex - startIndex);
				 int anchor = uid.IndexOf('#');
				 if (anchor > 0)
				 {
					 uid = uid.Substring(0, anchor);
				 }
				return uid;
			}
		} // UserId

		/// <summary>
		/// The facebook albumy id.
		/// </summary>
		/// <value>The album id.</value>
		public string AlbumId
		{
			get
			{
				if (!this.CanHandleGivenSettings())
				{
					throw new InvalidOperationException("The album cannot handle the given settings");
				}

				string siteTarget = webAlbumSettings.SiteUrls[0].ToLower();
				int startIndex = siteTarget.IndexOf("aid=");
				if (startIndex == -1)
				{
					return null;
				}

				// skip over the text "aid="
				startIndex = startIndex + 4;

				int endIndex = siteTarget.IndexOf("&", startIndex);
				if (endIndex == -1)
				{
					return siteTarget.Substring(startIndex);
				}

				return siteTarget.Substring(startIndex, endIndex - startIndex);
			}
		} // AlbumId

		/// <summary>
		/// The home page url
		/// </summary>
		/// <value></value>
		public string HomePageUrl
		{
			get
			{
				return homePageUrl;
			}
			set
			{
				homePageUrl = value;
			}
		} // HomePageUrl

		/// <summary>
		/// The login url to use.
		/// </summary>
		/// <value>The login URL.</value>
		public string LoginUrl
		{
			get
			{
				return loginUrl;
			}

			set
			{
				loginUrl = value;
			}
		} // LoginUrl

		/// <summary>
		/// The album url used to retreive thumbnails.
		/// </summary>
		/// <value></value>
		public string AlbumUrl
		{
			get
			{
				return albumUrl;
			}

			set
			{
				albumUrl = value;
			}
		} // AlbumUrl

		/// <summary>
		/// Gets a list of thumbnails for the album.
		/// </summary>
		/// <returns></returns>
		public override ThumbnailCollection GetThumbnails()
		{
			return thumbnails;
		} // GetThumbnails

		/// <summary>
		/// Initializes the thumbnail list.
		/// </summary>
		public void InitializeThumbnailList()
		{
			thumbnails = this.DownloadThumbnailCollection();
		} // InitializeThumbnailList

		/// <summary>
		/// Gets the type of the web album.
		/// </summary>
		/// <returns>A WebAlbumType.</returns>
		public WebAlbumType GetWebAlbumType()
		{
			return WebAlbumType.Facebook;
		} // GetWebAlbumType

		/// <summary>
		/// Determines whether the credentials are needed to access this content.
		/// </summary>
		/// <returns>
		/// <c>true</c> if credentials are needed; otherwise, <c>false</c>.
		/// </returns>
		public bool CredentialsNeeded()
		{
			if (loginCookies != null)
			{
				return false;
			}

			return true;
		} // CredentialsNeeded


		/// <summary>
		/// The username and password are verified for the given web albumn.
		/// </summary>
		/// <param name="username">The username.</param>
		/// <param name="password">The password.</param>
		/// <returns>true if crendentials are ok; false if the credentials are invalid.</returns>
		public bool VerifyCredentials(string username, string password)
		{
			RenreNia.Net.EnhancedWebClient client = new RenreNia.Net.EnhancedWebClient();

			// setup up the user agent string
			client.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";
			if (webAlbumSettings.UserAgent != null)
			{
				client.UserAgent = webAlbumSettings.UserAgent;
			}

			//
			// Step 1 :  Go to the home page.
			//
			string loginStart = this.HomePageUrl;
			client.DownloadStringOriginal(loginStart);


			//
			// Step 2:  Submit the login credentials and extract the cookies needed to access his content.
			//
			string challenge = "";
			string postData = string.Format("challenge={0}&md5pass=&email={1}&pass={2}&noerror=1", challenge, System.Web.HttpUtility.UrlEncode(username), System.Web.HttpUtility.UrlEncode(password));
			byte[] data = System.Text.Encoding.ASCII.GetBytes(postData);

			client.UploadDataOriginal(LoginUrl, "POST", data);

			// if it is possible to get the h_user or c_user cookie, 
			// then the login was valid.
			bool hProfile = false;
			bool cProfile = false;
            foreach (System.Web.HttpCookie cook in client.Cookies)
			{
				if (cook.Name == "h_user")
				{
					hProfile = true;
				}
				if (cook.Name == "c_user")
				{
					cProfile = true;
				}
			}

			if (hProfile)
			{
				if (cProfile)
				{
					loginCookies = client.CookiesString;
					return true;
				}
			}

			loginCookies = null;
			return false;
		} // VerifyCredentials

		/// <summary>
		/// Determines whether thumbnails are available.
		/// </summary>
		/// <returns></returns>
		public bool ThumbnailsAvailable()
		{
			return true;
		} // ThumbnailsAvailable

		/// <summary>
		/// Result = GetDownloaderProjectSettings
		/// </summary>
		/// <returns></returns>
		public SiteDumperCore.Settings.ProjectSettings GetDownloaderProjectSettings()
		{
			if (thumbnails == null)
			{
				thumbnails = this.DownloadThumbnailCollection();
			}
			return this.GetDownloaderProjectSettings(thumbnails);
		} // GetDownloaderProjectSettings

		/// <summary>
		/// Result = GetDownloaderProjectSettings
		/// </summary>
		/// <param name="thumbnailsToDownload"></param>
		/// <returns></returns>
		public SiteDumperCore.Settings.ProjectSettings GetDownloaderProjectSettings(System.Collections.Generic.IEnumerable<Thumbnail> thumbnailsToDownload)
		{
			if (!this.CanHandleGivenSettings())
			{
				throw new InvalidOperationException("The album cannot handle the given settings");
			}

			if (loginCookies == null)
			{
				throw new InvalidOperationException("The login cookies are not set. You must login before calling this method.");
			}

			SiteDumperCore.Settings.ProjectSettings settings = new SiteDumperCore.Settings.ProjectSettings();

			// convert the Thumbnails into full urls
			foreach (Thumbnail thumb in thumbnailsToDownload)
			{
				string src = thumb.Url;
				string[] pieces = src.Split('/');

				string downloadUrl = string.Empty;
				for (int i = 0; i < pieces.Length; i++)
				{
					if (downloadUrl.Length > 0)
					{
						downloadUrl += "/";
					}

					if (i == pieces.Length - 1)
					{
						downloadUrl += "n" + pieces[i].Substring(1);
					}
					else
					{
						downloadUrl += pieces[i];
					}
				}

				settings.AddSiteUrl(downloadUrl);
			}

			SiteDumperCore.PageRenameRules.PageRenameRuleCollection rules = new SiteDumperCore.PageRenameRules.PageRenameRuleCollection();
			rules.Add(new SiteDumperCore.PageRenameRules.IndexPageName("index.htm"));
			rules.Add(new SiteDumperCore.PageRenameRules.SquishQueryStringIntoName());
			rules.Add(new SiteDumperCore.PageRenameRules.ChangeExtension(".aspx", ".htm"));
			rules.Add(new SiteDumperCore.PageRenameRules.ChangeExtension(".asp", ".htm"));
			rules.Add(new SiteDumperCore.PageRenameRules.ChangeExtension(".php", ".htm"));

			SiteDumperCore.PageCleanupRules.PageCleanupRuleCollection pageCleanup = new SiteDumperCore.PageCleanupRules.PageCleanupRuleCollection();
			pageCleanup.Add(new SiteDumperCore.PageCleanupRules.RemoveComments());

			SiteDumperCore.DumpCleanupRules.DumpCleanupRuleCollection dumpCleanup = new SiteDumperCore.DumpCleanupRules.DumpCleanupRuleCollection();
			dumpCleanup.Add(new SiteDumperCore.DumpCleanupRules.DeleteAllExtensionsExcept(new string[] { ".jpg", ".jpeg", ".gif", ".png" }));
			dumpCleanup.Add(new SiteDumperCore.DumpCleanupRules.MoveAllFilesToRootFolder());
			dumpCleanup.Add(new SiteDumperCore.DumpCleanupRules.DeleteEmptyFolders());

			settings.PageCleanupRules = pageCleanup.Rules();
			settings.PageRenameRules = rules.Rules();
			settings.DumpCleanupRules = dumpCleanup.Rules();


			// setup up the user agent string
			settings.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";
			if (webAlbumSettings.UserAgent != null)
			{
				settings.UserAgent = webAlbumSettings.UserAgent;
			}

			// use the logged in cookies
			settings.Cookies = this.loginCookies;

			//
			// Copy over the passed in settings
			//
			settings.TargetFolder = webAlbumSettings.TargetFolder;
			settings.ProjectName = webAlbumSettings.ProjectName;


			return settings;
		} // GetDownloaderProjectSettings

		public bool CanHandleGivenSettings()
		{
			if (webAlbumSettings == null)
			{
				return false;
			}
			else if (webAlbumSettings.SiteUrls.Length != 1)
			{
				return false;
			}

			string url = webAlbumSettings.SiteUrls[0];
			if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
			{
				return false;
			}

			Uri uri = new Uri(url, UriKind.Absolute);
			if (uri.AbsoluteUri.ToLower().StartsWith("http://www.facebook.com/album.php") ||
				uri.AbsoluteUri.ToLower().StartsWith("http://www.new.facebook.com/album.php"))
			{
				return true;
			}
			else if (uri.AbsoluteUri.ToLower().StartsWith("http://www.facebook.com/") && uri.AbsoluteUri.ToLower().IndexOf("#/album.php?") > 0)
			{
				return true;
			}
			else if (uri.AbsoluteUri.ToLower().StartsWith("http://www.new.facebook.com/") && uri.AbsoluteUri.ToLower().IndexOf("#/album.php?") > 0)
			{
				return true;
			}
			return false;
		} // CanHandleGivenSettings

		private ThumbnailCollection DownloadThumbnailCollection()
		{
			if (!this.CanHandleGivenSettings())
			{
				throw new InvalidOperationException("The album cannot handle the given settings");
			}

			if (loginCookies == null)
			{
				throw new InvalidOperationException("The login cookies are not set. You must login before calling this method.");
			}

			RenreNia.Net.EnhancedWebClient client = new RenreNia.Net.EnhancedWebClient();
			client.SetCookiesFromClientString(loginCookies);

			// setup up the user agent string
			client.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";
			if (webAlbumSettings.UserAgent != null)
			{
				client.UserAgent = webAlbumSettings.UserAgent;
			}


			int pageNumber = 1;
			bool keepGoing = true;
			List<string> thumbsFound = new List<string>();

			while (keepGoing)
			{
				//
				// Step 1 :  Download the main album thumbnails page. This will list all of the thumbnails available in the 
				// webalbumn.
				//
				string url = string.Format("{3}?aid={0}&page={2}&id={1}", this.AlbumId, this.UserId, pageNumber, AlbumUrl);
				string stringContent = client.DownloadStringOriginal(url);

				// Find all the links on a the main album thumbnail page
				SiteDumperCore.HtmlParserEngine.HtmlParser parser = new SiteDumperCore.HtmlParserEngine.HtmlParser();
				string[] allLinks = parser.ParseForLinks(stringContent, new Uri(url, UriKind.Absolute));

				//
				// Step 2 :  Find all the "thumbnails" within the album. 
				//

				List<string> thumbnails = new List<string>();
				foreach (string linkUrl in allLinks)
				{
					string lcLinkUrl = linkUrl.ToLower();
					if (lcLinkUrl.StartsWith("http://photos") && linkUrl.Contains(this.UserId) &&
						lcLinkUrl.EndsWith(".jpg"))
					{
						thumbnails.Add(linkUrl);
					}
				} // for allLinks

				if (thumbnails.Count < 20)
				{
					keepGoing = false;
				}

				thumbsFound.AddRange(thumbnails);
				pageNumber++;
			} // while keepgoing


			//
			// Step 4:  Create a list of Thumbnails out of string urls
			//

			ThumbnailCollection thumbs = new ThumbnailCollection();
			thumbs.AddThumbnails(thumbsFound);
			return thumbs;
		} // DownloadThumbnailCollection

		protected override Settings.ProjectSettings GetThumbnailDownloaderProjectSettings()
		{
			if (!this.CanHandleGivenSettings())
			{
				throw new InvalidOperationException("The album cannot handle the given settings");
			}
			else if (loginCookies == null)
			{
				throw new InvalidOperationException("The login cookies are not set. You must login before calling this method.");
			}

			Settings.ProjectSettings ret = new Settings.ProjectSettings();
			if (thumbnails == null)
			{
				thumbnails = this.DownloadThumbnailCollection();
			}
			foreach (Thumbnail thumb in thumbnails)
			{
				ret.AddStartPage(thumb.GetDownloadStartPage());
			}

			// All the pages are going to be images need no cleanup but we need to make sure that
			// renames for the image file types happen as well
			PageRenameRules.PageRenameRuleCollection pageRename = new PageRenameRules.PageRenameRuleCollection();
			pageRename.Add(new PageRenameRules.IndexPageName("index.htm"));
			pageRename.Add(new PageRenameRules.SquishQueryStringIntoName());
			pageRename.Add(new PageRenameRules.ChangeExtension(".aspx", ".htm"));
			pageRename.Add(new PageRenameRules.ChangeExtension(".asp", ".htm"));
			pageRename.Add(new PageRenameRules.ChangeExtension(".php", ".htm"));

			PageCleanupRules.PageCleanupRuleCollection pageCleanups = new SiteDumperCore.PageCleanupRules.PageCleanupRuleCollection();
			pageCleanups.Add(new SiteDumperCore.PageCleanupRules.RemoveComments());

			SiteDumperCore.DumpCleanupRules.DumpCleanupRuleCollection cleanupWhenComplete = new DumpCleanupRules.DumpCleanupRuleCollection();

			ret.PageCleanupRules = pageCleanups.Rules();
			ret.PageRenameRules = pageRename.Rules();
			ret.DumpCleanupRules = cleanupWhenComplete.Rules();

			//
			// This is just passed through from the original
			//

			// setup up the user agent string
			ret.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";
			if (webAlbumSettings.UserAgent != null)
			{
				ret.UserAgent = webAlbumSettings.UserAgent;
			}

			// use the logged in cookies
			ret.Cookies = this.loginCookies;
			ret.TargetFolder = System.IO.Path.Combine(webAlbumSettings.TargetFolder, "thumbnails");
			ret.ProjectName = webAlbumSettings.ProjectName + "_thumbs";

			return ret;
		} // GetThumbnailDownloaderProjectSettings


		#region WebAlbum Members

		public virtual bool CanBeMixedWithOtherAlbums()
		{
			return false;
		} // CanBeMixedWithOtherAlbums

		#endregion
	} // FaceBookWebAlbum 
}
