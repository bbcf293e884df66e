using System;
using System.Collections.Generic;
using System.Net;

namespace RenreNia.Net.HtmlParserEngine
{
    /// <summary>
    /// A token that holds a link, with the link made absolute and made relative to the file the
    /// current page is saved in (host folder, then the server path with its query string and
    /// fragment). The attribute's HTML entities are decoded before the link is made absolute.
    /// </summary>
    public class HtmlTokenWithLink : HtmlToken
    {
        private string link;
        private string absoluteLink;
        private string relativeLink;

        public HtmlTokenWithLink(HtmlToken token, string link, Uri currentPageUrl)
            : base(token)
        {
            this.link = link;
            Uri absoluteUri;
            if (!Uri.TryCreate(currentPageUrl, WebUtility.HtmlDecode(link), out absoluteUri))
            {
                this.absoluteLink = link;
                this.relativeLink = link;
                return;
            }
            this.absoluteLink = absoluteUri.AbsoluteUri;
            this.relativeLink = GetRelativeLink(currentPageUrl, absoluteUri);
        }

        public string Link
        {
            get
            {
                return this.link;
            }
        }
        public string AbsoluteLink
        {
            get
            {
                return this.absoluteLink;
            }
        }
        public string RelativeLink
        {
            get
            {
                return this.relativeLink;
            }
        }

        private static string GetRelativeLink(Uri currentPageUrl, Uri target)
        {
            if (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps) return target.AbsoluteUri;

            List<string> currentFolder = new List<string>((currentPageUrl.Host + currentPageUrl.AbsolutePath).Split('/'));
            currentFolder.RemoveAt(currentFolder.Count - 1);
            string[] targetPath = (target.Host + target.AbsolutePath).Split('/');

            int common = 0;
            while (common < currentFolder.Count && common < targetPath.Length - 1 && currentFolder[common] == targetPath[common]) common++;

            string result = string.Empty;
            for (int i = common; i < currentFolder.Count; i++) result += "../";
            result += string.Join("/", targetPath, common, targetPath.Length - common) + target.Query + target.Fragment;
            if (result.Length == 0 || result.StartsWith("?") || result.StartsWith("#")) result = "./" + result;
            return result;
        }
    }
}
