/*
 * Static file utilities: a case-insensitive extension test for JPEG, GIF and PNG names, and a
 * streaming gzip compressor that replaces the destination file.
 */
using System;
using System.IO.Compression;
using System.IO;

namespace SiteDumperCore
{
    public class Helper
    {
        /// <summary>
        /// The extension is lower-cased before comparing, so "photo.JPG" counts as an image while
        /// "a.webp" or a name without an extension does not; null or empty input returns false.
        /// </summary>
        public static bool IsImageFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;
            string extension = Path.GetExtension(fileName).ToLower();
            if (extension == ".jpg" ||
                extension == ".jpeg" ||
                extension == ".gif" ||
                extension == ".png")
            {
                return true;
            }
            return false;
        }

        public static void CompressToGz(string source, string destination)
        {
            // FileMode.OpenOrCreate does not truncate, so deleting first keeps bytes of an older,
            // longer file from trailing the new archive.
            if (File.Exists(destination))
            {
                File.Delete(destination);
            }
            FileStream stream = new FileStream(destination, FileMode.OpenOrCreate, FileAccess.Write);
            // Disposing the GZipStream writes the gzip footer and also closes the destination
            // stream beneath it.
            using (GZipStream packStream = new GZipStream(stream,
                                                        CompressionMode.Compress))
            {
                byte[] buffer = new byte[10000];
                int chunkSize;
                using (FileStream sourceStream = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    do
                    {
                        // Copies in 10000-byte chunks until Read returns 0, so a large source is
                        // never loaded whole.
                        chunkSize = sourceStream.Read(buffer, 0, buffer.Length);
                        if (chunkSize > 0)
                        {
                            packStream.Write(buffer, 0, chunkSize);
                        }
                    }
                    while (chunkSize > 0);
                }
            }
        }
    }
}
