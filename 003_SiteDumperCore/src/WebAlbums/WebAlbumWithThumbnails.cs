/*
 * Turns a web album's index page into a thumbnail list, then into dumper settings for fetching the
 * thumbnails and the full-size images. RemoteHostedWebAlbumWithThumbnails gets the album page from
 * WebAlbumFactory, parses its links and keeps those the subclass recognises as thumbnail or
 * full-image links. It caches the result in a private field that later calls reuse. From that list
 * it builds one ProjectSettings that starts from each thumbnail and saves under a thumbnails
 * subfolder. It builds another that lists every full-size image link and trims the dump down to
 * image files. DownloadThumbnails in the base class runs a Dumper on the thumbnail settings and
 * marks each thumbnail as downloaded when its page completes.
 */
using System;
using System.Collections.Generic;
using SiteDumperCore.Settings;
using System.IO;

namespace SiteDumperCore.WebAlbums
{
    /// <summary>
    /// Subclasses supply the thumbnail list and the thumbnail dump settings. This base runs the
    /// dump and records where each thumbnail was saved.
    /// </summary>
    public abstract class WebAlbumWithThumbnails
	{
        protected WebAlbumWithThumbnails()
		{
		}

        protected abstract Settings.ProjectSettings GetThumbnailDownloaderProjectSettings();

        public abstract ThumbnailCollection GetThumbnails();

        public void DownloadThumbnails(string targetFolder)
        {
            ProjectSettings settings = this.GetThumbnailDownloaderProjectSettings();

            Dumper thumbnailDumper = new Dumper(settings);
            // The handler is attached before Dump is called, so completions raised during the dump
            // reach it.
            thumbnailDumper.PageDownloadCompleted += new EventHandler<PageDownloadCompletedEventArgs>(thumbnailDumper_PageDownloadCompleted);
            thumbnailDumper.Dump();
        }

        /// <summary>
        /// Matches each completed page to thumbnails by comparing ThumbnailId with the last path
        /// segment of the page id. For example, a page id ending "photos/123" matches a thumbnail
        /// whose id is "123". There is no break, so every thumbnail with that id is updated.
        /// GetThumbnails is called again on each event, which in the remote subclass returns the
        /// cached list.
        /// </summary>
        void thumbnailDumper_PageDownloadCompleted(object sender, PageDownloadCompletedEventArgs e)
        {
            foreach (Thumbnail thumbnail in this.GetThumbnails())
            {
                if (thumbnail.ThumbnailId == Path.GetFileName(e.Page.PageId))
                {
                    thumbnail.LocalFilePath = e.Page.LocalFilePath;
                    thumbnail.Downloaded = true;
                }
            }
        }

        // Event Handlers
        public void PageDownloaded(ProjectSettings settings, object sender, PageDownloadCompletedEventArgs e)
        {
        }

        public string WebAlbumMessage()
        {
            return string.Empty;
        }
	}

    /// <summary>
    /// Album hosted on a remote site whose index page lists thumbnails. Subclasses decide which
    /// links are thumbnails or full images and how to map between them.
    /// </summary>
    public abstract class RemoteHostedWebAlbumWithThumbnails : WebAlbumWithThumbnails, WebAlbum
    {
        protected RemoteHostedWebAlbumWithThumbnails()
        {
        }

        /// <summary>
        /// Supplies the single album URL, target folder, project name and optional user agent that
        /// the generated settings copy.
        /// </summary>
        public abstract ProjectSettings WebAlbumSettings
        { get; }

        /// <summary>
        /// Source of the album page text, read through GetSiteUriPage(0).
        /// </summary>
        public abstract WebAlbumFactory WebAlbumFactory { get; }

        #region WebAlbum Members

        public abstract WebAlbumType GetWebAlbumType();

        public bool CredentialsNeeded()
        {
            return false;
        }

        public bool VerifyCredentials(string username, string password)
        {
            throw new NotImplementedException();
        }

        public bool ThumbnailsAvailable()
        {
            return true;
        }

        /// <summary>
        /// Fills the thumbnail cache on first use, then builds full-image settings for every cached
        /// thumbnail.
        /// </summary>
        public ProjectSettings GetDownloaderProjectSettings()
        {
            if (this.thumbnails == null)
            {
                this.thumbnails = this.DownloadThumbnailCollection();
            }
            return this.GetDownloaderProjectSettings(this.thumbnails);
        }

