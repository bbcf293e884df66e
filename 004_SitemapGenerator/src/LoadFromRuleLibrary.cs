/*
 * Lets the user pick one rule from the rule library. On load, every rule in the library file is
 * wrapped in a display item and listed. OK stores the chosen rule in SelectedRule and closes with
 * OK; Cancel leaves SelectedRule null.
 */
using System;
using System.Windows.Forms;
using SiteDumperCore.PostDumpSteps;
using SiteDumperCore.SiteMap.DisplayHelpers;
using SitemapGenerator.Properties;

namespace SitemapGenerator
{
    public partial class LoadFromRuleLibrary : Form
    {
        private SiteMapGeneratorRule selectedRule;

        public LoadFromRuleLibrary()
        {
            InitializeComponent();
        }

        public SiteMapGeneratorRule SelectedRule
        {
            get { return this.selectedRule; }
        }

        private void LoadFromRuleLibrary_Load(object sender, EventArgs e)
        {
            foreach (SiteMapGeneratorRule rule in SiteMapGeneratorRule.LoadRulesFromFile(Settings.Default.LibraryFile))
            {
                rules.Items.Add(new SiteMapGeneratorRuleDisplay(rule));
            }
        }

        private void ok_Click(object sender, EventArgs e)
        {
            if (rules.SelectedItem == null)
            {
                // With nothing selected, the dialog shows a prompt and stays open.
                MessageBox.Show("Please select a rule.");
                return;
            }

            this.selectedRule = ((SiteMapGeneratorRuleDisplay)rules.SelectedItem).Rule;
            // The designer gives the OK button no DialogResult, so setting it here is what closes
            // the modal dialog.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
