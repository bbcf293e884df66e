/*
 * Collapses each run of whitespace, including newlines and tabs, into one space. For example, "a
 * \n\t b" becomes "a b".
 */
using System;

namespace SiteDumperCore.PageCleanupRules
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("removeWhiteSpaces")]
    public class RemoveWhiteSpaces : PageCleanupRule
    {
        public override string PageCleanup(string dirtyPage)
		{
			return System.Text.RegularExpressions.Regex.Replace(dirtyPage, @"\s+", " ");
		}
    }
}
