/*
 * Modal dialog that only states there are no options; OK closes it.
 */
using System.Windows.Forms;

namespace SitemapGenerator
{
    public partial class Options : Form
    {
        public Options()
        {
            InitializeComponent();
        }
    }
}
