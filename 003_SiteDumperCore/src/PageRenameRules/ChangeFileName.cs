using System;
using SiteDumperCore.PageCleanupRules;
using System.Xml.Serialization;

namespace SiteDumperCore.PageRenameRules
{
    /// <summary>
    /// Changes a file name (or extension) to another when requested.
    /// </summary>
    [Serializable]
    [XmlRoot("changeFileName")]
    public class ChangeFileName : PageRenameRule
    {
        /// <summary>
        /// The old file name.
        /// </summary>
        private string oldFileName;
        /// <summary>
        /// The new file name.
        /// </summary>
        private string newFileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeFileName"/> class.
        /// </summary>
        /// <param name="oldFileName">Name of the old file.</param>
        /// <param name="newFileName">Name of the new file.</param>
        public ChangeFileName(string oldFileName, string newFileName)
        {
            OldFileName = oldFileName;
            NewFileName = newFileName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeFileName"/> class.
        /// </summary>
        public ChangeFileName()
        {
        }
        /// <summary>
        /// File name or extension to change.
        /// </summary>
        /// <value>The name of the old file.</value>
        [XmlAttribute("oldFileName")]
        public string OldFileName
        {
            get { return oldFileName; }
            set { oldFileName = value; }
        }
        /// <summary>
        /// File name or extension to use in replacement for the one being searched (<see cref="OldFileName"/>).
        /// </summary>
        /// <value>The name of the new file.</value>
        [XmlAttribute("newFileName")]
        public string NewFileName
        {
            get { return newFileName; }
            set { newFileName = value; }
        }

        /// <summary>
        /// Renames the file if the filePath ends with the <see cref="OldFileName"/> attribute value which then gets changed for
        /// <see cref="NewFileName"/> attribute value.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public override string PageRename(string filePath)
        {
            int index = filePath.ToLower().LastIndexOf(OldFileName.ToLower());
            if (index >= 0 && index == filePath.Length - OldFileName.Length)
            {
                return filePath.Substring(0, index) + NewFileName;
            }
            return filePath;
        }
    }
}
