using System;
using System.Collections.Generic;
using SiteDumperCore.Settings;
using RenreNia.Net.HtmlParserEngine;
using SiteDumperCore.PageRenameRules;
using SiteDumperCore.PageCleanupRules;
using SiteDumperCore.DumpCleanupRules;

namespace SiteDumperCore.WebAlbums
{
    public class GenericEmbededImagesWebAlbum : WebAlbum
    {
        //
        // Load time constructor
        //
        public GenericEmbededImagesWebAlbum()
        {
            webAlbumSettings = null;
        }

        private ProjectSettings webAlbumSettings;
        private WebAlbumFactory webAlbumFactory;

        public GenericEmbededImagesWebAlbum(WebAlbumFactory webAlbumFactory)
        {
            if (webAlbumFactory == null)
            {
                throw new ArgumentNullException("webAlbumFactory");
            }
            this.webAlbumSettings = webAlbumFactory.WebAlbumSettings;
            this.webAlbumFactory = webAlbumFactory;
        }

        public virtual bool CanHandleLink(HtmlTokenWithLink token, HtmlTokenWithLink prevToken, string absoluteLink)
        {
            if (absoluteLink == null)
            {
                return false;
            }
            if (!Uri.IsWellFormedUriString(absoluteLink, UriKind.Absolute))
            {
                return false;
            }
            //
            // Filter out query strings on links
            //
            if (absoluteLink.IndexOf("?") > 0) // yes .. should be >0 and not >-1
            {
                return false;
            }
            if (token.IsImg() && (prevToken == null || !prevToken.IsHtmlAnchor()) && absoluteLink.ToLower().EndsWith(".jpg"))
            {
                //
                // We're going to add all JPG that are not
                // in links
                //
                return true;
            }
            return false;
        }

        /// <summary>
        /// Test to see if this site requires credentials to verify it can be downloaded.
        /// </summary>
        /// <returns>true, if yes</returns>
        public bool CredentialsNeeded()
        {
            return false;
        }

        /// <summary>
        /// Can compute thumbnail images
        /// </summary>
        /// <returns></returns>
        public bool ThumbnailsAvailable()
        {
            return false;
        }

        /// <summary>
        /// Given a settings with target site, calculate the settings
        /// needed to download and rename the thumbnails
        /// </summary>
        /// <returns></returns>
        public ProjectSettings GetDownloaderProjectSettings()
        {
            //
            // First, confirm we can handle this site (can handle given settings)
            //
            if (!CanHandleGivenSettings())
            {
                throw new InvalidOperationException("The album cannot handle the given settings");
            }

            ProjectSettings returnSettings = new ProjectSettings();
            //
            // Second, get path to page with thumbnails.
            // The web album website is usually the page in the site, but not always!
            //
            string startLocation = webAlbumSettings.SiteUrls[0];
            if (!Uri.IsWellFormedUriString(startLocation, System.UriKind.Absolute))
            {
                return null;
            }
            Uri siteUri = new Uri(startLocation, UriKind.Absolute);
            string pageToMonitor = this.webAlbumFactory.GetSiteUriPage(0);
            //
            // Third, parse page looking for links.
            // With what we found, add to siteUrls!
            //
            HtmlParserEngine.HtmlParser parser = new HtmlParserEngine.HtmlParser();
            HtmlTokenWithLink[] tokens = parser.GetTokensWithLinks(pageToMonitor, siteUri);
            for (int tokenIndex = 0; tokenIndex < tokens.Length; tokenIndex++)
            {
                HtmlTokenWithLink token = tokens[tokenIndex];
                HtmlTokenWithLink prevToken = null;
                if (tokenIndex > 0)
                {
                    prevToken = tokens[tokenIndex - 1];
                }
                if (CanHandleLink(token, prevToken, token.AbsoluteLink))
                {
                    returnSettings.AddSiteUrl(token.AbsoluteLink);
                }
            }
            //
            // Forth, create file name cleanup rules.
            // For web albums, anything ending in .jpg is a full size image.
            //
            PageRenameRuleCollection pageRenameRuleCollection = new PageRenameRuleCollection();
            pageRenameRuleCollection.Add(new PageRenameRules.IndexPageName("index.htm"));
            pageRenameRuleCollection.Add(new PageRenameRules.SquishQueryStringIntoName());
            pageRenameRuleCollection.Add(new PageRenameRules.ChangeExtension(".aspx", ".htm"));
            pageRenameRuleCollection.Add(new PageRenameRules.ChangeExtension(".asp", ".htm"));
            pageRenameRuleCollection.Add(new PageRenameRules.ChangeExtension(".php", ".htm"));

            PageCleanupRuleCollection pageCleanupRuleCollection = new PageCleanupRuleCollection();
            pageCleanupRuleCollection.Add(new PageCleanupRules.RemoveComments());

            DumpCleanupRuleCollection dumpCleanupRuleCollection = new DumpCleanupRuleCollection();
            dumpCleanupRuleCollection.Add(new DumpCleanupRules.DeleteAllExtensionsExcept(
                new string[] {
                    ".jpg", ".jpeg", ".gif", ".png"
                }
            ));

            dumpCleanupRuleCollection.Add(new DumpCleanupRules.MoveAllFilesToRootFolder());
            dumpCleanupRuleCollection.Add(new DumpCleanupRules.DeleteEmptyFolders());

            returnSettings.PageCleanupRules = pageCleanupRuleCollection.Rules();
            returnSettings.PageRenameRules = pageRenameRuleCollection.Rules();
            returnSettings.DumpCleanupRules = dumpCleanupRuleCollection.Rules();

            returnSettings.MaximumDepth = 1;
            returnSettings.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";
            if (webAlbumSettings.UserAgent != null)
            {
                returnSettings.UserAgent = webAlbumSettings.UserAgent;
            }
            returnSettings.TargetFolder = webAlbumSettings.TargetFolder;
            returnSettings.ProjectName = webAlbumSettings.ProjectName;
            return returnSettings;
        }

