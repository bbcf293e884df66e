/*
 * Models one web page to be mirrored: its URL, the server path taken from it, and where its file
 * will live on disk. The local file path is built on demand from the target directory and the
 * rename rules, then cached. Setting Url, ServerPath or TargetDirectory clears the cache, and when
 * the path is taken on disk a number is added to the name until it is free. The downloader fills
 * in the download state (retry count, last attempt, headers, content type and disposition), and
 * that state drives the HTML and image checks and the naming of attachments. Pages made from this
 * one share its rules and target directory. UrlComparisonTypeHelper decides whether a link's host
 * is in scope for a given comparison type.
 */
namespace SiteDumperCore
{
    using System;
    using System.Web;
    using System.Collections.Generic;
    using SiteDumperCore.PageRenameRules;
    using SiteDumperCore.PageCleanupRules;
    using System.IO;
    using System.Net;

    /// <summary>
    /// This class stores the information about a page on the internet
    /// </summary>
    [Serializable()]
    public class Page
    {
        #region Constants

        public const string DefaultPageName = "index.aspx";

        #endregion

        #region Fields

        /// <summary>
        /// The downloader sets this to true after an attempt ends, including some failed attempts;
        /// IsImage switches between content type and file name on it.
        /// </summary>
        private bool downloaded;
        private bool completed;

        private System.Uri url;
        private string serverPath;
        /// <summary>
        /// Cache for LocalFilePath: null means the path is rebuilt, and checked against the disk,
        /// on the next read.
        /// </summary>
        private string localFilePath;
        /// <summary>
        /// Once created this name is kept, even if the local path is later changed.
        /// </summary>
        private string temporaryDownloadFilePath;

        private PageRenameRuleCollection pageRenameRules;
        private PageCleanupRuleCollection pageCleanupRules;


        private string targetDirectory;
        private PageCollection parentCollection;

        /// <summary>
        /// Changed only through IncDownloadRetryCount, so it counts attempts started, not
        /// successes.
        /// </summary>
        private int downloadRetryCount;
        private DateTime lastDownloadAttempt;

        private WebCookie[] cookies;

        private Page referrer;
        /// <summary>
        /// Replaced by a new, longer array on each AddChildPage call; null until the first child is
        /// added.
        /// </summary>
        private Page[] childPages;

        private int pageDepth;

        private WebHeaderCollection responseHeaders;

        /// <summary>
        /// An explicitly set value wins; otherwise the ContentType getter fills this from the
        /// response headers on first read.
        /// </summary>
        private string contentType;
        private string contentDisposition;

        private DateTime lastModified;

        private string pageId;

        /// <summary>
        /// Not kept when the page is serialized, so a restored page always reads false here.
        /// </summary>
        [NonSerialized()]
        private bool pageAssignedToDownloader;

        #endregion Fields 

        #region Constructors (3) 

