/*
 * Keeps thumbnails in insertion order, with duplicates allowed, behind add methods that ignore a
 * null argument. Enumeration walks the live list, while the Thumbnails property returns a copied
 * array.
 */
using System.Collections.Generic;

namespace SiteDumperCore.WebAlbums {
    public class ThumbnailCollection : IEnumerable<Thumbnail> {
        private List<Thumbnail> thumbnails = new List<Thumbnail>();

        public Thumbnail[] Thumbnails {
            get {
                // Each read builds a new array, so replacing its slots leaves the collection
                // unchanged, and later adds do not appear in an array taken earlier.
                return thumbnails.ToArray();
            }
        }

        public void AddThumbnails( IEnumerable<Thumbnail> toAdd ) {
            if ( toAdd == null ) {
                return;
            }
            thumbnails.AddRange( toAdd );
        }

        public void AddThumbnail( Thumbnail toAdd ) {
            if ( toAdd == null ) {
                return;
            }
            thumbnails.Add( toAdd );
        }

        /// <summary>
        /// Wraps each URL in a new Thumbnail with only Url set; a null URL inside the sequence
        /// still produces a thumbnail.
        /// </summary>
        public void AddThumbnails( IEnumerable<string> urls ) {
            if ( urls == null ) {
                return;
            }

            foreach ( string curUrl in urls ) {
                Thumbnail thumbnail = new Thumbnail();
                thumbnail.Url = curUrl;
                AddThumbnail( thumbnail );
            }
        }

        #region IEnumerable<Thumbnail> Members

        /// <summary>
        /// Adding thumbnails while this enumerator is in use makes the List enumerator throw
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<Thumbnail> GetEnumerator() {
            return thumbnails.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return thumbnails.GetEnumerator();
        }

        #endregion
    }
}
