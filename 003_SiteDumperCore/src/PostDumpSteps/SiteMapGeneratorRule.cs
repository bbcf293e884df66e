using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using SiteDumperCore.PostDumpSteps;
using SiteDumperCore.SiteMap;

namespace SiteDumperCore.PostDumpSteps
{
	/// <summary>
	/// Provides a Site Map Generator rule. 
	/// </summary>
	[System.Serializable]
	public class SiteMapGeneratorRule
	{
		/// <summary>
		/// Fired whenever the validatie method gernerates an error message. 
		/// </summary>
		public event EventHandler<SiteMapGeneratorRuleValidationErrorMessageEventArgs> SiteMapGeneratorRuleValidationErrorMessage;
		protected void OnSiteMapGeneratorRuleValidationErrorMessage(SiteMapGeneratorRuleValidationErrorMessageEventArgs e)
		{
			if (SiteMapGeneratorRuleValidationErrorMessage != null)
			{
				SiteMapGeneratorRuleValidationErrorMessage(this, e);
			}
		}
		protected void OnSiteMapGeneratorRuleValidationErrorMessage(string errorMessage)
		{
			OnSiteMapGeneratorRuleValidationErrorMessage(new SiteMapGeneratorRuleValidationErrorMessageEventArgs(this, errorMessage));
		}

		/// <summary>
		/// Create a new empty rule. 
		/// </summary>
		public SiteMapGeneratorRule()
		{
		}

		/// <summary>
		/// The priority to set for the matching url. 
		/// </summary>
		public double SetPriority
		{
			get
			{
				return setPriority;
			}
			set
			{
				setPriority = value;
			}
		}
		private double setPriority;

		/// <summary>
		/// If true the priority of the matching url will be set to the value of the SetPriority property. Any priority already called in the site map will be overwritten.
		/// </summary>
		public bool SetPriorityDefined
		{
			get
			{
				return setPriorityDefined;
			}
			set
			{
				setPriorityDefined = value;
			}
		}
		private bool setPriorityDefined = false;

		/// <summary>
		/// The change frequency to set for the matching url. 
		/// </summary>
		public SiteMapChangeFrequency SetChangeFrequency
		{
			get
			{
				return setChangeFrequency;
			}
			set
			{
				setChangeFrequency = value;
			}
		}
		private SiteMapChangeFrequency setChangeFrequency;

		/// <summary>
		/// If true the change frequency of the matching url will be set to the value of the SetChangeFrequency property. Any change frequency already called in the site map will be overwritten.
		/// </summary>
		public bool SetChangeFrequencyDefined
		{
			get
			{
				return setChangeFrequencyDefined;
			}
			set
			{
				setChangeFrequencyDefined = value;
			}
		}
		private bool setChangeFrequencyDefined = false;

		/// <summary>
		/// If true indicates that the rule is defined such that it should exclude a page from the site map. Otherwise the page will be included.
		/// </summary>
		public bool Exclude
		{
			get
			{
				return exclude;
			}
			set
			{
				exclude = value;
			}
		}
		private bool exclude;

		/// <summary>
		/// If true indicates that the rule is defined such that it should exclude page matched by the ruls from the site map. Otherwise the page will be included.
		/// </summary>
		public bool ExcludeDefined
		{
			get
			{
				return excludeDefined;
			}
			set
			{
				excludeDefined = value;
			}
		}
		private bool excludeDefined;

		/// <summary>
		/// The Id of of the SiteMapGeneratorRule object. 
		/// </summary>
		public string SiteMapGeneratorRuleId
		{
			get
			{
				if (siteMapGeneratorRuleId == null)
				{
					siteMapGeneratorRuleId = Guid.NewGuid().ToString();
				}
				return siteMapGeneratorRuleId;
			}
			set
			{
				siteMapGeneratorRuleId = value;
			}
		}
		private string siteMapGeneratorRuleId;

