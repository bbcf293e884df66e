/*
 * Event data for a finished page download. It carries the page just saved and the page collection
 * it belongs to.
 */
using System;

namespace SiteDumperCore
{
    public class PageDownloadCompletedEventArgs : EventArgs
    {
        private PageCollection pages;
        private Page page;

        public PageDownloadCompletedEventArgs()
        {
        }

        /// <summary>
        /// Handlers such as the one in WebAlbumWithThumbnails read Page.PageId and
        /// Page.LocalFilePath from this.
        /// </summary>
        public PageDownloadCompletedEventArgs(Page page, PageCollection pages)
        {
            this.Page = page;
            this.Pages = pages;
        }

        public Page Page
        {
            get { return this.page; }
            set { this.page = value; }
        }

        public PageCollection Pages
        {
            get { return this.pages; }
            set { this.pages = value; }
        }
    }
}
