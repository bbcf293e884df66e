/*
 * Event data carrying a single text message that handlers can read or overwrite.
 */
using System;

namespace SiteDumperCore.SiteMap
{
    public class SiteMapRequestMessageEventArgs : EventArgs
    {
        private string message;

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public SiteMapRequestMessageEventArgs(string message)
        {
            // Stores the message unchanged through the property; null is kept as is.
            this.Message = message;
        }
    }
}