		/// <summary>
		/// The last modified date and time for the matching url. 
		/// </summary>
		public DateTime SetLastModified
		{
			get
			{
				return setLastModified;
			}
			set
			{
				setLastModified = value;
			}
		}
		private DateTime setLastModified = DateTime.MinValue;

		/// <summary>
		/// If true the last modified value of the matching url will be set to the value of the SetLastModified property. Any last modified value already called in the site map will be overwritten.
		/// </summary>
		public bool SetLastModifiedDefined
		{
			get
			{
				return setLastModifiedDefined;
			}
			set
			{
				setLastModifiedDefined = value;
			}
		}
		private bool setLastModifiedDefined = false;

		/// <summary>
		/// The rule name. 
		/// </summary>
		public string RuleName
		{
			get
			{
				return ruleName;
			}
			set
			{
				ruleName = value;
			}
		}
		private string ruleName;


		/// <summary>
		/// The targets that will trigger actions if a match is found. 
		/// </summary>
		public SiteMapGeneratorRuleTarget[] Targets
		{
			get
			{
				return targets;
			}
			set
			{
				targets = value;
			}
		}
		private SiteMapGeneratorRuleTarget[] targets = new SiteMapGeneratorRuleTarget[0];

		/// <summary>
		/// If true the url of the page will be transformed using rgeular expressions. 
		/// </summary>
		public bool UrlTransformationDefined
		{
			get
			{
				return urlTransformationDefined;
			}
			set
			{
				urlTransformationDefined = value;
			}
		}
		private bool urlTransformationDefined = false;

		/// <summary>
		/// The regular expression match for the url object. 
		/// </summary>
		public string UrlTransformationMatch
		{
			get
			{
				return urlTransformationMatch;
			}
			set
			{
				urlTransformationMatch = value;
			}
		}
		private string urlTransformationMatch;

		/// <summary>
		/// The regular expression replacement for the url object. 
		/// </summary>
		public string UrlTransformationReplace
		{
			get
			{
				return urlTransformationReplace;
			}
			set
			{
				urlTransformationReplace = value;
			}
		}
		private string urlTransformationReplace;

		/// <summary>
		/// If true indicates that the rule is defined such that it should strip selected query strings from the sitemap rule. 
		/// </summary>
		public bool RemoveQueryStringDefined
		{
			get
			{
				return removeQueryStringDefined;
			}
			set
			{
				removeQueryStringDefined = value;
			}
		}
		private bool removeQueryStringDefined = false;

		/// <summary>
		/// The query strings to remove from a url. 
		/// </summary>
		public string QueryStringsToRemove
		{
			get
			{
				return queryStringsToRemove;
			}
			set
			{
				queryStringsToRemove = value;
			}
		}
		private string queryStringsToRemove;

		/// <summary>
		/// Checks to see if a page matches the rule. 
		/// </summary>
		/// <param name="page">The page to check.</param>
		/// <param name="siteMapUrl">The site map url to check.</param>
		/// <returns></returns>
		public bool IsMatch(Page page, SiteMapUrl siteMapUrl)
		{
			if (siteMapUrl == null) return false;
			return IsMatch(page, siteMapUrl.Url);
		}