        /// <summary>
        /// Builds settings that fetch full-size images for the given thumbnails only. It throws if
        /// CanHandleGivenSettings rejects the album, and that check may itself download the
        /// thumbnail list.
        /// </summary>
        public ProjectSettings GetDownloaderProjectSettings(IEnumerable<Thumbnail> thumbnailsToDownload)
        {
            if (!this.CanHandleGivenSettings())
            {
                throw new InvalidOperationException("The album cannot handle the given settings");
            }

            ProjectSettings newProjectSettings = new ProjectSettings();

            string link;
            // Each thumbnail becomes a site URL pointing at its full-size image, through the
            // subclass mapping.
            foreach (Thumbnail thumbnail in thumbnailsToDownload)
            {
                link = this.GetFullLinkFromThumbnail(thumbnail);
                newProjectSettings.AddSiteUrl(link);
            }

            PageRenameRules.PageRenameRuleCollection pageRenameRules = new PageRenameRules.PageRenameRuleCollection();
            pageRenameRules.Add(new PageRenameRules.IndexPageName("index.htm"));
            pageRenameRules.Add(new PageRenameRules.SquishQueryStringIntoName());
            pageRenameRules.Add(new PageRenameRules.ChangeExtension(".aspx", ".htm"));
            pageRenameRules.Add(new PageRenameRules.ChangeExtension(".asp", ".htm"));
            pageRenameRules.Add(new PageRenameRules.ChangeExtension(".php", ".htm"));

            PageCleanupRules.PageCleanupRuleCollection pageCleanupRules = new SiteDumperCore.PageCleanupRules.PageCleanupRuleCollection();
            pageCleanupRules.Add(new PageCleanupRules.RemoveComments());

            DumpCleanupRules.DumpCleanupRuleCollection dumpCleanupRules = new SiteDumperCore.DumpCleanupRules.DumpCleanupRuleCollection();
            // Cleanup runs rules in insertion order. So files without an image extension are
            // handled first, then files are moved to the root, and empty folders are handled last,
            // after the move.
            dumpCleanupRules.Add(new DumpCleanupRules.DeleteAllExtensionsExcept(new string[] { ".jpg", ".jpeg", ".gif", ".png" }));
            dumpCleanupRules.Add(new DumpCleanupRules.MoveAllFilesToRootFolder());
            dumpCleanupRules.Add(new DumpCleanupRules.DeleteEmptyFolders());

            newProjectSettings.PageCleanupRules = pageCleanupRules.Rules();
            newProjectSettings.PageRenameRules = pageRenameRules.Rules();
            newProjectSettings.DumpCleanupRules = dumpCleanupRules.Rules();
            // Depth 1 limits the dump to the listed image links themselves.
            newProjectSettings.MaximumDepth = 1;
            newProjectSettings.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";

            // A user agent set on the album settings replaces the built-in default.
            if (this.WebAlbumSettings.UserAgent != null)
            {
                newProjectSettings.UserAgent = this.WebAlbumSettings.UserAgent;
            }

            newProjectSettings.TargetFolder = this.WebAlbumSettings.TargetFolder;
            newProjectSettings.ProjectName = this.WebAlbumSettings.ProjectName;

            return newProjectSettings;
        }

