/*
 * Carries the event data raised just before a page download begins: the page about to be fetched
 * and the collection it belongs to. Both properties can be set, so the parameterless constructor
 * can be used and filled in later.
 */
namespace SiteDumperCore
{
    using System;
    using SiteDumperCore.Settings;

    /// <summary>
    /// The event data for a page download that is starting.
    /// </summary>
    public class PageDownloadStartingEventArgs : EventArgs
    {
        private PageCollection pages;
        /// <summary>
        /// The Page to be downloaded.
        /// </summary>
        private Page page;

        #region Properties (2)

        /// <summary>
        /// The Page to be downloaded.
        /// </summary>
        public Page Page
        {
            get { return page; }
            set { page = value; }
        }

        /// <summary>
        /// The Pages that are being downloaded.
        /// </summary>
        public PageCollection Pages
        {
            get { return pages; }
            set { pages = value; }
        }

        #endregion Properties

        #region Constructors (2)

        public PageDownloadStartingEventArgs()
        {
        }

        /// <summary>
        /// Stores both references as given; neither is copied or checked for null.
        /// </summary>
        public PageDownloadStartingEventArgs(Page page, PageCollection pages)
        {
            this.Page = page; this.Pages = pages;
        }

        #endregion
    }
}
