using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenreNia.Net.HtmlParserEngine;
using SiteDumperCore.Settings;
using SiteDumperCore.SiteMap;
using SiteDumperCore.WebAlbums;

namespace SiteDumperCore
{
    #region "Class Dumper"
    /// <summary>
    /// The Dump object is the core of this dump process and contains all information needed for the dump.
    /// One Dump object is created per dump.
    /// New pages are crawled and downloaded under the control of the Dump object.
    /// Page objects found are added to the pages in the PageCollection.
    /// </summary>
    [Serializable()]
    public class Dumper
    {
        #region "class variables and properties"

        /// <summary>
        /// The status of the dumper: running, paused, stopped, etc.
        /// </summary>
        private DumpStatus dumpStatus;

        //
        // My Events
        //
        /// <summary>
        /// This event is raised any time progress on the download of a particular page is made.
        /// This event is used by Windows progress bars to keep the user informed about the health of the web download.
        /// </summary>
        public event EventHandler<PageDownloadProgressEventArgs> PageDownloadProgress;
        /// <summary>
        /// Raises the PageDownloadProgress event.
        /// </summary>
        /// <param name="e"></param>
        protected void OnPageDownloadProgress(PageDownloadProgressEventArgs e)
        {
            if (PageDownloadProgress != null) PageDownloadProgress(this, e);
        }

        /// <summary>
        /// The status of the dumper: running, paused, stopped, etc.
        /// </summary>
        public DumpStatus DumpStatus {
            get {
                return dumpStatus;
            }
            set {
                dumpStatus = value;
                OnDumpStatusChanged(new DumpStatusChangedEventArguments(dumpStatus));
            }
        }

        /// <summary>
        /// If true, the dump can be resumed.
        /// </summary>
        private bool resumeSupported;
        /// <summary>
        /// If true, the dump can be resumed.
        /// </summary>
        public bool ResumeSupported {
            get {
                return resumeSupported;
            }
            set {
                resumeSupported = value;
            }
        }

        /// <summary>
        /// This event is raised when a page is fully downloaded.
        /// Event in which the user can override the downloaded folder when a page is fully downloaded.
        /// </summary>
        public event EventHandler<PageDownloadCompletedEventArgs> PageDownloadCompleted;
        /// <summary>
        /// Event in which the user can override the downloaded folder when a page is fully downloaded
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPageDownloadCompleted(PageDownloadCompletedEventArgs e)
        {
            if (PageDownloadCompleted != null) PageDownloadCompleted(this, e);
        }

        /// <summary>
        /// This event is raised in the downloader thread when it is first created, before the web connection is attempted.
        /// </summary>
        public event EventHandler<PageDownloadStartingEventArgs> PageDownloadStarting;
        /// <summary>
        /// Raises the PageDownloadStarting event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPageDownloadStarting(PageDownloadStartingEventArgs e)
        {
            if (PageDownloadStarting != null) PageDownloadStarting(this, e);
        }

        /// <summary>
        /// This event is raised in the downloader when a new page is discovered.
        /// </summary>
        public event EventHandler<PageDiscoveredEventArgs> PageDiscovered;
        /// <summary>
        /// This event is raised in the downloader when a new page is discovered.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPageDiscovered(PageDiscoveredEventArgs e)
        {
            if (PageDiscovered != null) PageDiscovered(this, e);
        }

        /// <summary>
        /// This event is raised in any downloader when an exception occurs.
        /// </summary>
        public event EventHandler<PageDownloaderExceptionRaisedEventArgs> PageDownloaderExceptionRaised;
        /// <summary>
        /// This event is raised in any downloader when an exception occurs.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPageDownloaderExceptionRaised(PageDownloaderExceptionRaisedEventArgs e)
        {
            if (PageDownloaderExceptionRaised != null) PageDownloaderExceptionRaised(this, e);
        }

