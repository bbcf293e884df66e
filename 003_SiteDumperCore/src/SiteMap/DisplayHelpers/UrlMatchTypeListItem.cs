/*
 * Wraps a URL match-type enum value for list controls, which show its Display text through
 * ToString. Equality depends only on the enum value.
 */
using System;
using SiteDumperCore.PostDumpSteps;

namespace SiteDumperCore.SiteMap.DisplayHelpers {
    public class UrlMatchTypeListItem {

        public SiteMapGeneratorRuleTarget.UrlMatchTypeEnum UrlMatchType { get; set; }
        public string Display { get; set; }

        public UrlMatchTypeListItem( SiteMapGeneratorRuleTarget.UrlMatchTypeEnum urlMatchType, string display ) {
            this.UrlMatchType = urlMatchType;
            this.Display = display;
        }

        public override string ToString() {
            return Display;
        }

        public override bool Equals( object obj ) {
            if ( obj == null )
                return false;
            // Two items with the same match type but different Display text are equal.
            return obj is UrlMatchTypeListItem && Equals( obj as UrlMatchTypeListItem );
        }

        public bool Equals( UrlMatchTypeListItem obj ) {
            return UrlMatchType.Equals( obj.UrlMatchType );
        }

        /// <summary>
        /// Two null references count as equal and one null counts as unequal. Equals is reached
        /// only when both sides are non-null.
        /// </summary>
        public static bool operator ==( UrlMatchTypeListItem a, UrlMatchTypeListItem b ) {
            if ( Object.ReferenceEquals( a, null ) && Object.ReferenceEquals( b, null ) )
                return true;
            if ( Object.ReferenceEquals( a, null ) || Object.ReferenceEquals( b, null ) )
                return false;
            return a.Equals( b );
        }

        public static bool operator !=( UrlMatchTypeListItem a, UrlMatchTypeListItem b ) {
            return !( a == b );
        }
    }
}
