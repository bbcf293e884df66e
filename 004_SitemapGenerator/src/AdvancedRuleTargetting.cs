/*
 * Runs a modal dialog for editing a list of rule targets, with one tab page per target. On load,
 * the designer's template tab is detached and its controls serve as prototypes. Each target gets a
 * page of cloned controls whose names end in the target's id, and every lookup, event handler and
 * save step finds those controls again by that suffixed name. The target list and the tab pages
 * are kept in the same order, so a tab index is also a list index. Saving validates every page
 * through RuleEditor helpers and rebuilds each target from its page, and only then replaces the
 * list and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SiteDumperCore.PostDumpSteps;

namespace SitemapGenerator
{
    public partial class AdvancedRuleTargetting : Form
    {
        /// <summary>
        /// Holds the targets in tab order. The constructor ensures there is at least one entry, and
        /// Save replaces the whole list with a newly built one.
        /// </summary>
        List<SiteMapGeneratorRuleTarget> targets = new List<SiteMapGeneratorRuleTarget>();

        /// <summary>
        /// Read by the caller after the dialog closes. After Cancel it still reflects any Add
        /// Target and Remove Target clicks from this session, because those change the list
        /// directly.
        /// </summary>
        public List<SiteMapGeneratorRuleTarget> Targets { get { return targets; } }

        /// <summary>
        /// Highest id handed out so far. It only grows, so a removed target's id is never reused
        /// and clone names stay unique: after loading three targets it is 3, and the next Add
        /// Target uses 4.
        /// </summary>
        int targetCount = 0;
        /// <summary>
        /// Controls on the caller's form whose checked, enabled, selection and text state are
        /// copied onto the first target's page.
        /// </summary>
        CheckBox urlDefinedToCopy;
        ComboBox urlMatchTypeToCopy;
        System.Windows.Forms.TextBox urlTargetToCopy;

        CheckBox pageDepthDefinedToCopy;
        ComboBox pageDepthMatchTypeToCopy;
        System.Windows.Forms.TextBox pageDepthTargetToCopy;

        CheckBox contentTypeDefinedToCopy;
        ComboBox contentTypeMatchTypeToCopy;
        System.Windows.Forms.TextBox contentTypeTargetToCopy;

        CheckBox referrerDefinedToCopy;
        ComboBox referrerMatchTypeToCopy;
        System.Windows.Forms.TextBox referrerTargetToCopy;                        

        /// <summary>
        /// The caller's controls are only stored here; they are read when page 1 is built during
        /// the Load event.
        /// </summary>
        public AdvancedRuleTargetting(SiteMapGeneratorRuleTarget[] targets,
            CheckBox urlDefinedToCopy, ComboBox urlMatchTypeToCopy, TextBox urlTargetToCopy,
            CheckBox pageDepthDefinedToCopy, ComboBox pageDepthMatchTypeToCopy, TextBox pageDepthTargetToCopy,
            CheckBox contentTypeDefinedToCopy, ComboBox contentTypeMatchTypeToCopy, TextBox contentTypeTargetToCopy,
            CheckBox referrerDefinedToCopy, ComboBox referrerMatchTypeToCopy, TextBox referrerTargetToCopy)
        {
            if (targets != null)
                this.targets.AddRange(targets);

            // A null or empty array still leaves one blank target, so the dialog always opens with
            // at least one tab.
            if (this.targets.Count == 0)
                this.targets.Add(new SiteMapGeneratorRuleTarget());

            this.urlDefinedToCopy = urlDefinedToCopy;
            this.urlMatchTypeToCopy = urlMatchTypeToCopy;
            this.urlTargetToCopy = urlTargetToCopy;

            this.pageDepthDefinedToCopy = pageDepthDefinedToCopy;
            this.pageDepthMatchTypeToCopy = pageDepthMatchTypeToCopy;
            this.pageDepthTargetToCopy = pageDepthTargetToCopy;

            this.contentTypeDefinedToCopy = contentTypeDefinedToCopy;
            this.contentTypeMatchTypeToCopy = contentTypeMatchTypeToCopy;
            this.contentTypeTargetToCopy = contentTypeTargetToCopy;

            this.referrerDefinedToCopy = referrerDefinedToCopy;
            this.referrerMatchTypeToCopy = referrerMatchTypeToCopy;
            this.referrerTargetToCopy = referrerTargetToCopy;

            InitializeComponent();             

        }

        private void AdvancedRuleTargetting_Load(object sender, EventArgs e)
        {
            FormHelper.MakeFormFixed(this);

            // Removing the template from the tab control keeps it as a detached page whose child
            // controls AddTarget clones; it never appears as a tab.
            targetTabs.TabPages.Remove(templateTab);

            // This must run before LoadTargets, because CopyControl copies combo box items at
            // clone time and items added later would be missing from every page.
            RuleEditor.AddComboBoxItems(urlMatchType, pageDepthMatchType, contentTypeMatchType, referrerMatchType);

            LoadTargets();
        }

        /// <summary>
        /// Builds a detached copy of one template control, named with the id appended, so
        /// urlDefined becomes urlDefined2. Only name, text, size and position are carried over
        /// (plus drop-down style and items for combo boxes), so properties such as Enabled take the
        /// new control's defaults. Any type other than CheckBox, TextBox, ComboBox or Label shows a
        /// message box and then throws.
        /// </summary>
        private Control CopyControl(int id, Control control)
        {
            if (control is CheckBox)
            {
                CheckBox cb = control as CheckBox;
                var newControl = new CheckBox() { Name = cb.Name + id.ToString(), Text = cb.Text, Size = cb.Size, Left=cb.Left, Top=cb.Top };
                return newControl;
            }
            else if (control is System.Windows.Forms.TextBox)
            {
                System.Windows.Forms.TextBox tb = control as System.Windows.Forms.TextBox;
                var newControl = new System.Windows.Forms.TextBox() { Name = tb.Name + id.ToString(), Text = tb.Text, Size = tb.Size, Left = tb.Left, Top = tb.Top };
                return newControl;
            }
            else if (control is ComboBox)
            {
                ComboBox cbo = control as ComboBox;
                ComboBox newControl = new ComboBox();
                newControl.Name = cbo.Name + id.ToString();
                newControl.DropDownStyle = cbo.DropDownStyle;
                newControl.Size = cbo.Size;
                newControl.Left = cbo.Left;
                newControl.Top = cbo.Top;

                foreach (object item in cbo.Items)
                    newControl.Items.Add(item);

                return newControl;
            }
            else if (control is Label)
            {
                Label label = control as Label;
                var newControl = new Label() { Name = label.Name + id.ToString(), Text = label.Text, Size = label.Size, Left = label.Left, Top = label.Top };
                return newControl;
            }
            else
            {
                MessageBox.Show(control.GetType().ToString() + " not implemented.");
            }

            throw new Exception("not done yet"); 
        }

        /// <summary>
        /// Numbers the pages 1 to n in list order and advances targetCount in step, so afterwards
        /// targetCount equals the number of loaded targets.
        /// </summary>
        private void LoadTargets()
        {
            for (int i = 0; i < targets.Count; i++)
            {
                targetCount++;

                int id = i + 1;

                var target = targets[i];

                AddTarget(target, id);
            }
        }

        private void AddTarget(SiteMapGeneratorRuleTarget target, int id)
        {
            // The caption uses the id, not the tab position, so after removals and additions the
            // captions can skip numbers, for example Target 1 then Target 3.
            TabPage page = new TabPage("Target " + id);

            foreach (Control control in templateTab.Controls)
            {
                page.Controls.Add(CopyControl(id, control));
            }

            targetTabs.TabPages.Add(page);

            // These lookups rely on the exact names CopyControl produced; if a template control's
            // name no longer matches these strings, the lookup returns null and the handler wiring
            // below throws.
            CheckBox urlDefinedX = FindControl(page.Controls, "urlDefined" + id) as CheckBox;
            CheckBox pageDepthDefinedX = FindControl(page.Controls, "pageDepthDefined" + id) as CheckBox;
            CheckBox contentTypeDefinedX = FindControl(page.Controls, "contentTypeDefined" + id) as CheckBox;
            CheckBox referrerDefinedX = FindControl(page.Controls, "referrerDefined" + id) as CheckBox;

            // The handlers are wired before RuleEditor.LoadTargets and the copy block below, so
            // any change to Checked made there also enables or disables the matching combo box and
            // text box.
            urlDefinedX.CheckedChanged += new EventHandler(urlDefinedX_CheckedChanged);
            pageDepthDefinedX.CheckedChanged += new EventHandler(pageDepthDefinedX_CheckedChanged);
            contentTypeDefinedX.CheckedChanged += new EventHandler(contentTypeDefinedX_CheckedChanged);
            referrerDefinedX.CheckedChanged += new EventHandler(referrerDefinedX_CheckedChanged);

            System.Windows.Forms.TextBox urlTargetX = FindControl(page.Controls, "urlTarget" + id) as System.Windows.Forms.TextBox;
            System.Windows.Forms.TextBox pageDepthTargetX = FindControl(page.Controls, "pageDepthTarget" + id) as System.Windows.Forms.TextBox;
            System.Windows.Forms.TextBox contentTypeTargetX = FindControl(page.Controls, "contentTypeTarget" + id) as System.Windows.Forms.TextBox;
            System.Windows.Forms.TextBox referrerTargetX = FindControl(page.Controls, "referrerTarget" + id) as System.Windows.Forms.TextBox;

            ComboBox urlMatchTypeX = FindControl(page.Controls, "urlMatchType" + id) as ComboBox;
            ComboBox pageDepthMatchTypeX = FindControl(page.Controls, "pageDepthMatchType" + id) as ComboBox;
            ComboBox contentTypeMatchTypeX = FindControl(page.Controls, "contentTypeMatchType" + id) as ComboBox;
            ComboBox referrerMatchTypeX = FindControl(page.Controls, "referrerMatchType" + id) as ComboBox;

            RuleEditor.LoadTargets(
                target,
                null,
                urlDefinedX,
                urlMatchTypeX,
                urlTargetX,
                pageDepthDefinedX,
                pageDepthMatchTypeX,
                pageDepthTargetX,
                contentTypeDefinedX,
                contentTypeMatchTypeX,
                contentTypeTargetX,
                referrerDefinedX,
                referrerMatchTypeX,
                referrerTargetX
                );

            // if required setup the first target to match the current rule
            if (id == 1)
            {
                // Page 1 mirrors the caller's current controls and overrides what
                // RuleEditor.LoadTargets just set from the stored first target; Enabled is copied
                // explicitly as well as Checked.
                urlDefinedX.Checked = urlDefinedToCopy.Checked;
                urlMatchTypeX.Enabled = urlMatchTypeToCopy.Enabled;
                urlMatchTypeX.SelectedItem = urlMatchTypeToCopy.SelectedItem;
                urlTargetX.Enabled = urlTargetToCopy.Enabled;
                urlTargetX.Text = urlTargetToCopy.Text;

                pageDepthDefinedX.Checked = pageDepthDefinedToCopy.Checked;
                pageDepthMatchTypeX.Enabled = pageDepthMatchTypeToCopy.Enabled;
                pageDepthMatchTypeX.SelectedItem = pageDepthMatchTypeToCopy.SelectedItem;
                pageDepthTargetX.Enabled = pageDepthTargetToCopy.Enabled;
                pageDepthTargetX.Text = pageDepthTargetToCopy.Text;

                contentTypeDefinedX.Checked = contentTypeDefinedToCopy.Checked;
                contentTypeMatchTypeX.Enabled = contentTypeMatchTypeToCopy.Enabled;
                contentTypeMatchTypeX.SelectedItem = contentTypeMatchTypeToCopy.SelectedItem;
                contentTypeTargetX.Enabled = contentTypeTargetToCopy.Enabled;
                contentTypeTargetX.Text = contentTypeTargetToCopy.Text;

                referrerDefinedX.Checked = referrerDefinedToCopy.Checked;
                referrerMatchTypeX.Enabled = referrerMatchTypeToCopy.Enabled;
                referrerMatchTypeX.SelectedItem = referrerMatchTypeToCopy.SelectedItem;
                referrerTargetX.Enabled = referrerTargetToCopy.Enabled;
                referrerTargetX.Text = referrerTargetToCopy.Text;
            }
        }

        /// <summary>
        /// Finds the sibling controls by swapping the name prefix and keeping the id suffix, so
        /// referrerDefined3 leads to referrerMatchType3 and referrerTarget3. It searches only the
        /// sender's own tab page, so other targets are unaffected.
        /// </summary>
        void referrerDefinedX_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            TabPage page = cb.Parent as TabPage;
            ComboBox referrerMatchTypeX = FindControl(page.Controls, cb.Name.Replace("referrerDefined", "referrerMatchType")) as ComboBox;
            System.Windows.Forms.TextBox referrerTargetX = FindControl(page.Controls, cb.Name.Replace("referrerDefined", "referrerTarget")) as System.Windows.Forms.TextBox;

            // Both the match type and the text box follow the check box, so an unchecked row
            // cannot be edited.
            if (cb.Checked)
            {
                referrerMatchTypeX.Enabled = true;
                referrerTargetX.Enabled = true;
            }
            else
            {
                referrerMatchTypeX.Enabled = false;
                referrerTargetX.Enabled = false;
            }
        }

        /// <summary>
        /// Same prefix swap as the referrer handler, applied to the content type row of the
        /// sender's page.
        /// </summary>
        void contentTypeDefinedX_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            TabPage page = cb.Parent as TabPage;
            ComboBox contentTypeMatchTypeX = FindControl(page.Controls, cb.Name.Replace("contentTypeDefined", "contentTypeMatchType")) as ComboBox;
            System.Windows.Forms.TextBox contentTypeTargetX = FindControl(page.Controls, cb.Name.Replace("contentTypeDefined", "contentTypeTarget")) as System.Windows.Forms.TextBox;

            if (cb.Checked)
            {
                contentTypeMatchTypeX.Enabled = true;
                contentTypeTargetX.Enabled = true;
            }
            else
            {
                contentTypeMatchTypeX.Enabled = false;
                contentTypeTargetX.Enabled = false;
            }
        }

        /// <summary>
        /// Same prefix swap as the referrer handler, applied to the page depth row of the sender's
        /// page.
        /// </summary>
        void pageDepthDefinedX_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            TabPage page = cb.Parent as TabPage;
            ComboBox pageDepthMatchTypeX = FindControl(page.Controls, cb.Name.Replace("pageDepthDefined", "pageDepthMatchType")) as ComboBox;
            System.Windows.Forms.TextBox pageDepthTargetX = FindControl(page.Controls, cb.Name.Replace("pageDepthDefined", "pageDepthTarget")) as System.Windows.Forms.TextBox;

            if (cb.Checked)
            {
                pageDepthMatchTypeX.Enabled = true;
                pageDepthTargetX.Enabled = true;
            }
            else
            {
                pageDepthMatchTypeX.Enabled = false;
                pageDepthTargetX.Enabled = false;
            }
        }

        /// <summary>
        /// Same prefix swap as the referrer handler, applied to the URL row of the sender's page.
        /// </summary>
        void urlDefinedX_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            TabPage page = cb.Parent as TabPage;
            ComboBox urlMatchTypeX = FindControl(page.Controls, cb.Name.Replace("urlDefined", "urlMatchType")) as ComboBox;
            System.Windows.Forms.TextBox urlTargetX = FindControl(page.Controls, cb.Name.Replace("urlDefined", "urlTarget")) as System.Windows.Forms.TextBox;

            if (cb.Checked)
            {
                urlMatchTypeX.Enabled = true;
                urlTargetX.Enabled = true;
            }
            else
            {
                urlMatchTypeX.Enabled = false;
                urlTargetX.Enabled = false;
            }
        }


        /// <summary>
        /// Searches only the direct children of the collection and compares names exactly, so
        /// urlDefined1 never matches urlDefined12. Returns null when nothing matches.
        /// </summary>
        private Control FindControl(Control.ControlCollection controls, string name)
        {
            foreach (Control control in controls)
            {
                if (control.Name == name)
                    return control;
            }

            return null;

        }

        /// <summary>
        /// Adds to the list and to the tabs together so their positions stay aligned. The id comes
        /// from the ever-growing counter rather than from the tab count.
        /// </summary>
        private void addTarget_Click(object sender, EventArgs e)
        {
            SiteMapGeneratorRuleTarget newTarget = new SiteMapGeneratorRuleTarget();
            targets.Add(newTarget);
            targetCount++;
            AddTarget(newTarget, targetCount);
        }

        private void saveChanges_Click(object sender, EventArgs e)
        {
            var newTargets = new List<SiteMapGeneratorRuleTarget>();

            foreach (TabPage page in targetTabs.TabPages)
            {
                // Recovers the page's id by probing urlDefined0, urlDefined1 and so on; for a page
                // built with id 3, the probe misses 0 to 2 and stops at 3. The bound on
                // targetCount ends the loop on a page that has no such control.
                int id = 0;
                while (FindControl(page.Controls, "urlDefined" + id) == null && id <= targetCount+1)
                    id++;

                CheckBox urlDefinedX = FindControl(page.Controls, "urlDefined" + id) as CheckBox;
                CheckBox pageDepthDefinedX = FindControl(page.Controls, "pageDepthDefined" + id) as CheckBox;
                CheckBox contentTypeDefinedX = FindControl(page.Controls, "contentTypeDefined" + id) as CheckBox;
                CheckBox referrerDefinedX = FindControl(page.Controls, "referrerDefined" + id) as CheckBox;

                System.Windows.Forms.TextBox urlTargetX = FindControl(page.Controls, "urlTarget" + id) as System.Windows.Forms.TextBox;
                System.Windows.Forms.TextBox pageDepthTargetX = FindControl(page.Controls, "pageDepthTarget" + id) as System.Windows.Forms.TextBox;
                System.Windows.Forms.TextBox contentTypeTargetX = FindControl(page.Controls, "contentTypeTarget" + id) as System.Windows.Forms.TextBox;
                System.Windows.Forms.TextBox referrerTargetX = FindControl(page.Controls, "referrerTarget" + id) as System.Windows.Forms.TextBox;

                ComboBox urlMatchTypeX = FindControl(page.Controls, "urlMatchType" + id) as ComboBox;
                ComboBox pageDepthMatchTypeX = FindControl(page.Controls, "pageDepthMatchType" + id) as ComboBox;
                ComboBox contentTypeMatchTypeX = FindControl(page.Controls, "contentTypeMatchType" + id) as ComboBox;
                ComboBox referrerMatchTypeX = FindControl(page.Controls, "referrerMatchType" + id) as ComboBox;

                // validate
                var result = RuleEditor.ValidateTarget(null, urlDefinedX, urlMatchTypeX, urlTargetX,
                    pageDepthDefinedX, pageDepthMatchTypeX, pageDepthTargetX,
                    contentTypeDefinedX, contentTypeMatchTypeX, contentTypeTargetX,
                    referrerDefinedX, referrerMatchTypeX, referrerTargetX);

                // A non-empty message marks the page invalid: that tab is selected, the message is
                // shown, and the method returns before targets or DialogResult change, leaving the
                // dialog open for correction.
                if (result != String.Empty)
                {
                    targetTabs.SelectedTab = page;
                    MessageBox.Show(result, "Error saving " + page.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // save

                var newTarget = new SiteMapGeneratorRuleTarget();

                // Each target is rebuilt from scratch from its page's controls rather than by
                // updating the loaded object.
                RuleEditor.SaveTargets(newTarget,
                    null,
                    urlDefinedX, urlMatchTypeX, urlTargetX,
                    pageDepthDefinedX, pageDepthMatchTypeX, pageDepthTargetX,
                    contentTypeDefinedX, contentTypeMatchTypeX, contentTypeTargetX,
                    referrerDefinedX, referrerMatchTypeX, referrerTargetX);

                newTargets.Add(newTarget);
            }

            // The list is replaced only after every page has passed validation, so a failure
            // partway through leaves the earlier list in place.
            targets = newTargets;

            // Setting DialogResult closes the modal dialog and tells the caller to read Targets.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

         private void removeTarget_Click(object sender, EventArgs e)
        {
            // Keeps at least one target, matching the constructor's guarantee.
            if (targetTabs.TabCount == 1)
            {
                MessageBox.Show("You must have at east a rule. The last rule cannot be deleted.");
                return;
            }

            // The selected tab's index serves for both the list and the tab pages, which works
            // because every add and remove touches both at the same position.
            int index = targetTabs.SelectedIndex;
            targets.RemoveAt(index);

            targetTabs.TabPages.RemoveAt(index);
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            // Field edits made on the pages are discarded, since only Save rebuilds targets from
            // the controls.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
