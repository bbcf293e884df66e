/*
 * Chooses the album handler for a set of project settings and caches the downloaded HTML of each
 * site URL so the handlers can share it. The constructor builds a fixed, ordered list of
 * candidates, most of which receive the factory itself. GetWebAlbum returns the first candidate
 * whose CanHandleGivenSettings accepts, so list order sets priority. GetSiteUriPage fetches each
 * page once per index and then serves it from the cache, and SetSiteUriPage can preload or
 * overwrite an entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SiteDumperCore.Settings;

namespace SiteDumperCore.WebAlbums {
    public class WebAlbumFactory {

        private ProjectSettings webAlbumSettings;
        /// <summary>
        /// HTML page text keyed by index into SiteUrls.
        /// </summary>
        private Dictionary<int, string> siteUriPages;

        private List<WebAlbum> allWebAlbums;

        public WebAlbumFactory( ProjectSettings webAlbumSettings ) {
            if ( webAlbumSettings == null ) {
                throw new ArgumentNullException( "webAlbumSettings",
                    "You must provide the settings to evaluate" );
            }

            // A settings object with no site URLs is rejected up front.
            if ( webAlbumSettings.SiteUrls.Length == 0 ) {
                throw new ArgumentException( "The given project settings  must contain at least one site url.", "webAlbumSettings" );
            }

            this.webAlbumSettings = webAlbumSettings;

            siteUriPages = new Dictionary<int, string>();

            allWebAlbums = new List<WebAlbum>();
            // Earlier entries take priority in GetWebAlbum, so a handler added after the last
            // entry is reached only when every other candidate declines.
            allWebAlbums.Add( new FaceBookWebAlbum( WebAlbumSettings ) );
            allWebAlbums.Add( new AlbumWithRssAlternateWebAlbum( this ) );
            allWebAlbums.Add( new GenericRemoteHostedWithThumbnailsToPagesWebAlbum( this ) );
            allWebAlbums.Add( new GenericEmbededImagesWebAlbum( this ) );
            allWebAlbums.Add( new GenericRemoteAndLocalThumbnailsToPagesWebAlbum( this ) );
            allWebAlbums.Add( new GenericWebAlbum( WebAlbumSettings ) );
        }

        public ProjectSettings WebAlbumSettings {
            get { return webAlbumSettings; }
        }

        /// <summary>
        /// Gets the first web album that is able to handle the settings. Throws if none can be found.
        /// </summary>
        public WebAlbum GetWebAlbum() {
            // Each call re-runs the checks from the start. A check may download the first site
            // page through GetSiteUriPage, which is cached after the first fetch.
            foreach ( WebAlbum curAlbum in allWebAlbums ) {
                if ( curAlbum.CanHandleGivenSettings() ) {
                    return curAlbum;
                }
            }

            // The message lists every site URL followed by a space, for example "a b " for two
            // URLs.
            StringBuilder sb = new StringBuilder();
            if ( webAlbumSettings != null && webAlbumSettings.SiteUrls != null ) {
                foreach ( string curUrl in webAlbumSettings.SiteUrls ) {
                    sb.AppendFormat( "{0} ", curUrl );
                }
            }
            throw new ArgumentOutOfRangeException( "webAlbumSettings", "Unable to find a WebAlbum type for the given settings. " + sb.ToString() );
        }

        public WebAlbumType GetWebAlbumType() {
            WebAlbum currentWebAlbum = GetWebAlbum();
            return currentWebAlbum.GetWebAlbumType();
        }

        public void SetSiteUriPage( int index, string pageData ) {
            // Remove followed by Add acts as an overwrite, so any cached download for the same
            // index is discarded.
            if ( siteUriPages.ContainsKey( index ) ) {
                siteUriPages.Remove( index );
            }
            siteUriPages.Add( index, pageData );
        }

        public string GetSiteUriPage( int index ) {
            if ( !siteUriPages.ContainsKey( index ) ) {
                // An index past the end of SiteUrls, or a null URL, yields an empty string that is
                // not cached, so every such call checks again.
                if ( index >= WebAlbumSettings.SiteUrls.Length ) {
                    return string.Empty;
                }

                string curSiteUrl = WebAlbumSettings.SiteUrls[index];

                if ( curSiteUrl == null ) {
                    return string.Empty;
                }

                // A relative or malformed URL makes the Uri constructor throw UriFormatException.
                Uri uri = new Uri( curSiteUrl, UriKind.Absolute );
                RenreNia.Net.EnhancedWebClient webClient = new RenreNia.Net.EnhancedWebClient();
                webClient.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.0;+Q312461;+.NET+CLR+1.0.3705)";
                // A configured user agent overrides the built-in default string.
                if ( webAlbumSettings.UserAgent != null ) {
                    webClient.UserAgent = webAlbumSettings.UserAgent;
                }

                webClient.SetCookiesFromClientString( WebAlbumSettings.Cookies );
                string targetPageData = webClient.DownloadStringOriginal( uri );
                // Only a completed download reaches the cache; if the download throws, nothing is
                // stored and the next call tries again.
                siteUriPages.Add( index, targetPageData );
            }
            return siteUriPages[index];
        }
    }
}
