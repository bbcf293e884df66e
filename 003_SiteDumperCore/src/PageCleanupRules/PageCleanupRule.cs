/*
 * Abstract base for rules that turn a page's text into a cleaned version.
 */
using System;
using System.Xml.Serialization;

namespace SiteDumperCore.PageCleanupRules
{
    [Serializable()]
    public abstract class PageCleanupRule
    {
        protected PageCleanupRule() { }
        public abstract string PageCleanup(string dirtyPage);
    }
}
