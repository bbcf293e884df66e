/*
 * Helpers for forms: one gives a form a fixed single border and no maximize button, the other
 * attaches a tooltip text to a control.
 */
using System.Windows.Forms;

namespace SitemapGenerator
{
    public static class FormHelper
    {
        public static void MakeFormFixed(Form form)
        {
            form.FormBorderStyle = FormBorderStyle.FixedSingle;
            form.MaximizeBox = false;
        }

        public static void AddToolTip(Control control, string text)
        {
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(control, text);
        }
    }
}
