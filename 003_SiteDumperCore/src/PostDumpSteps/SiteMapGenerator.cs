/*
 * Post-dump step that builds a sitemap from the crawled pages and saves it as XML. Execute first
 * checks that exactly one of two modes is selected and that the target root URL is absolute. It
 * then either uses each downloaded HTML page's own URL, or rebuilds a URL from the page's local
 * file path under the source folder. Both modes apply the default change frequency and priority,
 * run the generator rules, skip null or already-present entries, and add the rest. The result is
 * written to SiteMapFile, which resolves a relative name against the source folder.
 */
using System;
using System.Xml.Serialization;
using SiteDumperCore.SiteMap;
using System.Web;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;

namespace SiteDumperCore.PostDumpSteps
{
	/// <summary>
	/// Summary description for SiteMapGenerator.
	/// </summary>
	[Serializable, XmlRootAttribute("siteMapGenerator")]
	public class SiteMapGenerator : PostDumpStep
	{
		/// <summary>
		/// ApplyRules receives this list for every page. The array property copies in both
		/// directions, so editing a returned array does not change the rules.
		/// </summary>
		private List<SiteMapGeneratorRule> siteMapGeneratorRules = new List<SiteMapGeneratorRule>();
		private string siteMapFile;
		private bool generateFromSourceUrls;
		private bool generateFromDestinationFiles;
		private string targetRootUrl;
		private string sourceRootFolder;
		private SiteMapChangeFrequency defaultChangeFrequency;
		private double defaultPriority;
		/// <summary>
		/// Records whether DefaultPriority was ever assigned. A priority is copied onto an entry
		/// only when it has been set and is non-zero, so an explicit 0.0 leaves SiteMapUrl's own
		/// default.
		/// </summary>
		private bool defaultPrioritySet;

		public bool GenerateFromSourceUrls
		{
			get
			{
				return generateFromSourceUrls;
			}
			set
			{
				generateFromSourceUrls = value;
			}
		}

		public bool GenerateFromDestinationFiles
		{
			get
			{
				return generateFromDestinationFiles;
			}
			set
			{
				generateFromDestinationFiles = value;
			}
		}

		public string TargetRootUrl
		{
			get
			{
				return this.targetRootUrl;
			}
			set
			{
				this.targetRootUrl = value;
			}
		}

		public string SourceRootFolder
		{
			get
			{
				return this.sourceRootFolder;
			}
			set
			{
				this.sourceRootFolder = value;
			}
		}

		public string SiteMapFile
		{
			get
			{
				// For example, "sitemap.xml" with SourceRootFolder "C:\dump" gives
				// "C:\dump\sitemap.xml". A rooted path, or a null folder, returns the stored value
				// unchanged.
				if (!Path.IsPathRooted(this.siteMapFile) && this.SourceRootFolder != null)
				{
					return Path.Combine(this.SourceRootFolder, this.siteMapFile);
				}
				return this.siteMapFile;
			}
			set
			{
				this.siteMapFile = value;
			}
		}

		public SiteMapChangeFrequency DefaultChangeFrequency
		{
			get
			{
				return this.defaultChangeFrequency;
			}
			set
			{
				this.defaultChangeFrequency = value;
			}
		}

		public double DefaultPriority
		{
			get
			{
				return this.defaultPriority;
			}
			set
			{
				this.defaultPriority = value;
				this.defaultPrioritySet = true;
			}
		}

		public SiteMapGeneratorRule[] SiteMapGeneratorRules
		{
			get
			{
				return siteMapGeneratorRules.ToArray();
			}
			set
			{
				// Replaces the rules rather than appending to them. AddRange throws
				// ArgumentNullException if the array is null.
				siteMapGeneratorRules = new List<SiteMapGeneratorRule>();
				siteMapGeneratorRules.AddRange(value);
			}
		}

		public override void Execute(PageCollection pages)
		{
			// Invalid settings throw before any page is read, so no sitemap file is written.
			if (!IsValidForExecution())
			{
				throw new Exception("Site map generator state is invalid. Please check the settings for consistency.");
			}

			SiteMap.SiteMap siteMap = null;
			if (this.GenerateFromSourceUrls)
			{
				siteMap = GenerateSiteMapFromSourceUrls(pages);
			}
			// Validation guarantees that exactly one of the two flags is true, so only one
			// generator runs.
			if (this.GenerateFromDestinationFiles)
			{
				siteMap = GenerateSiteMapFromDestinationFiles(pages);
			}

			if (siteMap != null)
			{
				siteMap.SaveSiteMapXml(this.SiteMapFile);
			}
		}

