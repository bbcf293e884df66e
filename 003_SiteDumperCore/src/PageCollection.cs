/*
 * Holds every page found while crawling, deduplicated by server path, and decides which page to
 * download next. Add links a page to its referrer, keeps the shallowest depth seen for a path and
 * raises PageDiscovered only for new paths. GetNextPageToDownload first autosaves, then filters
 * pages through the depth, URL, suffix and file-type rules from ProjectSettings and picks an
 * untried image, then any untried page, then the oldest retry. The whole collection, settings
 * included, is persisted with BinaryFormatter to CurrentPagesFile, which must be set before Save
 * or an autosave runs.
 */
using System;
using System.Collections.Generic;
using SiteDumperCore.Settings;
using System.Threading;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace SiteDumperCore
{
    [Serializable()]
    public class PageCollection : ICollection<Page>, IEnumerable<Page>
    {
        /// <summary>
        /// Path used by Save; Deserialize sets it to the file it read, and the property throws
        /// while it is still null.
        /// </summary>
        private string currentPagesFile = null;
        /// <summary>
        /// Not serialized, so after construction or loading it holds DateTime.MinValue and the
        /// first AutoSave with settings present saves at once.
        /// </summary>
        [NonSerialized]
        private DateTime lastAutoSaveTime;
        /// <summary>
        /// Null disables every download filter and the retry pass, and makes AutoSave do nothing.
        /// </summary>
        private ProjectSettings projectSettings;

        /// <summary>
        /// Handlers are excluded from binary serialization, so a loaded collection starts with no
        /// subscribers.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<PageDiscoveredEventArgs> PageDiscovered;
        protected virtual void OnPageDiscovered(PageDiscoveredEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            EventHandler<PageDiscoveredEventArgs> handler = PageDiscovered;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region construction & destruction
        public PageCollection()
        {
            pages = new List<Page>();
        }
        #endregion
        #region Members
        public void AddNewPages(PageCollection newPages)
        {
           this.AddNewPages(newPages, null);
        }
        /// <summary>
        /// Every page in newPages gets the same referrer; a null collection is ignored.
        /// </summary>
        public void AddNewPages(PageCollection newPages, Page referrer)
        {
            if (newPages == null)
                return;
            foreach (Page page in newPages.Pages())
            {
                Add(page, referrer);
            }
        }
        public void Add(Page newPage)
        {
            Add(newPage, null);
        }
        /// <summary>
        /// Links the new page under referrer and gives it the referrer's depth plus one before the
        /// duplicate check, so a page found again is still recorded as that referrer's child.
        /// </summary>
        public void Add(Page newPage, Page referrer)
        {
           int pageDepth = 0;
            if (referrer!=null)
            {
                referrer.AddChildPage(newPage);
                newPage.PageDepth = referrer.PageDepth + 1;
            }
            pageDepth = newPage.PageDepth;
            for(int i=0;i<pages.Count;i++)
            {
                Page page = pages[i];
                // Paths are matched by a linear scan; on a match the stored page keeps the smaller
                // depth and the new object is dropped, e.g. a path stored at depth 3 and found
                // again from a depth-1 referrer becomes depth 2.
                if (newPage.ServerPath == page.ServerPath)
                {
                    if (page.PageDepth > pageDepth)
                    {
                        page.PageDepth = pageDepth;
                    }
                    return;
                }
                   
            }
            // Referrer and ParentCollection are set only for pages actually stored, and
            // PageDiscovered fires once per new server path.
            if (referrer != null)
                newPage.Referrer = referrer;
             
            pages.Add(newPage);
            newPage.ParentCollection = this;
            OnPageDiscovered(new PageDiscoveredEventArgs(newPage, this));
        }

        /// <summary>
        /// Returns a copy, so callers can add pages while iterating the result.
        /// </summary>
        public Page[] Pages()
        {
            return pages.ToArray();
        }
        public Page GetNextPageToDownload()
        {
            return GetNextPageToDownload(false);
        }
        /// <summary>
        /// Returns null when no page qualifies. With includeAssigned false, pages already marked as
        /// assigned to a downloader are skipped.
        /// </summary>
        public Page GetNextPageToDownload(bool includeAssigned)
        {
            // Runs before selection, so each call may write the pages file.
            AutoSave();
            //first pass prefer image files not yet attempted
            for (int i = 0; i < pages.Count; i++)
            {
                Page p = pages[i];
                if (PageAllowedToDownload(p, includeAssigned) &&
                    !p.PageAttemptedToDownload()
                    && Helper.IsImageFile(p.LocalFileName))
                {
                    return p;
                }
            }
            // Second pass: any allowed page without a download attempt, in insertion order.
            for (int i = 0; i < pages.Count; i++)
            {
                Page p = pages[i];
                if (PageAllowedToDownload(p,includeAssigned) && 
                    !p.PageAttemptedToDownload())
                {
                    return p;
                }
            }

            //last pass select page with the oldest download attempt
            Page nextPage = null;

            // Retry pass, needing settings: among allowed pages under MaximumRetryCount it tracks
            // the oldest LastDownloadAttempt and returns as soon as the tracked page's retry wait
            // has passed, which can happen before later, older pages are seen.
            for (int i = 0; i < pages.Count; i++)
            {
                Page page = pages[i];
                if (PageAllowedToDownload(page,includeAssigned) && projectSettings != null &&
                    page.DownloadRetryCount < projectSettings.MaximumRetryCount)
                {
                    if (nextPage == null ||
                        page.LastDownloadAttempt < nextPage.LastDownloadAttempt)
                    {
                        nextPage = page;
                    }

                    if (nextPage.LastDownloadAttempt.Add(projectSettings.MinimumSleepBetweenRetries) < DateTime.Now)
                        return nextPage;
                }
            }

            // If the chosen page's wait has not yet elapsed, the thread sleeps the rest before
            // returning it, e.g. a 30 s wait with an attempt 10 s ago sleeps about 20 s.
            if (nextPage != null)
            {
                if (nextPage.LastDownloadAttempt.Add(projectSettings.MinimumSleepBetweenRetries) > DateTime.Now)
                {
                    TimeSpan sleepTimeTimeSpan = nextPage.LastDownloadAttempt.Add(projectSettings.MinimumSleepBetweenRetries).Subtract(DateTime.Now);

                    // Sleeps only between 1 ms and the full retry interval, so an attempt time in
                    // the future never causes a longer sleep.
                    if (sleepTimeTimeSpan.TotalMilliseconds > 1 && sleepTimeTimeSpan.TotalMilliseconds < projectSettings.MinimumSleepBetweenRetries.TotalMilliseconds)
                        Thread.Sleep(sleepTimeTimeSpan);
                }
            }
            return nextPage;
        }

        public void Clear()
        {
            pages.Clear();
        }

        public bool Contains(Page item)
        {
            return pages.Contains(item);
        }

        public void CopyTo(Page[] array, int arrayIndex)
        {
            pages.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return pages.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }
        /// <summary>
        /// Precondition for Save and AutoSave: reading it before a value is set throws.
        /// </summary>
        public string CurrentPagesFile
        {
            get
            {
                if (currentPagesFile == null)
                    throw new Exception("Pages collection file name not set");
                return currentPagesFile;
            }
            set { currentPagesFile = value; }
        }

        public ProjectSettings ProjectSettings
        {
            get
            {
                return projectSettings;
            }
            set
            {
                projectSettings = value;
            }
        }

        public bool Remove(Page item)
        {
            return pages.Remove(item);
        }

        public IEnumerator<Page> GetEnumerator()
        {
            return pages.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return pages.GetEnumerator();
        }
        /// <summary>
        /// Any failure, such as a missing or unreadable file, yields null instead of an exception.
        /// The loaded collection remembers pagesFile so later saves overwrite it.
        /// </summary>
        public static PageCollection Deserialize(string pagesFile)
        {
            try
            {
                using (Stream stream = new FileStream(pagesFile, FileMode.Open))
                {
                    IFormatter formatter = new BinaryFormatter();
                    PageCollection serializedPages = (PageCollection)formatter.Deserialize(stream);
                    stream.Close();
                    serializedPages.CurrentPagesFile = pagesFile;
                    return serializedPages;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// FileMode.Create overwrites an existing file; event handlers and lastAutoSaveTime are not
        /// written.
        /// </summary>
        public void Serialize(string pagesFile)
        {
            using (Stream stream = new FileStream(pagesFile, FileMode.Create))
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
            }
        }

        public void Save()
        {
            Serialize(this.CurrentPagesFile);

        }
        /// <summary>
        /// Saves only once MinimumTimeBetweenAutoSaves has passed since the last autosave; the
        /// timestamp is updated before saving, so a Save that throws still delays the next try.
        /// </summary>
        public void AutoSave()
        {
            if (this.ProjectSettings == null)
                return;
            if (lastAutoSaveTime.Add(this.ProjectSettings.MinimumTimeBetweenAutoSaves) < DateTime.Now)
            {
                lastAutoSaveTime = DateTime.Now;
                Save();
            }
        }

        #endregion

        /// <summary>
        /// A page qualifies when it is not downloaded, not assigned unless includeAssigned is set,
        /// and passes every settings filter.
        /// </summary>
        private bool PageAllowedToDownload(Page page, bool includeAssigned)
        {
            if ((includeAssigned || !page.PageAssignedToDownloader) && !page.Downloaded)
            {
                if (PageCanBeDownloaded(page))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// All four filters must pass; each one passes when settings are missing.
        /// </summary>
        private bool PageCanBeDownloaded(Page page)
        {
            if (PageDepthCheckPassed(page) &&
                DownloadOnlyIfUrlContainsCheckPassed(page) &&
                DownloadOnlyIfPageDepthEndsWithCheckPassed(page) &&
                AllowedToDownloadFileType(page))
            {
                    return true;
            }

            return false;
        }
        private bool PageDepthCheckPassed(Page page)
        {
            // -1 means unlimited and the limit is inclusive, so with MaximumDepth 2 a depth-2 page
            // passes and a depth-3 page fails.
            if (projectSettings==null || projectSettings.MaximumDepth == -1)
                return true;

            return (page.PageDepth <= projectSettings.MaximumDepth);
        }
        private bool DownloadOnlyIfUrlContainsCheckPassed(Page page)
        {
            // Case-insensitive substring match against the absolute URL; one matching entry is
            // enough, and an empty non-null list rejects every page.
            if (projectSettings == null || projectSettings.DownloadOnlyIfUrlContains == null)
                return true;

            string pageUrl = page.Url.AbsoluteUri.ToLower();
            foreach(string urlContains in projectSettings.DownloadOnlyIfUrlContains)
            {
                if (pageUrl.IndexOf(urlContains.ToLower()) >= 0)
                    return true;
            }

            return false;
        }
        private bool DownloadOnlyIfPageDepthEndsWithCheckPassed(Page page)
        {
            // Suffix lists are looked up per page depth; a depth with no list is unrestricted,
            // otherwise the lower-cased URL must end with one entry.
            if (projectSettings == null || projectSettings.GetPageAtDepthUrlEnds(page.PageDepth) == null)
                return true;

            string pageUrl = page.Url.AbsoluteUri.ToLower();
            foreach (string urlEnds in projectSettings.GetPageAtDepthUrlEnds(page.PageDepth))
            {
                if (pageUrl.EndsWith(urlEnds.ToLower()))
                    return true;
            }

            return false;
        }
        private bool AllowedToDownloadFileType(Page page)
        {
            // Extensions are compared exactly and case-sensitively as Path.GetExtension returns
            // them, with the leading dot, so an entry ".zip" blocks "a.zip" but not "a.ZIP".
            if (projectSettings == null || projectSettings.DoNotDownloadFileTypes == null)
                return true;

            foreach (string extension in projectSettings.DoNotDownloadFileTypes)
            {
                if (Path.GetExtension(page.LocalFileName) == extension)
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Each count property rescans the whole list on every read.
        /// </summary>
        public int DownloadedPageCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < pages.Count; i++)
                {
                    Page page = pages[i];
                    if (page.Downloaded)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public int ImageCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < pages.Count; i++)
                {
                    Page page = pages[i];
                    if (page.IsImage())
                    {
                        count++;
                    }
                }
                return count;
            }
        }
        public int ImageDownloadedCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < pages.Count; i++)
                {
                    Page page = pages[i];
                    if (page.IsImage() && page.Downloaded)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Skipped means not downloaded and rejected by the settings filters; assigned pages and
        /// pages out of retries are not counted unless a filter also rejects them.
        /// </summary>
        public int ImageSkippedCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < pages.Count; i++)
                {
                    Page page = pages[i]; 
                    if (page.IsImage() && !page.Downloaded && !PageCanBeDownloaded(page))
                        count++;
                }
                return count;
            }
        }

        public int PageSkippedCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < pages.Count; i++)
                {
                    Page page = pages[i];
                    if (!page.Downloaded && !PageCanBeDownloaded(page))
                        count++;
                }
                return count;
            }
        }

        #region Variables
        /// <summary>
        /// Insertion order matters: the first two selection passes scan from the front, so
        /// earlier-discovered pages are chosen first when several qualify.
        /// </summary>
        List<Page> pages;
        #endregion
    }
}