        /// <summary>
        /// Event is raised when the dump and all threads are complete.
        /// </summary>
        public event EventHandler<EventArgs> DumpThreadStopped;
        /// <summary>
        /// Event is raised when the dump and all threads are complete.
        /// </summary>
        protected virtual void OnDumpThreadStopped()
        {
            if (DumpThreadStopped != null) DumpThreadStopped(this, null);
        }

        /// <summary>
        /// Event is raised when the status of the dump is changed.
        /// It may go from run->stop or run->pause or pause->run.
        /// </summary>
        public event EventHandler<DumpStatusChangedEventArguments> DumpStatusChanged;
        /// <summary>
        /// Event is raised when the status of the dump is changed.
        /// It may go from run->stop or run->pause or pause->run.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDumpStatusChanged(DumpStatusChangedEventArguments e)
        {
            if (DumpStatusChanged != null) DumpStatusChanged(this, e);
        }

        //
        // Private variables
        //

        /// <summary>
        /// Handlers attached to every page downloader.
        /// </summary>
        private EventHandler<PageDownloaderExceptionRaisedEventArgs> downloaderExceptionEventHandler;
        private EventHandler<PageDownloaderNewPagesFoundEventArgument> downloaderNewPagesFoundEventHandler;

        /// <summary>
        /// Thread variables for the various worker thread.
        /// </summary>
        private Thread[] workers;

        /// <summary>
        /// The file that we will save all pages for this program to.
        /// This file is created as we start to dump a new site.
        /// This file is deleted when we finish (unless we are resuming a previous dump).
        /// </summary>
        private string PagesFile {
            get {
                return Path.ChangeExtension(settings.CurrentSettingsFile, ".pages");
            }
        }

        /// <summary>
        /// A list of pages that this downloader must download and all pages already downloaded.
        /// </summary>
        private PageCollection pages;

        /// <summary>
        /// If true, run cleanup rules in ManualDumpCleanupRule and any user selected cleanup rules
        /// </summary>
        private bool forceCleanup;

        /// <summary>
        /// If true, run cleanup rules in ManualDumpCleanupRule and any user selected cleanup rules
        /// </summary>
        public bool ForceCleanup {
            get {
                return forceCleanup;
            }
            set {
                forceCleanup = value;
            }
        }

        [NonSerialized()]
        private AutoResetEvent pageDownloaderWaitHandle = new AutoResetEvent(false);
        [NonSerialized()]
        private Object locker = new object();



        /// <summary>
        /// Project settings from the user interface
        /// </summary>
        private ProjectSettings settings;

        private bool abortDump;

        /// <summary>
        /// Project settings from the user interface
        /// </summary>
        public ProjectSettings ProjectSettings {
            get {
                return settings;
            }
        }

        #endregion "class variables and properties"

        #region "class constructor"
        /// <summary>
        /// Constructor for a new Dumper object.
        /// </summary>
        public Dumper(ProjectSettings settings)
        {
            this.settings=settings;
            downloaderExceptionEventHandler=new EventHandler<PageDownloaderExceptionRaisedEventArgs>(downloader_PageDownloaderExceptionRaised);
            downloaderNewPagesFoundEventHandler=new EventHandler<PageDownloaderNewPagesFoundEventArgument>(downloader_PageDownloaderNewPagesFound);
        }
        #endregion "class constructor"

        #region "methods"

