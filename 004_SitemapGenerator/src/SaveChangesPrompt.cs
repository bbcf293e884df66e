/*
 * Yes/No/Cancel dialog asking whether to save request changes; each button closes it with its own
 * DialogResult.
 */
using System.Windows.Forms;

namespace SitemapGenerator
{
    public partial class SaveChangesPrompt : Form
    {
        public SaveChangesPrompt()
        {
            InitializeComponent();
        }
    }
}
