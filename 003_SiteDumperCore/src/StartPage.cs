/*
 * A starting URL for a dump, with an optional referrer. Every instance gets its own generated
 * identifier.
 */
using System;

namespace SiteDumperCore
{
    [Serializable]
    public class StartPage
    {
        private string startPageId;
        private string url;
        private string referrer;

        public StartPage()
            : this(null)
        {
        }

        public StartPage(string url)
        {
            // A new GUID string is made per construction, so two start pages with the same URL
            // still have different ids. The setter can overwrite it later.
            this.startPageId = Guid.NewGuid().ToString();
            this.Url = url;
        }

        public string StartPageId
        {
            get { return this.startPageId; }
            set { this.startPageId = value; }
        }

        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }

        public string Referrer
        {
            get { return this.referrer; }
            set { this.referrer = value; }
        }
    }
}
