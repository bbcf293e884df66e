/*
 * Edits one sitemap generator rule in a modal form. A rule has target criteria (match all, URL,
 * page depth, content type, referrer) and actions (exclude, priority, change frequency, last
 * modified date, query string removal, URL transformation). On Load the form wires the checkbox
 * handlers, fills the match-type lists and then copies the rule, or blank defaults, into the
 * controls. Save checks the controls with ValidateTarget and the action checks, then writes them
 * back into the rule object, creating it if the form was opened without one. The main controls
 * hold only the first target. Extra targets are edited through the AdvancedRuleTargetting dialog,
 * and the caller reads SiteMapGeneratorRule after an OK result.
 */
using System;
using System.Windows.Forms;
using SiteDumperCore.SiteMap;
using SiteDumperCore.SiteMap.DisplayHelpers;
using SiteDumperCore.PostDumpSteps;

namespace SitemapGenerator
{
    public partial class RuleEditor : Form
    {
        private SiteMapRequest siteMapRequest;
        /// <summary>
        /// The rule being edited, or null for a new one. SaveRule creates it when it is still null.
        /// Loading from the library replaces it, and the More targets dialog can create it or
        /// change its targets before Save is pressed.
        /// </summary>
        private SiteMapGeneratorRule siteMapGeneratorRule;

        /// <summary>
        /// Opens the editor with no rule, so LoadRule shows blank targets and the name "New Rule".
        /// </summary>
        public RuleEditor(SiteMapRequest siteMapRequest) : this(siteMapRequest, null)
        {
        }

