/*
 * Deletes every file in a dump folder tree whose extension is not in a keep list, comparing
 * extensions without regard to case. The list comes from the constructor, from AddExtensionsToKeep
 * or from the XML attribute. Cleanup handles the files of one folder first and then recurses into
 * each subfolder.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace SiteDumperCore.DumpCleanupRules {
    [Serializable]
    [XmlRoot( "deleteAllExtensionsExcept" )]
    public class DeleteAllExtensionsExcept : DumpCleanupRule {
        private string[] extensionsToKeep;

        public DeleteAllExtensionsExcept() {
        }

        public DeleteAllExtensionsExcept( params string[] extensionsToKeep ) {
            AddExtensionsToKeep( extensionsToKeep );
        }

        /// <summary>
        /// Appends to the current list rather than replacing it, so calling with ".jpg" and then
        /// ".png" keeps both; duplicate entries are kept as given.
        /// </summary>
        public void AddExtensionsToKeep( params string[] extensions ) {
            List<string> allExtensions = new List<string>();
            if ( extensionsToKeep != null ) {
                allExtensions.AddRange( extensionsToKeep );
            }
            allExtensions.AddRange( extensions );
            extensionsToKeep = allExtensions.ToArray();
        }

        /// <summary>
        /// Assigning this replaces the whole list, unlike AddExtensionsToKeep.
        /// </summary>
        [XmlAttribute( "extensionsToKeep" )]
        public string[] ExtensionsToKeep {
            get { return extensionsToKeep; }
            set { extensionsToKeep = value; }
        }

        public override void Cleanup( string dumpFolder ) {
            if ( !Directory.Exists( dumpFolder ) ) {
                return;
            }

            string[] allFiles = Directory.GetFiles( dumpFolder );
            foreach ( string curFile in allFiles ) {
                // Path.GetExtension includes the leading dot, so entries must look like ".jpg",
                // not "jpg". A file with no extension yields an empty string and is deleted unless
                // an empty entry is listed.
                string curExtension = Path.GetExtension( curFile );
                // If no list was ever set, no file is deleted.
                if ( extensionsToKeep != null ) {
                    bool keepFile = false;
                    foreach ( string curKeepExtension in extensionsToKeep ) {
                        if ( string.Compare( curKeepExtension, curExtension, true ) == 0 ) {
                            keepFile = true;
                        }
                    }

                    if ( !keepFile ) {
                        // A file that cannot be deleted is left in place and the walk continues.
                        try {
                            File.Delete( curFile );
                        } catch ( Exception ) {
                            // Good Enough
                        }
                    }
                }
            }

            string[] folders = Directory.GetDirectories( dumpFolder );
            foreach ( string curSubFolder in folders ) {
                Cleanup( curSubFolder );
            }
        }
    }
}
