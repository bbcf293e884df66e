using System;
using System.IO;
using System.Linq;
using SiteDumperCore.PageCleanupRules;
using SiteDumperCore.PageRenameRules;
using SiteDumperCore.PostDumpSteps;
using SiteDumperCore.Settings;

namespace SiteDumperCore.SiteMap
{
    /// <summary>
    /// Performs the required steps to fulfill a <see cref="SiteMapRequest"/> by generating a sitemap.
    /// </summary>
    /// <remarks>
    /// This class implements the <see cref="System.IDisposable"/> interface and it can be used within using() statements.
    /// </remarks>
    public class SiteMapRequestPreparator : IDisposable
    {
        /// <summary>
        /// Defines the event that will be raised when the current instance has fulfilled its assigned <see cref="SiteMapRequest"/> and has no more work
        /// to do. For example, it can be used to call additional steps that are no needed by the generator itself, but that can be taken care of at this level.
        /// </summary>
        public event EventHandler<SiteMapRequestFulfilledEventArgs> SiteMapRequestFulfilled;

        /// <summary>
        /// Raises the <see cref="SiteMapRequestFulfilled"/> event.
        /// </summary>
        /// <param name="e">
        /// The <see cref="SiteMapRequestFulfilledEventArgs"/> instance containing the event data.
        /// </param>
        protected void OnSiteMapRequestFulfilled(SiteMapRequestFulfilledEventArgs e)
        {
            LogMessage("OnSiteMapRequestFulfilled event raised.");
            if (SiteMapRequestFulfilled != null)
            {
                SiteMapRequestFulfilled(this, e);
            }
        }

