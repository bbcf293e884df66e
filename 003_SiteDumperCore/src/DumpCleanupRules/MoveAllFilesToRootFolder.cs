/*
 * Flattens a dump folder by walking every subfolder recursively and moving each file it finds into
 * the root folder. Files already in the root stay where they are, and a number is added to a
 * file's name when that name is already taken. The public Cleanup does nothing if the folder is
 * missing; otherwise it starts the private overload with the root and the current folder set to
 * the same path.
 */
using System;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using SiteDumperCore;

namespace SiteDumperCore.DumpCleanupRules
{
    [XmlRootAttribute("moveAllFilesToRootFolder")]
    [Serializable]
    public class MoveAllFilesToRootFolder : DumpCleanupRule
    {

        public override void Cleanup(string dumpFolder)
        {
            if (!Directory.Exists(dumpFolder))
            {
                return;
            }
            Cleanup(dumpFolder, dumpFolder);
        }

        private void Cleanup(String dumpRoot, String folderToClean)
        {
            if (folderToClean != dumpRoot)
            {
                foreach (String fileToMove in Directory.GetFiles(folderToClean))
                {
                    String newFileName = Path.Combine(dumpRoot, Path.GetFileName(fileToMove));

                    int i = 1;
                    // Example: if the root already holds "a.jpg", the file becomes "a duplicate
                    // 1.jpg", then "a duplicate 2.jpg" if that also exists; the counter restarts
                    // at 1 for each file.
                    while (File.Exists(newFileName))
                    {
                        newFileName = Path.Combine(dumpRoot, Path.GetFileNameWithoutExtension(fileToMove) + " duplicate " + i.ToString() + Path.GetExtension(fileToMove));
                        i++;
                    }
                    try
                    {
                        // A failed move is swallowed, so that file stays in its subfolder and the
                        // walk goes on.
                        File.Move(fileToMove, newFileName);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            // Subfolders are visited after their parent's files are moved, and the folders
            // themselves are left in place even once empty.
            foreach (String subFolderName in Directory.GetDirectories(folderToClean))
            {
                Cleanup(dumpRoot, subFolderName);
            }
        }
    }
}
