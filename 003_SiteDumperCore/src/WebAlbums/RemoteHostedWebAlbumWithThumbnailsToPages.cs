using System;
using System.Collections.Generic;
using SiteDumperCore.Settings;
using SiteDumperCore.PageRenameRules;
using SiteDumperCore.PageCleanupRules;
using SiteDumperCore.DumpCleanupRules;
using RenreNia.Net.HtmlParserEngine;

namespace SiteDumperCore.WebAlbums {
    public abstract class RemoteHostedWebAlbumWithThumbnailsToPages : WebAlbumWithThumbnails, WebAlbum {

        private ThumbnailCollection thumbnails;

        public bool CredentialsNeeded() {
            return false;
        }

        public bool VerifyCredentials( string username, string password ) {
            throw new NotSupportedException();
        }

        public bool ThumbnailsAvailable() {
            return true;
        }

        public abstract ProjectSettings WebAlbumSettings {
            get;
        }

        public abstract WebAlbumFactory WebAlbumFactory {
            get;
        }

        public ProjectSettings GetDownloaderProjectSettings() {
            if ( thumbnails == null ) {
                thumbnails = DownloadThumbnailCollection();
            }
            return GetDownloaderProjectSettings( thumbnails );
        }

        public ProjectSettings GetDownloaderProjectSettings( IEnumerable<Thumbnail> thumbnailsToDownload ) {
            if ( !CanHandleGivenSettings() ) {
                throw new InvalidOperationException( "The album cannot handle the given settings" );
            }

            ProjectSettings settings = new ProjectSettings();

            TransformThumbnailTargets( thumbnailsToDownload );

            // Add the targets
            foreach ( Thumbnail curThumbnail in thumbnailsToDownload ) {
                settings.AddSiteUrl( curThumbnail.TargetUrl );
                settings.Referrer = curThumbnail.SourcePageUrl;
            }

            PageRenameRuleCollection renameRules = new PageRenameRuleCollection();
            renameRules.Add( new IndexPageName( "index.htm" ) );
            renameRules.Add( new SquishQueryStringIntoName() );
            renameRules.Add( new ChangeExtension( ".aspx", ".htm" ) );
            renameRules.Add( new ChangeExtension( ".asp", ".htm" ) );
            renameRules.Add( new ChangeExtension( ".php", ".htm" ) );

            PageCleanupRuleCollection cleanupRules = new PageCleanupRuleCollection();
            cleanupRules.Add( new RemoveComments() );

            DumpCleanupRuleCollection dumpRules = new DumpCleanupRuleCollection();
            dumpRules.Add( new DeleteAllExtensionsExcept( ".jpg", ".jpeg", ".gif", ".png" ) );
            dumpRules.Add( new DeleteImagesSmallerThan( 250, 250 ) );
            dumpRules.Add( new MoveAllFilesToRootFolder() );
            dumpRules.Add( new DeleteEmptyFolders() );

            settings.PageCleanupRules = cleanupRules.Rules();
            settings.PageRenameRules = renameRules.Rules();
            settings.DumpCleanupRules = dumpRules.Rules();

            settings.MaximumDepth = this.MaximumDepth;
            settings.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";
            if ( WebAlbumSettings.UserAgent != null ) {
                settings.UserAgent = WebAlbumSettings.UserAgent;
            }
            settings.TargetFolder = WebAlbumSettings.TargetFolder;
            settings.ProjectName = WebAlbumSettings.ProjectName;
            settings.MaximumRetryCount = 2;
            settings.MinimumSleepBetweenRetries = new TimeSpan( 0, 0, 1 );

            // Only dump the current thumbnail pages. We are storing the reference and do not need the entire sites
            string[] thumbFilenames = { ".jpg", ".jpeg", ".gif", ".png" };
            settings.SetPageAtDepthUrlEnds( this.MaximumDepth, thumbFilenames );

            return settings;
        }

        public bool CanHandleGivenSettings() {
            // this class can handle it if
            // 1. There is exactly one scan url
            if ( WebAlbumSettings == null || WebAlbumSettings.SiteUrls.Length != 1 ) {
                // must have 1 site url
                return false;
            }
            // Must have the webAlbumFactory for the thumbnails
            if ( this.WebAlbumFactory == null ) {
                // The Factory is required for GetThumbnails()
                return false;
            }

            // 2. The site url is a valid, absolute uri
            string siteUrl = WebAlbumSettings.SiteUrls[0];
            if ( !Uri.IsWellFormedUriString( siteUrl, UriKind.Absolute ) ) {
                return false;
            }

            // 3. There are at least three thumbnails in this page
            if ( thumbnails == null ) {
                thumbnails = DownloadThumbnailCollection();
            }
            if ( thumbnails.Thumbnails.Length >= 3 ) {
                return true;
            }

            return false;
        }

        public void InitializeThumbnailList() {
            thumbnails = DownloadThumbnailCollection();
        }

        public override ThumbnailCollection GetThumbnails() {
            return thumbnails;
        }