        private void InitializeDumper()
        {
            //
            // If we can resume, get pages from a file.
            //
            if(ResumeSupported && File.Exists(PagesFile))
            {
                pages=PageCollection.Deserialize(PagesFile);
                if(pages != null)
                {
                    pages.ProjectSettings=settings;
                }
            }

            //
            //if resume not supported, delete the site completely before beginning
            //
            if( !ResumeSupported ) {
                var d = new SiteDumperCore.DumpCleanupRules.DeleteAllFilesAndFolders();
                d.Cleanup(settings.TargetFolder);
            }

            Directory.CreateDirectory(settings.TargetFolder);

            if(pages==null)
            {
                pages=new PageCollection();
                pages.ProjectSettings=settings;

                foreach(string site in settings.SiteUrls)
                {
                    Page tempPage=new Page(new Uri(site), new PageRenameRules.PageRenameRuleCollection(settings.PageRenameRules), new PageCleanupRules.PageCleanupRuleCollection(settings.PageCleanupRules), settings.TargetFolder);
                    tempPage.PageDepth=0;
                    if(settings.Referrer!=null && Uri.IsWellFormedUriString(settings.Referrer, UriKind.Absolute))
                    {
                        tempPage.Referrer=new Page(new Uri(settings.Referrer));
                    }
                    pages.Add(tempPage, tempPage.Referrer);
                }
                foreach(StartPage sp in settings.StartPages)
                {
                    Page tempPage=new Page(new Uri(sp.Url), new PageRenameRules.PageRenameRuleCollection(settings.PageRenameRules), new PageCleanupRules.PageCleanupRuleCollection(settings.PageCleanupRules), settings.TargetFolder);
                    if(sp.Referrer!=null && Uri.IsWellFormedUriString(sp.Referrer, UriKind.Absolute))
                    {
                        tempPage.Referrer=new Page(new Uri(sp.Referrer));
                    }
                    tempPage.PageId=sp.StartPageId;
                    tempPage.PageDepth=0;
                    pages.Add(tempPage, tempPage.Referrer);
                }
                pages.CurrentPagesFile = PagesFile;
            }
            pages.PageDiscovered-=new EventHandler<PageDiscoveredEventArgs>(pages_PageDiscovered);
            pages.PageDiscovered+=new EventHandler<PageDiscoveredEventArgs>(pages_PageDiscovered);
        }

        /// <summary>
        /// Start dumping the site.
        /// This continues until there are no more pages to download or if the user stops in manually.
        /// Typically, this call comes from an event from the Windows user interface form (Form1).
        /// </summary>
        public void Dump()
        {
            DumpStatus=DumpStatus.Running;
            ForceCleanup=false;
            abortDump=false;

            //
            // Initialize the dump to prepare for a fresh dump or a dump resume.
            //
            InitializeDumper();

            //
            // Penultimate step: loop through all pages and download them till we're done
            //
            Page tempPage;
            while((tempPage=pages.GetNextPageToDownload()) != null && dumpStatus==DumpStatus.Running)
            {
                DownloadPage(tempPage);
            }
            //
            // Save all pages for possible resume.
            //
            pages.Save();

            //
            // Last step: clean up any files in our website
            // If we are doing a clean exit (stop or complete)
            //
            if(dumpStatus==DumpStatus.Running || ForceCleanup)
            {
                //
                // Do regular dump cleanup first
                //
                DumpCleanupRules.DumpCleanupRuleCollection dumpCleanup = new DumpCleanupRules.DumpCleanupRuleCollection(settings.DumpCleanupRules);
                dumpCleanup.Cleanup(settings.TargetFolder);

                //
                // Do the post steps
                //
                PostDumpSteps.PostDumpStepCollection postStepCollection = new PostDumpSteps.PostDumpStepCollection(settings.PostDumpSteps);
                postStepCollection.ExecutePostDumpSteps(Pages);

                // finally we can delete the file
                if(File.Exists(PagesFile))
                {
                    File.Delete(PagesFile);
                }
                DumpStatus=DumpStatus.Completed;
            }
            //Delete the pages file if resume is not supported
            if(ResumeSupported == false && File.Exists(PagesFile))
            {
                File.Delete(PagesFile);
            }
            //
            // We're all done.  Send the user on their way.
            //
            OnDumpThreadStopped();
        }

