/*
 * Page rename rule that supplies a default page name when a URL ends at a folder. If the last
 * segment is empty, the name is appended. If the last segment is only a query string, the name is
 * inserted before the query.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace SiteDumperCore.PageRenameRules
{
	/// <summary>
	/// Summary description for IndexPageName.
	/// </summary>
	[Serializable, XmlRootAttribute("indexPageName")]
	public class IndexPageName : PageRenameRule
	{
		private string indexPage;

		public IndexPageName( string indexPage )
		{
			this.IndexPage = indexPage;
		}

		public IndexPageName()
		{
			
		}

		[XmlAttribute("indexPage")]
		public string IndexPage
		{
			get
			{
				return this.indexPage;
			}
			set
			{
				this.indexPage = value;
			}
		}

		public override string PageRename(string pageName)
		{
			string fileName = Path.GetFileName(pageName);
			// With indexPage "index.htm", "site/?id=3" has file name "?id=3" and becomes
			// "site/index.htm?id=3", and "site/" becomes "site/index.htm".
			if (fileName.StartsWith("?"))
			{
				string path = pageName.Substring(0, pageName.LastIndexOf(fileName));
				return path + indexPage + fileName;	
			}
			else if (fileName == string.Empty)
			{
				return pageName + indexPage;
			}
			else
			{
				return pageName;
			}
		}
	}
}
