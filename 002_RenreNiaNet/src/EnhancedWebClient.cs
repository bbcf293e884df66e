/*
 * Wraps HttpWebRequest and WebClient calls so each request carries the cookies, user agent,
 * referer, credentials, proxy and timeout held on one instance, and collects cookies and content
 * headers from the replies. PrepareWebRequest or PrepareWebClient fills a request from this state
 * before sending, and ParseWebRequestResponse or ParseWebClientResponse merges Set-Cookie headers
 * back into the server cookie list afterwards. DownloadFile reads headers with a first request,
 * then may resume a partial local file with a byte range, raising Initialized, DownloadProgress
 * and Terminated around it. Results can be kept in a disk cache keyed by a SHA-512 hash of the URL
 * and pruned by a background thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Web;
using System.IO;
using System.Threading;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace RenreNia.Net
{
    /// <summary>
    /// Instances hold mutable per-client state (cookies, last response headers, the cancel flag)
    /// with no locking, while the cache helpers are static and shared by every instance.
    /// </summary>
    public class EnhancedWebClient
    {
        /// <summary>
        /// Set at most once by StartCachePurgingThread and never reset, so the purge runs a single
        /// pass per process even after the thread has finished.
        /// </summary>
        private static Thread cachePurgeThread;

        public event EventHandler<InitializedEventArgs> Initialized;
        public event EventHandler<TerminatedEventArgs> Terminated;
        /// <summary>
        /// Raised after the first response and after each block written to disk; a handler that
        /// sets CancelDownload on the args stops the read loop.
        /// </summary>
        public event EventHandler<DownloadProgressEventArgs> DownloadProgress;

        /// <summary>
        /// Cookies supplied by the caller or parsed from strings; they are sent with every request
        /// through the merged Cookies property.
        /// </summary>
        private List<HttpCookie> cookiesList;
        /// <summary>
        /// Cookies taken from Set-Cookie headers of responses; they win over same-named entries in
        /// cookiesList when Cookies is read.
        /// </summary>
        private List<HttpCookie> cookiesSetByServerList;

        /// <summary>
        /// Filled from the latest response, either by DownloadFile's first request or by the
        /// Content-Type header of any WebClient call.
        /// </summary>
        private string contentType = null;
        private string requestContentType = null;
        private string contentDisposition = null;

        /// <summary>
        /// Stays DateTime.MinValue until DownloadFile has received a first response.
        /// </summary>
        private DateTime lastModified;

        private string userAgent = null;
        private string referer = null;
        private ICredentials credentials = null;

        /// <summary>
        /// Reset to false only at the start of DownloadFile; the WebClient-based methods never look
        /// at it.
        /// </summary>
        private bool downloadCancelled = false;

        private bool clientProxyOverride = false;
        private string proxyHostOverride = null;
        private int proxyPortOverride = 0;

        /// <summary>
        /// Once called, the override replaces the application settings for this instance and there
        /// is no call that switches back.
        /// </summary>
        public void SetProxy(string proxyHost, int proxyPort)
        {
            this.clientProxyOverride = true;
            this.proxyHostOverride = proxyHost;
            this.proxyPortOverride = proxyPort;
        }
        private string ProxyHost
        {
            get
            {
                if (this.clientProxyOverride) return this.proxyHostOverride;
                else return Properties.Settings.Default.ProxyHost;
            }
        }
        private int ProxyPort
        {
            get
            {
                if (this.clientProxyOverride) return this.proxyPortOverride;
                else return Properties.Settings.Default.ProxyPort;
            }
        }

        /// <summary>
        /// In milliseconds, as HttpWebRequest.Timeout expects, so 100 seconds; it is applied only
        /// to HttpWebRequest requests, not to WebClient ones.
        /// </summary>
        private int webRequestTimeout = 100000;

        #region event methods
        /// <summary>
        /// DownloadFile calls this with null args, so handlers must not dereference e.
        /// </summary>
        protected void OnInitialized(InitializedEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null test
            // and the call cannot cause a null invocation.
            EventHandler<InitializedEventArgs> handler = Initialized;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Raised from DownloadFile's finally block, also with null args, so it fires after
        /// success, cancellation or an exception thrown once Initialized was raised.
        /// </summary>
        protected void OnTerminated(TerminatedEventArgs e)
        {
            EventHandler<TerminatedEventArgs> handler = Terminated;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected void OnDownloadProgress(DownloadProgressEventArgs e)
        {
            EventHandler<DownloadProgressEventArgs> handler = DownloadProgress;
            if (handler != null)
            {
                handler(this, e);
                // The cancel request is read only after all handlers ran and only when at least
                // one handler is attached; it just sets downloadCancelled for the read loop to
                // check.
                if (e.CancelDownload) this.CancelDownload();
            }
        }
        #endregion

        #region cookie methods
        public HttpCookie[] CookiesSetByServer
        {
            get
            {
                return this.cookiesSetByServerList.ToArray();
            }
        }
        /// <summary>
        /// Server cookies come first; a caller cookie is added only if no server cookie has its
        /// name. For example server {a=1} and caller {a=2, b=3} give a=1, b=3.
        /// </summary>
        public HttpCookie[] Cookies
        {
            get
            {
                List<HttpCookie> cookieListToReturn = new List<HttpCookie>();
                cookieListToReturn.AddRange(this.cookiesSetByServerList);

                bool found;
                foreach (HttpCookie cookie in this.cookiesList)
                {
                    found = false;
                    foreach (HttpCookie cookie2 in this.cookiesSetByServerList)
                    {
                        if (cookie.Name == cookie2.Name)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found) cookieListToReturn.Add(cookie);
                }
                return cookieListToReturn.ToArray();
            }
            set
            {
                // Replaces rather than merges; a null value makes AddRange throw
                // ArgumentNullException after the old list was already dropped, leaving it empty.
                this.cookiesList = new List<HttpCookie>();
                this.cookiesList.AddRange(value);
            }
        }

        /// <summary>
        /// Clears any existing cookies in this.cookiesList and sets from a server response cookie string.
        /// </summary>
        /// <param name="serverResponseCookies">Server response cookie string to intialize from.</param>
        public void SetCookiesFromServerResponseString(string serverResponseCookies)
        {
            // Only the caller list is cleared; cookies already collected from server responses
            // stay and still override by name.
            this.cookiesList = new List<HttpCookie>();
            this.AddCookiesFromServerResponseString(serverResponseCookies);
        }

        /// <summary>
        /// Clears any existing cookies in this.cookiesList and sets from client cookie string
        /// </summary>
        /// <param name="clientCookieString">Client cookie string to intialize from.</param>
        public void SetCookiesFromClientString(string clientCookieString)
        {
            this.cookiesList = new List<HttpCookie>();
            this.AddCookiesFromClientString(clientCookieString);
        }

        /// <summary>
        /// Cookies string value in the form of (cookie1Name=cookie1Value; cookie2Name=cookie2Value; and so on).  For use in HTML client form.
        /// </summary>
        public string CookiesString
        {
            get
            {
                // Built from the merged Cookies, so server values override caller ones; names and
                // values are joined as they are, without encoding, e.g. a=1; b=3.
                StringBuilder sb = new StringBuilder();
                foreach (HttpCookie cookie in this.Cookies)
                {
                    if (sb.Length > 0) sb.Append("; ");
                    sb.AppendFormat("{0}={1}", cookie.Name, cookie.Value);
                }
                return sb.ToString();
            }
        }
        #endregion

        #region misc properties
        public string UserAgent
        {
            get
            {
                return this.userAgent;
            }
            set
            {
                this.userAgent = value;
            }
        }
        public string Referer
        {
            get
            {
                return this.referer;
            }
            set
            {
                this.referer = value;
            }
        }
        public ICredentials Credentials
        {
            get
            {
                return this.credentials;
            }
            set
            {
                this.credentials = value;
            }
        }
        public int WebRequestTimeout
        {
            get
            {
                return this.webRequestTimeout;
            }
            set
            {
                this.webRequestTimeout = value;
            }
        }
        /// <summary>
        /// A new WebProxy is built on each read; when neither the override nor the settings give a
        /// host and a positive port, null is returned and requests keep their default proxy.
        /// </summary>
        public IWebProxy Proxy
        {
            get
            {
                if (this.ProxyHost != string.Empty && this.ProxyPort > 0) return new WebProxy(this.ProxyHost, this.ProxyPort);
                else return null;
            }
        }

        /// <summary>
        /// Merges into the caller list; null or empty strings are ignored.
        /// </summary>
        public void AddCookiesFromServerResponseString(string cookiesString)
        {
            if (cookiesString == null) return;
            if (cookiesString == string.Empty) return;

            HttpCookie[] cookies = Utils.ParseCookiesFromServerResponseString(cookiesString);
            AddCookies(cookies, this.cookiesList);
        }
        /// <summary>
        /// Same merge, but into a given list; the response parsers use it to fill
        /// cookiesSetByServerList.
        /// </summary>
        public void AddCookiesFromServerResponseString(string cookiesString, List<HttpCookie> cookiesListToAddTo)
        {
            if (cookiesString == null) return;
            if (cookiesString == string.Empty) return;

            HttpCookie[] cookies = Utils.ParseCookiesFromServerResponseString(cookiesString);
            EnhancedWebClient.AddCookies(cookies, cookiesListToAddTo);
        }
        public void AddCookiesFromClientString(string cookiesString)
        {
            if (cookiesString == null) return;
            if (cookiesString == string.Empty) return;

            HttpCookie[] cookies = Utils.ParseCookiesFromClientString(cookiesString);
            AddCookies(cookies, this.cookiesList);
        }

        /// <summary>
        /// Updates the value of every existing cookie with the same name, since the inner loop does
        /// not stop at the first match, and appends the parsed cookie only when none matched;
        /// existing objects are kept, so only their Value changes.
        /// </summary>
        private static void AddCookies(HttpCookie[] cookies, List<HttpCookie> cookiesListToAddTo)
        {
            bool found;
            foreach (HttpCookie cookie in cookies)
            {
                found = false;
                foreach (HttpCookie cookie2 in cookiesListToAddTo)
                {
                    if (cookie2.Name == cookie.Name)
                    {
                        found = true;
                        cookie2.Value = cookie.Value;
                    }
                }
                if (!found) cookiesListToAddTo.Add(cookie);
            }
        }

        public bool DownloadCancelled
        {
            get
            {
                return this.downloadCancelled;
            }
        }
        public string ContentType
        {
            get
            {
                return this.contentType;
            }
        }
        public DateTime LastModified
        {
            get
            {
                return this.lastModified;
            }
        }
        public string ContentDisposition
        {
            get
            {
                return this.contentDisposition;
            }
        }
        public string RequestContentType
        {
            get
            {
                return this.requestContentType;
            }
            set
            {
                this.requestContentType = value;
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Both lists start empty so the Cookies getter and the request preparation can enumerate
        /// them before any cookie is set.
        /// </summary>
        public EnhancedWebClient()
        {
            this.cookiesList = new List<HttpCookie>();
            this.cookiesSetByServerList = new List<HttpCookie>();
        }
        #endregion

        public void CancelDownload()
        {
            this.downloadCancelled = true;
        }

        /// <summary>
        /// Downloads a file from the specified url to a target file.  Supports download resuming.
        /// </summary>
        /// <param name="pageAddress">URL for file to download.</param>
        /// <param name="targetFile">Local file to save to.</param>
        public void DownloadFile(string pageAddress, string targetFile)
        {
            DownloadFile(new Uri(pageAddress), targetFile, true);
        }

        /// <summary>
        /// Downloads a file from the specified url to a target file.  Supports download resuming.
        /// </summary>
        /// <param name="pageAddress">URL for file to download.</param>
        /// <param name="targetFile">Local file to save to.</param>
        /// <param name="resume">Flag indicating whether partially downloaded files should be resumed.</param>
        public void DownloadFile(string pageAddress, string targetFile, bool resume)
        {
            DownloadFile(new Uri(pageAddress), targetFile, resume);
        }

        /// <summary>
        /// Downloads a file from the specified url to a target file.  Supports download resuming.
        /// </summary>
        /// <param name="pageAddress">URL for file to download.</param>
        /// <param name="targetFile">Local file to save to.</param>
        public void DownloadFile(Uri pageAddress, string targetFile)
        {
            DownloadFile(pageAddress, targetFile, true);
        }

        /// <summary>
        /// Downloads a file from the specified url to a target file.  Supports download resuming.
        /// </summary>
        /// <param name="pageAddress">URL for file to download.</param>
        /// <param name="targetFile">Local file to save to.</param>
        /// <param name="resume">Flag indicating whether partially downloaded files should be resumed.</param>
        public void DownloadFile(Uri pageAddress, string targetFile, bool resume)
        {
            // Only non-resuming downloads use the cache: a fresh cached copy is written straight
            // to targetFile and no request is sent and no event raised.
            if (!resume)
            {
                byte[] data = GetPageFromCache(pageAddress);
                if (data != null)
                {
                    using (FileStream fs = new FileStream(targetFile, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        fs.Write(data, 0, data.Length);
                    }
                    return;
                }
            }

            HttpWebRequest req;
            long totalBytesReceived = 0; //assume we are starting over at first
            long contentLength = 0;

            FileStream fileStream = null;
            Stream readStream = null;

            // Cleared here so a cancel from an earlier download does not stop this one.
            downloadCancelled = false;

            this.OnInitialized(null);
            try
            {
                bool resumeIsSupported = false;

                #region determine content length and resumability
                // The first request serves only to read headers: length, type, disposition,
                // last-modified and whether Accept-Ranges is bytes; its body is never read before
                // the response is disposed.
                req = (HttpWebRequest)HttpWebRequest.Create(pageAddress);
                // Default credentials are set first; PrepareWebRequest replaces them when
                // Credentials was given.
                req.Credentials = CredentialCache.DefaultCredentials;
                this.PrepareWebRequest(req);
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                {
                    contentLength = resp.ContentLength;
                    contentType = resp.ContentType;
                    contentDisposition = resp.GetResponseHeader("Content-Disposition");
                    lastModified = resp.LastModified;
                    if (resp.GetResponseHeader("Accept-Ranges") == "bytes") resumeIsSupported = true;
                }
                #endregion determine content length and resumability

                // An HttpWebRequest cannot be sent twice, so a new one is created for the body.
                req = (HttpWebRequest)HttpWebRequest.Create(pageAddress);
                req.Credentials = CredentialCache.DefaultCredentials;
                // This first event reports zero bytes even if a partial file will be resumed, and
                // lets handlers cancel before the target file is touched.
                this.OnDownloadProgress(new DownloadProgressEventArgs(totalBytesReceived, contentLength, contentType));
                if (!this.downloadCancelled)
                {
                    this.PrepareWebRequest(req);

                    Directory.CreateDirectory(Path.GetDirectoryName(targetFile));

                    // Resumes only when the server advertised byte ranges, resume is requested,
                    // and the file exists and is either of unknown length (-1) or shorter than
                    // reported. Example: contentLength 10000 and a 4000-byte file send a range
                    // from 4000 and start the counter at 4000; a file of 10000 bytes or more is
                    // recreated from zero.
                    if (resumeIsSupported && resume != false && File.Exists(targetFile)
                        && (contentLength < 0 || new FileInfo(targetFile).Length < contentLength))
                    {
                        fileStream = new FileStream(targetFile, FileMode.Append, FileAccess.Write, FileShare.None);
                        req.AddRange(fileStream.Length);
                        totalBytesReceived = fileStream.Length;
                    }
                    else
                    {
                        // Creates or truncates the target, so any earlier content is lost.
                        fileStream = new FileStream(targetFile, FileMode.Create, FileAccess.Write, FileShare.None);
                    }

                    using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    {
                        readStream = resp.GetResponseStream();

                        int bytesRead = 0;
                        // Copies in 2048-byte blocks; the cancel flag is tested after each Read,
                        // so the block read when cancellation is seen is dropped, while the bytes
                        // already written stay in the file.
                        byte[] buffer = new byte[2048];
                        while ((bytesRead = readStream.Read(buffer, 0, buffer.Length)) > 0 && downloadCancelled == false)
                        {
                            fileStream.Write(buffer, 0, bytesRead);
                            totalBytesReceived += bytesRead;
                            // Totals include the resumed prefix, so in the example above the first
                            // event after resuming reports 4000 plus the size of the first block.
                            this.OnDownloadProgress(new DownloadProgressEventArgs(totalBytesReceived, contentLength, contentType));
                        }

                        // Set-Cookie headers of the body response go into cookiesSetByServerList,
                        // so later requests send them.
                        this.ParseWebRequestResponse(resp);

                    }
                }
            }
            finally
            {
                // Streams are closed and Terminated raised whatever happened, while any exception
                // still propagates to the caller.
                if (readStream != null) readStream.Close();
                if (fileStream != null) fileStream.Close();
                this.OnTerminated(null);
            }

            // Only completed non-resuming downloads are copied into the cache, matching the cache
            // read at the top of the method.
            if (!resume && !downloadCancelled) SaveFileToCache(pageAddress, targetFile);
        }

        /// <summary>
        /// Used for both requests of DownloadFile; the Cookie header comes from the merged Cookies,
        /// and a built-in browser-like user agent is used when none is set.
        /// </summary>
        private void PrepareWebRequest(HttpWebRequest webRequest)
        {
            if (this.Cookies.Length > 0)
            {
                webRequest.Headers.Add("Cookie", this.CookiesString);
            }
            if (this.userAgent != null && this.userAgent.Length > 0)
            {
                webRequest.UserAgent = this.userAgent;
            }
            else
            {
                webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1)";
            }
            if (this.referer != null && this.referer.Length > 0)
            {
                webRequest.Referer = this.referer;
            }
            if (this.credentials != null)
            {
                webRequest.Credentials = this.credentials;
            }
            // Proxy is read twice here, so two WebProxy objects are built and the second one is
            // assigned.
            if (this.Proxy != null)
            {
                webRequest.Proxy = this.Proxy;
            }
            webRequest.Timeout = this.webRequestTimeout;
        }

        /// <summary>
        /// Mirrors PrepareWebRequest through header entries, but leaves the WebClient timeout
        /// untouched.
        /// </summary>
        private void PrepareWebClient(WebClient webClient)
        {
            if (this.Cookies.Length > 0)
            {
                webClient.Headers.Add("Cookie", this.CookiesString);
            }
            if (this.userAgent != null && this.userAgent.Length > 0)
            {
                webClient.Headers.Add("User-Agent", this.userAgent);
            }
            else
            {
                webClient.Headers.Add("User-Agent", "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1)");
            }
            if (this.referer != null && this.referer.Length > 0)
            {
                webClient.Headers.Add("Referer", this.referer);
            }
            if (this.credentials != null)
            {
                webClient.Credentials = this.credentials;
            }
            if (this.Proxy != null)
            {
                webClient.Proxy = this.Proxy;
            }
        }

        /// <summary>
        /// Walks the headers by index; for each Set-Cookie the value string at that index is parsed
        /// and merged into cookiesSetByServerList, and Content-Type updates contentType.
        /// </summary>
        private void ParseWebClientResponse(WebClient webClient)
        {
            string headerName;
            for (int i = 0; i < webClient.ResponseHeaders.Count; i++)
            {
                headerName = webClient.ResponseHeaders.Keys[i];
                if (string.Compare(headerName, "Set-Cookie", true) == 0)
                {
                    string cookieValue = webClient.ResponseHeaders[i];
                    this.AddCookiesFromServerResponseString(cookieValue, this.cookiesSetByServerList);
                }
                if (string.Compare(headerName, "Content-Type", true) == 0)
                {
                    this.contentType = webClient.ResponseHeaders[i];
                }
            }
        }

        /// <summary>
        /// Unlike ParseWebClientResponse it leaves contentType alone, since DownloadFile already
        /// took it from the first response.
        /// </summary>
        private void ParseWebRequestResponse(HttpWebResponse webResponse)
        {
            string headerName;
            for (int i = 0; i < webResponse.Headers.Count; i++)
            {
                headerName = webResponse.Headers.Keys[i];
                if (string.Compare(headerName, "Set-Cookie", true) == 0)
                {
                    string cookieValue = webResponse.Headers[i];
                    this.AddCookiesFromServerResponseString(cookieValue, this.cookiesSetByServerList);
                }
            }
        }

        /// <summary>
        /// Doesn't support cache.
        /// </summary>
        public byte[] UploadDataOriginal(string address, string method, byte[] data)
        {
            using (WebClient wc = new WebClient())
            {
                this.PrepareWebClient(wc);
                // Falls back to form encoding when RequestContentType is null or empty.
                if (string.IsNullOrEmpty(this.RequestContentType)) 
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                } 
                else 
                {
                    wc.Headers.Add("Content-Type", this.RequestContentType);
                }
                // UploadData throws WebException on failure, and then the response cookies are not
                // parsed.
                byte[] retData = wc.UploadData(address, method, data);
                this.ParseWebClientResponse(wc);
                return retData;
            }
        }

        public byte[] DownloadDataOriginal(Uri address)
        {
            // A cache hit returns without any request, so no cookies are sent or collected.
            byte[] cachedData = GetPageFromCache(address);
            if (cachedData != null) return cachedData;

            using (WebClient wc = new WebClient())
            {
                this.PrepareWebClient(wc);
                cachedData = wc.DownloadData(address);
                this.ParseWebClientResponse(wc);
                // Null or empty bodies are not cached.
                if (cachedData != null && cachedData.Length > 0) SavePageToCache(address, cachedData);
                return cachedData;
            }
        }

        public byte[] DownloadDataOriginal(string address)
        {
            return this.DownloadDataOriginal(new Uri(address, UriKind.Absolute));
        }

        public string DownloadStringOriginal(Uri address)
        {
            // Decodes without stripping a leading UTF-8 byte order mark, unlike the string
            // overload below.
            return Encoding.UTF8.GetString(this.DownloadDataOriginal(address));
        }

        public string DownloadStringOriginal(string address)
        {
            byte[] data = this.DownloadDataOriginal(address);
            int startIndex = 0;
            // The byte order mark bytes are removed only when the body is longer than three bytes;
            // a body of exactly those three bytes keeps them.
            if (data.Length > 3)
            {
                if (data[0] == 239 && data[1] == 187 && data[2] == 191)
                {
                    startIndex = 3; //prefix indicating something other than strict ascii data, we will strip this off
                }
            }
            return Encoding.UTF8.GetString(data, startIndex, (data.Length - startIndex));
        }

        public void DownloadFileOriginal(Uri address, string fileName)
        {
            // Creates the target folder first; this path skips both the cache and the resume
            // logic.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            using (WebClient wc = new WebClient())
            {
                this.PrepareWebClient(wc);
                wc.DownloadFile(address, fileName);
                this.ParseWebClientResponse(wc);
            }
        }

        public void DownloadFileOriginal(string address, string fileName)
        {
            this.DownloadFileOriginal(new Uri(address, UriKind.Absolute), fileName);
        }

        #region static methods
        public static void SavePageToCache(Uri url, byte[] pageData)
        {
            // With caching disabled in settings nothing is written and no purge thread starts.
            if (!Properties.Settings.Default.CacheEnabled) return;

            string cachedFileName = GetUrlCachingFileName(url);
            string fullCachedFileName = Path.Combine(Properties.Settings.Default.CacheFolder, cachedFileName);

            // Any older entry is removed and the file written anew; entry age elsewhere is judged
            // by creation time.
            if (File.Exists(fullCachedFileName)) File.Delete(fullCachedFileName);
            if (!Directory.Exists(Path.GetDirectoryName(fullCachedFileName))) Directory.CreateDirectory(Path.GetDirectoryName(fullCachedFileName));
            using (FileStream fs = new FileStream(fullCachedFileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                fs.Write(pageData, 0, pageData.Length);
            }

            // Every save asks for the purge thread, but it is started only once per process.
            StartCachePurgingThread();
        }

        public static void SaveFileToCache(Uri url, string sourceFileName)
        {
            if (!Properties.Settings.Default.CacheEnabled) return;

            string cachedFileName = GetUrlCachingFileName(url);
            string fullCachedFileName = Path.Combine(Properties.Settings.Default.CacheFolder, cachedFileName);

            if (File.Exists(fullCachedFileName)) File.Delete(fullCachedFileName);
            if (!Directory.Exists(Path.GetDirectoryName(fullCachedFileName))) Directory.CreateDirectory(Path.GetDirectoryName(fullCachedFileName));
            // Copies the finished download file into the cache entry.
            File.Copy(sourceFileName, fullCachedFileName);

            StartCachePurgingThread();
        }

        public static byte[] GetPageFromCache(Uri url)
        {
            if (!Properties.Settings.Default.CacheEnabled) return null;

            string cachedFileName = GetUrlCachingFileName(url);
            string fullCachedFileName = Path.Combine(Properties.Settings.Default.CacheFolder, cachedFileName);
            if (!File.Exists(fullCachedFileName)) return null;

            // An entry expires CacheDurationInDays after its creation time; with a duration of 0
            // or less practically every entry counts as expired here, while the purge skips such
            // settings entirely.
            if (File.GetCreationTime(fullCachedFileName).AddDays(Properties.Settings.Default.CacheDurationInDays) < System.DateTime.Now) return null;

            using (FileStream fs = File.OpenRead(fullCachedFileName))
            {
                // The whole file is read into one array; Read may return fewer bytes than asked,
                // so the loop advances the offset until all are in, and a file that shrinks
                // meanwhile raises EndOfStreamException.
                byte[] cachedData = new byte[fs.Length];
                int offset = 0;
                int bytesRemainingToRead = cachedData.Length;
                int bytesRead;
                while (bytesRemainingToRead > 0)
                {
                    bytesRead = fs.Read(cachedData, offset, bytesRemainingToRead);
                    if (bytesRead <= 0)
                    {
                        throw new EndOfStreamException(string.Format("End of stream reached with {0} bytes left to read", bytesRemainingToRead));
                    }
                    bytesRemainingToRead -= bytesRead;
                    offset += bytesRead;
                }
                return cachedData;
            }
        }

        /// <summary>
        /// Maps a URL to a relative cache path: SHA-512 of AbsoluteUri, a question mark and Query
        /// gives 64 bytes, written as 128 upper-case hex digits; a backslash after the first two
        /// digits spreads entries over up to 256 subfolders, e.g. AB\ followed by the other 126
        /// digits and .data.
        /// </summary>
        private static string GetUrlCachingFileName(Uri url)
        {
            SHA512 hasher = SHA512.Create();
            hasher.Initialize();
            byte[] urlBytes = Encoding.ASCII.GetBytes(string.Format("{0}?{1}", url.AbsoluteUri, url.Query));
            byte[] hashResult = hasher.ComputeHash(urlBytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hashResult.Length; i++)
            {
                sb.Append(hashResult[i].ToString("X2"));
            }
            if (sb.Length > 2) sb.Insert(2, "\\");
            sb.Append(".data");
            return sb.ToString();
        }

        /// <summary>
        /// Synchronized locks on the type for static methods, so two callers cannot both see null
        /// and start two threads.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static void StartCachePurgingThread()
        {
            if (cachePurgeThread == null)
            {
                // A lowest-priority background thread does not keep the process alive and yields
                // to other work.
                cachePurgeThread = new Thread(new ThreadStart(PurgeOldItemsFromCache));
                cachePurgeThread.Priority = ThreadPriority.Lowest;
                cachePurgeThread.IsBackground = true;
                cachePurgeThread.Name = "Html cache scrubber.";
                cachePurgeThread.Start();
            }
        }

        /// <summary>
        /// Runs one pass and returns, after which the thread ends.
        /// </summary>
        private static void PurgeOldItemsFromCache()
        {
            if (!Properties.Settings.Default.CacheEnabled) return;
            if (Properties.Settings.Default.CacheDurationInDays <= 0) return;
            if (Properties.Settings.Default.CacheFolder == null) return;
            if (!Directory.Exists(Properties.Settings.Default.CacheFolder)) return;
            
            CleanCacheFolder(Properties.Settings.Default.CacheFolder, Properties.Settings.Default.CacheDurationInDays, false);
        }

        /// <summary>
        /// Deletes files whose creation time is older than daysToKeep, e.g. with 7 days a file
        /// created 8 days ago goes; failed deletes are ignored. Subfolders are cleaned recursively
        /// with deleteIfEmpty set, so emptied hash folders are removed while the root cache folder
        /// is kept.
        /// </summary>
        private static void CleanCacheFolder(string cacheFolder, int daysToKeep, bool deleteIfEmpty)
        {
            // Pauses 100 ms for each folder visited, so a pass over many subfolders takes
            // correspondingly longer.
            Thread.Sleep(100);
            string[] files = Directory.GetFiles(cacheFolder);
            foreach (string file in files)
            {
                if (File.GetCreationTime(file).AddDays(daysToKeep) < System.DateTime.Now)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            string[] directories = Directory.GetDirectories(cacheFolder);
            foreach (string directory in directories)
            {
                CleanCacheFolder(directory, daysToKeep, true);
            }

            if (deleteIfEmpty && Directory.GetFiles(cacheFolder).Length == 0 && Directory.GetDirectories(cacheFolder).Length == 0)
            {
                try
                {
                    Directory.Delete(cacheFolder);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

    }
}
