/*
 * Event data that pairs a discovered page with a page collection. Both properties are plain
 * settable fields, and the parameterless constructor leaves them null.
 */
using System;

namespace SiteDumperCore {
    public class PageDiscoveredEventArgs : System.EventArgs {
        #region Constructors
        public PageDiscoveredEventArgs() {

        }

        public PageDiscoveredEventArgs( Page page, PageCollection pages ) {
            this.Page = page;
            this.Pages = pages;
        }
        #endregion

        #region Properties
        private PageCollection pages;

        private Page page;

        public Page Page {
            get { return page; }
            set { page = value; }
        }

        public PageCollection Pages {
            get { return pages; }
            set { pages = value; }
        }
        #endregion
    }
}
