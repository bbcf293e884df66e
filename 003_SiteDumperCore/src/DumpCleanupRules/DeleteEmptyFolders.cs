/*
 * Removes empty subfolders below a dump folder from the bottom up. Each subfolder is cleaned
 * recursively before its own files and folders are counted, so a chain of folders holding only
 * empty folders goes in one call. The root folder itself is never deleted.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace SiteDumperCore.DumpCleanupRules {
    [Serializable]
    [XmlRoot( "deleteEmptyFolders" )]
    public class DeleteEmptyFolders : DumpCleanupRule {

        public override void Cleanup( string dumpFolder ) {
            if ( !Directory.Exists( dumpFolder ) ) {
                return;
            }

            string[] folders = Directory.GetDirectories( dumpFolder );
            foreach ( string subfolder in folders ) {
                Cleanup( subfolder );
                int numberFiles = Directory.GetFiles( subfolder ).Length;
                int numberSubDir = Directory.GetDirectories( subfolder ).Length;

                if ( numberFiles == 0 && numberSubDir == 0 ) {
                    Directory.Delete( subfolder );
                }
            }
        }
    }
}
