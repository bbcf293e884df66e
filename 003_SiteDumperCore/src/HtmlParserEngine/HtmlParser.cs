using System;
using System.Collections.Generic;
using RenreNia.Net.HtmlParserEngine;
using SiteDumperCore.PageRenameRules;


namespace SiteDumperCore.HtmlParserEngine
{
    /// <summary>
    /// Provides features for parsing html documents and generating replacement documents.
    /// </summary>
    public class HtmlParser
    {
        /// <summary>
        /// Gets the tokens with links found in the given HTML document.
        /// </summary>
        /// <param name="htmlData">The HTML data.</param>
        /// <param name="currentPageUrl">The current page URL.</param>
        /// <returns></returns>
        public HtmlTokenWithLink[] GetTokensWithLinks(string htmlData, Uri currentPageUrl)
        {
            var results = new List<HtmlTokenWithLink>();
            var htmlTokens = HtmlToken.GetHtmlTokens(htmlData);
            foreach (var item in htmlTokens)
            {
                HtmlTokenWithLink tokenWithLink = null;
                if (item.TokenString.StartsWith("<") && !item.IsComment())
                {
                    if (item.Href != String.Empty)
                    {
                        tokenWithLink = new HtmlTokenWithLink(item, item.Href, currentPageUrl);
                    }
                    if (item.Src != String.Empty)
                    {
                        tokenWithLink = new HtmlTokenWithLink(item, item.Src, currentPageUrl);
                    }
                    if (item.IsMetaRefreshTag())
                    {
                        tokenWithLink = new HtmlTokenWithLink(item, item.MetaRefreshTarget, currentPageUrl);
                    }
                    if (tokenWithLink != null)
                    {
                        results.Add(tokenWithLink);
                    }
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Parses for relative links and returns them as absolute links.
        /// </summary>
        /// <param name="htmlData">The HTML data.</param>
        /// <param name="currentPageUrl">The current page URL to use as base URI.</param>
        /// <returns></returns>
        public string[] ParseForLinks(string htmlData, Uri currentPageUrl)
        {
            var results = new List<string>();
            try
            {
                var tokensWithLink = this.GetTokensWithLinks(htmlData, currentPageUrl);
                foreach (var item in tokensWithLink)
                {
                    results.Add(item.AbsoluteLink);
                }

            }
            catch (Exception)
            {
            }
            return results.ToArray();
        }

        /// <summary>
        /// Updates the page links: given a full HTML page and a list of target pages (with their decision flag),
        /// modifies links in the page to point to the right page on disk, instead of using the relative server path
        /// that might be the case for some links. In other words, if building a local off-line dump, images
        /// and css that do not exist on disk but that a page might be pointing to (i.e. "http://localhost:8080/img.gif"
        /// will be modified to something like "file://c:/downloads/localhost+8080/img.gif", and of course the flag 
        /// indicating whether something is a valid target page or not will be used to perform this determination.
        /// </summary>
        /// <param name="pageData">The page data.</param>
        /// <param name="currentPageUrl">The current page URL.</param>
        /// <param name="urlComparisonType">Type of the URL comparison.</param>
        /// <param name="pageRenameRules">The page rename rules.</param>
        /// <returns></returns>
        public string UpdatePageLinksWithRelativeLinks(string pageData, Uri currentPageUrl, UrlComparisonType urlComparisonType, PageRenameRuleCollection pageRenameRules)
        {
            string result = string.Empty;
            var tokensWithLink = this.GetTokensWithLinks(pageData, currentPageUrl);

            int position = 0;
            foreach (var item in tokensWithLink)
            {
                if (item.Link != null && item.Link != string.Empty && IsTargetUrl(currentPageUrl, item.Link, urlComparisonType))
                {
                    string[] linkAndFragment = item.RelativeLink.Split(new char[] { '#' }, 2);
                    string newLink = pageRenameRules.PageRename(linkAndFragment[0]) + (linkAndFragment.Length > 1 ? "#" + linkAndFragment[1] : string.Empty);
                    string newTokenString = item.TokenString.Replace(item.Link, newLink);
                    result = result + pageData.Substring(position, item.TokenStartInPage - position) + newTokenString;
                    position = item.TokenEndInPage + 1;
                }
            }
            result = result + pageData.Substring(position);
            return result;
        }
        /// <summary>
        /// Determines whether a given <see cref="Uri"/> is a target, given the <see cref="UrlComparisonType"/> to use, and 
        /// a the URI to compare against (which might be 100% absolute, 0% absolute or something in between).
        /// </summary>
        /// <param name="compareAgainst">The compare against.</param>
        /// <param name="link">The link.</param>
        /// <param name="urlComparisonType">Type of the URL comparison.</param>
        /// <returns></returns>
        public static bool IsTargetUrl(Uri compareAgainst, string link, UrlComparisonType urlComparisonType)
        {
            if (link == null || compareAgainst == null)
            {
                return false;
            }
            try
            {
                var uri = new Uri(compareAgainst, link);
                return UrlComparisonTypeHelper.UriMatches(compareAgainst, uri, urlComparisonType);
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the comments from an html page.
        /// </summary>
        /// <param name="pageData">The page data.</param>
        /// <returns></returns>
        public static string RemoveComments(string pageData)
        {
            string pd = pageData;
            string commentBegin = "<!--";
            string commentEnd = "-->";
            int foundCommentBegin = pd.IndexOf(commentBegin);
            while (foundCommentBegin >= 0)
            {
                int foundCommentEnd = pd.IndexOf(commentEnd, foundCommentBegin);
                if (foundCommentEnd < 0)
                {
                    pd = pd.Substring(0, foundCommentBegin);
                    break;
                }
                pd = pd.Substring(0, foundCommentBegin) + pd.Substring((foundCommentEnd+commentEnd.Length));
                foundCommentBegin = pd.IndexOf(commentBegin);
            }
            return pd;
        }
    }
}
