/*
 * Holds every setting of one site-download project and moves it to and from an XML file with
 * XmlSerializer. Deserialize builds an instance from a file and records that file's path in
 * CurrentSettingsFile, and Serialize writes the public properties back. Fields carry their
 * defaults in their initializers, so any element missing from a loaded file keeps that default.
 * List-valued settings are held as arrays, and the Add methods append by building a new array. The
 * depth-to-URL-ending table is stored only in a private dictionary, so it exists in memory but is
 * never written to or read from the file.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using Forms = System.Windows.Forms;
using SiteDumperCore.PageRenameRules;
using SiteDumperCore.PageCleanupRules;
using SiteDumperCore.DumpCleanupRules;
using SiteDumperCore.PostDumpSteps;

namespace SiteDumperCore.Settings
{
    [Serializable]
    [XmlRoot("projectSettings")]
    public class ProjectSettings
    {
        private string projectName;

        private string targetFolder;

        private string[] siteUrls;

        private StartPage[] startPages;

        /// <summary>
        /// Defaults to ExactDomain. UrlComparisonType has no XmlElement, so it is stored under its
        /// property name.
        /// </summary>
        private UrlComparisonType urlComparisonType = UrlComparisonType.ExactDomain;

        /// <summary>
        /// Defaults to int.MaxValue, the largest int, rather than to a small limit.
        /// </summary>
        private int maximumDepth = int.MaxValue;

        private int maximumRetryCount = 5;

        /// <summary>
        /// 100 * 1000 evaluates to 100000.
        /// </summary>
        private int webRequestTimeout = 100 * 1000;

        /// <summary>
        /// The two TimeSpan fields are written to XML through the long Ticks properties further
        /// down; their TimeSpan properties are not written.
        /// </summary>
        private TimeSpan minimumSleepBetweenRetries = new TimeSpan(0, 0, 1);

        private TimeSpan minimumTimeBetweenAutoSaves = new TimeSpan(0, 5, 0);

        private bool setCookies;

        private string cookies;

        private string userAgent;

        private string referrer;

        private bool saveCookies;

        private SiteCredentials[] credentials;

        private string[] doNotDownloadFileTypes;

        private string proxyHost = string.Empty;

        /// <summary>
        /// Has a public property without XmlIgnore, so the path itself is written into the saved
        /// XML.
        /// </summary>
        private string currentSettingsFile;
        
        private bool scanOnly;

        private bool setProxy;

        private int proxyPort;

        private bool includeThirdPartyImages;

        private string[] downloadOnlyIfUrlContains;

        private int maximumDownloaderThreads = 5;
        
        /// <summary>
        /// Has no public property, so XmlSerializer neither writes nor reads it. It is reached only
        /// through SetPageAtDepthUrlEnds and GetPageAtDepthUrlEnds.
        /// </summary>
        private Dictionary<int, string[]> pageAtDepthUrlEndsWith;

        private PageRenameRules.PageRenameRule[] pageRenameRules;

        private PageCleanupRules.PageCleanupRule[] pageCleanupRules;

        private DumpCleanupRules.DumpCleanupRule[] dumpCleanupRules;

        private PostDumpSteps.PostDumpStep[] postDumpSteps;

        [XmlElement("projectName")]
        public string ProjectName
        {
            get { return this.projectName; }
            set { this.projectName = value; }
        }

        [XmlElement("targetFolder")]
        public string TargetFolder
        {
            get { return this.targetFolder; }
            set { this.targetFolder = value; }
        }

        /// <summary>
        /// XmlElement on an array writes each URL as its own repeated siteUrls element, with no
        /// wrapping element around them.
        /// </summary>
        [XmlElement("siteUrls")]
        public string[] SiteUrls
        {
            get
            {
                // Returns an empty array instead of null, so callers can loop over the result
                // without a null check. The array returned when the field is set is the field
                // itself, so changing its elements changes the settings.
                if (this.siteUrls == null)
                    return new string[0];
                return this.siteUrls;
            }
            set { this.siteUrls = value; }
        }
        
        /// <summary>
        /// Each rule is written as a flat, repeated pageRenameRule element, read and written as
        /// PageRenameRuleSerializer. Unlike SiteUrls, this getter can return null.
        /// </summary>
        [XmlElement("pageRenameRule", Type = typeof(PageRenameRuleSerializer))]
        public PageRenameRules.PageRenameRule[] PageRenameRules
        {
            get { return this.pageRenameRules; }
            set { this.pageRenameRules = value; }
        }

        [XmlElement("pageCleanupRule", Type = typeof(PageCleanupRuleSerializer))]
        public PageCleanupRules.PageCleanupRule[] PageCleanupRules
        {
            get { return this.pageCleanupRules; }
            set { this.pageCleanupRules = value; }
        }

        [XmlElement("dumpCleanupRule", Type = typeof(DumpCleanupRuleSerializer))]
        public DumpCleanupRules.DumpCleanupRule[] DumpCleanupRules
        {
            get { return this.dumpCleanupRules; }
            set { this.dumpCleanupRules = value; }
        }

        [XmlElement("postDumpStep", Type = typeof(PostDumpStepSerializer))]
        public PostDumpSteps.PostDumpStep[] PostDumpSteps
        {
            get { return this.postDumpSteps; }
            set { this.postDumpSteps = value; }
        }

        [XmlElement("setCookies")]
        public bool SetCookies
        {
            get { return this.setCookies; }
            set { this.setCookies = value; }
        }

        [XmlElement("cookies")]
        public string Cookies
        {
            get { return this.cookies; }
            set { this.cookies = value; }
        }

        [XmlElement("userAgent")]
        public string UserAgent
        {
            get { return this.userAgent; }
            set { this.userAgent = value; }
        }

        [XmlElement("referrer")]
        public string Referrer
        {
            get { return this.referrer; }
            set { this.referrer = value; }
        }

        [XmlElement("saveCookies")]
        public bool SaveCookies
        {
            get { return this.saveCookies; }
            set { this.saveCookies = value; }
        }

        public UrlComparisonType UrlComparisonType
        {
            get { return this.urlComparisonType; }
            set { this.urlComparisonType = value; }
        }
        
        public string[] DoNotDownloadFileTypes
        {
            get { return this.doNotDownloadFileTypes; }
            set { this.doNotDownloadFileTypes = value; }
        }

        public string CurrentSettingsFile
        {
            get
            {
                // The first read creates a uniquely named temporary file through
                // Path.GetTempFileName and keeps that path. Serialize reads this getter, so saving
                // a project that was never loaded also creates such a file.
                if (currentSettingsFile == null)
                    currentSettingsFile = Path.GetTempFileName();

                return currentSettingsFile;
            }
            set { currentSettingsFile = value; }
        }

        [XmlElement("maximumDepth")]
        public int MaximumDepth
        {
            get { return this.maximumDepth; }
            set { this.maximumDepth = value; }
        }

        [XmlElement("maximumRetryCount")]
        public int MaximumRetryCount
        {
            get { return this.maximumRetryCount; }
            set { this.maximumRetryCount = value; }
        }

        [XmlElement("webRequestTimeout")]
        public int WebRequestTimeout
        {
            get { return this.webRequestTimeout; }
            set { this.webRequestTimeout = value; }
        }

        /// <summary>
        /// XmlSerializer cannot keep a TimeSpan's value, so the interval is saved as a tick count
        /// and rebuilt with new TimeSpan(ticks). For example, the 1-second default is 10000000
        /// ticks.
        /// </summary>
        public long MinimumSleepBetweenRetriesTicks
        {
            get { return this.minimumSleepBetweenRetries.Ticks; }
            set { this.minimumSleepBetweenRetries = new TimeSpan(value); }
        }

        [XmlIgnore]
        public TimeSpan MinimumSleepBetweenRetries
        {
            get { return this.minimumSleepBetweenRetries; }
            set { this.minimumSleepBetweenRetries = value; }
        }

        /// <summary>
        /// Saves the auto-save interval the same way. The 5-minute default is 3000000000 ticks.
        /// </summary>
        public long MinimumTimeBetweenAutoSavesTicks
        {
            get { return this.minimumTimeBetweenAutoSaves.Ticks; }
            set { this.minimumTimeBetweenAutoSaves = new TimeSpan(value); }
        }

        [XmlIgnore]
        public TimeSpan MinimumTimeBetweenAutoSaves
        {
            get { return this.minimumTimeBetweenAutoSaves; }
            set { this.minimumTimeBetweenAutoSaves = value; }
        }

        [XmlElement("downloadOnlyIfUrlContains")]
        public string[] DownloadOnlyIfUrlContains
        {
            get { return this.downloadOnlyIfUrlContains; }
            set { this.downloadOnlyIfUrlContains = value; }
        }

        [XmlElement("maximumDownloaderThreads")]
        public int MaximumDownloaderThreads
        {
            get { return this.maximumDownloaderThreads; }
            set { this.maximumDownloaderThreads = value; }
        }

        /// <summary>
        /// Like SiteUrls, returns an empty array when nothing has been set. FindSiteCredentials
        /// relies on this, so the lookup never receives null.
        /// </summary>
        public SiteCredentials[] Credentials
        {
            get
            {
                if (this.credentials == null)
                    return new SiteCredentials[0];
                return this.credentials;
            }
            set { this.credentials = value; }
        }

        public bool IncludeThirdPartyImages
        {
            get { return this.includeThirdPartyImages; }
            set { this.includeThirdPartyImages = value; }
        }
        
        public bool SetProxy
        {
            get { return this.setProxy; }
            set { this.setProxy = value; }
        }

        public string ProxyHost
        {
            get { return this.proxyHost; }
            set { this.proxyHost = value; }
        }

        public int ProxyPort
        {
            get { return this.proxyPort; }
            set { this.proxyPort = value; }
        }

        [XmlElement("startPages")]
        public StartPage[] StartPages
        {
            get
            {
                if (this.startPages == null)
                    return new StartPage[0];
                return this.startPages;
            }
            set { this.startPages = value; }
        }

        public bool ScanOnly
        {
            get { return scanOnly; }
            set { scanOnly = value; }
        }

        /// <summary>
        /// Throws the usual IO exceptions if the file is missing, and throws
        /// InvalidOperationException from XmlSerializer if the XML does not match.
        /// </summary>
        public static ProjectSettings Deserialize(string projectSettingsFile)
        {
            XmlSerializer xs = new XmlSerializer(typeof(ProjectSettings));

            using (TextReader reader = new StreamReader(projectSettingsFile))
            {
                ProjectSettings result = (ProjectSettings)xs.Deserialize(reader);
                reader.Close();

                // Overwrites any path stored inside the file with the path actually loaded from.
                // The next save through CurrentSettingsFile then goes back to the same file.
                result.CurrentSettingsFile = projectSettingsFile;

                return result;
            }
        }

        /// <summary>
        /// Overwrites the file, because append is false. It does not change CurrentSettingsFile, so
        /// saving to a new path leaves the recorded path unchanged.
        /// </summary>
        public void Serialize(string projectSettingsFile)
        {
            XmlSerializer xs = new XmlSerializer(typeof(ProjectSettings));
            using (TextWriter writer = new StreamWriter(projectSettingsFile, false))
            {
                xs.Serialize(writer, this);
                writer.Close();
            }
        }

        [Obsolete("Use AddStartPage instead")]
        public void AddSiteUrl(string url)
        {
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
                return;

            bool IsHttp = (url.ToLower().IndexOf("http://") == 0);
            bool IsHttps = (url.ToLower().IndexOf("https://") == 0);

            if (!IsHttp && !IsHttps)
                return;

            // A new array is built rather than the old one being resized, so arrays earlier
            // returned by SiteUrls keep their old contents.
            List<string> tmpUrls = new List<string>();
            if (this.siteUrls != null)
                tmpUrls.AddRange(this.siteUrls);

            tmpUrls.Add(url);

            this.siteUrls = tmpUrls.ToArray();
        }

        public void AddStartPage(StartPage page)
        {
            // Checks Url for null before calling IsWellFormedUriString. Pages with an invalid or
            // non-http(s) URL are skipped without notice, following the same rules as AddSiteUrl.
            if (page.Url == null || !Uri.IsWellFormedUriString(page.Url, UriKind.Absolute))
                return;

            bool IsHttp = (page.Url.ToLower().IndexOf("http://") == 0);
            bool IsHttps = (page.Url.ToLower().IndexOf("https://") == 0);

            if (!IsHttp && !IsHttps)
                return;

            List<StartPage> tmp = new List<StartPage>();
            if (this.startPages != null)
                tmp.AddRange(this.startPages);

            tmp.Add(page);

            this.startPages = tmp.ToArray();
        }

        /// <summary>
        /// Accepts any string, including null or duplicates, with no validation.
        /// </summary>
        public void AddDownloadOnlyIfUrlContains(string urlPart)
        {
            List<string> tmp = new List<string>();
            if (this.downloadOnlyIfUrlContains != null)
                tmp.AddRange(this.downloadOnlyIfUrlContains);

            tmp.Add(urlPart);

            this.downloadOnlyIfUrlContains = tmp.ToArray();
        }

        /// <summary>
        /// Calling it again for the same depth replaces the earlier array instead of merging with
        /// it. The array is stored as passed, so later changes to it by the caller show up here.
        /// </summary>
        public void SetPageAtDepthUrlEnds(int depth, string[] ends)
        {
            if (this.pageAtDepthUrlEndsWith == null)
                this.pageAtDepthUrlEndsWith = new Dictionary<int, string[]>();

            if (this.pageAtDepthUrlEndsWith.ContainsKey(depth))
                this.pageAtDepthUrlEndsWith[depth] = ends;
            else
                this.pageAtDepthUrlEndsWith.Add(depth, ends);
        }

        /// <summary>
        /// Returns null, not an empty array, when nothing is set for the depth or no depth has been
        /// set at all.
        /// </summary>
        public string[] GetPageAtDepthUrlEnds(int depth)
        {
            if (this.pageAtDepthUrlEndsWith == null || !this.pageAtDepthUrlEndsWith.ContainsKey(depth))
                return null;

            return this.pageAtDepthUrlEndsWith[depth];
        }

        /// <summary>
        /// Appends without checking for duplicates. A null entry is stored too.
        /// </summary>
        public void AddSiteCredentials(SiteCredentials siteCredentials)
        {
            List<SiteCredentials> tmp = new List<SiteCredentials>();
            if (this.credentials != null)
                tmp.AddRange(this.credentials);

            tmp.Add(siteCredentials);

            this.credentials = tmp.ToArray();
        }

        public SiteCredentials FindSiteCredentials(Uri siteUri)
        {
            return SiteCredentials.FindSiteCredentials(this.Credentials, siteUri);
        }

    }
}