        protected virtual ThumbnailCollection DownloadThumbnailCollection() {
            if ( this.thumbnails != null ) {
                return this.thumbnails;
            }

            if ( WebAlbumSettings.SiteUrls.Length == 0 ) {
                // Can't do this
                return new ThumbnailCollection();
            }

            string siteUrl = WebAlbumSettings.SiteUrls[0];
            Uri sourceUri = new Uri( siteUrl, UriKind.Absolute );
            if ( !( sourceUri.Scheme.ToLower().StartsWith( "http" ) ) ) {
                // Only HTTP/HTTPS pages
                return new ThumbnailCollection();
            }

            string siteUrlPage = this.WebAlbumFactory.GetSiteUriPage( 0 );
            HtmlToken[] htmlTokens = HtmlToken.GetHtmlTokens( siteUrlPage );

            ThumbnailCollection thumbnails = new ThumbnailCollection();
            for ( int i = 0; i < htmlTokens.Length; i++ ) {
                HtmlToken curToken = htmlTokens[i];
                // This only works if the target thumbnail isn't available directly. I.e. the program is good enough to get
                // the scaled down vesion from the page but in order to be good... we need the larger one from the next page
                if ( curToken.IsHtmlAnchor() ) {
                    string target = curToken.GetAttribute( "href" );
                    // See if the target is a local web site link. Note the "./" processing does not affect this
                    if ( IsSiteImagePageLink( target ) ) {
                        // now see if the first image within is a match
                        if ( ( i + 1 < htmlTokens.Length ) && htmlTokens[i + 1].IsImg() ) {
                            string thumbUrl = htmlTokens[i + 1].GetAttribute( "src" );
                            if ( IsThumbnailLink( thumbUrl ) ) {
                                // We found one - add it to the collection
                                Thumbnail thumbnail = new Thumbnail();
                                thumbnail.Url = thumbUrl;
                                thumbnail.TargetUrl = target;
                                thumbnails.AddThumbnail( thumbnail );
                            }
                        }
                    }
                }
            }

            return thumbnails;
        }

        public abstract WebAlbumType GetWebAlbumType();

        public abstract bool IsSiteImagePageLink( string link );

        public abstract bool IsThumbnailLink( string link );

        public abstract int MaximumDepth {
            get;
        }

        /// <summary>
        /// Gets the project settings to download the thumbnails of a webalbum.
        /// </summary>
        /// <returns>Project settings that will be set to thumbnails. Will add this to dump cleanup rules per caller discretion</returns>
        /// <remarks>
        /// The target folder has "thumbnails" added to the album's target folder automatically.
        /// </remarks>
        protected override ProjectSettings GetThumbnailDownloaderProjectSettings() {
            if ( !CanHandleGivenSettings() ) {
                throw new InvalidOperationException( "The album cannot handle the given settings" );
            }

            ProjectSettings settings = new ProjectSettings();

            // Add the targets
            if ( thumbnails == null ) {
                thumbnails = DownloadThumbnailCollection();
            }
            foreach ( Thumbnail curThumbnail in thumbnails ) {
                settings.AddStartPage( curThumbnail.GetDownloadStartPage() );
            }

            PageRenameRuleCollection renameRules = new PageRenameRuleCollection();
            renameRules.Add( new IndexPageName( "index.htm" ) );
            renameRules.Add( new SquishQueryStringIntoName() );
            renameRules.Add( new ChangeExtension( ".aspx", ".htm" ) );
            renameRules.Add( new ChangeExtension( ".asp", ".htm" ) );
            renameRules.Add( new ChangeExtension( ".php", ".htm" ) );

            PageCleanupRuleCollection cleanupRules = new PageCleanupRuleCollection();
            cleanupRules.Add( new RemoveComments() );

            DumpCleanupRuleCollection dumpRules = new DumpCleanupRuleCollection();

            settings.PageCleanupRules = cleanupRules.Rules();
            settings.PageRenameRules = renameRules.Rules();
            settings.DumpCleanupRules = dumpRules.Rules();

            settings.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";
            if ( WebAlbumSettings.UserAgent != null ) {
                settings.UserAgent = WebAlbumSettings.UserAgent;
            }
            settings.TargetFolder = System.IO.Path.Combine( WebAlbumSettings.TargetFolder, "thumbnails" );
            settings.ProjectName = WebAlbumSettings.ProjectName + "_thumbs";
            settings.MaximumRetryCount = 2;
            settings.MinimumSleepBetweenRetries = new TimeSpan( 0, 0, 1 );

            return settings;
        }

        public virtual bool CanBeMixedWithOtherAlbums() {
            return true;
        }

        public void TransformThumbnailTargets( IEnumerable<Thumbnail> thumbnailsToDownload ) {
            foreach ( Thumbnail thumb in thumbnailsToDownload ) {
                ThumbnailTransformation.ApplyMatchingTransformationsToThumbnail( thumb );
            }
        }
    }
}
