using System;
using System.Collections.Generic;
using RenreNia.Net.HtmlParserEngine;
using SiteDumperCore.Settings;
using SiteDumperCore.DumpCleanupRules;
using SiteDumperCore.PageCleanupRules;
using SiteDumperCore.PageRenameRules;

namespace SiteDumperCore.WebAlbums {
    public class GenericRemoteHostedWithThumbnailsToPagesWebAlbum : RemoteHostedWebAlbumWithThumbnailsToPages {
        protected ProjectSettings webAlbumSettings;
        protected WebAlbumFactory webAlbumFactory;

        private ThumbnailCollection myThumbnails;

        public override ProjectSettings WebAlbumSettings {
            get { return webAlbumSettings; }
        }

        public override WebAlbumFactory WebAlbumFactory {
            get { return webAlbumFactory; }
        }

        public GenericRemoteHostedWithThumbnailsToPagesWebAlbum() {
            webAlbumSettings = null;
        }

        public GenericRemoteHostedWithThumbnailsToPagesWebAlbum( WebAlbumFactory webAlbumFactory ) {
            if ( webAlbumFactory == null ) {
                throw new ArgumentNullException( "webAlbumFactory" );
            }
            this.webAlbumSettings = webAlbumFactory.WebAlbumSettings;
            this.webAlbumFactory = webAlbumFactory;
        }

        public override WebAlbumType GetWebAlbumType() {
            return WebAlbumType.GenericRemoteHostedWithThumbnailsToPages;
        }

        public override bool IsSiteImagePageLink( string link ) {
            throw new NotSupportedException();
        }

        public override bool IsThumbnailLink( string link ) {
            throw new NotSupportedException();
        }
        public override int MaximumDepth {
            get {
                return 2;
            }
        }

        private bool ignoreCurrentSiteThumbnails = true;
        /// <summary>
        /// Generic thumbnails to pages will try to deteremine if a thumbnail points to the currently hosting site or not.
        /// 
        /// Defaults to true.
        /// </summary>
        public virtual bool IgnoreCurrentSiteThumbnails {
            get { return ignoreCurrentSiteThumbnails; }
            set { ignoreCurrentSiteThumbnails = value; }
        }

        protected override ThumbnailCollection DownloadThumbnailCollection() {
            if ( myThumbnails != null ) {
                return myThumbnails;
            }

            myThumbnails = new ThumbnailCollection();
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
            string sourceHost = Utility.GetBaseHost( siteUrl );

            string siteUrlPage = this.WebAlbumFactory.GetSiteUriPage( 0 );
            HtmlToken[] htmlTokens = HtmlToken.GetHtmlTokens( siteUrlPage );

            for ( int i = 0; i < htmlTokens.Length; i++ ) {
                HtmlToken curToken = htmlTokens[i];
                // This only works if the target thumbnail isn't available directly. I.e. the program is good enough to get
                // the scaled down vesion from the page but in order to be good... we need the larger one from the next page
                if ( curToken.IsHtmlAnchor() ) {
                    string target = curToken.GetAttribute( "href" );
                    // See if the target is a valid web url. If so, its not relative so don't modify
                    if ( !Uri.IsWellFormedUriString( target, UriKind.Absolute ) && Uri.IsWellFormedUriString( target, UriKind.Relative ) ) {
                        // Did not include the scheme, host, port. Make it a valid target
                        HtmlTokenWithLink token = new HtmlTokenWithLink( curToken, target, sourceUri );
                        target = token.AbsoluteLink;
                    }

                    // May or may not be the image next. Go forward at most
                    // 10 items without finding a close anchor </a>
                    int j = 1;
                    for ( int attempts = 10; ( i + j < htmlTokens.Length && htmlTokens[i + j].TokenString.ToLower().IndexOf( "</a>" ) == -1 ) && !htmlTokens[i + j].IsImg() && ( attempts - j >= 0 ); j++ ) {
                        // empty
                    }

                    // Handles the caption and other tokens between the anchor and the image
                    if ( ( i + j < htmlTokens.Length ) && htmlTokens[i + j].IsImg() ) {
                        target = RemoveRedirectors( target );
                        string thumbUrl = htmlTokens[i + j].GetAttribute( "src" );
                        if ( !Uri.IsWellFormedUriString( thumbUrl, UriKind.Absolute ) && Uri.IsWellFormedUriString( thumbUrl, UriKind.Relative ) ) {
                            HtmlTokenWithLink thumbImage = new HtmlTokenWithLink( htmlTokens[i + j], thumbUrl, sourceUri );
                            thumbUrl = thumbImage.AbsoluteLink;
                        }
                        if ( Uri.IsWellFormedUriString( target, UriKind.Absolute ) && Uri.IsWellFormedUriString( thumbUrl, UriKind.Absolute ) ) {
                            // We found one - add it to the collection
                            Thumbnail thumb = new Thumbnail();
                            thumb.Url = CleanThumbnailUrl( thumbUrl );
                            thumb.TargetUrl = target;
                            thumb.SourcePageUrl = siteUrl;
                            myThumbnails.AddThumbnail( thumb );
                        }
                    }
                }
            }
            // We have them all in to start with let's remove thumbnails that leach to this site and point to the source
            // pages on the host site.
            if ( IgnoreCurrentSiteThumbnails ) {
                Dictionary<string, int> mostPopularHosts = new Dictionary<string, int>();
                int maxCount = 0;
                foreach ( Thumbnail curThumb in myThumbnails ) {
                    string curThumbHost = Utility.GetBaseHost( curThumb.TargetUrl ).ToLower();
                    if ( sourceHost.ToLower() != curThumbHost && curThumbHost != string.Empty ) {
                        if ( !mostPopularHosts.ContainsKey( curThumbHost ) ) {
                            mostPopularHosts.Add( curThumbHost, 1 );
                        } else {
                            mostPopularHosts[curThumbHost] = mostPopularHosts[curThumbHost] + 1;
                        }
                        if ( mostPopularHosts[curThumbHost] > maxCount ) {
                            maxCount = mostPopularHosts[curThumbHost];
                        }
                    }
                }
                // Now go through it again, if the most popular count is more than 3, and not the sourceHost, 
                // remove any thumbnails that point back to this website.
                if ( maxCount > 3 ) {
                    ThumbnailCollection tempThumbList = new ThumbnailCollection();
                    foreach ( Thumbnail curThumb in myThumbnails ) {
                        string thumbTarget = Utility.GetBaseHost( curThumb.TargetUrl ).ToLower();
                        if ( sourceHost.ToLower() != thumbTarget ) {
                            tempThumbList.AddThumbnail( curThumb );
                        }
                    }
                    myThumbnails = tempThumbList;
                }
            }

            return myThumbnails;
        }

        private string RemoveRedirectors( string link ) {
            if ( link.ToLower().StartsWith( "http://anonym.to/?" ) ) {
                return link.Substring( "http://anonym.to/?".Length );
            } else if ( link.ToLower().StartsWith( "http://anonym.to?" ) ) {
                return link.Substring( "http://anonym.to?".Length );
            } else {
                return link;
            }
        }

        private string CleanThumbnailUrl( string link ) {
            // The /./ seems to cause a problem with this scraper for some reason
            if ( link == null ) {
                return string.Empty;
            }

            string temp = link;
            temp = temp.Replace( "/./", "/" );
            return temp;
        }
    }
}
