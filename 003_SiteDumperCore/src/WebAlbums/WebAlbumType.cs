/*
 * Kinds of web album a WebAlbum reports through GetWebAlbumType; Generic is the zero default.
 */
namespace SiteDumperCore.WebAlbums
{
    public enum WebAlbumType
    {
        Generic,
        GenericEmbededImages,
        GenericRemoteHostedWithThumbnailsToPages,
        GenericRemoteAndLocalThumbnailsToPages,
        AlbumWithRssAlternateWebAlbum,
        Facebook
    }
}