		/// <summary>
		/// Checks to see if a page matches the rule. 
		/// </summary>
		/// <param name="page">The page to check.</param>
		/// <param name="siteMapUrl">The site map url to check.</param>
		/// <returns></returns>
		public bool IsMatch(Page page, string siteMapUrl)
		{
			if (siteMapUrl == null) return false;
			if (Targets != null)
			{
				foreach (SiteMapGeneratorRuleTarget target in targets)
				{
					bool match = true;
					if (!target.MatchAll && !target.UrlDefined && !target.PageDepthDefined && !target.ContentTypeDefined && !target.ReferrerDefined)
					{
						match = false;
					}
					else
					{
						if (target.MatchAll)
						{
							match = true;
						}
						else
						{
							if (target.UrlDefined)
							{
								if (target.UrlTarget != null)
								{
									switch (target.UrlMatchType)
									{
										case SiteMapGeneratorRuleTarget.UrlMatchTypeEnum.Starts:
											match &= siteMapUrl.StartsWith(target.UrlTarget, StringComparison.OrdinalIgnoreCase);
											break;
										case SiteMapGeneratorRuleTarget.UrlMatchTypeEnum.Contains:
											match &= siteMapUrl.ToLower().Contains(target.UrlTarget.ToLower());
											break;
										case SiteMapGeneratorRuleTarget.UrlMatchTypeEnum.Ends:
											match &= siteMapUrl.EndsWith(target.UrlTarget, StringComparison.OrdinalIgnoreCase);
											break;
										case SiteMapGeneratorRuleTarget.UrlMatchTypeEnum.RegularExpression:
											Regex r = new Regex(target.UrlTarget);
											match &= r.IsMatch(siteMapUrl);
											break;
										default:
											match = false;
											break;
									}
								}
								else
								{
									match = false;
								}
							}
							
							if (target.ContentTypeDefined)
							{
								if (target.ContentTypeTarget != null && page.ContentType != null)
								{
									switch (target.ContentTypeMatchType)
									{
										case SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum.Starts:
											match &= page.ContentType.StartsWith(target.ContentTypeTarget, StringComparison.OrdinalIgnoreCase);
											break;
										case SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum.Contains:
											match &= page.ContentType.ToLower().Contains(target.ContentTypeTarget.ToLower());
											break;
										case SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum.Ends:
											match &= page.ContentType.EndsWith(target.ContentTypeTarget, StringComparison.OrdinalIgnoreCase);
											break;
										case SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum.RegularExpression:
											Regex r = new Regex(target.ContentTypeTarget);
											match &= r.IsMatch(page.ContentType);
											break;
										default:
											match = false;
											break;
									}
								}
								else
								{
									match = false;
								}
							}

							if (target.ReferrerDefined)
							{
								if (target.ReferrerTarget != null && page.Referrer != null && page.Referrer.Url != null)
								{
									switch (target.ReferrerMatchType)
									{
										case SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum.Starts:
											match &= page.Referrer.Url.AbsoluteUri.StartsWith(target.ReferrerTarget, StringComparison.OrdinalIgnoreCase);
											break;
										case SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum.Contains:
											match &= page.Referrer.Url.AbsoluteUri.ToLower().Contains(target.ReferrerTarget.ToLower());
											break;
										case SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum.Ends:
											match &= page.Referrer.Url.AbsoluteUri.EndsWith(target.ReferrerTarget, StringComparison.OrdinalIgnoreCase);
											break;
										case SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum.RegularExpression:
											Regex r = new Regex(target.ReferrerTarget);
											match &= r.IsMatch(page.Referrer.Url.AbsoluteUri);
											break;
										default:
											match = false;
											break;
									}
								}
								else
								{
									match = false;
								}
							}
							
							if (target.PageDepthDefined)
							{
								switch (target.PageDepthMatchType)
								{
									case SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum.Equals:
										match &= page.PageDepth == target.PageDepthTarget;
										break;
									case SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum.HigherThan:
										match &= page.PageDepth > target.PageDepthTarget;
										break;
									case SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum.HigherThanOrEquals:
										match &= page.PageDepth >= target.PageDepthTarget;
										break;
									case SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum.LowerThan:
										match &= page.PageDepth < target.PageDepthTarget;
										break;
									case SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum.LowerThanOrEquals:
										match &= page.PageDepth <= target.PageDepthTarget;
										break;
									default:
										match = false;
										break;
								}
							}
						}
					}

					if (match)
					{
						return true;
					}
				}
				return false;
				
			}
			return false;
		}

