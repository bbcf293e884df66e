/*
 * Web album that finds its images through a feed linked from the album page.
 * DownloadThumbnailCollection fetches the first site URL's page via the factory and looks for a
 * link tag with rel alternate and an RSS type. Failing that, it looks for a photosFeed assignment
 * in the page script. It then downloads the feed and reads media:thumbnail and media:content pairs
 * into a ThumbnailCollection. The collection is cached in a field, so the page and feed are
 * fetched at most once per instance. Two settings builders turn the thumbnails into crawl
 * settings: one for the full images, and one for the thumbnails in a thumbnails subfolder.
 */
using System;
using System.Collections.Generic;
using System.Net;
using RenreNia.Net;
using RenreNia.Net.HtmlParserEngine;
using System.Xml;
using SiteDumperCore.SiteMap;
using SiteDumperCore.Settings;
using SiteDumperCore.PageRenameRules;
using SiteDumperCore.PageCleanupRules;
using SiteDumperCore.HtmlParserEngine;
using System.Web;
using System.IO;
using System.Globalization;
using SiteDumperCore.DumpCleanupRules;

namespace SiteDumperCore.WebAlbums
{
	/// <summary>
	/// Summary description for AlbumWithRssAlternateWebAlbum.
	/// </summary>
	public class AlbumWithRssAlternateWebAlbum : WebAlbumWithThumbnails, WebAlbum
	{
		private SiteDumperCore.Settings.ProjectSettings webAlbumSettings;
		private WebAlbumFactory webAlbumFactory;
		/// <summary>
		/// Raw feed text, kept once it has downloaded. When it is already set, the album page is
		/// not fetched again.
		/// </summary>
		private string rssPageData;
		/// <summary>
		/// Null until first loaded. Once DownloadThumbnailCollection assigns it, even an empty
		/// collection is reused rather than downloaded again.
		/// </summary>
		private ThumbnailCollection thumbnails;

		public AlbumWithRssAlternateWebAlbum()
		{
			// Without settings, CanHandleGivenSettings returns false, so methods that check it
			// throw InvalidOperationException.
			this.webAlbumSettings = null;
		}

		public AlbumWithRssAlternateWebAlbum(WebAlbumFactory webAlbumFactory )
		{
			this.webAlbumSettings = webAlbumFactory.WebAlbumSettings;
			this.webAlbumFactory = webAlbumFactory;
		}

		public bool CredentialsNeeded()
		{
			return false;
		}

		public bool ThumbnailsAvailable()
		{
			if (!CanHandleGivenSettings())
			{
				throw new InvalidOperationException("The album cannot handle the given settings");
			}

			// CanHandleGivenSettings has already loaded the thumbnails, so this call returns the
			// cached collection.
			this.InitializeThumbnailList();
			if (thumbnails.Thumbnails.Length > 0)
			{
				return true;
			}
			return false;
		}

		public SiteDumperCore.Settings.ProjectSettings GetDownloaderProjectSettings()
		{
			if (thumbnails == null)
			{
				thumbnails = this.DownloadThumbnailCollection();
			}
			return GetDownloaderProjectSettings(thumbnails);
		}

		public SiteDumperCore.Settings.ProjectSettings GetDownloaderProjectSettings(IEnumerable<Thumbnail> thumbnailsToDownload)
		{
			if (!CanHandleGivenSettings())
			{
				throw new InvalidOperationException("The album cannot handle the given settings");
			}

			SiteDumperCore.Settings.ProjectSettings settings = new SiteDumperCore.Settings.ProjectSettings();

			// Each full-size image URL becomes a site URL for the crawl.
			foreach (Thumbnail thumbnail in thumbnailsToDownload)
			{
				settings.AddSiteUrl(thumbnail.TargetUrl);
			}

			PageRenameRuleCollection renameCollection = new SiteDumperCore.PageRenameRules.PageRenameRuleCollection();
			renameCollection.Add(new IndexPageName("index.htm"));
			renameCollection.Add(new SquishQueryStringIntoName());
			renameCollection.Add(new ChangeExtension(".aspx", ".htm"));
			renameCollection.Add(new ChangeExtension(".asp", ".htm"));
			renameCollection.Add(new ChangeExtension(".php", ".htm"));

			SiteDumperCore.PageCleanupRules.PageCleanupRuleCollection pageCleanupCollection = new SiteDumperCore.PageCleanupRules.PageCleanupRuleCollection();
			pageCleanupCollection.Add(new RemoveComments());

			SiteDumperCore.DumpCleanupRules.DumpCleanupRuleCollection dumpCleanupCollection = new SiteDumperCore.DumpCleanupRules.DumpCleanupRuleCollection();
			dumpCleanupCollection.Add(new DeleteAllExtensionsExcept(new string[] { ".jpg", ".jpeg", ".gif", ".png" }));
			dumpCleanupCollection.Add(new MoveAllFilesToRootFolder());
			dumpCleanupCollection.Add(new DeleteEmptyFolders());

			settings.PageCleanupRules = pageCleanupCollection.Rules();
			settings.PageRenameRules = renameCollection.Rules();
			settings.DumpCleanupRules = dumpCleanupCollection.Rules();
			settings.MaximumDepth = 1;
			settings.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";
			// A user agent from the album settings overrides the built-in default.
			if (webAlbumSettings.UserAgent != null)
			{
				settings.UserAgent = webAlbumSettings.UserAgent;
			}

			// Full images go to the album's own target folder and project name, while the
			// thumbnail settings use a subfolder.
			settings.TargetFolder = this.webAlbumSettings.TargetFolder;
			settings.ProjectName = this.webAlbumSettings.ProjectName;

			return settings;
		}

