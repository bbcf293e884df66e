/*
 * Event data that carries a page together with the exception raised for it. The parameterless
 * constructor leaves both values null, and either property can be replaced after construction.
 */
using System;

namespace SiteDumperCore {
    public class PageDownloaderExceptionRaisedEventArgs : System.EventArgs {
        #region Constructors
        public PageDownloaderExceptionRaisedEventArgs() {

        }

        public PageDownloaderExceptionRaisedEventArgs(Page page, System.Exception exception) {
            this.Page = page;
            this.Exception = exception;
        }
        #endregion

        #region Properties

        private System.Exception exception;

        private Page page;

        public Page Page {
            get { return page; }
            set { page = value; }
        }

        public System.Exception Exception {
            get { return exception; }
            set { exception = value; }
        }

        #endregion
    }
}