		/// <summary>
		/// Apply the rules to a site map url object to set the various attributes. 
		/// </summary>
		/// <param name="page">The page object that is being processed.</param>
		/// <param name="siteMapUrl">The site map url to be processed.</param>
		/// <param name="rules">The collection of rules.</param>
		/// <returns></returns>
		public static SiteMapUrl ApplyRules(Page page, SiteMapUrl siteMapUrl, IList<SiteMapGeneratorRule> rules)
		{
			if (siteMapUrl == null || rules == null) return siteMapUrl;
			foreach (SiteMapGeneratorRule rule in rules)
			{
				if (rule.IsMatch(page, siteMapUrl))
				{
					if (rule.ExcludeDefined)
					{
						return null;
					}
					else
					{
						if (rule.SetPriorityDefined)
						{
							siteMapUrl.Priority = rule.SetPriority;
						}
						if (rule.SetChangeFrequencyDefined)
						{
							siteMapUrl.ChangeFrequency = rule.SetChangeFrequency;
						}
						if (rule.SetLastModifiedDefined)
						{
							siteMapUrl.LastModified = rule.SetLastModified;
						}
						if (rule.removeQueryStringDefined && Uri.IsWellFormedUriString(siteMapUrl.Url, UriKind.Absolute) && rule.queryStringsToRemove != null)
						{
							string[] url = siteMapUrl.Url.Split('?');
							if (url.Length == 2)
							{
								string[] queryStrings = rule.queryStringsToRemove.Split(new char[]{' ', ',' ,';'}, StringSplitOptions.RemoveEmptyEntries);

								string newQueryStrings = string.Empty;
								foreach (string queryStringDefinition in url[1].Split('&'))
								{
									string[] queryStringNameValue = queryStringDefinition.Split('=');
                                    bool include = true;
									if (queryStringNameValue.Length == 2)
									{
										foreach (string queryString in queryStrings)
										{
                                            if (string.Compare(queryString, queryStringNameValue[0], true) == 0)
											{
												include = false;
												break;
											}
										}
									}
									if (include)
									{
										if (newQueryStrings.Length > 0)
										{
											newQueryStrings += "&";
										}
										newQueryStrings += queryStringDefinition;
									}
								}

								if (newQueryStrings.Length > 0)
								{
									siteMapUrl.Url = url[0] + "?" + newQueryStrings;
								}
								else
								{
									siteMapUrl.Url = url[0];
								}
							}
						}
						if (rule.UrlTransformationDefined)
						{
							siteMapUrl.Url = Regex.Replace(siteMapUrl.Url, rule.UrlTransformationMatch, rule.UrlTransformationReplace);
						}
					}
				}
			}
			return siteMapUrl;
		}

		/// <summary>
		/// Save a collection of site map generator rules to an XML file. 
		/// </summary>
		/// <param name="fileName">Output file name.</param>
		/// <param name="rules">Rules to save. Set to null to save an empty file. </param>
		public static void SaveRulesToFile(string fileName, SiteMapGeneratorRule[] rules)
		{
			string directoryName = Path.GetDirectoryName(fileName);
			if (!string.IsNullOrEmpty(Path.GetDirectoryName(fileName)))
			{
				if (!Directory.Exists(directoryName))
				{
					Directory.CreateDirectory(directoryName);
				}
			}
			XmlSerializer serializer = new XmlSerializer(typeof(SiteMapGeneratorRule[]));
			using (TextWriter textWriter = new StreamWriter(fileName, false))
			{
				serializer.Serialize(textWriter, rules);
				textWriter.Close();
			}
		}

		/// <summary>
		/// Load an array of site map generator ruels from an XMl file. 
		/// </summary>
		/// <param name="fileName">The file to load.</param>
		/// <returns>An array of site map generator rule objects.</returns>
		public static SiteMapGeneratorRule[] LoadRulesFromFile(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return new SiteMapGeneratorRule[] {};
			}
			XmlSerializer deserializer = new XmlSerializer(typeof(SiteMapGeneratorRule[]));
			using (TextReader textReader = new StreamReader(fileName))
			{
				SiteMapGeneratorRule[] rules = (SiteMapGeneratorRule[])deserializer.Deserialize(textReader);
				textReader.Close();
				return rules;
			}
		}

