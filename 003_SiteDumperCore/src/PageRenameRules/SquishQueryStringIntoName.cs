using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;

namespace SiteDumperCore.PageRenameRules
{
    /// <summary>
    /// Page rename rule that makes pages with a query string to be stored as one file on disk.
    /// Works on the assumption that the page being downloaded has a query string, and that this
    /// query string identifies the page itself. Therefore, our resulting page names will include
    /// the original file name, plus all the query string values in the original query. Also, because
    /// of windows limitations, a quote symbol is replaced with "quot" and an ampersand symbol
    /// is replaced with "amp", as well.
    /// </summary>
    [Serializable]
    [XmlRoot("squishQueryStringIntoName")]
    public class SquishQueryStringIntoName : PageRenameRule
    {
        /// <summary>
        /// The query string piece separator
        /// </summary>
        private string qsPieceSeparator = "_";
        /// <summary>
        /// The query string piece part separator
        /// </summary>
        private string qsPiecePartSeparator = "";
        /// <summary>
        /// Renames the file path using the query string to create a unique file names based on the query string content.
        /// </summary>
        /// <param name="pageName">Name of the page.</param>
        /// <returns>
        /// The new file name.
        /// </returns>
        public override string PageRename(string pageName)
        {
            var result = pageName;
            var processed = pageName.Replace("&quot;", "quot");
            processed = processed.Replace("&amp;", "amp");
            processed = processed.Replace("%22", "quot");
            processed = processed.Replace("%26", "amp");

            var pageNamePieces = processed.Split(new char[] { '?' });
            if (pageNamePieces.Length > 1)
            {
                var sb = new StringBuilder();
                var extension = Path.GetExtension(pageNamePieces[0]);
                var fileWithoutExtension = Path.ChangeExtension(pageNamePieces[0], "");
                fileWithoutExtension = fileWithoutExtension.Substring(0, fileWithoutExtension.Length - 1);
                sb.Append(fileWithoutExtension);
                var queryStrings = pageNamePieces[1].Split(new char[] { '&' });
                foreach (var item in queryStrings)
                {
                    sb.Append(qsPieceSeparator);
                    sb.Append(RemoveInvalidCharacters(item.Replace("=", qsPiecePartSeparator)));
                }
                sb.Append(extension);
                result = sb.ToString();
            }
            return result;
        }

        /// <summary>
        /// Removes the invalid characters.
        /// </summary>
        /// <param name="pageName">Name of the page.</param>
        /// <returns></returns>
        private string RemoveInvalidCharacters(string pageName)
        {
            var result = pageName;
            result = result.Replace(@"/", "");
            result = result.Replace(@"\", "");
            result = result.Replace(@":", "");
            result = result.Replace(@"?", "");
            result = result.Replace(@"*", "");
            result = result.Replace("\"", "");
            result = result.Replace(@"<", "");
            result = result.Replace(@">", "");
            result = result.Replace(@"|", "");
            return result;
        }
    }
}
