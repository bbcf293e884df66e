using System;

namespace SiteDumperCore.PageRenameRules
{
	/// <summary>
	/// Abstract class for page rename rules. 
	/// </summary>
	[Serializable]
	abstract public class PageRenameRule
	{
		/// <summary>
		/// Rename a page.
		/// </summary>
		/// <param name="pageName">Page file name.</param>
		/// <returns>Page file new file name.</returns>
		abstract public string PageRename(string pageName);
	}
}
