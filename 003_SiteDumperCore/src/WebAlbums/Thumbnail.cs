/*
 * Describes one image link from an album page, with its source page, local path, download flag and
 * an ID generated at construction. GetDownloadStartPage turns it into a StartPage whose
 * StartPageId is that ID, which the dumper copies into the Page's PageId.
 */
using System;

namespace SiteDumperCore.WebAlbums
{
    public class Thumbnail
    {
        private string url;
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        string targetUrl;
        string localFilePath;
        public string LocalFilePath
        {
            get { return localFilePath; }
            set { localFilePath = value; }
        }

        bool downloaded;
        public bool Downloaded
        {
            get { return downloaded; }
            set { downloaded = value; }
        }

        public string ImageFileName
        {
            get
            {
                if (url == null)
                {
                    return String.Empty;
                }

                string[] fragments = url.Split(new char[] { '/' });
                return fragments[fragments.Length - 1];
            }
        }

        public string Host
        {
            get
            {
                // Null, relative or malformed URLs all give an empty string rather than throwing.
                if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
                {
                    return String.Empty;
                }
                else
                {
                    Uri uri = new Uri(url, UriKind.Absolute);
                    return uri.Host;
                }
            }
        }

        public string TargetUrl
        {
            get { return targetUrl; }
            set { targetUrl = value; }
        }

        string sourcePageUrl;
        public string SourcePageUrl
        {
            get { return sourcePageUrl; }
            set { sourcePageUrl = value; }
        }

        string thumbnailId;
        public string ThumbnailId
        {
            get { return thumbnailId; }
            set { thumbnailId = value; }
        }

        public Thumbnail()
        {
            // Each instance gets its own GUID string unless the ThumbnailId setter replaces it.
            thumbnailId = Guid.NewGuid().ToString();
        }

        public StartPage GetDownloadStartPage()
        {
            StartPage startPage = new StartPage(Url);
            startPage.StartPageId = ThumbnailId;

            // The referrer is set only when the source page URL is absolute; otherwise the
            // StartPage keeps whatever its constructor gave it.
            if (Uri.IsWellFormedUriString(SourcePageUrl, UriKind.Absolute))
            {
                startPage.Referrer = SourcePageUrl;
            }

            return startPage;
        }
    }
}