		public bool CanHandleGivenSettings()
		{
			// Only a single start URL is supported. Because the thumbnail list is loaded here,
			// this check can trigger the page and feed downloads.
			if (webAlbumSettings == null ||
				this.webAlbumSettings.SiteUrls.Length != 1)
			{
				return false;
			}

			if (thumbnails == null)
			{
				thumbnails = this.DownloadThumbnailCollection();
			}

			if (thumbnails.Thumbnails.Length > 0)
			{
				return true;
			}
			return false;
		}

		public WebAlbumType GetWebAlbumType()
		{
			return WebAlbumType.AlbumWithRssAlternateWebAlbum;
		}

		public void InitializeThumbnailList()
		{
			thumbnails = DownloadThumbnailCollection();
		}

		public override ThumbnailCollection GetThumbnails()
		{
			return this.thumbnails;
		}

		private ThumbnailCollection DownloadThumbnailCollection()
		{
			if ( this.thumbnails != null )
			{
				return thumbnails;
			}

			// Assigned before any download, so a missing feed or a failure still caches an empty
			// collection and later calls do not retry.
			thumbnails = new ThumbnailCollection();
			string startPage = this.webAlbumSettings.SiteUrls[0];
			if (!Uri.IsWellFormedUriString(startPage, UriKind.Absolute))
			{
				return thumbnails;
			}

			XmlDocument rssXmlDocument = new XmlDocument();
			// A null XmlResolver stops the parser from fetching external DTDs or entities that the
			// feed refers to.
			rssXmlDocument.XmlResolver = null;

			if (this.rssPageData == null)
			{
				// Used only as the base for resolving relative links found in the page that the
				// factory returns.
				Uri albumPageUri = new Uri(startPage, UriKind.Absolute);

				string albumPageContent = this.webAlbumFactory.GetSiteUriPage(0);
				string rssLink;
				bool foundRssLink;
				this.FindAlternateRssLink(albumPageContent, albumPageUri, out rssLink, out foundRssLink);
				if (!foundRssLink)
				{
					// It might be a Picasa Web Albums album to which the Atom alternate feed is only in JavaScript
					this.FindPicasaAlbumPhotoFeedLink(albumPageContent, out rssLink, out foundRssLink);
				}

				// A WebException returns the empty collection with rssPageData still null. Other
				// exceptions propagate to the caller.
				if (foundRssLink)
				{
					// Ok the RSS feed was found, now download it
					try
					{
						EnhancedWebClient ewc = new EnhancedWebClient();
						this.rssPageData = ewc.DownloadStringOriginal(rssLink);
					}
					catch( WebException )
					{
						return thumbnails;
					}
				}
			}

			if (this.rssPageData == null)
			{
				// Could not find an RSS feed on the page (link tag with type application/rss+xml)
				return thumbnails;
			}

			// parse the RSS feed
			try
			{
				rssXmlDocument.LoadXml(this.rssPageData);
			}
			catch( System.Xml.XmlException )
			{
				return thumbnails;
			}

			// data from namespaces
			XmlNameTable nameTable = new NameTable();
			XmlNamespaceManager xnm = new XmlNamespaceManager(nameTable);
			// XPath matches elements by namespace URI, so the "media" prefix here need not equal
			// the prefix the feed itself uses.
			xnm.AddNamespace("media", "http://search.yahoo.com/mrss/");
			
			// Three passes cover different feed layouts: content grouped with thumbnails in
			// media:group, JPEG content directly under item with sibling thumbnails, and image
			// content with thumbnails nested inside it.
			foreach ( XmlNode mediaGroupNode in rssXmlDocument.SelectNodes("/rss/channel/item/media:group", xnm) )
			{
				XmlNodeList thumbnailNodeList = mediaGroupNode.SelectNodes("media:thumbnail", xnm);
				XmlNode contentNode = mediaGroupNode.SelectSingleNode("media:content", xnm);
				AddThumbnailFromRssXmlNodes(thumbnailNodeList, contentNode);
			}

			foreach ( XmlNode mediaContentNode in rssXmlDocument.SelectNodes("/rss/channel/item/media:content[@type='image/jpeg']", xnm) )
			{
				XmlNodeList thumbnailNodeList = mediaContentNode.ParentNode.SelectNodes("media:thumbnail", xnm);
				AddThumbnailFromRssXmlNodes(thumbnailNodeList, mediaContentNode);
			}

			foreach ( XmlNode mediaContentNode in rssXmlDocument.SelectNodes("/rss/channel/item/media:content[@medium='image']", xnm) )
			{
				XmlNodeList thumbnailNodeList = mediaContentNode.SelectNodes("media:thumbnail", xnm);
				AddThumbnailFromRssXmlNodes(thumbnailNodeList, mediaContentNode);
			}

			return thumbnails;
		}