        public Page()
        {
            pageId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Create a page object based on a uri
        /// </summary>
        /// <param name="url">The uri of the page in the format 'http://hostname/path/file'.  Cannot be null.</param>
        public Page(System.Uri url)
            : this(url, null, null, null)
        {
        }

        /// <summary>
        /// Each instance gets a new GUID as PageId. The url must be an absolute http or https URI,
        /// otherwise MakeSureWeHaveWebUrl throws. The rule collections may be null, but
        /// LocalFileName and LocalFilePath then throw.
        /// </summary>
        public Page(System.Uri url, PageRenameRuleCollection pageRenameRules, PageCleanupRuleCollection pageCleanupRules, string targetDirectory)
        {
            pageId = Guid.NewGuid().ToString();
            MakeSureWeHaveWebUrl(url);
            this.Url = url;
            this.TargetDirectory = targetDirectory;
            serverPath = url.AbsolutePath;

            if (url.Query.Length > 0)
            {
                serverPath += url.Query;
            }

            this.pageRenameRules = pageRenameRules;
            this.pageCleanupRules = pageCleanupRules;

            this.Downloaded = false;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns null when no type was set and no Content-Type header is present; a header value,
        /// once read, is cached and later header changes are not seen.
        /// </summary>
        public string ContentType
        {
            get
            {
                if (contentType == null)
                {
                    if (responseHeaders == null || responseHeaders["Content-Type"] == null)
                        return null;

                    contentType = responseHeaders["Content-Type"];
                }
                
                return contentType;
            }
            set
            {
                contentType = value;
            }
        }

        public string ContentDisposition
        {
            get { return contentDisposition; }
            set { contentDisposition = value; }
        }

        public string ServerPath
        {
            get { return serverPath; }
            // Clearing the cached path makes the next LocalFilePath read derive a new name from
            // the new server path.
            set { 
                serverPath = value;
                localFilePath = null;
            }
        }

        /// <summary>
        /// Applies the rename rules to GetRawFileName, so the result carries the host and server
        /// directories; throws while no rules are present, as with the one-argument constructor.
        /// </summary>
        public string LocalFileName
        {
            get
            {
                if (this.PageRenameRules == null)
                    throw new InvalidOperationException(
                        "The page rename rules must be set before calling LocalFileName.");
                return this.PageRenameRules.PageRename(GetRawFileName());
            }
        }

        /// <summary>
        /// The first read builds the path through CreateNewLocalFilePath and caches it until Url,
        /// ServerPath or TargetDirectory is set.
        /// </summary>
        public string LocalFilePath
        {
            get
            {
                if (TargetDirectory == null)
                    throw new InvalidOperationException(
                        "The target directory must be set before calling LocalFilePath.");

                if(localFilePath == null)
                    CreateNewLocalFilePath();

                return localFilePath;

            }
        }

        /// <summary>
        /// Starts from TargetDirectory joined with LocalFileName and, while a file or a folder
        /// already has that name, adds a counter from 1 up before the extension, so a name ending
        /// page.html is tried as page1.html, then page2.html. It stops at the first free name and
        /// does not create the file. Calling it again, as the downloader does for attachments or
        /// folder clashes, builds the path anew.
        /// </summary>
        public void CreateNewLocalFilePath() 
        {
            string filePath = Path.Combine(TargetDirectory, LocalFileName);

            int pageCount = 0;

            while (File.Exists(filePath) || Directory.Exists(filePath))
            {
                pageCount++;
                filePath = Path.Combine(
                    TargetDirectory, 
                    Path.GetDirectoryName(LocalFileName),
                    Path.GetFileNameWithoutExtension(LocalFileName) + 
                        pageCount.ToString() + Path.GetExtension(LocalFileName));
            }

            localFilePath = filePath;
        }

        /// <summary>
        /// Only a folder at the path counts as a clash; an existing file does not. Reading
        /// LocalFilePath here may build and cache the path first.
        /// </summary>
        public bool IsFileColidingOnDisk()
        {
            if (Directory.Exists(LocalFilePath))
                return true;
            return false;
                
        }

        public bool Downloaded
        {
            get { return downloaded; }
            set { downloaded = value; }
        }

        /// <summary>
        /// The URL of the page
        /// </summary>
        public System.Uri Url
        {
            get { return url; }
            // Clears the cached local path; serverPath is not recomputed here.
            set
            {
                url = value;
                localFilePath = null;
            }
        }

        public string TargetDirectory
        {
            get { return targetDirectory; }
            set { 
                // Clears the cached path, because the path is rooted in this directory.
                targetDirectory = value;
                localFilePath = null;
            }
        }

        /// <summary>
        /// Read-only; only the constructor sets it, so pages made through GetRelatedPage share the
        /// same collection.
        /// </summary>
        public PageRenameRuleCollection PageRenameRules
        {
            get { return pageRenameRules; }
        }

        public PageCleanupRuleCollection PageCleanupRules
        {
            get { return pageCleanupRules; }
            set { pageCleanupRules = value; }
        }

        public PageCollection ParentCollection
        {
            get { return parentCollection; }
            set { parentCollection = value; }
        }

        /// <summary>
        /// The number of times a page has been attempted to download.
        /// </summary>
        public int DownloadRetryCount
        {
            get { return downloadRetryCount; }
        }

        /// <summary>
        /// Determined by the page download retry count.
        /// </summary>
        /// <returns></returns>
        public bool PageAttemptedToDownload()
        {
            // True once IncDownloadRetryCount has run at least once.
            return !(downloadRetryCount == 0);
        }

        /// <summary>
        /// The last time a page was attempted to download
        /// </summary>
        public DateTime LastDownloadAttempt
        {
            get { return lastDownloadAttempt; }
        }

        public WebCookie[] Cookies
        {
            get { return cookies; }
            set { cookies = value; }
        }

        /// <summary>
        /// The page that referenced this page
        /// </summary>
        public Page Referrer
        {
            get { return referrer; }
            set
            {
                referrer = value;
            }
        }

        public bool Completed
        {
            get { return completed; }
            set
            {
                completed = value;
            }
        }

        /// <summary>
        /// The file where this page will initially be downloaded
        /// </summary>
        public string TemporaryDownloadFilePath
        {
            // Built once as a GUID name with a .tmp extension in the folder of LocalFilePath, so
            // reading it needs the target directory and rename rules, and it may build the local
            // path.
            get
            {
                if (temporaryDownloadFilePath == null)
                    temporaryDownloadFilePath = Path.Combine(Path.GetDirectoryName(LocalFilePath),
                        Guid.NewGuid().ToString() + ".tmp");

                return temporaryDownloadFilePath;
            }
        }

        public Page[] ChildPages
        {
            get { return childPages; }
        }

        public int PageDepth
        {
            get { return pageDepth; }
            set { pageDepth = value; }
        }

        public bool PageAssignedToDownloader
        {
            get { return pageAssignedToDownloader; }
            set { pageAssignedToDownloader = value; }
        }

        public WebHeaderCollection ResponseHeaders
        {
            get { return responseHeaders; }
            set { responseHeaders = value; }
        }

        public DateTime LastModified
        {
            get { return lastModified; }
            set { lastModified = value; }
        }

        public string PageId
        {
            get { return pageId; }
            set { pageId = value; }
        }
        
        #endregion Properties

        #region Methods

        /// <summary>
        /// Copies the current children into a list, appends the new page and stores a new array.
        /// Duplicates and null are not checked, and each add copies the whole array.
        /// </summary>
        public void AddChildPage(Page childPage)
        {
            List<Page> list = new List<Page>();

            if (childPages != null)
                list.AddRange(childPages);

            list.Add(childPage);

            childPages = list.ToArray();
        }

        public void IncDownloadRetryCount()
        {
            downloadRetryCount++;

            // Uses local time, so the stored time follows the machine's clock and time zone.
            lastDownloadAttempt = DateTime.Now;
        }

        /// <summary>
        /// Turns the server path into a relative path under a folder named after the host.
        /// For example, server path /dir/page.aspx on host example.com becomes dir\page.aspx, then
        /// example.com\dir\page.aspx. Paths over 100 characters are cut to the page's PageId (its
        /// 36-character GUID) plus their last 80 characters, so 116 in all, the same on every call.
        /// </summary>
        public string GetRawFileName()
        {
            string rawFileName = ServerPath.Replace('/', Path.DirectorySeparatorChar);

            if (rawFileName.IndexOf(Path.DirectorySeparatorChar) == 0)
            {
                rawFileName = rawFileName.Substring(1);
            }

            if ((rawFileName.Length > 100))
            {
                rawFileName = (pageId + rawFileName.Substring(rawFileName.Length - 80));
            }

            rawFileName = url.Host + Path.DirectorySeparatorChar + rawFileName;

            // For an attachment such as attachment; filename="report.pdf", the file name part is
            // replaced and the folder is kept, so example.com\dl\get.aspx becomes
            // example.com\dl\report.pdf. The parameter name is matched in any case, but
            // "attachment" must be lowercase.
            if (contentDisposition != null && contentDisposition.StartsWith("attachment"))
            {
                foreach (string parameter in contentDisposition.Split(';'))
                {
                    string lowerParameter = parameter.Trim().ToLower();
                    if (lowerParameter.StartsWith("filename="))
                    {
                        // Only the text between the first and second '=' is used, so a name that
                        // itself holds '=' is cut short.
                        string filename = parameter.Split('=')[1].Trim();
                        if (filename.StartsWith("\"") && filename.EndsWith("\""))
                            filename = filename.Substring(1, filename.Length - 2);

                        // Drops any folders sent in the header name, so the file stays in the
                        // page's folder. Empty, "." and ".." names leave the raw name unchanged.
                        filename = Path.GetFileName(filename);

                        if(filename != string.Empty && filename != "." && filename != "..")
                            rawFileName = Path.Combine(Path.GetDirectoryName(rawFileName), filename);
                    }
                }
            }

            return rawFileName;

        }

        public override string ToString()
        {
            return GetRawFileName();
        }

        /// <summary>
        /// Substring match, so a value such as "text/html; charset=utf-8" also counts as HTML.
        /// </summary>
        public bool IsHtml()
        {
            if (ContentType != null && ContentType.IndexOf("text/html") >= 0)
                return true;
            return false;
        }

        /// <summary>
        /// After download the server's content type decides; before it the local file name is
        /// passed to Helper.IsImageFile.
        /// </summary>
        public bool IsImage()
        {
            if (downloaded)
            {
                if (ContentType != null && ContentType.IndexOf("image/") >= 0)
                    return true;
                return false;
            }
            else
                return Helper.IsImageFile(this.LocalFileName);
        }

        /// <summary>
        /// Case-insensitive prefix check on the absolute URI; ftp, file and other schemes throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void MakeSureWeHaveWebUrl(Uri url)
        {
            bool isHttpUrl = url.AbsoluteUri.ToLower().IndexOf("http://") == 0;
            bool isHttpsUrl = url.AbsoluteUri.ToLower().IndexOf("https://") == 0;

            if (!isHttpUrl &&
                    !isHttpsUrl)
                throw new ArgumentOutOfRangeException("url", url, "URL must be to a web site");
        }

        /// <summary>
        /// The new page shares this page's rule collections and target directory; Referrer, cookies
        /// and depth are left unset.
        /// </summary>
        public Page GetRelatedPage(Uri newUrl)
        {
            return new Page(newUrl, this.PageRenameRules, this.PageCleanupRules, this.TargetDirectory);
        }

        public void CompletePage()
        {
        }

        #endregion Methods
    }


    public class UrlComparisonTypeHelper
    {
        /// <summary>
        /// Relative targets are always accepted as the same site; absolute targets must use http or
        /// https before the comparison type is looked at.
        /// </summary>
        public static bool UriMatches(Uri sourceUri, Uri targetUri, UrlComparisonType urlComparisonType)
        {
            if (!targetUri.IsAbsoluteUri)
                return true;
            
            if (targetUri.Scheme != "http" && targetUri.Scheme != "https")
                return false;

            switch (urlComparisonType)
            {
                case UrlComparisonType.ExactDomain:
                    // String.Compare with ignoreCase false, so the hosts must match character for
                    // character.
                    if (String.Compare(sourceUri.Host, targetUri.Host, false) == 0)
                        return true;
                    return false;
                case UrlComparisonType.Any:
                    return true;
                case UrlComparisonType.AnySubdomain:
                    if (String.Compare(sourceUri.Host, targetUri.Host, false) == 0)
                        return true;

                    string source = sourceUri.Host.ToLower();
                    string target = targetUri.Host.ToLower();

                        //last
                    int lastLoc = source.LastIndexOf(".");

                    if (lastLoc > -1)
                    {
                        //2nd last
                        lastLoc = source.LastIndexOf(".", lastLoc - 1);


                        string sourceCompareTo = source;
                        if (lastLoc > -1)
                        {
                            sourceCompareTo = source.Substring(lastLoc + 1);
                        }

                     
                        if (sourceCompareTo == target ||
                            target.EndsWith("." + sourceCompareTo))
                            return true;
                        
                    }
                    return false;
                // Any comparison type without a case here throws, so new enum values need a case.
                default:
                    throw new Exception("Comparison type not implemented: " + 
                        urlComparisonType.ToString());
            }
        }
    }
}
