using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Web;

using SiteDumperCore.Properties;
using SiteDumperCore.PostDumpSteps;

namespace SiteDumperCore.SiteMap
{
	#region SiteMapRequestValidationErrorMessageEventArgs class
	/// <summary>
	/// Event args for the error messages recieved during a site map validation.
	/// </summary>
	public class SiteMapRequestValidationErrorMessageEventArgs : EventArgs
	{
		/// <summary>
		/// The error message.
		/// </summary>
		private string errorMessage;
		/// <summary>
		/// Get/set the error message.
		/// </summary>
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
		/// <summary>
		/// Constructor
		/// </summary>
		public SiteMapRequestValidationErrorMessageEventArgs()
		{
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="errorMessage">Error message.</param>
		public SiteMapRequestValidationErrorMessageEventArgs(string errorMessage)
		{
			ErrorMessage = errorMessage;
		}
	}
	#endregion
	#region SiteMapRequestAdditionalUrl class
	/// <summary>
	/// An additional URL.
	/// </summary>
	[Serializable]
	public class SiteMapRequestAdditionalUrl
	{
		/// <summary>
		/// The URL.
		/// </summary>
		private string url;
		/// <summary>
		/// Get/set the URL.
		/// </summary>
		public string Url
		{
			get
			{
				return url;
			}
			set
			{
				url = value;
			}
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public SiteMapRequestAdditionalUrl(){}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="url">URL.</param>
		public SiteMapRequestAdditionalUrl(string url)
		{
			Url = url;
		}
	}
	#endregion
	#region SiteMapRequest
	/// <summary>
	/// A site map request.
	/// </summary>
	[Serializable]
	public class SiteMapRequest
	{
		#region members
		/// <summary>
		/// Unique id.
		/// </summary>
		private string siteMapRequestId;
		/// <summary>
		/// Site Map Request date.
		/// </summary>
		private DateTime siteMapRequestDate;
		/// <summary>
		/// Root path for the request site map data.
		/// </summary>
		private string requestFilePath;
		/// <summary>
		/// Path to the generated site map.
		/// </summary>
		private string siteMapFilePath;
		/// <summary>
		/// Path to the generated site map log file.
		/// </summary>
		private string logFilePath;
		/// <summary>
		/// Request status.
		/// </summary>
		private SiteMapRequestStatus requestStatus;
		/// <summary>
		/// Start URL.
		/// </summary>
		private string startUrl;
		/// <summary>
		/// Additional URLs.
		/// </summary>
		private SiteMapRequestAdditionalUrl[] additionalUrls;
		/// <summary>
		/// Default change frequency for all of the URLs.
		/// </summary>
		private SiteMapChangeFrequency changeFrequency;
		/// <summary>
		/// Flags if the change frequency must be written.
		/// </summary>
		private bool changeFrequencySet;
		/// <summary>
		/// Last modified date for all URLs.
		/// </summary>
		private DateTime lastModified = DateTime.MinValue;
		/// <summary>
		/// Flags if the last modified date must be set.
		/// </summary>
		private bool lastModifiedSet;
		/// <summary>
		/// Priority for all URLs.
		/// </summary>
		private double priority = 0.5d;
		/// <summary>
		/// Flags if the priority needs to be set.
		/// </summary>
		private bool prioritySet;
		/// <summary>
		/// The list of rules.
		/// </summary>
		private SiteMapGeneratorRule[] siteMapGeneratorRules;
		/// <summary>
		/// The target root URL.
		/// </summary>
		private string targetRootUrl;
		/// <summary>
		/// Maximum links.
		/// </summary>
		private int maximumLinks;
		/// <summary>
		/// Create a compressed sitemap.
		/// </summary>
		private bool createCompressedSitemap;
		/// <summary>
		/// Location of the site map request folder.
		/// </summary>
		private static string siteMapRequestFolder;
		#endregion
		#region events
		/// <summary>
		/// Event called for errors when validating the request.
		/// </summary>
		public event EventHandler<SiteMapRequestValidationErrorMessageEventArgs> SiteMapRequestValidationErrorMessage;
		/// <summary>
		/// Handler for the SiteMapRequestValidationErrorMessage.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected void OnSiteMapRequestValidationErrorMessage(SiteMapRequestValidationErrorMessageEventArgs e)
		{
			EventHandler<SiteMapRequestValidationErrorMessageEventArgs> handler = SiteMapRequestValidationErrorMessage;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		/// <summary>
		/// Handler for the SiteMapRequestValidationErrorMessageEventArgs.
		/// </summary>
		/// <param name="errorMessage">Error message.</param>
		protected void OnSiteMapRequestValidationErrorMessage(string errorMessage)
		{
			OnSiteMapRequestValidationErrorMessage(new SiteMapRequestValidationErrorMessageEventArgs(errorMessage));
		}
		#endregion
		#region constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public SiteMapRequest()
		{
			siteMapRequestId = Guid.NewGuid().ToString();
			siteMapRequestDate = DateTime.Now;
			requestStatus = SiteMapRequestStatus.Unknown;
		}
		#endregion
		#region properties
		/// <summary>
		/// Get/set the site map request id.
		/// </summary>
		public string SiteMapRequestId
		{
			get
			{
				return siteMapRequestId;
			}
			set
			{
				siteMapRequestId = value;
			}
		}
		/// <summary>
		/// Get/set the site map request date.
		/// </summary>
		public DateTime SiteMapRequestDate
		{
			get
			{
				return siteMapRequestDate;
			}
			set
			{
				siteMapRequestDate = value;
			}
		}
		/// <summary>
		/// Get the name of the request file.
		/// </summary>
		/// <returns>A file name.</returns>
		public string RequestFileName()
		{
			if (requestFilePath == null)
			{
				return RequestFileName(siteMapRequestId);
			}
			return Path.GetFileName(requestFilePath);
		}
		/// <summary>
		/// Get the name of the request file.
		/// </summary>
		/// <param name="siteMapRequestId">Site map request id.</param>
		/// <returns>A file name.</returns>
		public static string RequestFileName(string siteMapRequestId)
		{
			return string.Format(@"{0}.{1}", siteMapRequestId, @"request");
		}
		/// <summary>
		/// Get the full path for the request file path.
		/// </summary>
		/// <returns>A full file path.</returns>
        public string RequestFilePath()
        {
            if (requestFilePath == null)
            {
                return Path.Combine(SiteMapRequestFolder, this.RequestFileName());
            }
            return requestFilePath;
        }
		/// <summary>
		/// Set the request file path.
		/// </summary>
		/// <param name="requestFilePath">Request file path.</param>
		public void SetRequestFilePath(string requestFilePath)
		{
			this.requestFilePath = requestFilePath;
		}
		/// <summary>
		/// Get/set the request status.
		/// </summary>
		public SiteMapRequestStatus RequestStatus
		{
			get
			{
				return requestStatus;
			}
			set
			{
				requestStatus = value;
			}
		}
		/// <summary>
		/// Get/set the start URL.
		/// </summary>
		public string StartUrl
		{
			get
			{
				return startUrl;
			}
			set
			{
				startUrl = value;
			}
		}
		/// <summary>
		/// Get/set the change frequency.
		/// </summary>
		public SiteMapChangeFrequency ChangeFrequency
		{
			get
			{
				return changeFrequency;
			}
			set
			{
				changeFrequency = value;
			}
		}
		/// <summary>
		/// Get/set the last modified.
		/// </summary>
		public DateTime LastModified
		{
			get
			{
				return lastModified;
			}
			set
			{
				lastModified = value;
			}
		}
		/// <summary>
		/// Get/set the last modified set flag.
		/// </summary>
		public bool LastModifiedSet
		{
			get
			{
				return lastModifiedSet;
			}
			set
			{
				lastModifiedSet = value;
			}
		}
		/// <summary>
		/// Get/set the priority.
		/// </summary>
		public double Priority
		{
			get
			{
				return priority;
			}
			set
			{
				priority = value;
			}
		}
		/// <summary>
		/// Get/set the priority set.
		/// </summary>
		public bool PrioritySet
		{
			get
			{
				return prioritySet;
			}
			set
			{
				prioritySet = value;
			}
		}
		/// <summary>
		/// Get/set the site map request folder.
		/// </summary>
		public static string SiteMapRequestFolder
		{
			get
			{
				if (siteMapRequestFolder == null)
				{
					siteMapRequestFolder = Properties.Settings.Default.SiteMapRequestFolder;
				}
				return siteMapRequestFolder;
			}
			set
			{
				siteMapRequestFolder = value;
			}
		}
		/// <summary>
		/// Validate the request.
		/// </summary>
		/// <returns>True if valid, false otherwise.</returns>
		public bool ValidRequest()
		{
			bool valid = true;
			bool urlsOk = true;
			if (!Uri.IsWellFormedUriString(startUrl, UriKind.Absolute))
			{
				OnSiteMapRequestValidationErrorMessage("A starting URL must be defined.");
				valid = false;	
				urlsOk = false;
			}
			
			if (!Uri.IsWellFormedUriString(targetRootUrl, UriKind.Absolute))
			{
				OnSiteMapRequestValidationErrorMessage("The target root URL must be defined.");
				valid = false;
				urlsOk = false;	
			}
			
			if (urlsOk)
			{
				Uri startingUrl = new Uri(startUrl);
				string originalScheme = startingUrl.Scheme.ToUpper();
				if (originalScheme != "HTTP" && originalScheme != "HTTPS")
				{
					OnSiteMapRequestValidationErrorMessage("Only HTTP and HTTPS urls are supported.");
					valid = false;
				}
				string hostToUse = startingUrl.Host;
				
				Uri targetUrl = new Uri(targetRootUrl);
				if (originalScheme != targetUrl.Scheme.ToUpper())
				{
					OnSiteMapRequestValidationErrorMessage("The start URLs and the target root URLs must share the same protocol.");
					valid = false;
				}
				string targetHost = targetUrl.Host;
				if (hostToUse != targetHost)
				{
					OnSiteMapRequestValidationErrorMessage("The target URL must be for the same host as the start URLs.");
					valid = false;
				}
	
				
				if (additionalUrls != null)
				{
					foreach (SiteMapRequestAdditionalUrl additionalUrlDefinition in additionalUrls)
					{
						if (!Uri.IsWellFormedUriString(additionalUrlDefinition.Url, UriKind.Absolute))
						{
							OnSiteMapRequestValidationErrorMessage("Invalid URL: " + additionalUrlDefinition.Url);
							valid = false;
						}
						else
						{
							Uri additionalUrl = new Uri(additionalUrlDefinition.Url);
							string currentProtocol = additionalUrl.Scheme.ToUpper();
							if (originalScheme != currentProtocol)
							{
								OnSiteMapRequestValidationErrorMessage("Invalid protocol: " + currentProtocol);
								valid = false;
							}
							if (hostToUse != additionalUrl.Host)
							{
								OnSiteMapRequestValidationErrorMessage("URL not in the same host as the target URL: " + additionalUrlDefinition.Url);
								valid = false;
							}
						}
					}
				}
			}
			if (ChangeFrequencySet && changeFrequency == SiteMapChangeFrequency.Undefined)
			{
				OnSiteMapRequestValidationErrorMessage("Default change frequency must be set.");
				valid = false;
			}
			if (PrioritySet)
			{
				if (priority < 0 || priority > 1)
				{
					OnSiteMapRequestValidationErrorMessage("Default priotity must be between 0 and 1.");
					valid = false;
				}
			}
			if (LastModifiedSet)
			{
				if (lastModified == DateTime.MinValue)
				{
					OnSiteMapRequestValidationErrorMessage("Default last modified date must be set.");
					valid = false;
				}
			}

			foreach (SiteMapGeneratorRule rule in SiteMapGeneratorRules)
			{
				EventHandler<SiteMapGeneratorRuleValidationErrorMessageEventArgs> handler = new EventHandler<SiteMapGeneratorRuleValidationErrorMessageEventArgs>(rule_SiteMapGeneratorRuleValidationErrorMessage);
				rule.SiteMapGeneratorRuleValidationErrorMessage += handler;
				if (!rule.ValidateRule())
				{
					valid = false;
					// Don't break, we need to inform the user of all errors!
				}
				rule.SiteMapGeneratorRuleValidationErrorMessage -= handler;
			}
			return valid;	
		}
		/// <summary>
		/// Error handler for when the validation of the rule has an error.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void rule_SiteMapGeneratorRuleValidationErrorMessage(object sender, SiteMapGeneratorRuleValidationErrorMessageEventArgs e)
		{
			OnSiteMapRequestValidationErrorMessage(
				string.Format("Rule '{0}' validation error: {1}",
				(e.Rule == null || string.IsNullOrEmpty(e.Rule.RuleName)) ? string.Empty : e.Rule.RuleName,
				e.ErrorMessage));
		}
		/// <summary>
		/// Add an additional URL.
		/// </summary>
		/// <param name="additionalUrl">Additional URL.</param>
		public void AddAdditionalUrl(string additionalUrl)
		{
			if (string.IsNullOrEmpty(additionalUrl))
			{
				return;
			}
			AddAdditionalUrl(new SiteMapRequestAdditionalUrl(additionalUrl));
		}
		/// <summary>
		/// Add an additional URL.
		/// </summary>
		/// <param name="additionalUrl">Additional URL.</param>
		private void AddAdditionalUrl(SiteMapRequestAdditionalUrl additionalUrl)
		{
			if (additionalUrl == null || string.IsNullOrEmpty(additionalUrl.Url))
			{
				return;
			}
			List<SiteMapRequestAdditionalUrl> allUrls = new List<SiteMapRequestAdditionalUrl>();
			if (additionalUrls != null)
			{
				allUrls.AddRange(additionalUrls);
			}
			allUrls.Add(additionalUrl);
			additionalUrls = allUrls.ToArray();
		}
		/// <summary>
		/// Add a rule.
		/// </summary>
		/// <param name="rule">Rule.</param>
		public void AddSiteMapGeneratorRule(SiteMapGeneratorRule rule)
		{
			List<SiteMapGeneratorRule> allRules = new List<SiteMapGeneratorRule>();
			if (siteMapGeneratorRules != null)
			{
				allRules.AddRange(siteMapGeneratorRules);
			}
			allRules.Add(rule);
			siteMapGeneratorRules = allRules.ToArray();
		}
		/// <summary>
		/// Delete a rule.
		/// </summary>
		/// <param name="rule">Rule to delete.</param>
		public void DeleteSiteMapGeneratorRule(SiteMapGeneratorRule rule)
		{
			if (rule == null)
			{
				return;
			}
			DeleteSiteMapGeneratorRule(rule.SiteMapGeneratorRuleId);
		}
		/// <summary>
		/// Delete a rule.
		/// </summary>
		/// <param name="ruleId">Id of the rule to delete.</param>
		public void DeleteSiteMapGeneratorRule(string ruleId)
		{
			List<SiteMapGeneratorRule> allRules = new List<SiteMapGeneratorRule>();
			if (siteMapGeneratorRules != null)
			{
				foreach (SiteMapGeneratorRule rule in siteMapGeneratorRules)
				{
					if (rule.SiteMapGeneratorRuleId != ruleId)
					{
						allRules.Add(rule);
					}
				}
			}
			siteMapGeneratorRules = allRules.ToArray();
		}
		/// <summary>
		/// Get/set the generator rules (in execution order).
		/// </summary>
		public SiteMapGeneratorRule[] SiteMapGeneratorRules
		{
			get
			{
				if (siteMapGeneratorRules == null)
				{
					return new SiteMapGeneratorRule[]{};
				}
				return siteMapGeneratorRules;
			}
			set
			{
				siteMapGeneratorRules = value;
			}
		}
		/// <summary>
		/// Save the request to file.
		/// </summary>
		public void Save()
		{
			if (!Directory.Exists(SiteMapRequestFolder))
			{
				Directory.CreateDirectory(SiteMapRequestFolder);
			}

			string requestFileToUse = RequestFilePath();

			XmlSerializer s = new XmlSerializer(typeof(SiteMapRequest));
			using (TextWriter w = new StreamWriter(requestFileToUse, false))
			{
				s.Serialize(w, this);
				w.Close();
			}
		}
		/// <summary>
		/// Load a site map request.
		/// </summary>
		/// <param name="siteMapRequestId">Site map request id of the requested object.</param>
		/// <returns>A SiteMapRequest, or null if not found.</returns>
		public static SiteMapRequest Load(string siteMapRequestId)
		{
			string folderPath = SiteMapRequestFolder;
			string requestFile = Path.Combine(folderPath, RequestFileName(siteMapRequestId));
			return LoadRequestFromFile(requestFile);
		}
		/// <summary>
		/// Load a site map request from file.
		/// </summary>
		/// <param name="fileName">Absolute path for the file.</param>
		/// <returns>A SiteMapRequest, or null if not found.</returns>
		public static SiteMapRequest LoadRequestFromFile(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return null;
			}
			XmlSerializer s = new XmlSerializer(typeof(SiteMapRequest));
			using (TextReader r = new StreamReader(fileName))
			{
				SiteMapRequest request = (SiteMapRequest)s.Deserialize(r);
				r.Close();
				return request;
			}
		}
		/// <summary>
		/// Load the oldest site map request from the queue.
		/// </summary>
		/// <returns>A SiteMapRequest, or null if not found.</returns>
		public static SiteMapRequest LoadFirstQueuedRequest()
		{
			if (!Directory.Exists(SiteMapRequestFolder))
			{
				return null;
			}
			
			SortedList<DateTime, SiteMapRequest> requestList = new SortedList<DateTime, SiteMapRequest>();
			int counter = 0;
			
			foreach (string fileToRead in GetRequestFiles())
			{
				string siteMapFile = Path.ChangeExtension(fileToRead, ".sitemap");
				if (!File.Exists(siteMapFile))
				{
					SiteMapRequest currentRequest = LoadRequestFromFile(fileToRead);
					if (currentRequest != null)
					{
						if (currentRequest.RequestStatus == SiteMapRequestStatus.Queued)
						{
							DateTime requestCreatedDate = new DateTime(
								currentRequest.SiteMapRequestDate.Year,
								currentRequest.SiteMapRequestDate.Month,
								currentRequest.SiteMapRequestDate.Day,
								currentRequest.SiteMapRequestDate.Hour,
								currentRequest.SiteMapRequestDate.Minute,
								currentRequest.SiteMapRequestDate.Second,
								0).AddTicks(counter);
							
							requestList.Add(requestCreatedDate, currentRequest);
						}
					}
				}
				counter++;
			}
			if (requestList.Count == 0)
			{
				return null;
			}
			return requestList.Values[0];
		}
		/// <summary>
		/// Get Site Map Request files.
		/// </summary>
		/// <returns>An array of site map requests.</returns>
		public static string[] GetRequestFiles()
		{
			return Directory.GetFiles(SiteMapRequestFolder, "*.request");
		}
		/// <summary>
		/// Additional URLs.
		/// </summary>
		public SiteMapRequestAdditionalUrl[] AdditionalUrls
		{
			get
			{
				if (additionalUrls == null)
				{
					return new SiteMapRequestAdditionalUrl[]{};
				}
				return additionalUrls;
			}
			set
			{
				additionalUrls = value;
			}
		}
		/// <summary>
		/// Removes all URLs.
		/// </summary>
		public void RemoveAdditionalUrls()
		{
			additionalUrls = null;
		}
		/// <summary>
		/// Get/set the target root URL.
		/// </summary>
		public string TargetRootUrl
		{
			get
			{
				return targetRootUrl;
			}
			set
			{
				targetRootUrl = value;
			}
		}
		/// <summary>
		/// Get/set the maximum links that will be processed.
		/// </summary>
		public int MaximumLinks
		{
			get
			{
				return maximumLinks;
			}
			set
			{
				maximumLinks = value;
			}
		}
		/// <summary>
		/// Determine if the last path used for the file is a custom one.
		/// </summary>
		public bool CustomRequestFilePathSet
		{
			get
			{
				if (this.requestFilePath == null)
				{
					return false;
				}

                if (Path.IsPathRooted(requestFilePath))
                {
                    return true;
                }

				return false;
			}
		}
		/// <summary>
		/// Get/set the site map file path.
		/// </summary>
		public string SiteMapFilePath
		{
			get
			{
				return siteMapFilePath;
			}
			set
			{
				siteMapFilePath = value;
			}
		}
		/// <summary>
		/// Get/set the change frequency set flag.
		/// </summary>
		public bool ChangeFrequencySet
		{
			get
			{
				return changeFrequencySet;
			}
			set
			{
				changeFrequencySet = value;
			}
		}
		/// <summary>
		/// Get/set the log file path.
		/// </summary>
		public string LogFilePath
		{
			get
			{
				return logFilePath;
			}
			set
			{
				logFilePath = value;
			}
		}		
		/// <summary>
		/// Get/set the create compressed sitemap option flag.
		/// </summary>
		public bool CreateCompressedSitemap
		{
			get
			{
				return createCompressedSitemap;
			}
			set
			{
				createCompressedSitemap = value;
			}
		}
		/// <summary>
		/// Get a serialized string version of the site map request.
		/// </summary>
		/// <returns>A site map request serialized in a string.</returns>
		public string SerializeToString()
		{
			MemoryStream m = new MemoryStream();
			XmlSerializer s = new XmlSerializer(typeof(SiteMapRequest));
			using (TextWriter w = new StreamWriter(m))
			{
				s.Serialize(w, this);
				w.Close();
			}
			byte[] b = m.ToArray();
			string theString = Encoding.UTF8.GetString(b);
			theString = HttpUtility.UrlEncode(theString);
			return theString;
		}
		/// <summary>
		/// Set the data for the Site Map Request from a serialized request.
		/// </summary>
		/// <param name="data">URL Encoded site map request data.</param>
		/// <returns>The deserialized values for the object.</returns>
		public static SiteMapRequest DeserializeFromString(string data)
		{
			string decodedData = HttpUtility.UrlDecode(data);
			MemoryStream m = new MemoryStream(Encoding.UTF8.GetBytes(decodedData));
			XmlSerializer s = new XmlSerializer(typeof(SiteMapRequest));
			using (TextReader r = new StreamReader(m))
			{
				SiteMapRequest request = (SiteMapRequest)s.Deserialize(r);
				r.Close();
				return request;
			}
		}
		/// <summary>
		/// Save the site map data.
		/// </summary>
		/// <param name="siteMapData">Site map data.</param>
		public void SaveSiteMapData(string siteMapData)
		{
			if (string.IsNullOrEmpty(siteMapData))
			{
				// Delete any possibly stale data.
				if (File.Exists(SiteMapFilePath))
				{
					File.Delete(SiteMapFilePath);
				}
				return;
			}
			using (StreamWriter streamWriter = File.CreateText(SiteMapFilePath))
			{
				streamWriter.Write(siteMapData);
			}

		}
		/// <summary>
		/// Get the site map file data.
		/// </summary>
		/// <returns>A string with the site map content.</returns>
		public string SiteMapData()
		{
			if (File.Exists(SiteMapFilePath))
			{
				return File.ReadAllText(SiteMapFilePath);
			}
			return string.Empty;
		}		
		/// <summary>
		/// Determine the path for the sitemap based on the site map request id.
		/// </summary>
		/// <returns>Site map file path.</returns>
		public string GetSiteMapFilePathFromRequestId()
		{
			return Path.Combine(SiteMapRequestFolder, siteMapRequestId + ".sitemap");
		}
		/// <summary>
		/// Get a string to dump the class to a log file.
		/// </summary>
		/// <param name="prefix">Prefix to add to the logging string.</param>
		/// <returns>A logging string.</returns>
		public string ToLoggingString(string prefix)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}SiteMapRequestId = {2}{1}", prefix, Environment.NewLine, this.SiteMapRequestId);
			sb.AppendFormat("{0}SiteMapRequestDate = {2}{1}", prefix, Environment.NewLine, this.SiteMapRequestDate);
			sb.AppendFormat("{0}RequestStatus = {2}{1}", prefix, Environment.NewLine, this.RequestStatus);
			sb.AppendFormat("{0}RequestFilePath = {2}{1}", prefix, Environment.NewLine, this.RequestFilePath());
			sb.AppendFormat("{0}SiteMapFilePath = {2}{1}", prefix, Environment.NewLine, this.SiteMapFilePath);
			sb.AppendFormat("{0}LogFilePath = {2}{1}", prefix, Environment.NewLine, this.LogFilePath);
			sb.AppendFormat("{0}TargetRootUrl = {2}{1}", prefix, Environment.NewLine, this.TargetRootUrl);
			sb.AppendFormat("{0}StartUrl = {2}{1}", prefix, Environment.NewLine, this.StartUrl);
			sb.AppendFormat("{0}AdditionalUrls count = {2}{1}", prefix, Environment.NewLine, this.AdditionalUrls.Length);
			foreach (SiteMapRequestAdditionalUrl additionalUrl in AdditionalUrls)
			{
				sb.AppendFormat("{0}Additional URL = {2}{1}", prefix, Environment.NewLine, additionalUrl.Url);
			}
			sb.AppendFormat("{0}ChangeFrequency = {2}{1}", prefix, Environment.NewLine, this.ChangeFrequency);
			sb.AppendFormat("{0}ChangeFrequencySet = {2}{1}", prefix, Environment.NewLine, this.ChangeFrequencySet);
			sb.AppendFormat("{0}LastModified = {2}{1}", prefix, Environment.NewLine, this.LastModified);
			sb.AppendFormat("{0}LastModifiedSet = {2}{1}", prefix, Environment.NewLine, this.LastModifiedSet);
			sb.AppendFormat("{0}Priority = {2}{1}", prefix, Environment.NewLine, this.Priority);
			sb.AppendFormat("{0}PrioritySet = {2}{1}", prefix, Environment.NewLine, this.PrioritySet);
			sb.AppendFormat("{0}SiteMapGeneratorRules count = {2}{1}", prefix, Environment.NewLine, SiteMapGeneratorRules.Length);
			foreach (SiteMapGeneratorRule sr in SiteMapGeneratorRules)
			{
				sb.AppendFormat("{0}SiteMapGeneratorRules details :{1} {2}{1}", prefix, Environment.NewLine, sr.ToLoggingString(prefix + "\t"));
			}
			sb.AppendFormat("{0}MaximumLinks = {2}{1}", prefix, Environment.NewLine, this.MaximumLinks);
			sb.AppendFormat("{0}SiteMapRequestFolder = {2}{1}", prefix, Environment.NewLine, SiteMapRequestFolder);
			return sb.ToString();
		}		
		/// <summary>
		/// Get a rule by id.
		/// </summary>
		/// <param name="siteMapGeneratorRuleId">Rule it.</param>
		/// <returns>The rule, or null if not found.</returns>
		public SiteMapGeneratorRule GetSiteMapGeneratorRule(string siteMapGeneratorRuleId)
		{
			foreach (SiteMapGeneratorRule rule in SiteMapGeneratorRules)
			{
				if (rule.SiteMapGeneratorRuleId == siteMapGeneratorRuleId)
				{
					return rule;
				}
			}
			return null;
		}
		#endregion
	}
	#endregion
}
