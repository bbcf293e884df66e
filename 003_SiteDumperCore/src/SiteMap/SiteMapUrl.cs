/*
 * Holds one sitemap entry: an absolute URL plus an optional last-modified date, change frequency
 * and priority. DateTime and double always hold some value, so the two Set flags let a writer tell
 * assigned values from defaults.
 */
using System;
using System.Xml.Serialization;

namespace SiteDumperCore.SiteMap
{
	/// <summary>
	/// Summary description for SiteMapUrl.
	/// </summary>
	public class SiteMapUrl
	{
		private string url;
		private DateTime lastModified;
		private bool lastModifiedSet;
		private SiteMapChangeFrequency changeFrequency;
		/// <summary>
		/// 0.5 is reported when Priority was never assigned, and PrioritySet stays false in that
		/// case.
		/// </summary>
		private double priority = 0.5;
		private bool prioritySet;

		public SiteMapUrl()
		{
		}

		public SiteMapUrl(string url)
		{
			this.Url = url;
		}

		public string Url
		{
			get
			{
				return this.url;
			}
			set
			{
				// Null and anything that is not a well-formed absolute URI are rejected. A stored
				// Url is therefore absolute, or null if only the parameterless constructor ran.
				if (value == null)
				{
					throw new ArgumentNullException();
				}
				if (!Uri.IsWellFormedUriString(value, UriKind.Absolute))
				{
					throw new ArgumentException();
				}
				this.url = value;
			}
		}

		public DateTime LastModified
		{
			get
			{
				return this.lastModified;
			}
			set
			{
				this.lastModified = value;
				this.lastModifiedSet = true;
			}
		}

		public bool LastModifiedSet
		{
			get
			{
				return this.lastModifiedSet;
			}
		}

		public SiteMapChangeFrequency ChangeFrequency
		{
			get
			{
				return this.changeFrequency;
			}
			set
			{
				this.changeFrequency = value;
			}
		}

		public double Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
				this.prioritySet = true;
			}
		}

		public bool PrioritySet
		{
			get
			{
				return this.prioritySet;
			}
		}

		public static bool IsValidUrl(string url)
		{
			return Uri.IsWellFormedUriString(url, UriKind.Absolute);
		}
	}
}