        /// <summary>
        /// Defines the event that will be raised with information messages as the sitemap is progressing.
        /// </summary>
        public event EventHandler<SiteMapRequestMessageEventArgs> SiteMapRequestMessage;
        /// <summary>
        /// Raises the <see cref="SiteMapRequestMessage"/> event.
        /// </summary>
        /// <param name="e">
        /// The <see cref="SiteMapRequestMessageEventArgs"/> instance containing the event data.
        /// </param>
        protected void OnSiteMapRequestMessage(SiteMapRequestMessageEventArgs e)
        {
            LogMessage("OnSiteMapRequestMessage event raised. Message: {0}", e.Message);
            if (SiteMapRequestMessage != null)
            {
                SiteMapRequestMessage(this, e);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteMapRequestPreparator"/> class.
        /// </summary>
        /// <param name="request">The request.</param>
        public SiteMapRequestPreparator(SiteMapRequest request)
        {
            this.request = request;
            LogMessage("SiteMapRequestPreparator created...");
        }

        /// <summary>
        /// Fulfills the sitemapping request.
        /// </summary>
        public void FulfillRequest()
        {
            LogMessage("FulfillRequest starting...");
            LogMessage("Request information: {1}{0}", request.ToLoggingString("\t"), Environment.NewLine);
            
            if (!request.ValidRequest())
            {
                LogMessage("Invalid request.");
                request.RequestStatus = SiteMapRequestStatus.Failed;
                request.Save();
                LogMessage("Request status changed to {0}.", request.RequestStatus);

                OnSiteMapRequestMessage(new SiteMapRequestMessageEventArgs("Invalid site map request."));
                OnSiteMapRequestFulfilled(new SiteMapRequestFulfilledEventArgs(request));

                LogMessage("FulfillRequest exiting...");
                return;
            }

            downloadedLinks = 0;

            LogMessage("Preparing downloader project settings.");
            var projectSettings = new ProjectSettings();
            projectSettings.ProjectName = "sitemap";
            LogMessage("Preparing downloader project settings, adding URLs.");
            var startPage = new StartPage(request.StartUrl);
            projectSettings.AddStartPage(startPage);
            foreach (var additionalUrl in request.AdditionalUrls)
            {
                var additionalStartPage = new StartPage(additionalUrl.Url);
                projectSettings.AddStartPage(additionalStartPage);
            }
            projectSettings.TargetFolder = @"c:\temp\dump\tmp";
            projectSettings.ScanOnly = true;
            
            LogMessage("Preparing downloader project settings, adding page rename rules.");
            PageRenameRule[] rules = new PageRenameRule[] { };
            projectSettings.PageRenameRules = rules;
            
            LogMessage("Preparing downloader project settings, adding page cleanup rules.");
            PageCleanupRule[] cleanupRules = new PageCleanupRule[] { };
            projectSettings.PageCleanupRules = cleanupRules;
            
            LogMessage("Preparing sitemap generator post dump step.");
            var siteMapGenerator = new SiteMapGenerator();
            siteMapGenerator.GenerateFromSourceUrls = true;
            siteMapGenerator.GenerateFromDestinationFiles = false;
            siteMapGenerator.TargetRootUrl = request.TargetRootUrl;
            siteMapGenerator.SiteMapFile = request.SiteMapFilePath;
            if (request.ChangeFrequencySet)
            {
                siteMapGenerator.DefaultChangeFrequency = request.ChangeFrequency;
            }
            if (request.PrioritySet)
            {
                siteMapGenerator.DefaultPriority = request.Priority;
            }
            foreach (var rule in request.SiteMapGeneratorRules)
            {
                siteMapGenerator.AddSiteMapGeneratorRule(rule);
            }

            LogMessage("Preparing downloader project settings, adding post dump steps.");
            PostDumpStep[] postSteps = new PostDumpStep[] { siteMapGenerator };
            projectSettings.PostDumpSteps = postSteps;
            projectSettings.MaximumDepth = 5;
            LogMessage("projectSettings.MaximumDepth = {0};", projectSettings.MaximumDepth);

            request.RequestStatus = SiteMapRequestStatus.Running;
            request.Save();
            LogMessage("Request status changed to {0}.", request.RequestStatus);

            LogMessage("Creating dumper from project settings.");
            dumper = new Dumper(projectSettings);
            dumper.ResumeSupported = false;
            LogMessage("dumper.ResumeSupported = {0};", dumper.ResumeSupported);
            LogMessage("Dumper adding event handlers.");
            dumper.PageDownloadCompleted += new EventHandler<PageDownloadCompletedEventArgs>(dumper_PageDownloadCompleted);
            dumper.PageDiscovered += new EventHandler<PageDiscoveredEventArgs>(dumper_PageDiscovered);
            dumper.PageDownloaderExceptionRaised += new EventHandler<PageDownloaderExceptionRaisedEventArgs>(dumper_PageDownloaderExceptionRaised);
            dumper.PageDownloadProgress += new EventHandler<PageDownloadProgressEventArgs>(dumper_PageDownloadProgress);

            OnSiteMapRequestMessage(new SiteMapRequestMessageEventArgs(string.Format("Dumping {0} sites to {1}:", projectSettings.StartPages.Length,projectSettings.TargetFolder)));
            foreach (var item in projectSettings.StartPages)
            {
                OnSiteMapRequestMessage(new SiteMapRequestMessageEventArgs(item.Url));
            }

            LogMessage("Dumper about to start dumping.");
            dumper.Dump();
            LogMessage("Dumper completed.");
            OnSiteMapRequestMessage(new SiteMapRequestMessageEventArgs("Done dumping the given site(s)."));
           
            if (request.CreateCompressedSitemap)
            {
                OnSiteMapRequestMessage(new SiteMapRequestMessageEventArgs("Compressing..."));
                Helper.CompressToGz(request.SiteMapFilePath, request.SiteMapFilePath + ".gz");
            }

            request.RequestStatus = SiteMapRequestStatus.Complete;
            request.Save();
            LogMessage("Request status changed to {0}.", request.RequestStatus);

            OnSiteMapRequestMessage(new SiteMapRequestMessageEventArgs("Exiting..."));
            OnSiteMapRequestFulfilled(new SiteMapRequestFulfilledEventArgs(request));
            LogMessage("FulfillRequest exiting...");
        }

        /// <summary>
        /// Handles the PageDownloadProgress event of the dumper control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PageDownloadProgressEventArgs"/> instance containing the event data.</param>
        void dumper_PageDownloadProgress(object sender, PageDownloadProgressEventArgs e)
        {
            if (!e.ContentType.StartsWith("text/html"))
            {
                e.CancelDownload = true;
            }
            LogMessage("dumper_PageDownloadProgress: {0} {1} {2}", e.Page.ServerPath, e.ContentType, e.CancelDownload);
        }

        /// <summary>
        /// Handles the PageDownloaderExceptionRaised event of the dumper control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PageDownloaderExceptionRaisedEventArgs"/> instance containing the event data.</param>
        void dumper_PageDownloaderExceptionRaised(object sender, PageDownloaderExceptionRaisedEventArgs e)
        {
            LogMessage("dumper_PageDownloaderExceptionRaised: {0} {2}{1}", e.Page.ServerPath, e.Exception, Environment.NewLine);
            OnSiteMapRequestMessage(new SiteMapRequestMessageEventArgs(string.Format("Unable to download {0}. Error: {1}", e.Page.ServerPath, e.Exception.Message)));
        }

        /// <summary>
        /// Handles the PageDiscovered event of the dumper control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PageDiscoveredEventArgs"/> instance containing the event data.</param>
        void dumper_PageDiscovered(object sender, PageDiscoveredEventArgs e)
        {
            LogMessage("dumper_PageDiscovered: {0}", e.Page.ServerPath);
            foreach (var rule in request.SiteMapGeneratorRules)
            {
                if (rule.ExcludeDefined && rule.Exclude && rule.IsMatch(e.Page, e.Page.Url.AbsoluteUri))
                {
                    LogMessage("dumper_PageDiscovered: {0} - page downloaded not needed.", e.Page.ServerPath);
                    OnSiteMapRequestMessage(new SiteMapRequestMessageEventArgs(string.Format("Url download prevented to satisfy site map generator exclusion rules. Url: {0}",e.Page.Url)));
                    e.Page.Downloaded = true;
                    LogMessage("dumper_PageDiscovered: {0} - page marked as downloaded.", e.Page.ServerPath);
                }
            }
        }

        /// <summary>
        /// Handles the PageDownloadCompleted event of the dumper control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PageDownloadCompletedEventArgs"/> instance containing the event data.</param>
        void dumper_PageDownloadCompleted(object sender, PageDownloadCompletedEventArgs e)
        {
            LogMessage("dumper_PageDownloadCompleted: {0}", e.Page.ServerPath);
            OnSiteMapRequestMessage(new SiteMapRequestMessageEventArgs(string.Format("Downloaded {0}",e.Page)));
            if (request.LastModifiedSet)
            {
                // The sitemap generator takes each URL's last modified date from its page.
                e.Page.LastModified = request.LastModified;
            }
            if (e.Page.ContentType != null && e.Page.ContentType.StartsWith("text/html"))
            {
                downloadedLinks++;
                if (request.MaximumLinks > 0 && downloadedLinks > request.MaximumLinks)
                {
                    LogMessage("dumper_PageDownloadCompleted: maximum number of links hit.");
                    if (dumper != null)
                    {
                        dumper.ForceCleanup = true;
                        dumper.StopDump();
                    }
                }
            }
        }
        private bool disposed = false;
        /// <summary>
        /// The logger stream
        /// </summary>
        private StreamWriter loggerStream;
        /// <summary>
        /// The downloaded links counter.
        /// </summary>
        private int downloadedLinks;
        /// <summary>
        /// Logs a message to the log file specified in the sitemap request.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        private void LogMessage(string format, params object[] args)
        {
            if (disposed) { return; }
            if (request == null || request.LogFilePath == null)
            {
                return;
            }
            if (loggerStream == null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(request.LogFilePath)));
                loggerStream = new StreamWriter(request.LogFilePath, true);
            }
            loggerStream.WriteLine("{0} - {1}", DateTime.Now.ToString("HH:mm:ss"), String.Format(format, args));
        }

        #region IDisposable Members
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (loggerStream != null)
                    {
                        loggerStream.Close();
                    }
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="SiteMapRequestPreparator"/> class.
        /// </summary>
        ~SiteMapRequestPreparator()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// The dumper used by this instance (<see cref="Dumper"/>)
        /// </summary>
        private Dumper dumper;
        /// <summary>
        /// The request fulfilled by this instance.
        /// </summary>
        private SiteMapRequest request;
    }
}
