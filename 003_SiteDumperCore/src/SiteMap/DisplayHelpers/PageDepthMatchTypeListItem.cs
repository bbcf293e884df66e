/*
 * Pairs a PageDepthMatchTypeEnum value with a display label for list controls. ToString shows the
 * label, while Equals and the ==/!= operators compare only the enum value, so two items with the
 * same value but different labels count as equal.
 */
using System;
using System.Windows.Forms;
namespace SiteDumperCore.SiteMap.DisplayHelpers
{
    public class PageDepthMatchTypeListItem
    {
        public PostDumpSteps.SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum PageDepthMatchType { get; set; }
        public string Display { get; set; }

        public PageDepthMatchTypeListItem(PostDumpSteps.SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum pageDepthMatchType, string display)
        {
            PageDepthMatchType = pageDepthMatchType;
            Display = display;
        }

        public override string ToString()
        {
            return Display;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is PageDepthMatchTypeListItem)
            {
                // The cast gives the typed overload below a non-null item of this class, since the
                // checks above have already ruled out null and other types.
                return this.Equals(obj as PageDepthMatchTypeListItem);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(PageDepthMatchTypeListItem obj)
        {
            return this.PageDepthMatchType.Equals(obj.PageDepthMatchType);
        }

        /// <summary>
        /// Both null gives true and one null gives false; otherwise the typed Equals decides by the
        /// enum value alone.
        /// </summary>
        public static bool operator ==(PageDepthMatchTypeListItem a, PageDepthMatchTypeListItem b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.Equals(b);
        }

        public static bool operator !=(PageDepthMatchTypeListItem a, PageDepthMatchTypeListItem b)
        {
            // Defined through == so that the two operators can never disagree.
            return !(a == b);
        }
    }
}
