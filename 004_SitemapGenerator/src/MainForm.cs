/*
 * Lets the user edit a sitemap request in a window, save it to a request file and hand the saved
 * request to a progress dialog that generates the sitemap. LoadRequest copies the fields of
 * siteMapRequest into the controls, and SaveRequest copies the controls back and writes the file.
 * The flag anythingChanged is set by every input handler and cleared only by a finished save or
 * load. It drives the trailing asterisk in the title and the save prompts before New, Close, Exit,
 * closing the window and Generate. SaveRequest returns nothing, so callers check anythingChanged
 * again afterwards to learn whether the save was cancelled or failed.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using SiteDumperCore.SiteMap;
using SiteDumperCore.PostDumpSteps;
using SitemapGenerator.Properties;
using SiteDumperCore.SiteMap.DisplayHelpers;
using RenreNia.DeveloperKitClient;

namespace SitemapGenerator
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The single request being edited; NewRequest and Open replace it, while the rule buttons
        /// change its rule list in place.
        /// </summary>
        private SiteMapRequest siteMapRequest;
        /// <summary>
        /// Unsaved-changes flag; UpdateTitle shows it as an asterisk, and the New, Exit, Generate
        /// and window-closing paths prompt for or force a save while it is true.
        /// </summary>
        private bool anythingChanged;

        public MainForm()
        {
            // The first request is built and pushed into the controls here, before MainForm_Load
            // attaches the change handlers, so filling the controls does not mark the form as
            // changed.
            InitializeComponent();
            NewRequest();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            FormHelper.MakeFormFixed(this);

            // Tooltips go on the small information pictures next to each field, not on the input
            // boxes themselves.
            FormHelper.AddToolTip(startUrlInfo, "Enter the starting URLs here. Multiple URLs can be entered if your site is not completely inter-linked");
            FormHelper.AddToolTip(targetUrlInfo, "The target URL is where the sitemap will be deployed. Only links under this URL will be added to the sitemap.");
            FormHelper.AddToolTip(maintenanceRulesInfo, "Maintenance rules modify the URLs in the sitemap. ");
            
            // Hiding the Tools menu leaves the Options dialog with no way to open it from the
            // menu.
            toolsToolStripMenuItem.Visible = false;
            startUrls.TextChanged += anyInput_TextChanged;
            targetUrl.TextChanged += anyInput_TextChanged;
            sitemapPath.TextChanged += anyInput_TextChanged;

            // The priority box is watched through its text, so typing a value counts as a change
            // as well as using the arrows.
            priority.TextChanged += anyInput_TextChanged;
            changeFrequency.SelectedValueChanged += anyInput_TextChanged;
            lastModified.ValueChanged += anyInput_TextChanged;

            setDefaultChangeFrequency.CheckedChanged += setDefaultChangeFrequency_CheckedChanged;
            setDefaultPriority.CheckedChanged += setDefaultPriority_CheckedChanged;
            setDefaultLastModifiedDate.CheckedChanged += setDefaultLastModifiedDate_CheckedChanged;

            createCompressedSitemap.CheckedChanged += createCompressedSitemap_CheckedChanged;

            startUrls.Validated += startUrls_Validated;

            maintenanceRules.DoubleClick += maintenanceRules_DoubleClick;

            // The items are boxed SiteMapChangeFrequency values, and SaveRequest casts
            // SelectedItem straight back to that type, so only values of that enum may be added;
            // Undefined is not offered.
            changeFrequency.Items.Add(SiteMapChangeFrequency.Always);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Daily);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Hourly);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Monthly);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Never);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Weekly);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Yearly);

            // Cleared after wiring so the form opens with a clean title even if setup fired a
            // handler.
            anythingChanged = false;

            this.Closing += MainForm_Closing;
            UpdateTitle();
        }

        private void createCompressedSitemap_CheckedChanged(object sender, EventArgs e)
        {
            anythingChanged = true;
            UpdateTitle();
        }

        /// <summary>
        /// If there are unsaved changes, Cancel keeps the window open, and Yes saves and still
        /// keeps it open when the save did not finish. Any other answer closes without saving.
        /// After that, a failed license key check shows the feedback form in quitting mode.
        /// </summary>
        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (anythingChanged)
            {
                SaveChangesPrompt prompt = new SaveChangesPrompt();
                DialogResult result = prompt.ShowDialog();
                if (result == DialogResult.Cancel)
                {
                     e.Cancel = true;
                     return;
                }
                else if (result == DialogResult.Yes)
                {
                    SaveRequest();
                    if (anythingChanged)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            if (!LicenseManager.LicenseKeyValid())
            {
                FeedbackForm form = new FeedbackForm();
                form.Quitting = true;
                form.ShowDialog();
            }
        }

        private void setDefaultLastModifiedDate_CheckedChanged(object sender, EventArgs e)
        {
            // Each default checkbox enables its own input and counts as a change, whichever way it
            // is toggled.
            lastModified.Enabled = setDefaultLastModifiedDate.Checked;
            anythingChanged = true;
            UpdateTitle();
        }

        private void setDefaultPriority_CheckedChanged(object sender, EventArgs e)
        {
            priority.Enabled = setDefaultPriority.Checked;
            anythingChanged = true;
            UpdateTitle();
        }

        private void setDefaultChangeFrequency_CheckedChanged(object sender, EventArgs e)
        {
            changeFrequency.Enabled = setDefaultChangeFrequency.Checked;
            anythingChanged = true;
            UpdateTitle();
        }

        private void maintenanceRules_DoubleClick(object sender, EventArgs e)
        {
            // Checking for a selection here avoids the "select a rule" message that the edit
            // handler would show on a double-click over empty space.
            if (maintenanceRules.SelectedItem == null)
                return;

            editMaintenanceRule_Click(sender, e);
        }

        private void startUrls_Validated(object sender, EventArgs e)
        {
            // Fills the target URL only when it is empty and start URLs exist, taking the text
            // before the first '\n'; for example, start text "a\nb" gives the target "a".
            if (targetUrl.Text == string.Empty && startUrls.Text != string.Empty)
            {
                string[] lines = startUrls.Text.Split('\n');
                targetUrl.Text = lines[0];
            }
        }

        private void anyInput_TextChanged(object sender, EventArgs e)
        {
            anythingChanged = true;
            UpdateTitle();
        }

        private void generateSitemap_Click(object sender, EventArgs e)
        {
            // Generation always runs from the saved file state: unsaved edits are saved first, and
            // if that save is cancelled, generation is skipped.
            if (anythingChanged)
            {
                SaveRequest();
                if (anythingChanged)
                {
                    return;
                }
            }

            // The checkbox can be ticked with nothing chosen; SaveRequest then stores
            // ChangeFrequencySet as false, and this check only catches a request whose stored
            // value is Undefined.
            if (setDefaultChangeFrequency.Checked && siteMapRequest.ChangeFrequency == SiteMapChangeFrequency.Undefined)
            {
                MessageBox.Show("Please set the default change frequency.");
                return;
            }
            if (!siteMapRequest.ValidRequest())
            {
                MessageBox.Show("Invalid request");
                return;
            }
            // The progress dialog is disposed when the using block ends, after the modal run
            // finishes.
            using (GeneratorProgress progress = new GeneratorProgress(siteMapRequest))
            {
                progress.ShowDialog();
            }
        }

        private void NewRequest()
        {
            siteMapRequest = new SiteMapRequest();
            // Reads the rule library file named in the settings and takes only the rules whose
            // names match these two strings exactly; a library holding the same name twice adds
            // that rule twice.
            SiteMapGeneratorRule[] rules = SiteMapGeneratorRule.LoadRulesFromFile(Settings.Default.LibraryFile);
            foreach (SiteMapGeneratorRule rule in rules)
            {
                if (rule.RuleName == "Exclude binaries")
                {
                    siteMapRequest.AddSiteMapGeneratorRule(rule);
                }
                if (rule.RuleName == "Remove session ID from URLs")
                {
                    siteMapRequest.AddSiteMapGeneratorRule(rule);
                }
            }
            // LoadRequest shows the fresh request and clears the change flag.
            LoadRequest();
        }

        private void SaveRequest()
        {
            // Without a request file path, the user must pick one; cancelling returns with
            // anythingChanged still true, which callers read as "not saved".
            if (!siteMapRequest.CustomRequestFilePathSet)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "Sitemap request|*.request|All Files|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    siteMapRequest.SetRequestFilePath(dialog.FileName);
                    if (siteMapRequest.SiteMapFilePath == null && sitemapPath.Text == string.Empty)
                    {
                        // Suggests a sitemap file next to the request file; for example,
                        // C:\sites\a.request gives C:\sites\sitemap.xml. Setting the text marks
                        // the form as changed, but the flag is cleared again at the end of a
                        // finished save.
                        sitemapPath.Text = Path.Combine(Path.GetDirectoryName(dialog.FileName), "sitemap.xml");
                    }
                }
                else
                {
                    return;
                }
            }

            // The first line becomes StartUrl and every later line becomes an additional URL. The
            // old additional URLs are removed first so repeated saves don't pile up copies. Empty
            // text yields one empty StartUrl.
            string[] startUrls = this.startUrls.Text.Split('\n');
            siteMapRequest.StartUrl = startUrls[0];
            siteMapRequest.RemoveAdditionalUrls();
            for (int i = 1; i < startUrls.Length; i++)
            {
                siteMapRequest.AddAdditionalUrl(startUrls[i]);
            }

            siteMapRequest.TargetRootUrl = this.targetUrl.Text;
            siteMapRequest.SiteMapFilePath = this.sitemapPath.Text;

            if (setDefaultChangeFrequency.Checked && changeFrequency.SelectedItem != null)
            {
                siteMapRequest.ChangeFrequencySet = true;
                siteMapRequest.ChangeFrequency = (SiteMapChangeFrequency)changeFrequency.SelectedItem;
            }
            else
            {
                siteMapRequest.ChangeFrequencySet = false;
            }

            // A priority of 0 counts as unset even with the box ticked, so 0.0 can never be stored
            // as a default.
            if (setDefaultPriority.Checked && priority.Value > 0)
            {
                siteMapRequest.PrioritySet = true;
                siteMapRequest.Priority = Convert.ToDouble(priority.Value);
            }
            else
            {
                siteMapRequest.PrioritySet =false;
            }

            if (setDefaultLastModifiedDate.Checked)
            {
                siteMapRequest.LastModifiedSet = true;
                siteMapRequest.LastModified = lastModified.Value;
            }
            else
            {
                siteMapRequest.LastModifiedSet = false;
            }

            // If the request still reports no custom path, nothing is written and the flag stays
            // set, so callers stop.
            if (!siteMapRequest.CustomRequestFilePathSet)
            {
                MessageBox.Show("No file name set");
                return;
            }

            siteMapRequest.CreateCompressedSitemap = createCompressedSitemap.Checked;
 
            // Only this point clears the flag after a save; every early return above leaves it
            // set.
            siteMapRequest.Save();
            anythingChanged = false;
            UpdateTitle();
        }

        private void LoadRequest()
        {
            if (siteMapRequest == null)
            {
                return;
            }
            
            // Additional URLs are joined with "\n", the same separator SaveRequest splits on, so a
            // load followed by a save keeps the list.
            startUrls.Text = siteMapRequest.StartUrl;
            foreach (SiteMapRequestAdditionalUrl url in siteMapRequest.AdditionalUrls)
            {
                startUrls.Text += "\n" + url.Url;
            }
            targetUrl.Text = siteMapRequest.TargetRootUrl;
            sitemapPath.Text = siteMapRequest.SiteMapFilePath;
            if (siteMapRequest.ChangeFrequencySet && siteMapRequest.ChangeFrequency != SiteMapChangeFrequency.Undefined)
            {
                // Setting Checked fires the handler that enables the input, but only when the
                // value actually changes, so Enabled is also set directly.
                setDefaultChangeFrequency.Checked = true;
                changeFrequency.SelectedItem = siteMapRequest.ChangeFrequency;
                changeFrequency.Enabled = true;
            }
            else
            {
                setDefaultChangeFrequency.Checked = false;
                changeFrequency.Enabled = false;
            }
            if (siteMapRequest.PrioritySet)
            {
                setDefaultPriority.Checked = true;
                // Priority is set through the text of the box; when unset it shows "0.0", which
                // SaveRequest treats as no priority.
                priority.Text = siteMapRequest.Priority.ToString();
                priority.Enabled = true;
            }
            else
            {
                setDefaultPriority.Checked = false;
                priority.Text = "0.0";
                priority.Enabled = false;
            }
            if (siteMapRequest.LastModifiedSet)
            {
                setDefaultLastModifiedDate.Checked = true;
                lastModified.Value = siteMapRequest.LastModified;
                lastModified.Enabled = true;
            }
            else
            {
                setDefaultLastModifiedDate.Checked = false;
                lastModified.Enabled = false;
            }

            createCompressedSitemap.Checked = siteMapRequest.CreateCompressedSitemap;

            LoadMaintenanceRules();

            // Filling the controls above fires their change handlers, so the flag is cleared only
            // after all of them.
            anythingChanged = false;
            UpdateTitle();
        }

        private void LoadMaintenanceRules()
        {
            // Rebuilds the list from the request's rules each time, wrapping each rule in a
            // display object that the edit and delete handlers unwrap through its Rule property.
            maintenanceRules.Items.Clear();
            foreach (SiteMapGeneratorRule rule in siteMapRequest.SiteMapGeneratorRules)
            {
                SiteMapGeneratorRuleDisplay display = new SiteMapGeneratorRuleDisplay(rule);
                maintenanceRules.Items.Add(display);
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveRequest();
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same prompt pattern as closing the window: Cancel or an unfinished save keeps the
            // current request; No discards it.
            if (anythingChanged)
            {
                DialogResult result = MessageBox.Show("Save?", "Save", MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                else if (result == DialogResult.Yes)
                {
                    SaveRequest();
                    if (anythingChanged)
                    {
                        return;
                    }
                }
            }
            NewRequest();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close uses the same path as New, replacing the request with a fresh one instead of
            // closing the window.
            newToolStripMenuItem_Click(sender, e);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (anythingChanged)
            {
                DialogResult result = MessageBox.Show("Save?", "Save", MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                else if (result == DialogResult.Yes)
                {
                    SaveRequest();
                    if (anythingChanged)
                    {
                        return;
                    }
                }
                else
                {
                    // Answering No clears the flag so the Closing handler does not ask a second
                    // time.
                    anythingChanged = false;
                }
            }
            Close();
        }

        private void addMaintenanceRule_Click(object sender, EventArgs e)
        {
            // Adds the rule only when the editor returns OK, yet the form is marked as changed
            // even when the editor is cancelled.
            RuleEditor editor = new RuleEditor(siteMapRequest);
            if (editor.ShowDialog() == DialogResult.OK)
            {
                siteMapRequest.AddSiteMapGeneratorRule(editor.SiteMapGeneratorRule);
                LoadMaintenanceRules();
            }
            anythingChanged = true;
            UpdateTitle();
        }

        private void editMaintenanceRule_Click(object sender, EventArgs e)
        {
            if (maintenanceRules.SelectedItem == null)
            {
                MessageBox.Show("Please select a rule to edit");
                return;
            }

            SiteMapGeneratorRuleDisplay display = maintenanceRules.SelectedItem as SiteMapGeneratorRuleDisplay;

            // The editor receives the stored rule object itself, and the list is rebuilt only when
            // the editor returns OK.
            RuleEditor editor = new RuleEditor(siteMapRequest, display.Rule);
            if (editor.ShowDialog() == DialogResult.OK)
            {
                LoadMaintenanceRules();
            }
            anythingChanged = true;
            UpdateTitle();
        }

        private void deleteMaintenanceRule_Click(object sender, EventArgs e)
        {
            if (maintenanceRules.SelectedItem == null)
            {
                MessageBox.Show("Please select a rule to delete.");
                return;
            }
            // Every selected rule is removed from the request; the list's items are left alone
            // during the loop and rebuilt from the request afterwards.
            foreach (SiteMapGeneratorRuleDisplay display in maintenanceRules.SelectedItems)
            {
                siteMapRequest.DeleteSiteMapGeneratorRule(display.Rule);
            }
            anythingChanged = true;
            UpdateTitle();
            LoadMaintenanceRules();
        }

        private void browseForSitemapFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Sitemap|*.xml|All Files|*.*";
            // Opens the dialog on the current sitemap path; the new name reaches the request only
            // on the next save.
            dialog.FileName = sitemapPath.Text;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.sitemapPath.Text = dialog.FileName;
            }
        }

        private void exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About about = new About();
            about.ShowDialog();
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Options options = new Options();
            options.ShowDialog();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Sitemap request|*.request|All Files|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // On success, the opened path becomes the request file path, so later saves go
                    // back to the same file without asking. When LoadRequestFromFile throws, the
                    // previous request stays in place.
                    siteMapRequest = SiteMapRequest.LoadRequestFromFile(dialog.FileName);
                    siteMapRequest.SetRequestFilePath(dialog.FileName);
                    LoadRequest();
                }
                catch (Exception)
                {
                    MessageBox.Show("Unable to load the site map request file.");
                }
            }
            // Runs whether or not a file was picked or loaded.
            UpdateTitle();
        }

        private void registerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Register reg = new Register();
            reg.ShowDialog();
        }

        private void feedbackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FeedbackForm feedbackForm = new FeedbackForm();
            feedbackForm.ShowDialog();
        }

        private void UpdateTitle()
        {
            // The title names the request file, or "New" when there is none, plus "*" when
            // changed; for example, an edited new request shows "Sitemap generator - New*". This
            // replaces the title set in the designer.
            if (siteMapRequest == null || !siteMapRequest.CustomRequestFilePathSet)
            {
                this.Text = string.Format("Sitemap generator - {0}", "New");
            }
            else
            {
                this.Text = string.Format("Sitemap generator - {0}", Path.GetFileName(siteMapRequest.RequestFilePath()));
            }
            if (anythingChanged)
            {
                this.Text += "*";
            }
        }

        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The documentation page opens through the shell; failures are logged rather than
            // shown to the user.
            try
            {
                Process.Start("http://www.vendor.example/Sitemap-Generator-Documentation.htm");
            }
            catch (Exception ex)
            {
                Error.LogApplicationError("MainForm", "Opening help", ex);
            }
        }
    }
}
