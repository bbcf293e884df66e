/*
 * Wraps a content-type match value with a display string so it can be listed in a UI control.
 * ToString returns the display text. Equality compares only the enum value and ignores Display, so
 * two items with the same value and different captions count as equal. Selecting an item by
 * constructing a new one with the same value therefore finds the existing entry.
 */
using System;

namespace SiteDumperCore.SiteMap.DisplayHelpers
{
    public class ContentTypeMatchTypeListItem
    {
        public SiteDumperCore.PostDumpSteps.SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum ContentTypeMatchType { get; set; }
        public string Display { get; set; }

        public ContentTypeMatchTypeListItem(SiteDumperCore.PostDumpSteps.SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum contentTypeMatchType, string display)
        {
            this.ContentTypeMatchType = contentTypeMatchType;
            this.Display = display;
        }

        public override string ToString()
        {
            return this.Display;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is ContentTypeMatchTypeListItem)
            {
                return this.Equals(obj as ContentTypeMatchTypeListItem);
            }

            return false;
        }

        /// <summary>
        /// The argument must not be null. The object overload and the == operator screen out null
        /// before they call this.
        /// </summary>
        public bool Equals(ContentTypeMatchTypeListItem obj)
        {
            return this.ContentTypeMatchType.Equals(obj.ContentTypeMatchType);
        }

        /// <summary>
        /// Handles nulls first: two nulls are equal, and exactly one null is unequal. Only after
        /// that does it compare enum values.
        /// </summary>
        public static bool operator == (ContentTypeMatchTypeListItem a, ContentTypeMatchTypeListItem b)
        {
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
            {
                return true;
            }

            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator != (ContentTypeMatchTypeListItem a, ContentTypeMatchTypeListItem b)
        {
            return !(a == b);
        }
    }
}
