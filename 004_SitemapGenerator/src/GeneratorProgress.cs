/*
 * Shows the progress of fulfilling one sitemap request. On load, a background thread runs
 * SiteMapRequestPreparator, and each message it raises is passed to the UI thread and appended to
 * the list. The form refuses to close until the work ends with success or an error, when Done sets
 * the done flag and enables Close.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using SiteDumperCore.SiteMap;

namespace SitemapGenerator
{
    public partial class GeneratorProgress : Form
    {
        private SiteMapRequest siteMapRequest;
        private bool done;

        public GeneratorProgress(SiteMapRequest siteMapRequest)
        {
            InitializeComponent();
            this.siteMapRequest = siteMapRequest;
        }

        private void GeneratorProgress_Load(object sender, EventArgs e)
        {
            Thread thread = new Thread(FulfillRequest);
            // A background thread does not keep the process alive, so the program can exit while
            // the preparator is still working.
            thread.IsBackground = true;
            thread.Start();
        }

        private void FulfillRequest()
        {
            try
            {
                using (SiteMapRequestPreparator preparator = new SiteMapRequestPreparator(siteMapRequest))
                {
                    preparator.SiteMapRequestMessage += preparator_SiteMapRequestMessage;
                    preparator.FulfillRequest();
                }
            }
            catch (Exception ex)
            {
                // The worker thread must not touch controls, so the error text and Done are both
                // queued to the UI thread with BeginInvoke; Done is queued after success and after
                // a caught exception alike.
                BeginInvoke(new Action<string>(AddMessage), "Error: " + ex.Message);
            }
            BeginInvoke(new MethodInvoker(Done));
        }

        private void preparator_SiteMapRequestMessage(object sender, SiteMapRequestMessageEventArgs e)
        {
            BeginInvoke(new Action<string>(AddMessage), e.Message);
        }

        private void AddMessage(string message)
        {
            messages.Items.Add(message);
            // Moving TopIndex to the last item scrolls the list so the newest message stays in
            // view.
            messages.TopIndex = messages.Items.Count - 1;
        }

        private void Done()
        {
            done = true;
            close.Enabled = true;
        }

        private void GeneratorProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!done)
            {
                // Cancelling here blocks every way of closing, including the title bar button,
                // until Done has run.
                e.Cancel = true;
            }
        }
    }
}
