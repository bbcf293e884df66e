/*
 * Event data pairing a sitemap generator rule with an error message about it, so a handler knows
 * which rule the message concerns. Both values can be passed to the constructor or set afterwards,
 * and neither is checked for null.
 */
using System;
using SiteDumperCore.PostDumpSteps;

namespace SiteDumperCore.SiteMap
{
	/// <summary>
	/// Summary description for SiteMapGeneratorRuleValidationErrorMessageEventArgs.
	/// </summary>
	public class SiteMapGeneratorRuleValidationErrorMessageEventArgs : EventArgs
	{
		private string errorMessage;
		private SiteMapGeneratorRule rule;

		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
			set
			{
				errorMessage = value;
			}
		}

		public SiteMapGeneratorRule Rule
		{
			get
			{
				return this.rule;
			}
			set
			{
				this.rule = value;
			}
		}

		public SiteMapGeneratorRuleValidationErrorMessageEventArgs()
		{
			
		}

		public SiteMapGeneratorRuleValidationErrorMessageEventArgs(SiteMapGeneratorRule rule, string errorMessage)
		{
			this.Rule = rule;
			this.ErrorMessage = errorMessage;
		}
	}
}
