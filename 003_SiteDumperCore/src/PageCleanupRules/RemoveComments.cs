/*
 * Page cleanup rule that strips every HTML comment from the page text, including an unterminated
 * one running to the end.
 */
using System;
using System.Xml.Serialization;

namespace SiteDumperCore.PageCleanupRules
{
    [Serializable()]
    [XmlRoot("removeComments")]
    public class RemoveComments:PageCleanupRule
    {
        public override string PageCleanup(string dirtyPage)
        {
            string cleanString = dirtyPage;
            string startCommentString = "<!--";
            string stopCommentString = "-->";
            int startComment = cleanString.IndexOf(startCommentString);
            while (startComment >= 0)
            {
                // The end marker is searched from the start marker onward, and an unclosed comment
                // cuts the text there, so "a<!--x-->b<!--y" becomes "ab".
                int stopComment = cleanString.IndexOf(stopCommentString, startComment);
                if (stopComment < 0)
                {
                    cleanString = cleanString.Substring(0, startComment);
                    break;
                }
                cleanString = cleanString.Substring(0, startComment) + cleanString.Substring(stopComment + stopCommentString.Length);
                startComment = cleanString.IndexOf(startCommentString);
            }
            return cleanString;
        }
    }
}
