/*
 * Event data type with no fields; only the event's occurrence is conveyed.
 */
using System;

namespace SiteDumperCore.WebAlbums
{
    public class ThumbnailDownloadExceptionEventArgs:EventArgs
    {
        public ThumbnailDownloadExceptionEventArgs()
        {

        }

    }
}