		private SiteMap.SiteMap GenerateSiteMapFromSourceUrls(PageCollection pages)
		{
			Trace.WriteLine("Generating site map from source urls. Page count: " + pages.Count);
			SiteMap.SiteMap siteMap = new SiteMap.SiteMap();
			foreach (Page page in pages.Pages())
			{
				if (page.Downloaded)
				{
					if (page.ContentType != null && page.ContentType.StartsWith("text/html"))
					{
							string pageUrl = page.Url.ToString();

							if (Uri.IsWellFormedUriString(pageUrl, UriKind.Absolute))
							{
								if (pageUrl.ToLower().StartsWith(this.TargetRootUrl.ToLower()))
								{
									// The SiteMapUrl constructor throws ArgumentException if the
									// encoded string is not a well-formed absolute URI.
									SiteMapUrl siteMapUrl = new SiteMapUrl(HttpUtility.UrlPathEncode(pageUrl));
									siteMapUrl.LastModified = page.LastModified;
									if (this.DefaultChangeFrequency != SiteMapChangeFrequency.Undefined)
									{
										siteMapUrl.ChangeFrequency = this.DefaultChangeFrequency;
									}
									if (this.defaultPrioritySet && this.DefaultPriority != 0.0)
									{
										siteMapUrl.Priority = this.DefaultPriority;
									}
									// A rule result of null drops the page. ContainsUrl then stops
									// a second entry that it matches from being added.
									siteMapUrl = SiteMapGeneratorRule.ApplyRules(page, siteMapUrl, this.siteMapGeneratorRules);
									if (siteMapUrl != null && !siteMap.ContainsUrl(siteMapUrl))
									{
										siteMap.AddUrl(siteMapUrl);
									}
								}
								else
								{
									Trace.WriteLine(string.Format("Page not added to the site map because it is not starting with the target url. Page URL: {0}", pageUrl));
								}
							}
							else
							{
								Trace.WriteLine(string.Format("Page not added to the site map because it is not an invalid absolute URL. Page URL: {0}", pageUrl));
							}
					}
					else
					{
						Trace.WriteLine("Page not added to the site map because it is the wrong content type: " + page.ContentType);
					}
				}
				else
				{
					Trace.WriteLine("Page not added to the site map because it is not marked as downloaded");
				}
			}
			return siteMap;
		}

		private SiteMap.SiteMap GenerateSiteMapFromDestinationFiles(PageCollection pages)
		{
			Trace.WriteLine("Generating site map from destination files. Page count: " + pages.Count);
			SiteMap.SiteMap siteMap = new SiteMap.SiteMap();
			foreach (Page page in pages.Pages())
			{
				if (page.Downloaded)
				{
					if (page.ContentType != null && page.ContentType.StartsWith("text/html"))
					{
							// Only files under SourceRootFolder, compared case-insensitively, are
							// mapped. Other files are skipped without a trace message.
							if (page.LocalFilePath.ToLower().StartsWith(this.SourceRootFolder.ToLower()))
							{
								string pageUrl = this.TargetRootUrl + page.LocalFilePath.Remove(0, this.SourceRootFolder.Length).Replace(@"\", "/");
								pageUrl = HttpUtility.UrlPathEncode(pageUrl);
								SiteMapUrl siteMapUrl = new SiteMapUrl(pageUrl);
								siteMapUrl.LastModified = page.LastModified;
								if (this.DefaultChangeFrequency != SiteMapChangeFrequency.Undefined)
								{
									siteMapUrl.ChangeFrequency = this.DefaultChangeFrequency;
								}
								if (this.defaultPrioritySet && this.DefaultPriority != 0.0)
								{
									siteMapUrl.Priority = this.DefaultPriority;
								}
								siteMapUrl = SiteMapGeneratorRule.ApplyRules(page, siteMapUrl, this.siteMapGeneratorRules);
								if (siteMapUrl != null && !siteMap.ContainsUrl(siteMapUrl))
								{
									siteMap.AddUrl(siteMapUrl);
								}
							}
					}
					else
					{
						Trace.WriteLine("Page not added to the site map because it is the wrong content type: " + page.ContentType);
					}
				}
				else
				{
					Trace.WriteLine("Page not added to the site map because it is not marked as downloaded");
				}
			}
			return siteMap;
		}

		public bool IsValidForExecution()
		{
			// Exactly one mode must be chosen, so both or neither fails validation.
			if (this.GenerateFromSourceUrls && this.GenerateFromDestinationFiles)
			{
				return false;
			}
			if (!this.GenerateFromSourceUrls && !this.GenerateFromDestinationFiles)
			{
				return false;
			}
			if (!Uri.IsWellFormedUriString(this.TargetRootUrl, UriKind.Absolute))
			{
				return false;
			}
			// Only the destination-file mode reads SourceRootFolder, so only that mode requires
			// the folder to exist.
			if (this.GenerateFromDestinationFiles)
			{
				if (string.IsNullOrEmpty(this.SourceRootFolder))
				{
					return false;
				}
				if (!Directory.Exists(this.SourceRootFolder))
				{
					return false;
				}
			}
			return true;
		}

		public void AddSiteMapGeneratorRule(SiteMapGeneratorRule rule)
		{
			// Appends the rule at the end, so it runs after the rules already present.
			this.siteMapGeneratorRules.Add(rule);
		}
	}
}