        /// <summary>
        /// Function to download a page.
        /// This function is called from the Downloader thread.
        /// Internal.
        /// </summary>
        private void DownloadPage(Page pageToDownload)
        {
            PageDownloader tempDownloader;
            OnPageDownloadStarting(new PageDownloadStartingEventArgs(pageToDownload, pages));
            tempDownloader=new PageDownloader(pageToDownload, settings);

            tempDownloader.PageDownloaderExceptionRaised+=downloaderExceptionEventHandler;
            tempDownloader.PageDownloaderNewPagesFound+=downloaderNewPagesFoundEventHandler;
            tempDownloader.PageDownloadProgress+=new EventHandler<PageDownloadProgressEventArgs>(downloader_PageDownloadProgress);

            tempDownloader.DownloadPage();
            if(pageToDownload.Downloaded)
            {
                OnPageDownloadCompleted(new PageDownloadCompletedEventArgs(pageToDownload, pages));
            }

            tempDownloader.PageDownloaderExceptionRaised-=downloaderExceptionEventHandler;
            tempDownloader.PageDownloaderNewPagesFound-=downloaderNewPagesFoundEventHandler;
        }

        private void downloader_PageDownloadProgress(object sender, PageDownloadProgressEventArgs e)
        {
            e.Pages=pages;
            OnPageDownloadProgress(e);
        }

        /// <summary>
        /// Start dumping the site.
        /// This continues until there are no more pages to download or if the user stops in manually.
        /// This call is threaded.  It starts one or more threads to perform the downloading (settings.MaximumDownloaderThreads).
        /// </summary>
        public void DumpThreaded()
        {
            DumpStatus=DumpStatus.Running;
            abortDump=false;
            if(settings.MaximumDownloaderThreads <= 0)
            {
                throw new Exception("settings.MaximumDownloaderThreads is null");
            }

            //
            // Initialize the dump to prepare for a fresh dump or a dump resume.
            //
            InitializeDumper();

            //
            // Create a list of all the downloader workers.
            //
            workers=new Thread[settings.MaximumDownloaderThreads];

            bool crawlFirstPass=true;
            //
            // Main dump loop: continue to loop while we have pages to dump.
            //
            while((crawlFirstPass || pages.GetNextPageToDownload(true) != null) && dumpStatus==DumpStatus.Running)
            {
                crawlFirstPass=false;
                //
                // We have pages to analyze. Mark some (up to MaxmimumDownloaderThreads) for download and start their downloader.
                //
                Page nextPageToDownload;
                PageDownloaderThreadData tempDownloaderThreadData;
                int downloaderThreadIndex;
                lock(locker)
                {
                    downloaderThreadIndex=0;
                    while(downloaderThreadIndex >= 0 && (nextPageToDownload=pages.GetNextPageToDownload(false))!=null && dumpStatus==DumpStatus.Running)
                    {
                        crawlFirstPass=true;
                        downloaderThreadIndex=GetNextAvailableThreadIndex();
                        if(downloaderThreadIndex != -1)
                        {
                            Thread tempWorker=workers[downloaderThreadIndex];
                            tempDownloaderThreadData=new PageDownloaderThreadData();
                            tempDownloaderThreadData.pageToDownload=nextPageToDownload;
                            tempDownloaderThreadData.threadIndex=downloaderThreadIndex;
                            nextPageToDownload.PageAssignedToDownloader=true;
                            tempWorker.Start(tempDownloaderThreadData);
                        }
                    }
                }
                //
                // All pages assigned to downloaders?  Wait till some download completes
                // and see if we have found any new pages to crawl.
                //
                if(dumpStatus==DumpStatus.Running)
                {
                    if(crawlFirstPass)
                    {
                        pageDownloaderWaitHandle.WaitOne();
                    }
                    else
                    {
                        WaitForAllDownloaderThreadsToComplete();
                    }
                }
            }

            //
            // Check all the workers to see if any are still active.  Those that are running should be terminated.
            //
            AbortAllWorkerThreads();

            //
            // Save all pages for possible resume.
            //
            pages.Save();

            //
            // Last step: clean up any files in our website
            //
            if(dumpStatus==DumpStatus.Running || ForceCleanup)
            {
                //
                // Do regular dump cleanup first
                //
                DumpCleanupRules.DumpCleanupRuleCollection dumpCleanup = new DumpCleanupRules.DumpCleanupRuleCollection(settings.DumpCleanupRules);
                dumpCleanup.Cleanup(settings.TargetFolder);

                // Do the post steps, then delete the pages file
                PostDumpSteps.PostDumpStepCollection postStepCollection = new PostDumpSteps.PostDumpStepCollection(settings.PostDumpSteps);
                postStepCollection.ExecutePostDumpSteps(Pages);
                if(File.Exists(PagesFile))
                {
                    File.Delete(PagesFile);
                }

                this.DumpStatus = DumpStatus.Completed;
            }

            //
            // We're all done.  Send the user on their way.
            //
            OnDumpThreadStopped();
        }