        /// <summary>
        /// InitializeComponent must run first, because the controls whose Items are filled here do
        /// not exist before it. The frequencies are added as the enum values themselves. SaveRule
        /// can then cast SelectedItem straight back to SiteMapChangeFrequency, and LoadRule can
        /// select an entry by assigning an equal boxed enum value.
        /// </summary>
        public RuleEditor(SiteMapRequest siteMapRequest, SiteMapGeneratorRule siteMapGeneratorRule)
        {
            InitializeComponent();
            changeFrequency.Items.Add(SiteMapChangeFrequency.Always);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Daily);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Hourly);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Monthly);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Never);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Weekly);
            changeFrequency.Items.Add(SiteMapChangeFrequency.Yearly);

            this.siteMapRequest = siteMapRequest;
            this.siteMapGeneratorRule = siteMapGeneratorRule;
        }

        /// <summary>
        /// Returns the edited rule object. It is still null when the form was opened without a rule
        /// and nothing created one.
        /// </summary>
        public SiteMapGeneratorRule SiteMapGeneratorRule
        {
            get { return this.siteMapGeneratorRule; }
        }

        /// <summary>
        /// Copies the rule into the controls. It runs from RuleEditor_Load after the CheckedChanged
        /// handlers are attached, so each Checked assignment below also enables or disables the
        /// matching value control. For an action that is not defined, only its checkbox is cleared
        /// and the value control keeps its text.
        /// </summary>
        private void LoadRule()
        {                        
            if (this.siteMapGeneratorRule == null)
            {
                // A null target makes LoadTargets clear every criterion checkbox and disable their
                // inputs, then return.
                RuleEditor.LoadTargets(null, matchAll,
                    urlDefined, urlMatchType, urlTarget, pageDepthDefined, pageDepthMatchType, pageDepthTarget,
                contentTypeDefined, contentTypeMatchType, contentTypeTarget, referrerDefined, referrerMatchType,
                referrerTarget);

                // The default name is selected, so typing replaces it at once.
                ruleName.Text = "New Rule";                
                ruleName.SelectAll();                
                return;
            }

            ruleName.Text = this.siteMapGeneratorRule.RuleName;          

            // Only the first target is shown in the main controls. When the rule has no targets,
            // the target controls are left as they were.
            if (siteMapGeneratorRule.Targets != null && siteMapGeneratorRule.Targets.Length > 0)
            {
                SiteMapGeneratorRuleTarget target = siteMapGeneratorRule.Targets[0];

                RuleEditor.LoadTargets(target, matchAll, 
                    urlDefined, urlMatchType, urlTarget, pageDepthDefined, pageDepthMatchType, pageDepthTarget,
                contentTypeDefined, contentTypeMatchType, contentTypeTarget, referrerDefined, referrerMatchType,
                referrerTarget);

                if (this.siteMapGeneratorRule != null && this.siteMapGeneratorRule.Targets.Length > 1)
                {
                    // For example, a rule with 3 targets shows "This rule has 3 targets.".
                    moreTargetsLabel.Text = string.Format("This rule has {0} targets.", this.siteMapGeneratorRule.Targets.Length);
                }
                else
                {
                    moreTargetsLabel.Text = "You can add more targets for this rule.";
                }
            }            

            if (siteMapGeneratorRule.SetPriorityDefined)
            {
                setPriority.Checked = true;
                // Priority is set through Text, from the double formatted in the current culture,
                // rather than through Value.
                priority.Text = siteMapGeneratorRule.SetPriority.ToString();
            }
            else
            {
                setPriority.Checked = false;
            }

            if (siteMapGeneratorRule.RemoveQueryStringDefined)
            {
                removeQueryString.Checked = true;
                queryStringToRemove.Text = siteMapGeneratorRule.QueryStringsToRemove;
            }
            else
            {
                removeQueryString.Checked = false;
            }

            if (siteMapGeneratorRule.SetChangeFrequencyDefined)
            {
                setChangeFrequency.Checked = true;
                // The stored enum value selects the list entry that equals it, because the items
                // were added as enum values in the constructor.
                changeFrequency.SelectedItem = siteMapGeneratorRule.SetChangeFrequency;
            }
            else
            {
                setChangeFrequency.Checked = false;
            }

            if (siteMapGeneratorRule.SetLastModifiedDefined)
            {
                setLastModifiedDate.Checked = true;
                lastModified.Value = siteMapGeneratorRule.SetLastModified;                
            }
            else
            {
                setLastModifiedDate.Checked = false;
            }

            if (siteMapGeneratorRule.UrlTransformationDefined)
            {
                setUrlTransformation.Checked = true;
                urlTransformationMatch.Text = siteMapGeneratorRule.UrlTransformationMatch;
                urlTransformationReplace.Text = siteMapGeneratorRule.UrlTransformationReplace;
            }
            else
            {
                setUrlTransformation.Checked = false;
            }            

            // Exclude is applied last. When it is checked, its handler disables the other action
            // controls, overriding the inputs the earlier checks enabled.
            if (siteMapGeneratorRule.ExcludeDefined)
            {
                setExclude.Checked = siteMapGeneratorRule.Exclude;
                return;
            }

            setExclude.Checked = false;
        }

        /// <summary>
        /// Copies one set of target controls into target. Precondition: ValidateTarget returned no
        /// errors for these controls, so each checked criterion has a SelectedItem to cast. A null
        /// matchAll leaves target.MatchAll unchanged. An unchecked criterion only clears its
        /// Defined flag, so its earlier match type and target value stay on the object.
        /// </summary>
        public static void SaveTargets(SiteMapGeneratorRuleTarget target, CheckBox matchAll,
            CheckBox urlDefined, System.Windows.Forms.ComboBox urlMatchType, System.Windows.Forms.TextBox urlTarget,
            CheckBox pageDepthDefined, ComboBox pageDepthMatchType, TextBox pageDepthTarget,
            CheckBox contentTypeDefined, ComboBox contentTypeMatchType, TextBox contentTypeTarget,
            CheckBox referrerDefined, ComboBox referrerMatchType, TextBox referrerTarget)
        {                        
            if (matchAll != null)
            {
                target.MatchAll = matchAll.Checked;
            }                               

            if (urlDefined.Checked)
            {
                target.UrlDefined = true;
                target.UrlMatchType = ((UrlMatchTypeListItem)urlMatchType.SelectedItem).UrlMatchType;
                target.UrlTarget = urlTarget.Text;
            }
            else
            {
                target.UrlDefined = false;
            }


            if (pageDepthDefined.Checked)
            {
                target.PageDepthDefined = true;
                target.PageDepthMatchType = ((PageDepthMatchTypeListItem)pageDepthMatchType.SelectedItem).PageDepthMatchType;
                int pageDepth;

                // If the text does not parse or is negative, for example "abc" or "-1",
                // PageDepthTarget keeps its previous value. ValidateTarget rejects both cases
                // before a save gets here.
                if (int.TryParse(pageDepthTarget.Text, out pageDepth) && pageDepth >= 0)
                {
                    target.PageDepthTarget = pageDepth;
                }
            }
            else
            {
                target.PageDepthDefined = false;
            }


            if (contentTypeDefined.Checked)
            {
                target.ContentTypeDefined = true;
                target.ContentTypeMatchType = ((ContentTypeMatchTypeListItem)contentTypeMatchType.SelectedItem).ContentTypeMatchType;
                target.ContentTypeTarget = contentTypeTarget.Text;
            }
            else
            {
                target.ContentTypeDefined = false;
            }


            if (referrerDefined.Checked)
            {
                target.ReferrerDefined = true;
                target.ReferrerMatchType = ((ReferrerMatchTypeListItem)referrerMatchType.SelectedItem).ReferrerMatchType;
                target.ReferrerTarget = referrerTarget.Text;
            }            
            else
            {
                target.ReferrerDefined = false;
            }
        }

        /// <summary>
        /// Shows target in the given controls, first resetting all of them to unchecked and
        /// disabled so nothing from an earlier target remains. In this form, clearing matchAll when
        /// it was checked runs matchAll_CheckedChanged, which turns the criterion checkboxes back
        /// on. Each defined criterion then sets Checked and Enabled explicitly, so the result does
        /// not depend on which handlers the caller wired.
        /// </summary>
        public static void LoadTargets(SiteMapGeneratorRuleTarget target, CheckBox matchAll,
            CheckBox urlDefined, System.Windows.Forms.ComboBox urlMatchType, System.Windows.Forms.TextBox urlTarget,
            CheckBox pageDepthDefined, ComboBox pageDepthMatchType, TextBox pageDepthTarget,
            CheckBox contentTypeDefined, ComboBox contentTypeMatchType, TextBox contentTypeTarget,
            CheckBox referrerDefined, ComboBox referrerMatchType, TextBox referrerTarget)
        {
            if (matchAll != null)
            {
                matchAll.Checked = false;
            }

            urlDefined.Checked = false;
            urlTarget.Enabled = false;
            urlMatchType.Enabled = false;

            pageDepthDefined.Checked = false;
            pageDepthTarget.Enabled = false;
            pageDepthMatchType.Enabled = false;

            contentTypeDefined.Checked = false;
            contentTypeTarget.Enabled = false;
            contentTypeMatchType.Enabled = false;

            referrerDefined.Checked = false;
            referrerTarget.Enabled = false;
            referrerMatchType.Enabled = false;

            if (target == null)
            {
                return;
            }

            // Match all disables the four criterion checkboxes. Defined criteria below are still
            // checked and filled in, so their values stay visible.
            if (target.MatchAll && matchAll != null)
            {
                matchAll.Checked = true;
                urlDefined.Enabled = false;
                pageDepthDefined.Enabled = false;
                contentTypeDefined.Enabled = false;
                referrerDefined.Enabled = false;
            }            

            if (target.UrlDefined)
            {
                urlDefined.Checked = true;
                urlTarget.Text = target.UrlTarget;
                urlTarget.Enabled = true;
                // A new list item is built from the stored match type. The ComboBox selects an
                // existing entry only when one equals this new object, so the selection depends on
                // how the list item type defines equality.
                urlMatchType.SelectedItem = new UrlMatchTypeListItem(target.UrlMatchType, "test");
                urlMatchType.Enabled = true;
            }

            if (target.PageDepthDefined)
            {
                pageDepthDefined.Checked = true;
                // The stored integer depth is shown as text. SaveTargets parses it back.
                pageDepthTarget.Text = target.PageDepthTarget.ToString();
                pageDepthTarget.Enabled = true;
                pageDepthMatchType.SelectedItem = new PageDepthMatchTypeListItem(target.PageDepthMatchType, "test");
                pageDepthMatchType.Enabled = true;
            }

            if (target.ContentTypeDefined)
            {
                contentTypeDefined.Checked = true;
                contentTypeTarget.Text = target.ContentTypeTarget;
                contentTypeTarget.Enabled = true;
                contentTypeMatchType.SelectedItem = new ContentTypeMatchTypeListItem(target.ContentTypeMatchType, "test");
                contentTypeMatchType.Enabled = true;
            }

            if (target.ReferrerDefined)
            {
                referrerDefined.Checked = true;
                referrerTarget.Text = target.ReferrerTarget;
                referrerTarget.Enabled = true;
                referrerMatchType.SelectedItem = new ReferrerMatchTypeListItem(target.ReferrerMatchType, "test");
                referrerMatchType.Enabled = true;
            }
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it and returns Cancel to the caller.
        /// </summary>
        private void cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Appends a message on a new line unless the text so far is empty. For example, "" plus
        /// "A" gives "A", and "A" plus "B" gives "A\nB". Callers always start from string.Empty.
        /// </summary>
        private static string AddErrorMessage(string errorMessage, string messageToAdd)
        {
            string updatedMessage = errorMessage;

            if (updatedMessage != string.Empty)
            {
                updatedMessage += "\n";
            }

            updatedMessage += messageToAdd;

            return updatedMessage;
        }

        /// <summary>
        /// Gathers every validation error first, so the user sees them all in one message box. If
        /// any error is found it returns false and the rule is not touched. Otherwise it writes the
        /// controls into the rule object in place, and a rule passed in by the caller is changed
        /// directly. Only the first target is written, and any further targets stay as they were.
        /// </summary>
        private bool SaveRule()
        {
            string errors = RuleEditor.ValidateTarget(matchAll,
                urlDefined, urlMatchType, urlTarget, pageDepthDefined, pageDepthMatchType, pageDepthTarget,
            contentTypeDefined, contentTypeMatchType, contentTypeTarget, referrerDefined, referrerMatchType,
            referrerTarget);

            // At least one action must be chosen. Otherwise the rule would match URLs and do
            // nothing.
            if (!setExclude.Checked && !setPriority.Checked 
                && !setChangeFrequency.Checked && !setLastModifiedDate.Checked && !removeQueryString.Checked
                && !setUrlTransformation.Checked)
            {
                errors = AddErrorMessage(errors, "Please select an action for the target URLs.");
            }

            if (setChangeFrequency.Checked && changeFrequency.SelectedItem == null)
            {
                errors = AddErrorMessage(errors, "Please select the change frequency.");
            }

            if (setPriority.Checked)
            {
                // InitializeComponent does not narrow the control's range to 0..1, so a value such
                // as 1.5 can reach this check.
                if (priority.Value < 0 || priority.Value > 1)
                {
                    errors = AddErrorMessage(errors, "Priority should be between 0 and 1.");
                }
            }

            // Only an empty string is rejected here. The text is not parsed.
            if (removeQueryString.Checked && queryStringToRemove.Text == string.Empty)
            {
                errors = AddErrorMessage(errors, "Please enter the query string items to remove.");
            }

            if (setUrlTransformation.Checked)
            {
                if (urlTransformationMatch.Text == string.Empty)
                {
                    errors = AddErrorMessage(errors, "Please enter the transformation match url regular expression.");
                }

                if (urlTransformationReplace.Text == string.Empty)
                {
                    errors = AddErrorMessage(errors, "Please enter the transformation replace url regular expression.");
                }
            }

            // Validation failed, so the method returns before any field of the rule is written.
            if (errors != string.Empty)
            {
                MessageBox.Show(errors, "Error saving the rule.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (this.siteMapGeneratorRule == null)
            {
                this.siteMapGeneratorRule = new SiteMapGeneratorRule();
            }
            

            // save the rule
            this.siteMapGeneratorRule.RuleName = ruleName.Text;

            SiteMapGeneratorRuleTarget target;

            // A rule with no targets gets a new first target. Otherwise the existing first target
            // is updated in place.
            if (this.siteMapGeneratorRule.Targets == null
                || this.siteMapGeneratorRule.Targets.Length == 0)
            {
                target = new SiteMapGeneratorRuleTarget();
                this.siteMapGeneratorRule.AddTarget(target);
            }
            else
            {
                target = this.siteMapGeneratorRule.Targets[0];
            }

            RuleEditor.SaveTargets(target, matchAll,
                urlDefined, urlMatchType, urlTarget, pageDepthDefined, pageDepthMatchType, pageDepthTarget,
            contentTypeDefined, contentTypeMatchType, contentTypeTarget, referrerDefined, referrerMatchType, referrerTarget);

            // Both fields come from the same checkbox. An unchecked box therefore leaves exclusion
            // undefined rather than defined as false.
            this.siteMapGeneratorRule.Exclude = setExclude.Checked;
            this.siteMapGeneratorRule.ExcludeDefined = setExclude.Checked;            

            // Each Defined flag is always written, but its value only when it is set. An unchecked
            // action keeps its old value behind a false flag.
            this.siteMapGeneratorRule.SetPriorityDefined = setPriority.Checked;

            if (this.siteMapGeneratorRule.SetPriorityDefined)
            {
                // Parses the control's text in the current culture. With one decimal place, a
                // Value of 0.5 shows as "0.5" and parses back to 0.5.
                this.siteMapGeneratorRule.SetPriority = Convert.ToDouble(priority.Text);
            }

            this.siteMapGeneratorRule.RemoveQueryStringDefined = removeQueryString.Checked;

            if (this.siteMapGeneratorRule.RemoveQueryStringDefined)
            {
                this.siteMapGeneratorRule.QueryStringsToRemove = queryStringToRemove.Text;
            }

            this.siteMapGeneratorRule.SetChangeFrequencyDefined = setChangeFrequency.Checked;

            if (this.siteMapGeneratorRule.SetChangeFrequencyDefined)
            {
                // Unboxes the enum value stored as the list item. Validation above ensures an item
                // is selected when this flag is set.
                this.siteMapGeneratorRule.SetChangeFrequency = (SiteMapChangeFrequency)changeFrequency.SelectedItem;
            }

            this.siteMapGeneratorRule.SetLastModifiedDefined = setLastModifiedDate.Checked;
            if (this.siteMapGeneratorRule.SetLastModifiedDefined)
            {
                this.siteMapGeneratorRule.SetLastModified = lastModified.Value;
            }

            this.siteMapGeneratorRule.UrlTransformationDefined = setUrlTransformation.Checked;

            if (this.siteMapGeneratorRule.UrlTransformationDefined)
            {
                this.siteMapGeneratorRule.UrlTransformationMatch = urlTransformationMatch.Text;
                this.siteMapGeneratorRule.UrlTransformationReplace = urlTransformationReplace.Text;
            }

            return true;
        }

        /// <summary>
        /// Returns string.Empty when the target controls are valid, otherwise the messages joined
        /// by newlines. A null matchAll skips the "at least one criterion" check. Criteria left
        /// checked while match all has disabled their checkboxes are still validated.
        /// </summary>
        public static string ValidateTarget(CheckBox matchAll,
            CheckBox urlDefined, System.Windows.Forms.ComboBox urlMatchType, System.Windows.Forms.TextBox urlTarget,
            CheckBox pageDepthDefined, ComboBox pageDepthMatchType, TextBox pageDepthTarget,
            CheckBox contentTypeDefined, ComboBox contentTypeMatchType, TextBox contentTypeTarget,
            CheckBox referrerDefined, ComboBox referrerMatchType, TextBox referrerTarget)
        {
            string errors = string.Empty;

            if (matchAll != null && !matchAll.Checked && !urlDefined.Checked && !pageDepthDefined.Checked
                && !contentTypeDefined.Checked && !referrerDefined.Checked)
            {
                errors = AddErrorMessage(errors, "Please enter a way to identify the target URLs.");
            }  
      
            if (urlDefined.Checked)
            {
                if (urlTarget.Text == string.Empty)
                {
                    errors = AddErrorMessage(errors, "Please enter the URL target.");
                }

                if (urlMatchType.SelectedItem == null)
                {
                    errors = AddErrorMessage(errors, "Please enter the URL match type.");
                }
            }

            if (pageDepthDefined.Checked)
            {
                if (pageDepthTarget.Text == string.Empty)
                {
                    errors = AddErrorMessage(errors, "Please enter the page depth target.");                    
                }
                else
                {
                    int pageDepth;
                    // Zero is accepted. Text such as "-2" or "1.5" fails here.
                    if (!int.TryParse(pageDepthTarget.Text, out pageDepth) || pageDepth < 0)
                    {
                        errors = AddErrorMessage(errors, "The page depth target must be a positive integer.");   
                    }
                }

                if (pageDepthMatchType.SelectedItem == null)
                {
                    errors = AddErrorMessage(errors, "Please enter the page depth match type.");
                }
            }
            
            if (contentTypeDefined.Checked)
            {
                if (contentTypeTarget.Text == string.Empty)
                {
                    errors = AddErrorMessage(errors, "Please enter the content type target.");
                }

                if (contentTypeMatchType.SelectedItem == null)
                {
                    errors = AddErrorMessage(errors, "Please enter the content type match type.");
                }
            }

            if (referrerDefined.Checked)
            {
                if (referrerTarget.Text == string.Empty)
                {
                    errors = AddErrorMessage(errors, "Please enter the referrer target.");
                }

                if (referrerMatchType.SelectedItem == null)
                {
                    errors = AddErrorMessage(errors, "Please enter the referrer match type.");
                }
            }

            return errors;
        } 

        /// <summary>
        /// DialogResult is set only after a successful save. A failed save leaves the form open
        /// with the user's input intact.
        /// </summary>
        private void saveChanges_Click(object sender, EventArgs e)
        {
            if (SaveRule())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// Order matters here. The handlers are attached and the match-type lists filled before
        /// LoadRule, so loading a rule both enables the right inputs and can select list entries.
        /// The handlers are attached here, not in the designer code.
        /// </summary>
        private void RuleEditor_Load(object sender, EventArgs e)
        {
            addToLibrary.Visible = false;

            FormHelper.MakeFormFixed(this);

            setExclude.CheckedChanged += new EventHandler(setExclude_CheckedChanged);
            setPriority.CheckedChanged += new EventHandler(setPriority_CheckedChanged);
            setChangeFrequency.CheckedChanged += new EventHandler(setChangeFrequency_CheckedChanged);
            setLastModifiedDate.CheckedChanged += new EventHandler(setLastModifiedDate_CheckedChanged);
            removeQueryString.CheckedChanged += new EventHandler(removeQueryString_CheckedChanged);
            setUrlTransformation.CheckedChanged +=new EventHandler(setUrlTransformation_CheckedChanged);

            matchAll.CheckedChanged += new EventHandler(matchAll_CheckedChanged);
            urlDefined.CheckedChanged += new EventHandler(urlDefined_CheckedChanged);
            pageDepthDefined.CheckedChanged += new EventHandler(pageDepthDefined_CheckedChanged);
            contentTypeDefined.CheckedChanged += new EventHandler(contentTypeDefined_CheckedChanged);
            referrerDefined.CheckedChanged += new EventHandler(referrerDefined_CheckedChanged);
            
            AddComboBoxItems(urlMatchType, pageDepthMatchType, contentTypeMatchType, referrerMatchType);

            LoadRule();
        }

        /// <summary>
        /// The query string box is usable only while its checkbox is checked.
        /// </summary>
        void removeQueryString_CheckedChanged(object sender, EventArgs e)
        {
            if (removeQueryString.Checked)
            {
                queryStringToRemove.Enabled = true;
            }
            else
            {
                queryStringToRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Match all disables every criterion control and the More targets button but leaves their
        /// Checked states alone. Unchecking it re-enables the four criterion checkboxes and re-runs
        /// their handlers, so each input follows its own checkbox again.
        /// </summary>
        void matchAll_CheckedChanged(object sender, EventArgs e)
        {
            if (matchAll.Checked)
            {                
                urlDefined.Enabled = false;                
                urlMatchType.Enabled = false;                
                urlTarget.Enabled = false;

                pageDepthDefined.Enabled = false;
                pageDepthMatchType.Enabled = false;
                pageDepthTarget.Enabled = false;

                contentTypeDefined.Enabled = false;
                contentTypeMatchType.Enabled = false;
                contentTypeTarget.Enabled = false;

                referrerDefined.Enabled = false;
                referrerMatchType.Enabled = false;
                referrerTarget.Enabled = false;

                moreTargets.Enabled = false;
            }
            else
            {
                urlDefined.Enabled = true;
                pageDepthDefined.Enabled = true;
                contentTypeDefined.Enabled = true;
                referrerDefined.Enabled = true;

                urlDefined_CheckedChanged(sender, e);
                pageDepthDefined_CheckedChanged(sender, e);
                contentTypeDefined_CheckedChanged(sender, e);
                referrerDefined_CheckedChanged(sender, e);

                moreTargets.Enabled = true;
            }
        }

        /// <summary>
        /// Both transformation fields follow the Transform Url checkbox.
        /// </summary>
        void setUrlTransformation_CheckedChanged(object sender, EventArgs e)
        {
            if (setUrlTransformation.Checked)
            {
                urlTransformationMatch.Enabled = true;
                urlTransformationReplace.Enabled = true;
            }
            else
            {
                urlTransformationMatch.Enabled = false;
                urlTransformationReplace.Enabled = false;
            }
        }

        /// <summary>
        /// Fills the four match-type lists. Each is cleared first, so calling this again does not
        /// duplicate entries. Page depth offers three comparisons and the other lists four. Each
        /// item pairs an enum value with the text the list shows.
        /// </summary>
        public static void AddComboBoxItems(ComboBox url, ComboBox pageDepth, ComboBox contentType, ComboBox referrer)
        {
            url.Items.Clear();
            url.Items.Add(new UrlMatchTypeListItem(SiteMapGeneratorRuleTarget.UrlMatchTypeEnum.Starts, "Starts with"));
            url.Items.Add(new UrlMatchTypeListItem(SiteMapGeneratorRuleTarget.UrlMatchTypeEnum.Ends, "Ends with"));
            url.Items.Add(new UrlMatchTypeListItem(SiteMapGeneratorRuleTarget.UrlMatchTypeEnum.Contains, "Contains"));
            url.Items.Add(new UrlMatchTypeListItem(SiteMapGeneratorRuleTarget.UrlMatchTypeEnum.RegularExpression, "Matches reg exp"));

            pageDepth.Items.Clear();            
            pageDepth.Items.Add(new PageDepthMatchTypeListItem(SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum.Equals, "Is"));
            pageDepth.Items.Add(new PageDepthMatchTypeListItem(SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum.HigherThan, "Is higher than"));
            pageDepth.Items.Add(new PageDepthMatchTypeListItem(SiteMapGeneratorRuleTarget.PageDepthMatchTypeEnum.LowerThan, "Is lower than"));

            contentType.Items.Clear();
            contentType.Items.Add(new ContentTypeMatchTypeListItem(SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum.Starts, "Starts with"));
            contentType.Items.Add(new ContentTypeMatchTypeListItem(SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum.Ends, "Ends with"));
            contentType.Items.Add(new ContentTypeMatchTypeListItem(SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum.Contains, "Contains"));
            contentType.Items.Add(new ContentTypeMatchTypeListItem(SiteMapGeneratorRuleTarget.ContentTypeMatchTypeEnum.RegularExpression, "Matches reg exp"));

            referrer.Items.Clear();
            referrer.Items.Add(new ReferrerMatchTypeListItem(SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum.Starts, "Starts with"));
            referrer.Items.Add(new ReferrerMatchTypeListItem(SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum.Ends, "Ends with"));
            referrer.Items.Add(new ReferrerMatchTypeListItem(SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum.Contains, "Contains"));
            referrer.Items.Add(new ReferrerMatchTypeListItem(SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum.RegularExpression, "Matches reg exp"));
        }

        /// <summary>
        /// Enables the page depth match type and value only while their checkbox is checked.
        /// </summary>
        void pageDepthDefined_CheckedChanged(object sender, EventArgs e)
        {
            if (pageDepthDefined.Checked)
            {
                pageDepthMatchType.Enabled = true;
                pageDepthTarget.Enabled = true;
            }
            else
            {
                pageDepthMatchType.Enabled = false;
                pageDepthTarget.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the referrer match type and value only while their checkbox is checked.
        /// </summary>
        void referrerDefined_CheckedChanged(object sender, EventArgs e)
        {
            if (referrerDefined.Checked)
            {
                referrerMatchType.Enabled = true;
                referrerTarget.Enabled = true;
            }
            else
            {
                referrerMatchType.Enabled = false;
                referrerTarget.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the content type match type and value only while their checkbox is checked.
        /// </summary>
        void contentTypeDefined_CheckedChanged(object sender, EventArgs e)
        {
            if (contentTypeDefined.Checked)
            {
                contentTypeMatchType.Enabled = true;
                contentTypeTarget.Enabled = true;
            }
            else
            {
                contentTypeMatchType.Enabled = false;
                contentTypeTarget.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the URL match type and value only while their checkbox is checked.
        /// </summary>
        void urlDefined_CheckedChanged(object sender, EventArgs e)
        {
            if (urlDefined.Checked)
            {
                urlMatchType.Enabled = true;
                urlTarget.Enabled = true;
            }
            else
            {
                urlMatchType.Enabled = false;
                urlTarget.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the date picker only while its checkbox is checked.
        /// </summary>
        void setLastModifiedDate_CheckedChanged(object sender, EventArgs e)
        {
            if (setLastModifiedDate.Checked)
            {
                lastModified.Enabled = true;
            }
            else
            {
                lastModified.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the change frequency list only while its checkbox is checked.
        /// </summary>
        void setChangeFrequency_CheckedChanged(object sender, EventArgs e)
        {
            if (setChangeFrequency.Checked)
            {
                changeFrequency.Enabled = true;
            }
            else
            {
                changeFrequency.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the priority control only while its checkbox is checked.
        /// </summary>
        void setPriority_CheckedChanged(object sender, EventArgs e)
        {
            if (setPriority.Checked)
            {
                priority.Enabled = true;
            }
            else
            {
                priority.Enabled = false;
            }
        }

        /// <summary>
        /// Exclude disables every other action checkbox and input but keeps their Checked states,
        /// and SaveRule still saves those actions. Unchecking it re-enables the checkboxes and
        /// re-runs each action handler, so every input again follows its own checkbox.
        /// </summary>
        void setExclude_CheckedChanged(object sender, EventArgs e)
        {
            if (setExclude.Checked)
            {
                setPriority.Enabled = false;
                setLastModifiedDate.Enabled = false;
                setChangeFrequency.Enabled = false;
                removeQueryString.Enabled = false;
                setUrlTransformation.Enabled = false;

                priority.Enabled = false;
                lastModified.Enabled = false;
                changeFrequency.Enabled = false;
                queryStringToRemove.Enabled = false;
                urlTransformationMatch.Enabled = false;
                urlTransformationReplace.Enabled = false;                
            }
            else
            {
                setPriority.Enabled = true;
                setLastModifiedDate.Enabled = true;
                setChangeFrequency.Enabled = true;
                removeQueryString.Enabled = true;
                setUrlTransformation.Enabled = true;

                setPriority_CheckedChanged(sender, e);
                setLastModifiedDate_CheckedChanged(sender, e);
                setChangeFrequency_CheckedChanged(sender, e);
                removeQueryString_CheckedChanged(sender, e);
                setUrlTransformation_CheckedChanged(sender, e);                
            }
        }

        /// <summary>
        /// On OK the field is replaced by the library's selected rule object and the controls are
        /// reloaded, so a later save writes into that object. Cancelling the library dialog changes
        /// nothing.
        /// </summary>
        private void loadFromLibrary_Click(object sender, EventArgs e)
        {
            LoadFromRuleLibrary dialog = new LoadFromRuleLibrary();

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.siteMapGeneratorRule = dialog.SelectedRule;
                LoadRule();              
            }
        }

        /// <summary>
        /// Passes the current targets, or null when there is no rule, together with the main target
        /// controls to the dialog. On OK the rule's targets are replaced at once, before Save is
        /// pressed, and the first one is shown in the main controls. Targets[0] is read right after
        /// the replacement, so the dialog has to return at least one target.
        /// </summary>
        private void moreTargets_Click(object sender, EventArgs e)
        {
            AdvancedRuleTargetting dialog = new AdvancedRuleTargetting(
                this.siteMapGeneratorRule != null ? this.siteMapGeneratorRule.Targets : null,
                urlDefined, urlMatchType, urlTarget, pageDepthDefined, pageDepthMatchType, pageDepthTarget,
            contentTypeDefined, contentTypeMatchType, contentTypeTarget, referrerDefined, referrerMatchType,
            referrerTarget);

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (this.siteMapGeneratorRule == null)
                {
                    this.siteMapGeneratorRule = new SiteMapGeneratorRule();
                }

                // remove the old targets
                this.siteMapGeneratorRule.DeleteTargets();

                // add the new targets
                this.siteMapGeneratorRule.AddTargets(dialog.Targets);

                SiteMapGeneratorRuleTarget firstTarget = this.siteMapGeneratorRule.Targets[0];

                RuleEditor.LoadTargets(firstTarget, matchAll,
                    urlDefined, urlMatchType, urlTarget, pageDepthDefined, pageDepthMatchType, pageDepthTarget,
                contentTypeDefined, contentTypeMatchType, contentTypeTarget, referrerDefined, referrerMatchType,
                referrerTarget);

                if (this.siteMapGeneratorRule != null && this.siteMapGeneratorRule.Targets.Length > 1)
                {
                    moreTargetsLabel.Text = string.Format("This rule has {0} targets.", this.siteMapGeneratorRule.Targets.Length);
                }
                else
                {
                    moreTargetsLabel.Text = "You can add more targets for this rule.";
                }
            }
        }
    }
}
