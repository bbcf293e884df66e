/*
 * Prunes a dump tree depth-first: empty folders are deleted, and a folder holding only subfolders
 * is collapsed by moving those subfolders up into its parent, so dump/a/b/page.html becomes
 * dump/b/page.html. The root folder passed in is never removed.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace SiteDumperCore.DumpCleanupRules
{
	/// <summary>
	/// Dump cleanup rule for removing empty folders. 
	/// </summary>
	[Serializable]
	[XmlRoot("squezeOutFoldersWithoutFiles")]
	public class SquezeOutFoldersWithoutFiles : DumpCleanupRule
	{
		public override void Cleanup(string dumpFolder)
		{
			if (!Directory.Exists(dumpFolder))
			{
				return;
			}

			foreach (string folder in Directory.GetDirectories(dumpFolder))
			{
				// Children are cleaned first so the counts below see their final state.
				this.Cleanup(folder);
				int fileCount = Directory.GetFiles(folder).Length;
				int folderCount = Directory.GetDirectories(folder).Length;
				if (fileCount == 0 && folderCount == 0)
				{
					Directory.Delete(folder);
				}
				else if (fileCount == 0)
				{
					// All target names are checked before any move, so a name clash leaves the
					// whole folder untouched.
					bool conflict = false;
					foreach (string subFolder in Directory.GetDirectories(folder))
					{
						string targetFolder = Path.Combine(Path.GetDirectoryName(folder), Path.GetFileName(subFolder));
						if (Directory.Exists(targetFolder))
						{
							conflict = true;
						}
					}
					if (!conflict)
					{
						foreach (string subFolder in Directory.GetDirectories(folder))
						{
							string targetFolder = Path.Combine(Path.GetDirectoryName(folder), Path.GetFileName(subFolder));
							if (!Directory.Exists(targetFolder))
							{
								Directory.Move(subFolder, targetFolder);
							}
						}
						Directory.Delete(folder);
					}
				}
				

			}

		}
	}
}
