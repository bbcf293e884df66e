/*
 * Event data that links a downloaded page to the new pages found from it. The single-page
 * constructor wraps that page in a fresh PageCollection, so handlers can read NewPages as a
 * collection either way. The parameterless constructor leaves both values null.
 */
using System;

namespace SiteDumperCore {
    public class PageDownloaderNewPagesFoundEventArgument : System.EventArgs {
        #region Constructors
        public PageDownloaderNewPagesFoundEventArgument() {

        }

        public PageDownloaderNewPagesFoundEventArgument( Page downloadedPage, PageCollection newPages ) {
            this.DownloadedPage = downloadedPage;
            this.NewPages = newPages;
        }

        public PageDownloaderNewPagesFoundEventArgument( Page downloadedPage, Page newPage ) {
            this.DownloadedPage = downloadedPage;
            this.NewPages = new PageCollection();
            this.NewPages.Add( newPage );
        }
        #endregion

        #region Properties

        private Page downloadedPage;

        private PageCollection newPages;

        public Page DownloadedPage {
            get { return downloadedPage; }
            set { downloadedPage = value; }
        }

        public PageCollection NewPages {
            get { return newPages; }
            set { newPages = value; }
        }

        #endregion
    }
}