        /// <summary>
        /// Accepts the album only when it has settings with exactly one site URL, a factory, a
        /// well-formed absolute URL and at least three thumbnails. Reaching the last check
        /// downloads and caches the thumbnail list as a side effect, so this call can hit the
        /// network. For example, an album page that yields two thumbnails returns false.
        /// </summary>
        public bool CanHandleGivenSettings()
        {
            if (this.WebAlbumSettings == null || this.WebAlbumSettings.SiteUrls.Length != 1)
            {
                return false;
            }

            if (this.WebAlbumFactory == null)
            {
                return false;
            }

            string siteUrl = this.WebAlbumSettings.SiteUrls[0];
            if (!Uri.IsWellFormedUriString(siteUrl, UriKind.Absolute))
            {
                return false;
            }

            if (this.thumbnails == null)
            {
                this.thumbnails = this.DownloadThumbnailCollection();
            }

            if (this.thumbnails.Thumbnails.Length < 3)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cache shared by all the settings builders and by GetThumbnails. It stays null until one
        /// of them, or InitializeThumbnailList, fills it.
        /// </summary>
        private ThumbnailCollection thumbnails;
        /// <summary>
        /// Always re-reads the album page and replaces the cache, unlike the lazy paths. The
        /// reassignment is needed because DownloadThumbnailCollection returns the existing cache
        /// when one is set.
        /// </summary>
        public void InitializeThumbnailList()
        {
            this.thumbnails = this.DownloadThumbnailCollection();
        }

        /// <summary>
        /// Returns null until the cache has been filled.
        /// </summary>
        public override ThumbnailCollection GetThumbnails()
        {
            return this.thumbnails;
        }

        /// <summary>
        /// Returns the cache if it is already set. Otherwise it parses the factory's first page,
        /// using the album URL as the base for relative links, and collects thumbnail links. The
        /// caller stores the result; this method does not.
        /// </summary>
        ThumbnailCollection DownloadThumbnailCollection()
        {
            if (this.thumbnails != null)
            {
                return this.thumbnails;
            }

            List<string> thumbnailLinks = new List<string>();

            // download the list of thumbnails
            string urlToAnalyze = this.WebAlbumSettings.SiteUrls[0];
            Uri startUri = new Uri(urlToAnalyze, UriKind.Absolute);

            string page = this.WebAlbumFactory.GetSiteUriPage(0);

            SiteDumperCore.HtmlParserEngine.HtmlParser parser = new SiteDumperCore.HtmlParserEngine.HtmlParser();
            string[] links = parser.ParseForLinks(page, startUri);

            // locate thumbnail links
            foreach (string link in links)
            {
                // Links that are not well-formed absolute URIs are skipped.
                if (Uri.IsWellFormedUriString(link, UriKind.Absolute))
                {
                    if (this.IsThumbnailLink(link))
                    {
                        thumbnailLinks.Add(link);
                    }
                    else if (this.IsFullImageLink(link))
                    {
                        // Full-image links are converted, so the collection holds only thumbnail
                        // links whichever kind the page used. A link that is neither kind is
                        // dropped.
                        thumbnailLinks.Add(GetThumbnailLinkFromFullImageLink(link));
                    }
                }
            }

            ThumbnailCollection thumbnailCollection = new ThumbnailCollection();
            thumbnailCollection.AddThumbnails(thumbnailLinks);

            return thumbnailCollection;
        }

        public abstract bool IsThumbnailLink(string link);
        public abstract bool IsFullImageLink(string link);
        public abstract string GetFullLinkFromThumbnail(Thumbnail thumbnail);
        public abstract string GetThumbnailLinkFromFullImageLink(string link);

        /// <summary>
        /// Builds settings that start from each cached thumbnail's own start page. Unlike the
        /// full-image settings, this sets no depth limit and no dump cleanup.
        /// </summary>
        protected override ProjectSettings GetThumbnailDownloaderProjectSettings()
        {
            if (!this.CanHandleGivenSettings())
            {
                throw new InvalidOperationException("The album cannot handle the given settings");
            }

            ProjectSettings thumbnailProjectSettings = new ProjectSettings();

            if (this.thumbnails == null)
            {
                this.thumbnails = this.DownloadThumbnailCollection();
            }

            foreach (Thumbnail thumbnail in this.thumbnails)
            {
                thumbnailProjectSettings.AddStartPage(thumbnail.GetDownloadStartPage());
            }

            PageRenameRules.PageRenameRuleCollection pageRenameRules = new PageRenameRules.PageRenameRuleCollection();
            pageRenameRules.Add(new PageRenameRules.IndexPageName("index.htm"));
            pageRenameRules.Add(new PageRenameRules.SquishQueryStringIntoName());
            pageRenameRules.Add(new PageRenameRules.ChangeExtension(".aspx", ".htm"));
            pageRenameRules.Add(new PageRenameRules.ChangeExtension(".asp", ".htm"));
            pageRenameRules.Add(new PageRenameRules.ChangeExtension(".php", ".htm"));

            PageCleanupRules.PageCleanupRuleCollection pageCleanupRules = new SiteDumperCore.PageCleanupRules.PageCleanupRuleCollection();
            pageCleanupRules.Add(new PageCleanupRules.RemoveComments());

            // Left empty on purpose, so the thumbnail dump keeps every downloaded file where it
            // was saved.
            DumpCleanupRules.DumpCleanupRuleCollection dumpCleanupRules = new SiteDumperCore.DumpCleanupRules.DumpCleanupRuleCollection();

            thumbnailProjectSettings.PageCleanupRules = pageCleanupRules.Rules();
            thumbnailProjectSettings.PageRenameRules = pageRenameRules.Rules();
            thumbnailProjectSettings.DumpCleanupRules = dumpCleanupRules.Rules();
            thumbnailProjectSettings.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";

            if (this.WebAlbumSettings.UserAgent != null)
            {
                thumbnailProjectSettings.UserAgent = this.WebAlbumSettings.UserAgent;
            }

            // Keeps thumbnails apart from full images. For example, target folder "C:\album" and
            // project "trip" give "C:\album\thumbnails" and "trip_thumbs".
            thumbnailProjectSettings.TargetFolder = Path.Combine(this.WebAlbumSettings.TargetFolder, "thumbnails");
            thumbnailProjectSettings.ProjectName = this.WebAlbumSettings.ProjectName + "_thumbs";

            return thumbnailProjectSettings;
        }

        public virtual bool CanBeMixedWithOtherAlbums()
        {
            return true;
        }

        #endregion
    }
}
