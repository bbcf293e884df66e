/*
 * Downloads one Page to a temporary file through a web client set up from the project settings
 * (user agent, referrer, cookies, proxy, credentials, timeout). For HTML it applies the cleanup
 * rules, raises the in-scope links as new pages, rewrites links to local paths and writes the
 * result; other content is copied as it is. Client progress is forwarded as an event whose
 * listeners can cancel, and errors are reported through an event. In scan-only mode the
 * temporary file goes into the target folder and only link discovery happens. The downloader
 * changes the Page it is given: retry count, headers, local path and Downloaded.
 */
using System;
using System.IO;
using RenreNia.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using SiteDumperCore.Settings;
using SiteDumperCore.HtmlParserEngine;


namespace SiteDumperCore
{
    /// <summary>
    /// Downloads a page and raises events for download progress, errors
    /// and when new pages are found
    /// </summary>
    public class PageDownloader
    {
        /// <summary>
        /// A bad exception has been raised in the running of the PageDownloader.
        /// </summary>
        public event EventHandler<PageDownloaderExceptionRaisedEventArgs> PageDownloaderExceptionRaised;
        /// <summary>
        /// Copying the delegate to a local first means a handler removed on another thread between
        /// the check and the call cannot cause a call on null.
        /// </summary>
        protected virtual void OnPageDownloaderExceptionRaised(
            PageDownloaderExceptionRaisedEventArgs e)
        {
            EventHandler<PageDownloaderExceptionRaisedEventArgs> handler =
                PageDownloaderExceptionRaised;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Set at the start of DownloadPage and cleared at its end.
        /// </summary>
        private bool working;
        /// <summary>
        /// True if this page is in the process of being downloaded.
        /// </summary>
        public bool Working
        {
            get
            {
                return working;
            }
        }

        /// <summary>
        /// New (hopefully relevent) pages have been discovered and are ready to be 
        /// added to the processing queue.
        /// </summary>
        public event EventHandler<PageDownloaderNewPagesFoundEventArgument> PageDownloaderNewPagesFound;
        protected virtual void OnPageDownloaderNewPagesFound(
            PageDownloaderNewPagesFoundEventArgument e)
        {
            EventHandler<PageDownloaderNewPagesFoundEventArgument> handler =
                PageDownloaderNewPagesFound;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Notification of how much data has been downloaded for a given package.
        /// </summary>
        public event EventHandler<PageDownloadProgressEventArgs> PageDownloadProgress;
        protected void OnPageDownloadProgress(PageDownloadProgressEventArgs e)
        {
            EventHandler<PageDownloadProgressEventArgs> handler;
            
            handler = PageDownloadProgress;

            if (handler != null)
            {
                handler(this, e);
            }            
        }

        private Page page;

        private ProjectSettings projectSettings;


        /// <summary>
        /// The page is required; it is the object every later step reads from and updates.
        /// </summary>
        public PageDownloader(Page page, ProjectSettings projectSettings)
        {
            this.page = page;
            this.projectSettings = projectSettings;
        }


        /// <summary>
        /// Downloads a page
        /// </summary>
        public void DownloadPage()
        {
            working = true;

            try
            {
                // The attempt is counted and time-stamped before any request, so failed attempts
                // count too.
                page.IncDownloadRetryCount();
                EnhancedWebClient enhancedWebClient = new EnhancedWebClient();
                enhancedWebClient.DownloadProgress += new EventHandler<DownloadProgressEventArgs>(
                    enhancedWebClient_DownloadProgress);

                if (projectSettings != null &&
                    projectSettings.UserAgent != null)
                {
                    enhancedWebClient.UserAgent = projectSettings.UserAgent;
                }

                // Sends the referring page's URL as the Referer header; the 403 branch below
                // clears Referrer so later attempts send none.
                if (page.Referrer != null)
                    enhancedWebClient.Referer = page.Referrer.Url.AbsoluteUri;

                // Cookies are sent as one "name=value; name=value" string: the page's own, built by
                // GetCookieString, else the project's Cookies.
                if (projectSettings != null && projectSettings.SetCookies)
                    enhancedWebClient.SetCookiesFromClientString(page.Cookies != null ? GetCookieString(page.Cookies) : projectSettings.Cookies);

                if (projectSettings != null && projectSettings.SetProxy)
                    enhancedWebClient.SetProxy(projectSettings.ProxyHost,
                        projectSettings.ProxyPort);

                if (projectSettings != null)
                {
                    // Credentials are looked up for this page's URL, so different sites can use
                    // different logins.
                    SiteCredentials siteCredentials = 
                        projectSettings.FindSiteCredentials(page.Url);

                    if (siteCredentials != null)
                        enhancedWebClient.Credentials =
                            new NetworkCredential(siteCredentials.Username,
                                                  siteCredentials.Password);
                }

                // When a file already has the name of the page's folder, the folder cannot be
                // created, so the page is marked downloaded and skipped.
                String folderPath = Path.GetDirectoryName(page.LocalFilePath);

                if (File.Exists(folderPath))
                {
                    page.Downloaded = true;
                    working = false;
                    return;
                }

                // Reading this property fixes a GUID .tmp name in the page's folder for this page.
                string tempFilePath = page.TemporaryDownloadFilePath;

                if (!projectSettings.ScanOnly)
                {
                    Directory.CreateDirectory(folderPath);
                }
                else
                {
                    // Scan-only mode creates no page folders, so the download goes to a fresh .tmp
                    // file in the target folder.
                    tempFilePath = Path.Combine(
                        projectSettings.TargetFolder,
                        Guid.NewGuid().ToString() + ".tmp");
                }

                try
                {
                    enhancedWebClient.WebRequestTimeout = 
                        projectSettings.WebRequestTimeout;
                    enhancedWebClient.DownloadFile(page.Url, tempFilePath);
                    // The response metadata is copied to the page right after the download,
                    // because the HTML check, attachment naming and IsImage read it.
                    page.ContentType = enhancedWebClient.ContentType;
                    page.ContentDisposition =
                        enhancedWebClient.ContentDisposition;
                    page.LastModified = enhancedWebClient.LastModified;

                    if (projectSettings != null && projectSettings.SaveCookies)
                    {
                        throw new Exception("Cookie saving is not implemented yet.");
                    }
                }
                catch (WebException webException)
                {
                    // Every web error is reported first; the branches below only choose a
                    // follow-up.
                    OnPageDownloaderExceptionRaised(
                        new PageDownloaderExceptionRaisedEventArgs(page, webException));

                    if (webException.Status != WebExceptionStatus.Timeout)
                    {
                        if (Path.GetExtension(page.LocalFileName) == string.Empty)
                        {
                            if (!page.Url.AbsoluteUri.EndsWith("/"))
                            {
                                // this section is for detecting a directory url that does not 
                                // have a trailing '/'
                                // we retry the download with the / as many asp sites will
                                // redirect from /somedir to /somedir/

                                Page newPage = page.GetRelatedPage(
                                    new Uri(page.Url.AbsoluteUri + "/"));

                                OnPageDownloaderNewPagesFound(
                                    new PageDownloaderNewPagesFoundEventArgument(page, newPage));

                                // Marks the original page downloaded so that the slash-ended page
                                // replaces it.
                                page.Downloaded = true;
                            }
                        }else if(webException.Message.EndsWith(
                            "The remote server returned an error: (403) Forbidden.")){
                                //this happens for pages with urls that contain ../../../../../..
                                //to prevent errors we set the referrer to null to prevent
                                //this again
                                page.Referrer = null;
                        }
                    }

                    working = false;
                    return;
                }

                // When a progress listener cancelled, nothing is parsed or saved and the temporary
                // file is deleted; the page is still marked downloaded at the end.
                if (!enhancedWebClient.DownloadCancelled)
                {
                    string rawDownloadedPageData = string.Empty;

                    // Read as text, as UTF-8 unless a byte order mark says otherwise, so the
                    // check, cleanup and rewrite all work on a string. When the Content-Type
                    // header, or else a meta tag, declares a known charset, the page is read and
                    // written in that charset.
                    rawDownloadedPageData = File.ReadAllText(tempFilePath);
                    Encoding encoding = Encoding.UTF8;
                    Match charset = Regex.Match(page.ContentType + rawDownloadedPageData,
                        "(^[^<]*|<meta[^>]+)charset=[\"']?([\\w.:-]+)", RegexOptions.IgnoreCase);
                    try
                    {
                        if (charset.Success)
                        {
                            encoding = Encoding.GetEncoding(charset.Groups[2].Value);
                            rawDownloadedPageData = File.ReadAllText(tempFilePath, encoding);
                        }
                    }
                    catch (ArgumentException)
                    {
                        //an unknown charset leaves the page as UTF-8
                    }

                    // check if the file has a "Content-Disposition: attachment'
                    // if it does we recreate the local file path to avoid
                    // failue with attachments that do NOT have an extension.
                    if (!string.IsNullOrEmpty(page.ContentDisposition))
                        page.CreateNewLocalFilePath();


                    // Treated as HTML by content type, or when "body>" appears after the first
                    // character, so pages served under another type but holding body tags are
                    // still parsed.
                    if (page.IsHtml() || rawDownloadedPageData.ToLower().IndexOf("body>") > 0)
                    {
                        HtmlParser htmlParser = new HtmlParser();

                        // Cleanup runs before link extraction and rewriting, so both see the
                        // cleaned markup.
                        rawDownloadedPageData =
                            page.PageCleanupRules.PageCleanup(rawDownloadedPageData);

                        PageCollection newPages 
                            = GetPagesFromPageData(rawDownloadedPageData);

                        // Found pages are raised in scan-only mode as well; newPages is null when
                        // the parser returns no link array.
                        OnPageDownloaderNewPagesFound(
                            new PageDownloaderNewPagesFoundEventArgument(page, newPages));

                        if (!projectSettings.ScanOnly)
                        {
                            // Links are rewritten with the same comparison type and rename rules
                            // used for discovery and naming, so they point at the names the linked
                            // pages will be saved under.
                            rawDownloadedPageData = htmlParser.UpdatePageLinksWithRelativeLinks(
                                rawDownloadedPageData,
                                page.Url,
                                projectSettings.UrlComparisonType,
                                page.PageRenameRules);

                            // A folder at the chosen path forces a new, numbered path before
                            // writing.
                            if (page.IsFileColidingOnDisk())
                                page.CreateNewLocalFilePath();

                            File.WriteAllBytes(
                                page.LocalFilePath,
                                encoding.GetBytes(rawDownloadedPageData));

                        }
                    }
                    else
                    {
                        if (!projectSettings.ScanOnly)
                        {
                            if (page.IsFileColidingOnDisk())
                                page.CreateNewLocalFilePath();

                            // File.Copy does not overwrite; if the target exists, the exception
                            // reaches the outer catch, which reports it.
                            File.Copy(tempFilePath, page.LocalFilePath);
                        }
                    }

                    try
                    {
                        // Only IOException is ignored here; other errors reach the outer catch.
                        File.Delete(tempFilePath);
                    }
                    catch (IOException)
                    {
                        //swallow exceptions for this - it does not matter too much
                    }

                }
                else
                {
                    File.Delete(tempFilePath);
                }



            }
            catch (System.Threading.ThreadAbortException)
            {
                // A stopped or paused threaded dump aborts its workers; that is not a page error.
                throw;
            }
            catch (Exception exception)
            {
                // Any other error is reported as well, and the page is left not downloaded.
                OnPageDownloaderExceptionRaised(
                    new PageDownloaderExceptionRaisedEventArgs(page, exception));
                working = false;
                return;
            }

            // Reached after a save or a cancellation; the web error, folder-clash and other error
            // paths return earlier.
            page.Downloaded = true;
            working = false;
        }

        /// <summary>
        /// Wraps the client's byte counts and content type for this downloader's listeners, then
        /// copies their CancelDownload back so that any listener can stop the client.
        /// </summary>
        void enhancedWebClient_DownloadProgress(object sender, DownloadProgressEventArgs e)
        {
            PageDownloadProgressEventArgs args = new PageDownloadProgressEventArgs(
                this.page, null, e.BytesDownloaded, e.TotalBytes, e.ContentType);

            OnPageDownloadProgress(args);

            e.CancelDownload = args.CancelDownload;
        }




        public PageCollection GetPagesFromPageData(string pageData)
        {

            PageCollection list = new PageCollection();

            SiteDumperCore.HtmlParserEngine.HtmlParser htmlParser 
                = new HtmlParserEngine.HtmlParser(); ;

            string[] links = htmlParser.ParseForLinks(pageData, page.Url);

            if (links == null)
                return null;

            foreach (string link in links)
            {
                bool foundLink = false;

                if (projectSettings != null && projectSettings.IncludeThirdPartyImages)
                    if (link != null && (link.ToLower().EndsWith(".jpg") || link.ToLower().EndsWith(".gif")))
                    {
                        foundLink = true;
                    }

                if (HtmlParser.IsTargetUrl(page.Url, link, projectSettings.UrlComparisonType))
                {
                    foundLink = true;
                }

                if (foundLink && link.IndexOf("javascript") != -1)
                    foundLink = false;

                if (foundLink)
                {
                    if (link.LastIndexOf("http:") > 0 || link.LastIndexOf("https:") > 0)
                        foundLink = false;
                }

                if (foundLink)
                {
                    string useLink = link;
                    useLink = useLink.Replace("&amp;", "&");

                    // new Uri throws on a relative string, so each kept link must be absolute.
                    Page newPage = page.GetRelatedPage(
                        new Uri(useLink));

                    list.Add(newPage);
                }
            }


            return list;
        }


        /// <summary>
        /// Joins the cookies as "a=1; b=2" for two cookies a=1 and b=2; returns an empty string for
        /// null or no cookies.
        /// </summary>
        private string GetCookieString(WebCookie[] cookies)
        {
            if (cookies == null || cookies.Length == 0)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            foreach (WebCookie cookie in cookies)
            {
                if (sb.Length > 0)
                    sb.Append("; ");

                sb.AppendFormat("{0}={1}", cookie.Name, cookie.Value);
            }

            return sb.ToString();
        }
    }
}