		/// <summary>
		/// Add a target to a rule. 
		/// </summary>
		/// <param name="target">The target to add.</param>
		public void AddTarget(SiteMapGeneratorRuleTarget target)
		{
			List<SiteMapGeneratorRuleTarget> newTargets = new List<SiteMapGeneratorRuleTarget>();
			newTargets.AddRange(targets);
			newTargets.Add(target);
			targets = newTargets.ToArray();
		}

		/// <summary>
		/// Add an array of targets to the current rule. 
		/// </summary>
		/// <param name="targetsToAdd">An array of targets to add. </param>
		public void AddTargets(IEnumerable<SiteMapGeneratorRuleTarget> targetsToAdd)
		{
			foreach (SiteMapGeneratorRuleTarget target in targetsToAdd)
			{
				AddTarget(target);
			}
		}

		/// <summary>
		/// Remove a target from the current rule. 
		/// </summary>
		/// <param name="target">The target to remove. </param>
		public void DeleteTarget(SiteMapGeneratorRuleTarget target)
		{
			List<SiteMapGeneratorRuleTarget> newTargets = new List<SiteMapGeneratorRuleTarget>();
			foreach (SiteMapGeneratorRuleTarget currentTarget in targets)
			{
				if (currentTarget.SiteMapGeneratorRuleTargetId != target.SiteMapGeneratorRuleTargetId)
				{
					newTargets.Add(currentTarget);
				}
			}
			targets = newTargets.ToArray();
		}

		/// <summary>
		/// Clear all of the targets from the rule. 
		/// </summary>
		public void DeleteTargets()
		{
			targets = new SiteMapGeneratorRuleTarget[]{};
		}

		public string ToLoggingString(string prefix)
		{
			StringBuilder s = new StringBuilder();
			s.AppendFormat("{0}SiteMapGeneratorRuleId = {2}{1}", prefix, Environment.NewLine, SiteMapGeneratorRuleId);
			s.AppendFormat("{0}RuleName = {2}{1}", prefix, Environment.NewLine, RuleName);
			s.AppendFormat("{0}Targets count = {2}{1}", prefix, Environment.NewLine, Targets.Length);
			foreach (SiteMapGeneratorRuleTarget t in this.Targets)
			{
				s.AppendFormat("{0}Target details :{1} {2}{1}", prefix, Environment.NewLine, t.ToLoggingString(prefix + "\t"));
			}
			s.AppendFormat("{0}SetPriority = {2}{1}", prefix, Environment.NewLine, SetPriority);
			s.AppendFormat("{0}SetPriorityDefined = {2}{1}", prefix, Environment.NewLine, SetPriorityDefined);
			s.AppendFormat("{0}SetChangeFrequency = {2}{1}", prefix, Environment.NewLine, SetChangeFrequency);
			s.AppendFormat("{0}SetChangeFrequencyDefined = {2}{1}", prefix, Environment.NewLine, SetChangeFrequencyDefined);
			s.AppendFormat("{0}SetLastModified = {2}{1}", prefix, Environment.NewLine, SetLastModified);
			s.AppendFormat("{0}SetLastModifiedDefined = {2}{1}", prefix, Environment.NewLine, SetLastModifiedDefined);
			s.AppendFormat("{0}Exclude = {2}{1}", prefix, Environment.NewLine, Exclude);
			s.AppendFormat("{0}ExcludeDefined = {2}{1}", prefix, Environment.NewLine, ExcludeDefined);
			s.AppendFormat("{0}UrlTransformationDefined = {2}{1}", prefix, Environment.NewLine, UrlTransformationDefined);
			s.AppendFormat("{0}UrlTransformationMatch = {2}{1}", prefix, Environment.NewLine, UrlTransformationMatch);
			s.AppendFormat("{0}UrlTransformationReplace = {2}{1}", prefix, Environment.NewLine, UrlTransformationReplace);
			return s.ToString();
		}

