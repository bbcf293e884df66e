/*
 * Event data for a fulfilled site map request. It carries the request object, which handlers may
 * read or replace through the setter.
 */
using System;

namespace SiteDumperCore.SiteMap
{
    public class SiteMapRequestFulfilledEventArgs : EventArgs
    {
        private SiteMapRequest request;

        public SiteMapRequestFulfilledEventArgs(SiteMapRequest request)
        {
            this.Request = request;
        }

        public SiteMapRequest Request
        {
            get { return this.request; }
            set { this.request = value; }
        }
    }
}
