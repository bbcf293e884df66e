using System.Collections.Generic;
using SiteDumperCore.Settings;

namespace SiteDumperCore.WebAlbums
{
    /// <summary>
    /// A kind of web album that WebAlbumFactory can pick for a page and download from.
    /// </summary>
    public interface WebAlbum
    {
        bool CanHandleGivenSettings();
        WebAlbumType GetWebAlbumType();
        bool CanBeMixedWithOtherAlbums();
        bool CredentialsNeeded();
        bool ThumbnailsAvailable();
        ProjectSettings GetDownloaderProjectSettings();
        ProjectSettings GetDownloaderProjectSettings(IEnumerable<Thumbnail> thumbnailsToDownload);
        void PageDownloaded(ProjectSettings settings, object sender, PageDownloadCompletedEventArgs e);
        string WebAlbumMessage();
    }
}