		/// <summary>
		/// Validate that the objects you want to set are well defined. 
		/// </summary>
		/// <returns>True if valid, false otherwise.</returns>
		public bool ValidateRule()
		{
			bool valid = true;
			if (Targets.Length == 0)
			{
				OnSiteMapGeneratorRuleValidationErrorMessage("No targets defined.");
				valid = false;
			}
			else
			{
				foreach (SiteMapGeneratorRuleTarget target in Targets)
				{
					if (!target.MatchAll && !target.UrlDefined && !target.PageDepthDefined && !target.ContentTypeDefined && !target.ReferrerDefined)
					{
						OnSiteMapGeneratorRuleValidationErrorMessage("At least one target parameter must be defined.");
						valid = false;
					}
					if (target.UrlDefined)
					{
						if (target.UrlMatchType == SiteMapGeneratorRuleTarget.UrlMatchTypeEnum.Unknown || string.IsNullOrEmpty(target.UrlTarget))
						{
							OnSiteMapGeneratorRuleValidationErrorMessage("Target url parameters must be defined.");
							valid = false;
						}
					}
					if (target.PageDepthDefined)
					{
						if (target.PageDepthMatchType == SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum.Unknown)
						{
							OnSiteMapGeneratorRuleValidationErrorMessage("Target page depth parameters must be defined.");
							valid = false;
						}
					}
					if (target.ContentTypeDefined)
					{
						if (target.ContentTypeMatchType == SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum.Unknown || string.IsNullOrEmpty(target.ContentTypeTarget))
						{
							OnSiteMapGeneratorRuleValidationErrorMessage("Target content type parameters must be defined.");
							valid = false;
						}
					}
					if (target.ReferrerDefined)
					{
						if (target.ReferrerMatchType == SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum.Unknown || string.IsNullOrEmpty(target.ReferrerTarget))
						{
							OnSiteMapGeneratorRuleValidationErrorMessage("Target referrer parameters must be defined.");
							valid = false;
						}
					}
				}
			}
			if (!ExcludeDefined && !SetChangeFrequencyDefined && !SetPriorityDefined && !SetLastModifiedDefined && ! RemoveQueryStringDefined && !UrlTransformationDefined)
			{
				OnSiteMapGeneratorRuleValidationErrorMessage("At least one action must be defined.");
				valid = false;
			}
			
			if (ExcludeDefined)
			{
				if (SetChangeFrequencyDefined || SetPriorityDefined || SetLastModifiedDefined || RemoveQueryStringDefined || UrlTransformationDefined)
				{
					OnSiteMapGeneratorRuleValidationErrorMessage("The rule action is set to exclude. Other actions are not permitted.");
					valid = false;
				}
			}
			else
			{
				if (SetChangeFrequencyDefined)
				{
					if (SetChangeFrequency == SiteMapChangeFrequency.Undefined)
					{
						OnSiteMapGeneratorRuleValidationErrorMessage("Change frequency must be set.");
						valid = false;
					}
				}
				if (SetPriorityDefined)
				{
					if (SetPriority < 0 || SetPriority > 1)
					{
						OnSiteMapGeneratorRuleValidationErrorMessage("Priotity must be between 0 and 1.");
						valid = false;
					}
				}
				if (SetLastModifiedDefined)
				{
					if (SetLastModified == DateTime.MinValue)
					{
						OnSiteMapGeneratorRuleValidationErrorMessage("Last modified date must be set.");
						valid = false;
					}
				}
				if (RemoveQueryStringDefined)
				{
					if (QueryStringsToRemove == string.Empty)
					{
						OnSiteMapGeneratorRuleValidationErrorMessage("The query string to remove must be set.");
						valid = false;
					}
				}
				if (UrlTransformationDefined)
				{
					if (string.IsNullOrEmpty(UrlTransformationMatch) || string.IsNullOrEmpty(UrlTransformationReplace))
					{
						OnSiteMapGeneratorRuleValidationErrorMessage("Url transformation parameters must be defined.");
						valid = false;
					}
				}
			}
			return valid;
		}
	}
}
