/*
 * A list view row for one thumbnail. The file name serves as both caption and image key.
 */
using System.Windows.Forms;

namespace SiteDumperCore.WebAlbums
{
    public class ThumbnailListViewItem : ListViewItem
    {
        private Thumbnail thumbnail;

        public ThumbnailListViewItem(Thumbnail thumbnail)
        {
            this.Thumbnail = thumbnail;
            this.Text = thumbnail.ImageFileName;
            // ImageKey looks up the picture in the owning ListView's ImageList, so that list must
            // hold an image stored under this same file name.
            this.ImageKey = thumbnail.ImageFileName;
        }

        public Thumbnail Thumbnail
        {
            get { return thumbnail; }
            set { thumbnail = value; }
        }
    }
}