		private void FindAlternateRssLink(string pageData, Uri originalUri, out string rssLink, out bool foundRssLink)
		{
			// Returns the first token that is a link tag with rel "alternate", type
			// "application/rss+xml" and an absolute href, compared lower-cased.
			HtmlParser parser = new HtmlParser();
			HtmlTokenWithLink[] links = parser.GetTokensWithLinks(pageData, originalUri);

			rssLink = null;
			foundRssLink = false;

			foreach (HtmlTokenWithLink htmlToken in links)
			{
				string tokenString = htmlToken.TokenString.ToLower();
				string rel = htmlToken.GetAttribute("rel").ToLower();
				string type = htmlToken.GetAttribute("type").ToLower();
				rssLink = htmlToken.GetAttribute("href").Trim();

				// Entities are undone and spaces escaped so the href passes the well-formed URI
				// checks. A relative href is then resolved against the page URI.
				rssLink = rssLink.Replace("&amp;", "&");
				rssLink = rssLink.Replace(" ", "%20");

				if (!Uri.IsWellFormedUriString(rssLink, UriKind.Absolute)
					&& Uri.IsWellFormedUriString(rssLink, UriKind.Relative))
				{
					// Found a relative path
					HtmlTokenWithLink htmlTokenWl = new HtmlTokenWithLink(htmlToken, rssLink, originalUri);
					rssLink = htmlTokenWl.AbsoluteLink;
				}

				if (tokenString.StartsWith("<link")
					&& rel == "alternate"
					&& type == "application/rss+xml"
					&& Uri.IsWellFormedUriString(rssLink, UriKind.Absolute))
				{
					// We have found the link
					foundRssLink = true;
					// When no token matches, rssLink still holds the last token's href, but
					// foundRssLink stays false, and only the flag is checked by the caller.
					return;
				}
			}
			// only arrive here if not found
		}

		private void FindPicasaAlbumPhotoFeedLink(string pageData, out string rssLink, out bool foundRssLink)
		{
			foundRssLink = false;
			rssLink = null;

			int startPosition = pageData.IndexOf("_album.photosFeed");
			if (startPosition > 0)
			{
				// The line must end in "\n". A final line without a newline is not examined.
				int lineEndPos = pageData.IndexOf("\n", startPosition);
				if (lineEndPos > startPosition)
				{
					string s = pageData.Substring(startPosition, lineEndPos - startPosition);
					// Line found
					startPosition = s.IndexOf("=");
					if (startPosition > 0)
					{
						s = s.Substring(startPosition + 1).Trim();
						if (s.StartsWith("\""))
						{
							s = s.Substring(1).Trim();
						}
						if (s.EndsWith(";"))
						{
							s = s.Substring(0, s.Length - 1).Trim();
						}
						if (s.EndsWith("\""))
						{
							s = s.Substring(0, s.Length - 1).Trim();
						}

						while (s.IndexOf(@"\x") >= 0)
						{
							startPosition = s.IndexOf(@"\x");
							// Takes the escape plus two hex digits, and Replace then substitutes
							// every occurrence of that same escape at once. If the two characters
							// are not hex, the method gives up with nothing found.
							string hexPart = s.Substring(startPosition, 4);
							int hexToInt;
							if (!int.TryParse(hexPart.Replace(@"\x", ""), NumberStyles.HexNumber, null, out hexToInt))
							{
								return;
							}
							char c = (char)hexToInt;
							s = s.Replace(hexPart, c.ToString());
						}

						s = s.Replace("&amp;", "&");

						if (Uri.IsWellFormedUriString(s, UriKind.Absolute))
						{
							rssLink = s;
							foundRssLink = true;
						}
					}
				}
			}
		}

