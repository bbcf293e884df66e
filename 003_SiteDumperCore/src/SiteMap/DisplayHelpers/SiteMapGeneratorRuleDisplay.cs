using System;
using SiteDumperCore.PostDumpSteps;

namespace SiteDumperCore.SiteMap.DisplayHelpers
{
    /// <summary>
    /// Wrapper class used to address the display of <see cref="SiteMapGeneratorRule"/> objects within GUIs.
    /// </summary>
    public class SiteMapGeneratorRuleDisplay
    {
        /// <summary>
        /// The wrapped sitemap genrator rule object.
        /// </summary>
        private SiteMapGeneratorRule rule;
        /// <summary>
        /// Initializes a new instance of the <see cref="SiteMapGeneratorRuleDisplay"/> class.
        /// </summary>
        /// <param name="rule">The rule to wrap.</param>
        public SiteMapGeneratorRuleDisplay(SiteMapGeneratorRule rule)
        {
            Rule = rule;
        }
        /// <summary>
        /// Gets or sets the <see cref="SiteMapGeneratorRule"/> referenced by this instance.
        /// </summary>
        /// <value>The rule.</value>
        public SiteMapGeneratorRule Rule
        {
            get { return rule; }
            set { rule = value; }
        }

        /// <summary>
        /// Provides a string representation of this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(Rule.RuleName))
            {
                var target = string.Empty;
                if (Rule.Targets != null && Rule.Targets.Length > 0 && Rule.Targets[0].UrlDefined)
                {
                    target = Rule.Targets[0].UrlTarget;
                }

                return string.Format("{0} {1}", target, Rule.Exclude ? "Excluded" : string.Empty);
            }
            return Rule.RuleName;
        }
    }
}
