/*
 * Modal About box with the program name; OK or Escape closes it.
 */
using System.Windows.Forms;

namespace SitemapGenerator
{
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();
        }
    }
}
