using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace SiteDumperCore.SiteMap
{
	/// <summary>
	/// Represent a site map that can be written to and read from an XMl file. 
	/// </summary>
	public class SiteMap
	{
		/// <summary>
		/// Create a new site map. 
		/// </summary>
		public SiteMap()
		{
			urls = new List<SiteMapUrl>();
		}

		private List<SiteMapUrl> urls;

		/// <summary>
		/// Add a page to the site map. 
		/// </summary>
		/// <param name="siteMapUrl">The site map url object to add. </param>
		public void AddUrl(SiteMapUrl siteMapUrl)
		{
			if (ContainsUrl(siteMapUrl))
			{
				throw new ArgumentException("Duplicate URL detected");
			}
			urls.Add(siteMapUrl);
		}

		/// <summary>
		/// Add a page to the site map. 
		/// </summary>
		/// <param name="url">Url of the page to add. </param>
		public SiteMapUrl AddUrl(string url)
		{
			SiteMapUrl u = new SiteMapUrl(url);
			AddUrl(u);
			return u;
		}

		/// <summary>
		/// Site map files for the site map.
		/// </summary>
		public SiteMapUrl[] SiteMapUrls
		{
			get
			{
				return urls.ToArray();
			}
		}

		/// <summary>
		/// Remove a page from the site map. 
		/// </summary>
		/// <param name="url">The url to remove. </param>
		public void RemoveUrl(string url)
		{
			SiteMapUrl u = FindUrl(url);
			RemoveUrl(u);
		}

		/// <summary>
		/// Remove a page from the site map. 
		/// </summary>
		/// <param name="siteMapUrl">The site map url to remove.</param>
		public void RemoveUrl(SiteMapUrl siteMapUrl)
		{
			if (siteMapUrl != null && urls.Contains(siteMapUrl))
			{
				urls.Remove(siteMapUrl);
			}
		}

		/// <summary>
		/// Find a url object with a given url. 
		/// </summary>
		/// <param name="url">The url to search. </param>
		/// <returns></returns>
		public SiteMapUrl FindUrl(string url)
		{
			foreach (SiteMapUrl u in urls)
			{
				if (string.Compare(url, u.Url, true) == 0)
				{
					return u;
				}
			}
			return null;
		}

		/// <summary>
		/// Check to see if the site map already has a page with the given url. 
		/// </summary>
		/// <param name="siteMapUrl">The site map url object to check. </param>
		/// <returns></returns>
		public bool ContainsUrl(SiteMapUrl siteMapUrl)
		{
			return ContainsUrl(siteMapUrl.Url);
		}

		/// <summary>
		/// Check to see if the site map already has a page with the given url. 
		/// </summary>
		/// <param name="url">The url to check. </param>
		/// <returns></returns>
		public bool ContainsUrl(string url)
		{
			return !(FindUrl(url) == null);
		}
		
		#region Save and Load

		private const string nameSpaceUri = "http://www.sitemaps.org/schemas/sitemap/0.9";

		/// <summary>
		/// Save the current sitemap as an XML file. 
		/// </summary>
		/// <param name="fileName"></param>
		public void SaveSiteMapXml(string fileName)
		{
			XmlDocument output = new XmlDocument();
			output.LoadXml(string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\"?><urlset xmlns=\"{0}\"></urlset>", nameSpaceUri));
			foreach (SiteMapUrl url in urls)
			{
				XmlNode urlNode = output.CreateElement("url", nameSpaceUri);
				urlNode.InnerText = "";	// hack to get it to save end element instead of the incorrect single node
				urlNode.AppendChild(output.CreateElement("loc", nameSpaceUri)).InnerText = url.Url;
				if (url.LastModifiedSet)
				{
					urlNode.AppendChild(output.CreateElement("lastmod", nameSpaceUri)).InnerText = url.LastModified.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				}

				if (url.ChangeFrequency != SiteMapChangeFrequency.Undefined)
				{
					urlNode.AppendChild(output.CreateElement("changefreq", nameSpaceUri)).InnerText = url.ChangeFrequency.ToString().ToLower();
				}
				if (url.PrioritySet)
				{
					urlNode.AppendChild(output.CreateElement("priority", nameSpaceUri)).InnerText = url.Priority.ToString(CultureInfo.InvariantCulture);
				}
				output.DocumentElement.AppendChild(urlNode);
			}

			output.Save(fileName);
		}

		/// <summary>
		/// Load a sitemap from an XML file. 
		/// </summary>
		/// <param name="fileName">The file to load.</param>
		public void LoadSiteMapXml(string fileName)
		{
			urls = new List<SiteMapUrl>();
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(fileName);
			XmlNameTable nameTable = doc.NameTable;
			
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(nameTable);
			namespaceManager.AddNamespace("urlset", nameSpaceUri);
			
			if (doc.DocumentElement != null)
			{
				foreach (XmlNode urlsetUrl in doc.DocumentElement.SelectNodes("urlset:url", namespaceManager))
				{
					SiteMapUrl url = new SiteMapUrl();
					XmlNode loc = urlsetUrl.SelectSingleNode("urlset:loc", namespaceManager);
				
					if (loc != null)
					{
						url.Url = loc.InnerText;
					}

					XmlNode lastmod = urlsetUrl.SelectSingleNode("urlset:lastmod", namespaceManager);
					
					if (lastmod != null)
					{
						string[] date = lastmod.InnerText.Split('T')[0].Split('-');
						if (date.Length == 3)
						{
							url.LastModified = new DateTime(Convert.ToInt32(date[0]), Convert.ToInt32(date[1]), Convert.ToInt32(date[2]));
						}
					}

					XmlNode changefreq = urlsetUrl.SelectSingleNode("urlset:changefreq", namespaceManager);
					if (changefreq != null)
					{
						url.ChangeFrequency = (SiteMapChangeFrequency)Enum.Parse(typeof(SiteMapChangeFrequency), changefreq.InnerText, true);
					}
					
					XmlNode priority = urlsetUrl.SelectSingleNode("urlset:priority", namespaceManager);
					if (priority != null)
					{
						url.Priority = double.Parse(priority.InnerText, CultureInfo.InvariantCulture);
					}

					urls.Add(url);
				}
			}
		}
		#endregion

	}
}
