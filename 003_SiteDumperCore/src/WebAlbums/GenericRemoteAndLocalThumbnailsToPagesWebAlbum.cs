/*
 * Reuses its base album's behaviour but always reports IgnoreCurrentSiteThumbnails as false, names
 * its type GenericRemoteAndLocalThumbnailsToPages and refuses to be mixed with other albums.
 */
using System;
using SiteDumperCore.Settings;
using RenreNia.Net.HtmlParserEngine;

namespace SiteDumperCore.WebAlbums
{
    public class GenericRemoteAndLocalThumbnailsToPagesWebAlbum : GenericRemoteHostedWithThumbnailsToPagesWebAlbum
    {
        /// <summary>
        /// Reads through this property always return false; assigned values still reach the base
        /// setter.
        /// </summary>
        public override bool IgnoreCurrentSiteThumbnails { get { return false; } set { base.IgnoreCurrentSiteThumbnails=value; } }

        //
        // Load time constructor
        //
        public GenericRemoteAndLocalThumbnailsToPagesWebAlbum()
        {
            webAlbumSettings = null;
        }

        /// <summary>
        /// A null factory throws before any field is set; otherwise the factory and its settings go
        /// into the inherited fields.
        /// </summary>
        public GenericRemoteAndLocalThumbnailsToPagesWebAlbum(WebAlbumFactory webAlbumFactory)
        {
            if (webAlbumFactory == null)
            {
                throw new ArgumentNullException("webAlbumFactory");
            }
            this.webAlbumSettings = webAlbumFactory.WebAlbumSettings;
            this.webAlbumFactory = webAlbumFactory;
        }

        /// <summary>
        /// returns the type of dump for our list
        /// </summary>
        public override WebAlbumType GetWebAlbumType()
        {
            return WebAlbumType.GenericRemoteAndLocalThumbnailsToPages;
        }

        public override Boolean CanBeMixedWithOtherAlbums()
        {
            return false;
        }
    }
}