        public ProjectSettings GetDownloaderProjectSettings(IEnumerable<Thumbnail> thumbnailsToDownload)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Given a base url, see if we can compute the thumbnail images
        /// and how to download them and where to put them.
        /// </summary>
        /// <returns>true if we can, false if we cannot</returns>
        public bool CanHandleGivenSettings()
        {
            //
            // First, the site has to have one start page. Too many and confused
            // about what to do and none is useless.
            //
            if (webAlbumSettings == null || webAlbumSettings.SiteUrls.Length != 1)
            {
                return false;
            }
            if (webAlbumFactory == null)
            {
                return false;
            }
            //
            // Second, get path to start site
            //
            string startLocation = webAlbumSettings.SiteUrls[0];
            if (!Uri.IsWellFormedUriString(startLocation, System.UriKind.Absolute))
            {
                return false;
            }
            Uri siteUri = new Uri(startLocation, UriKind.Absolute);
            //
            // Third, get path to page with thumbnails.
            // This is usually the same page as the site, not always.
            //
            string pageToMonitor = this.webAlbumFactory.GetSiteUriPage(0);
            //
            // Fourth, parse page looking for embedded images.
            // If we find 3 or more matches, go with it!
            //
            HtmlParserEngine.HtmlParser parser = new HtmlParserEngine.HtmlParser();
            int matchCount = 0;
            HtmlTokenWithLink[] tokens = parser.GetTokensWithLinks(pageToMonitor, siteUri);
            for (int tokenIndex = 0; tokenIndex < tokens.Length; tokenIndex++)
            {
                HtmlTokenWithLink token = tokens[tokenIndex];
                HtmlTokenWithLink prevToken = null;
                if (tokenIndex > 0)
                {
                    prevToken = tokens[tokenIndex - 1];
                }
                if (CanHandleLink(token, prevToken, token.AbsoluteLink))
                {
                    matchCount++;
                }
            }
            if (matchCount >= 3)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// returns the type of dump for our list
        /// </summary>
        public virtual WebAlbumType GetWebAlbumType()
        {
            return WebAlbumType.GenericEmbededImages;
        }

        public void PageDownloaded(ProjectSettings settings, object sender, PageDownloadCompletedEventArgs e)
        {

        }

        public string WebAlbumMessage()
        {
            return null;
        }

        public virtual Boolean CanBeMixedWithOtherAlbums()
        {
            return true;
        }
    }
}