		private void AddThumbnailFromRssXmlNodes(XmlNodeList thumbnailNodeList, XmlNode contentNode)
		{
			XmlNode thumbnailNode = null;
			// With two or more thumbnails the second one is used, otherwise the first.
			if (thumbnailNodeList.Count > 1)
				thumbnailNode = thumbnailNodeList[1];
			else if (thumbnailNodeList.Count > 0)
				thumbnailNode = thumbnailNodeList[0];
			if (thumbnailNode != null && contentNode != null)
			{

				XmlAttribute tmpAttributeUrl = thumbnailNode.Attributes["url"];
				XmlAttribute tmpAttributeContent = contentNode.Attributes["url"];

				if (tmpAttributeUrl != null && tmpAttributeContent != null)
				{
					string thumbnailUrl = tmpAttributeUrl.InnerText;
					string contentUrl = tmpAttributeContent.InnerText;

					if (thumbnailUrl.IndexOf("http%3A%2F%2F") == 0
						|| thumbnailUrl.IndexOf("https%3A%2F%2F") == 0)
					{
						thumbnailUrl = HttpUtility.UrlDecode(thumbnailUrl);
					}

					// Pairs where either URL is not absolute are dropped. Url holds the preview
					// image, and TargetUrl holds the full image that GetDownloaderProjectSettings
					// crawls.
					if (Uri.IsWellFormedUriString(thumbnailUrl, UriKind.Absolute)
						&& Uri.IsWellFormedUriString(contentUrl, UriKind.Absolute))
					{
						Thumbnail t = new Thumbnail();
						t.Url = thumbnailUrl;
						t.TargetUrl = contentUrl;
						this.thumbnails.AddThumbnail(t);
					}
				}
			}
		}

		protected override SiteDumperCore.Settings.ProjectSettings GetThumbnailDownloaderProjectSettings()
		{
			// Builds crawl settings for the thumbnails from each thumbnail's download start page.
			// The output goes under a thumbnails subfolder with "_thumbs" appended to the project
			// name. Unlike the image settings, no maximum depth is set and the dump cleanup
			// collection stays empty.
			if (!CanHandleGivenSettings())
			{
				throw new InvalidOperationException("The album cannot handle the given settings");
			}
			
			SiteDumperCore.Settings.ProjectSettings settings = new SiteDumperCore.Settings.ProjectSettings();

			if (this.thumbnails == null)
			{
				thumbnails = this.DownloadThumbnailCollection();
			}

			foreach (Thumbnail thumbnail in thumbnails)
			{
				settings.AddStartPage(thumbnail.GetDownloadStartPage());
			}

			PageRenameRuleCollection renameCollection = new SiteDumperCore.PageRenameRules.PageRenameRuleCollection();
			renameCollection.Add(new IndexPageName("index.htm"));
			renameCollection.Add(new SquishQueryStringIntoName());
			renameCollection.Add(new ChangeExtension(".aspx", ".htm"));
			renameCollection.Add(new ChangeExtension(".asp", ".htm"));
			renameCollection.Add(new ChangeExtension(".php", ".htm"));

			SiteDumperCore.PageCleanupRules.PageCleanupRuleCollection pageCleanupCollection = new SiteDumperCore.PageCleanupRules.PageCleanupRuleCollection();
			pageCleanupCollection.Add(new RemoveComments());

			SiteDumperCore.DumpCleanupRules.DumpCleanupRuleCollection dumpCleanupCollection = new SiteDumperCore.DumpCleanupRules.DumpCleanupRuleCollection();

			settings.PageCleanupRules = pageCleanupCollection.Rules();
			settings.PageRenameRules = renameCollection.Rules();
			settings.DumpCleanupRules = dumpCleanupCollection.Rules();
			settings.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";
			if (webAlbumSettings.UserAgent != null)
			{
				settings.UserAgent = webAlbumSettings.UserAgent;
			}

			settings.TargetFolder = Path.Combine(this.webAlbumSettings.TargetFolder, "thumbnails");
			settings.ProjectName = this.webAlbumSettings.ProjectName + "_thumbs";

			return settings;
		}

		/// <summary>
		/// Virtual and false here. A subclass may override it.
		/// </summary>
		public virtual bool CanBeMixedWithOtherAlbums()
		{
			return false;
		}
	}
}
