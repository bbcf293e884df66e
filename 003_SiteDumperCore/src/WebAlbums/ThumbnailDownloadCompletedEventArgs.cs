/*
 * Event arguments that carry nothing beyond EventArgs itself.
 */
using System;
using SiteDumperCore.Settings;

namespace SiteDumperCore.WebAlbums
{
    public class ThumbnailDownloadCompletedEventArgs : EventArgs
    {
    }
}
