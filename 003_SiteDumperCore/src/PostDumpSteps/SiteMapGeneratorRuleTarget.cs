/*
 * Serializable set of page-matching criteria for sitemap generation, with a unique identifier and
 * a text dump for logging. Each of the four criteria, URL, page depth, content type and referrer,
 * is a Defined flag, a match mode and a target value, and MatchAll is a separate flag. The type
 * only stores and formats these values and holds no matching logic itself.
 */
using System;
using System.Text;

namespace SiteDumperCore.PostDumpSteps
{
    [Serializable()]
    public class SiteMapGeneratorRuleTarget
    {
        /// <summary>
        /// Unknown = 0 is the default of an unset field, so a new target has every match mode
        /// Unknown until one is assigned.
        /// </summary>
        public enum UrlMatchTypeEnum
        {
            Unknown = 0,
            Starts,
            Ends,
            Contains,
            RegularExpression
        }
        /// <summary>
        /// Same members as UrlMatchTypeEnum but a distinct type, so values need a cast to move
        /// between the two.
        /// </summary>
        public enum ReferrerMatchTypeEnum
        {
            Unknown = 0,
            Starts,
            Ends,
            Contains,
            RegularExpression
        }
        public enum ContentTypeMatchTypeEnum
        {
            Unknown = 0,
            Starts,
            Ends,
            Contains,
            RegularExpression
        }
        /// <summary>
        /// Numeric comparison modes used with pageDepthTarget, offering no pattern matching unlike
        /// the string enums.
        /// </summary>
        public enum PageDepthMatchTypeEnum
        {
            Unknown = 0,
            Equals,
            LowerThan,
            HigherThan,
            LowerThanOrEquals,
            HigherThanOrEquals
        }
        /// <summary>
        /// Assigned a fresh GUID string in the constructor and exposed read-only. Binary
        /// serialization stores this private field and does not run the constructor, so under it
        /// the identifier survives a round trip.
        /// </summary>
        string siteMapGeneratorRuleTargetId;
        
        bool matchAll;

        /// <summary>
        /// Nothing but the identifier is set up by the constructor, so every Defined flag starts
        /// false, the string targets null and the depth target 0.
        /// </summary>
        bool urlDefined;
        UrlMatchTypeEnum urlMatchType;
        string urlTarget;

        bool pageDepthDefined;
        PageDepthMatchTypeEnum pageDepthMatchType;
        int pageDepthTarget;

        bool contentTypeDefined;
        ContentTypeMatchTypeEnum contentTypeMatchType;
        string contentTypeTarget;

        bool referrerDefined;
        ReferrerMatchTypeEnum referrerMatchType;
        string referrerTarget;

        public string SiteMapGeneratorRuleTargetId
        {
            get { return siteMapGeneratorRuleTargetId; }
        }

        public bool UrlDefined
        {
            get { return urlDefined; }
            set { urlDefined = value; }
        }

        public UrlMatchTypeEnum UrlMatchType
        {
            get { return urlMatchType; }
            set { urlMatchType = value; }
        }

        public string UrlTarget
        {
            get { return urlTarget; }
            set { urlTarget = value; }
        }
        public bool ContentTypeDefined
        {
            get { return contentTypeDefined; }
            set { contentTypeDefined = value; }
        }

        public ContentTypeMatchTypeEnum ContentTypeMatchType
        {
            get { return contentTypeMatchType; }
            set { contentTypeMatchType = value; }
        }

        public string ContentTypeTarget
        {
            get { return contentTypeTarget; }
            set { contentTypeTarget = value; }
        }

        public bool ReferrerDefined
        {
            get { return referrerDefined; }
            set { referrerDefined = value; }
        }

        public ReferrerMatchTypeEnum ReferrerMatchType
        {
            get { return referrerMatchType; }
            set { referrerMatchType = value; }
        }

        public string ReferrerTarget
        {
            get { return referrerTarget; }
            set { referrerTarget = value; }
        }

        public bool PageDepthDefined
        {
            get { return pageDepthDefined; }
            set { pageDepthDefined = value; }
        }

        public PageDepthMatchTypeEnum PageDepthMatchType
        {
            get { return pageDepthMatchType; }
            set { pageDepthMatchType = value; }
        }

        public int PageDepthTarget
        {
            get { return pageDepthTarget; }
            set { pageDepthTarget = value; }
        }

        public bool MatchAll
        {
            get { return matchAll; }
            set { matchAll = value; }
        }

        public SiteMapGeneratorRuleTarget()
        {
            siteMapGeneratorRuleTargetId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Emits one line per value as prefix, name, " = ", value and Environment.NewLine, e.g.
        /// prefix "  " gives "  UrlDefined = False"; the identifier and the twelve criterion values
        /// are listed, MatchAll is not.
        /// </summary>
        public string ToLoggingString(string prefix)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Format index {1} is the line break and {2} the value, so the break ends each line; a
            // null target prints as an empty value.
            stringBuilder.AppendFormat("{0}SiteMapGeneratorRuleTargetId = {2}{1}", prefix, Environment.NewLine, SiteMapGeneratorRuleTargetId);
            stringBuilder.AppendFormat("{0}UrlDefined = {2}{1}", prefix, Environment.NewLine, UrlDefined);
            stringBuilder.AppendFormat("{0}UrlMatchType = {2}{1}", prefix, Environment.NewLine, UrlMatchType);
            stringBuilder.AppendFormat("{0}UrlTarget = {2}{1}", prefix, Environment.NewLine, UrlTarget);
            stringBuilder.AppendFormat("{0}PageDepthDefined = {2}{1}", prefix, Environment.NewLine, PageDepthDefined);
            stringBuilder.AppendFormat("{0}PageDepthMatchType = {2}{1}", prefix, Environment.NewLine, PageDepthMatchType);
            stringBuilder.AppendFormat("{0}PageDepthTarget = {2}{1}", prefix, Environment.NewLine, PageDepthTarget);
            stringBuilder.AppendFormat("{0}ContentTypeDefined = {2}{1}", prefix, Environment.NewLine, ContentTypeDefined);
            stringBuilder.AppendFormat("{0}ContentTypeMatchType = {2}{1}", prefix, Environment.NewLine, ContentTypeMatchType);
            stringBuilder.AppendFormat("{0}ContentTypeTarget = {2}{1}", prefix, Environment.NewLine, ContentTypeTarget);
            stringBuilder.AppendFormat("{0}ReferrerDefined = {2}{1}", prefix, Environment.NewLine, ReferrerDefined);
            stringBuilder.AppendFormat("{0}ReferrerMatchType = {2}{1}", prefix, Environment.NewLine, ReferrerMatchType);
            stringBuilder.AppendFormat("{0}ReferrerTarget = {2}{1}", prefix, Environment.NewLine, ReferrerTarget);

            return stringBuilder.ToString();
        }
    }
}
