/*
 * Deletes every file whose extension matches a configured value, in a folder and all of its
 * subfolders, comparing without regard to case. The extension is an XML attribute, so the rule can
 * be saved and reloaded with XmlSerializer. Cleanup handles the folder's own files first and then
 * calls itself on each subdirectory.
 */
using System;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml;
using System.IO;

namespace SiteDumperCore.DumpCleanupRules
{
	/// <summary>
	/// Summary description for DeleteByExtension.
	/// </summary>
	[Serializable, XmlRootAttribute("deleteByExtension")]
	public class DeleteByExtension : DumpCleanupRule
	{
		private string extensionToDelete;

		public DeleteByExtension()
		{
			
		}

		public DeleteByExtension(string extensionToDelete)
		{
			this.ExtensionToDelete = extensionToDelete;
		}

		[XmlAttribute("extensionToDelete")]
		public string ExtensionToDelete
		{
			get
			{
				return extensionToDelete;
			}
			set
			{
				extensionToDelete = value;
			}
		}

		public override void Cleanup(string dumpFolder)
		{
			if (!Directory.Exists(dumpFolder))
			{
				return;
			}

			foreach (string fileName in Directory.GetFiles(dumpFolder))
			{
				string fileExtension = System.IO.Path.GetExtension(fileName);
				// GetExtension keeps the leading dot, so the configured value must include it. For
				// example, ".tmp" matches "a.TMP", but "tmp" matches nothing.
				if (string.Compare(this.extensionToDelete, fileExtension, true) == 0)
				{
					File.Delete(fileName);
				}
			}

			foreach (string subDirectory in Directory.GetDirectories(dumpFolder))
			{
				this.Cleanup(subDirectory);
			}
		}
	}
}
