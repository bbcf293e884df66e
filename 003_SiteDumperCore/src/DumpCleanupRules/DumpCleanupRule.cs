using System;

namespace SiteDumperCore.DumpCleanupRules
{
	/// <summary>
	/// Abstract class for cleaning up the dump directory. 
	/// </summary>
	[Serializable]
	abstract public class DumpCleanupRule
	{
		/// <summary>
		/// Cleanup a dump folder.
		/// </summary>
		/// <param name="dumpFolder">Folder to cleanup.</param>
		abstract public void Cleanup(string dumpFolder);
	}
}