        private int GetNextAvailableThreadIndex()
        {
            for(int loop=0;loop < workers.Length;loop++)
            {
                if(workers[loop] == null || workers[loop].ThreadState==ThreadState.Stopped)
                {
                    workers[loop]=new Thread(PageDownloaderThread);
                    workers[loop].Name="Downloader Thread " + loop.ToString();
                    return loop;
                }
            }
            return -1;
        }

        private void WaitForAllDownloaderThreadsToComplete()
        {
            for(int loop=0;loop < workers.Length;loop++)
            {
                Thread worker=workers[loop];
                if(worker != null && worker.ThreadState!=ThreadState.Stopped)
                {
                    worker.Join();
                }
            }
        }

        private void AbortAllWorkerThreads()
        {
            abortDump=true;
            for(int loop=0;loop < workers.Length;loop++)
            {
                Thread worker=workers[loop];
                if(worker != null && worker.ThreadState!=ThreadState.Stopped)
                {
                    worker.Abort();
                }
            }
        }

        private void PageDownloaderThread(Object dataObject)
        {
            PageDownloaderThreadData threadData=(PageDownloaderThreadData)dataObject;
            try
            {
                DownloadPage(threadData.pageToDownload);
            }
            catch(ThreadAbortException)
            {
                // the thread got canceled
                return;
            }
            finally
            {
                if( !abortDump) {
                    lock(locker)
                    {
                        workers[threadData.threadIndex]=null;
                    }
                    threadData.pageToDownload.PageAssignedToDownloader=false;
                    pageDownloaderWaitHandle.Set();
                }
            }
        }

        /// <summary>
        /// Handler function for when a downloader finds new pages.
        /// </summary>
        private void downloader_PageDownloaderNewPagesFound(object sender, PageDownloaderNewPagesFoundEventArgument e)
        {
            if(pages!=null)
            {
                lock(locker)
                {
                    pages.AddNewPages(e.NewPages, e.DownloadedPage);
                }
            }
        }

        private void downloader_PageDownloaderExceptionRaised(object sender, PageDownloaderExceptionRaisedEventArgs e)
        {
            OnPageDownloaderExceptionRaised(e);
        }

        private void pages_PageDiscovered(object sender, PageDiscoveredEventArgs e)
        {
            OnPageDiscovered(e);
        }

        /// <summary>
        /// Ask this downloader object to stop as soon as possible.
        /// This will leave the dump in a resumable or non-resumable state, depending
        /// on the value of resumeSupported.
        /// </summary>
        public void StopDump()
        {
            DumpStatus=DumpStatus.Stopped;
            pageDownloaderWaitHandle.Set();
        }

        /// <summary>
        /// Ask this downloader object to pause as soon as possible.
        /// </summary>
        public void PauseDump()
        {
            DumpStatus=DumpStatus.Paused;
            pageDownloaderWaitHandle.Set();
        }

        public PageCollection Pages
        {
            get {
                return pages;
            }
        }

        /// <summary>
        /// Class to make passing parameters between threads easier
        /// </summary>
        private class PageDownloaderThreadData
        {
            public Page pageToDownload;
            public int threadIndex;
        }

        #endregion "methods"
    }
    #endregion "Class Dumper"
}
