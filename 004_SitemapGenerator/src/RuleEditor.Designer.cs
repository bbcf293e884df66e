using SiteDumperCore.SiteMap;
using SiteDumperCore.SiteMap.DisplayHelpers;
using SiteDumperCore.PostDumpSteps;

namespace SitemapGenerator
{
    partial class RuleEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.changeFrequency = new System.Windows.Forms.ComboBox();
            this.setExclude = new System.Windows.Forms.CheckBox();
            this.setChangeFrequency = new System.Windows.Forms.CheckBox();
            this.setPriority = new System.Windows.Forms.CheckBox();
            this.setLastModifiedDate = new System.Windows.Forms.CheckBox();
            this.lastModified = new System.Windows.Forms.DateTimePicker();
            this.saveChanges = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.priority = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.ruleName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.matchAll = new System.Windows.Forms.CheckBox();
            this.moreTargetsLabel = new System.Windows.Forms.Label();
            this.moreTargets = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.referrerTarget = new System.Windows.Forms.TextBox();
            this.contentTypeTarget = new System.Windows.Forms.TextBox();
            this.contentTypeMatchType = new System.Windows.Forms.ComboBox();
            this.referrerMatchType = new System.Windows.Forms.ComboBox();
            this.referrerDefined = new System.Windows.Forms.CheckBox();
            this.contentTypeDefined = new System.Windows.Forms.CheckBox();
            this.pageDepthTarget = new System.Windows.Forms.TextBox();
            this.pageDepthMatchType = new System.Windows.Forms.ComboBox();
            this.pageDepthDefined = new System.Windows.Forms.CheckBox();
            this.urlTarget = new System.Windows.Forms.TextBox();
            this.urlMatchType = new System.Windows.Forms.ComboBox();
            this.urlDefined = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.queryStringToRemove = new System.Windows.Forms.TextBox();
            this.removeQueryString = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.urlTransformationReplace = new System.Windows.Forms.TextBox();
            this.urlTransformationMatch = new System.Windows.Forms.TextBox();
            this.setUrlTransformation = new System.Windows.Forms.CheckBox();
            this.loadFromLibrary = new System.Windows.Forms.Button();
            this.addToLibrary = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.priority)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // changeFrequency
            // 
            this.changeFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.changeFrequency.Enabled = false;
            this.changeFrequency.FormattingEnabled = true;
            this.changeFrequency.Location = new System.Drawing.Point(155, 49);
            this.changeFrequency.Name = "changeFrequency";
            this.changeFrequency.Size = new System.Drawing.Size(121, 21);
            this.changeFrequency.TabIndex = 2;
            // 
            // setExclude
            // 
            this.setExclude.AutoSize = true;
            this.setExclude.Location = new System.Drawing.Point(11, 25);
            this.setExclude.Name = "setExclude";
            this.setExclude.Size = new System.Drawing.Size(64, 17);
            this.setExclude.TabIndex = 0;
            this.setExclude.Text = "Exclude";
            this.setExclude.UseVisualStyleBackColor = true;
            // 
            // setChangeFrequency
            // 
            this.setChangeFrequency.AutoSize = true;
            this.setChangeFrequency.Location = new System.Drawing.Point(11, 51);
            this.setChangeFrequency.Name = "setChangeFrequency";
            this.setChangeFrequency.Size = new System.Drawing.Size(131, 17);
            this.setChangeFrequency.TabIndex = 1;
            this.setChangeFrequency.Text = "Set change frequency";
            this.setChangeFrequency.UseVisualStyleBackColor = true;
            // 
            // setPriority
            // 
            this.setPriority.AutoSize = true;
            this.setPriority.Location = new System.Drawing.Point(11, 77);
            this.setPriority.Name = "setPriority";
            this.setPriority.Size = new System.Drawing.Size(75, 17);
            this.setPriority.TabIndex = 3;
            this.setPriority.Text = "Set priority";
            this.setPriority.UseVisualStyleBackColor = true;
            // 
            // setLastModifiedDate
            // 
            this.setLastModifiedDate.AutoSize = true;
            this.setLastModifiedDate.Location = new System.Drawing.Point(11, 103);
            this.setLastModifiedDate.Name = "setLastModifiedDate";
            this.setLastModifiedDate.Size = new System.Drawing.Size(127, 17);
            this.setLastModifiedDate.TabIndex = 5;
            this.setLastModifiedDate.Text = "Set last modified date";
            this.setLastModifiedDate.UseVisualStyleBackColor = true;
            // 
            // lastModified
            // 
            this.lastModified.Enabled = false;
            this.lastModified.Location = new System.Drawing.Point(155, 102);
            this.lastModified.Name = "lastModified";
            this.lastModified.Size = new System.Drawing.Size(200, 20);
            this.lastModified.TabIndex = 6;
            // 
            // saveChanges
            // 
            this.saveChanges.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.saveChanges.Location = new System.Drawing.Point(76, 494);
            this.saveChanges.Name = "saveChanges";
            this.saveChanges.Size = new System.Drawing.Size(75, 23);
            this.saveChanges.TabIndex = 3;
            this.saveChanges.Text = "Save";
            this.saveChanges.UseVisualStyleBackColor = true;
            this.saveChanges.Click += new System.EventHandler(this.saveChanges_Click);
            // 
            // cancel
            // 
            this.cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cancel.Location = new System.Drawing.Point(257, 494);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 4;
            this.cancel.Text = "Cancel";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // priority
            // 
            this.priority.DecimalPlaces = 1;
            this.priority.Enabled = false;
            this.priority.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.priority.Location = new System.Drawing.Point(155, 76);
            this.priority.Name = "priority";
            this.priority.Size = new System.Drawing.Size(120, 20);
            this.priority.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(61, 13);
            this.label5.TabIndex = 20;
            this.label5.Text = "Rule name:";
            // 
            // ruleName
            // 
            this.ruleName.Location = new System.Drawing.Point(130, 4);
            this.ruleName.Name = "ruleName";
            this.ruleName.Size = new System.Drawing.Size(161, 20);
            this.ruleName.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.matchAll);
            this.groupBox1.Controls.Add(this.moreTargetsLabel);
            this.groupBox1.Controls.Add(this.moreTargets);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.referrerTarget);
            this.groupBox1.Controls.Add(this.contentTypeTarget);
            this.groupBox1.Controls.Add(this.contentTypeMatchType);
            this.groupBox1.Controls.Add(this.referrerMatchType);
            this.groupBox1.Controls.Add(this.referrerDefined);
            this.groupBox1.Controls.Add(this.contentTypeDefined);
            this.groupBox1.Controls.Add(this.pageDepthTarget);
            this.groupBox1.Controls.Add(this.pageDepthMatchType);
            this.groupBox1.Controls.Add(this.pageDepthDefined);
            this.groupBox1.Controls.Add(this.urlTarget);
            this.groupBox1.Controls.Add(this.urlMatchType);
            this.groupBox1.Controls.Add(this.urlDefined);
            this.groupBox1.Location = new System.Drawing.Point(15, 30);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(381, 232);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Target";
            // 
            // matchAll
            // 
            this.matchAll.AutoSize = true;
            this.matchAll.Location = new System.Drawing.Point(6, 54);
            this.matchAll.Name = "matchAll";
            this.matchAll.Size = new System.Drawing.Size(69, 17);
            this.matchAll.TabIndex = 24;
            this.matchAll.Text = "Match all";
            this.matchAll.UseVisualStyleBackColor = true;
            // 
            // moreTargetsLabel
            // 
            this.moreTargetsLabel.AutoSize = true;
            this.moreTargetsLabel.Location = new System.Drawing.Point(4, 198);
            this.moreTargetsLabel.Name = "moreTargetsLabel";
            this.moreTargetsLabel.Size = new System.Drawing.Size(183, 13);
            this.moreTargetsLabel.TabIndex = 23;
            this.moreTargetsLabel.Text = "You can add more targets for this rule";
            // 
            // moreTargets
            // 
            this.moreTargets.Image = global::SitemapGenerator.Properties.Resources.list_add;
            this.moreTargets.Location = new System.Drawing.Point(240, 193);
            this.moreTargets.Name = "moreTargets";
            this.moreTargets.Size = new System.Drawing.Size(110, 23);
            this.moreTargets.TabIndex = 23;
            this.moreTargets.Text = "More targets";
            this.moreTargets.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.moreTargets.UseVisualStyleBackColor = true;
            this.moreTargets.Click += new System.EventHandler(this.moreTargets_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(369, 32);
            this.label1.TabIndex = 23;
            this.label1.Text = "Select at least one target type. If multiple target types are selected then they " +
                "must all match.";
            // 
            // referrerTarget
            // 
            this.referrerTarget.Location = new System.Drawing.Point(222, 164);
            this.referrerTarget.Name = "referrerTarget";
            this.referrerTarget.Size = new System.Drawing.Size(124, 20);
            this.referrerTarget.TabIndex = 17;
            // 
            // contentTypeTarget
            // 
            this.contentTypeTarget.Location = new System.Drawing.Point(222, 136);
            this.contentTypeTarget.Name = "contentTypeTarget";
            this.contentTypeTarget.Size = new System.Drawing.Size(124, 20);
            this.contentTypeTarget.TabIndex = 16;
            // 
            // contentTypeMatchType
            // 
            this.contentTypeMatchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.contentTypeMatchType.Enabled = false;
            this.contentTypeMatchType.FormattingEnabled = true;
            this.contentTypeMatchType.Location = new System.Drawing.Point(95, 136);
            this.contentTypeMatchType.Name = "contentTypeMatchType";
            this.contentTypeMatchType.Size = new System.Drawing.Size(121, 21);
            this.contentTypeMatchType.TabIndex = 15;
            // 
            // referrerMatchType
            // 
            this.referrerMatchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.referrerMatchType.Enabled = false;
            this.referrerMatchType.FormattingEnabled = true;
            this.referrerMatchType.Location = new System.Drawing.Point(95, 164);
            this.referrerMatchType.Name = "referrerMatchType";
            this.referrerMatchType.Size = new System.Drawing.Size(121, 21);
            this.referrerMatchType.TabIndex = 14;
            // 
            // referrerDefined
            // 
            this.referrerDefined.AutoSize = true;
            this.referrerDefined.Location = new System.Drawing.Point(6, 166);
            this.referrerDefined.Name = "referrerDefined";
            this.referrerDefined.Size = new System.Drawing.Size(64, 17);
            this.referrerDefined.TabIndex = 13;
            this.referrerDefined.Text = "Referrer";
            this.referrerDefined.UseVisualStyleBackColor = true;
            // 
            // contentTypeDefined
            // 
            this.contentTypeDefined.AutoSize = true;
            this.contentTypeDefined.Location = new System.Drawing.Point(6, 138);
            this.contentTypeDefined.Name = "contentTypeDefined";
            this.contentTypeDefined.Size = new System.Drawing.Size(90, 17);
            this.contentTypeDefined.TabIndex = 12;
            this.contentTypeDefined.Text = "Content Type";
            this.contentTypeDefined.UseVisualStyleBackColor = true;
            // 
            // pageDepthTarget
            // 
            this.pageDepthTarget.Location = new System.Drawing.Point(222, 109);
            this.pageDepthTarget.Name = "pageDepthTarget";
            this.pageDepthTarget.Size = new System.Drawing.Size(124, 20);
            this.pageDepthTarget.TabIndex = 11;
            // 
            // pageDepthMatchType
            // 
            this.pageDepthMatchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pageDepthMatchType.Enabled = false;
            this.pageDepthMatchType.FormattingEnabled = true;
            this.pageDepthMatchType.Location = new System.Drawing.Point(95, 108);
            this.pageDepthMatchType.Name = "pageDepthMatchType";
            this.pageDepthMatchType.Size = new System.Drawing.Size(121, 21);
            this.pageDepthMatchType.TabIndex = 10;
            // 
            // pageDepthDefined
            // 
            this.pageDepthDefined.AutoSize = true;
            this.pageDepthDefined.Location = new System.Drawing.Point(6, 110);
            this.pageDepthDefined.Name = "pageDepthDefined";
            this.pageDepthDefined.Size = new System.Drawing.Size(81, 17);
            this.pageDepthDefined.TabIndex = 9;
            this.pageDepthDefined.Text = "Page depth";
            this.pageDepthDefined.UseVisualStyleBackColor = true;
            // 
            // urlTarget
            // 
            this.urlTarget.Location = new System.Drawing.Point(222, 80);
            this.urlTarget.Name = "urlTarget";
            this.urlTarget.Size = new System.Drawing.Size(124, 20);
            this.urlTarget.TabIndex = 8;
            // 
            // urlMatchType
            // 
            this.urlMatchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.urlMatchType.Enabled = false;
            this.urlMatchType.FormattingEnabled = true;
            this.urlMatchType.Location = new System.Drawing.Point(95, 80);
            this.urlMatchType.Name = "urlMatchType";
            this.urlMatchType.Size = new System.Drawing.Size(121, 21);
            this.urlMatchType.TabIndex = 7;
            // 
            // urlDefined
            // 
            this.urlDefined.AutoSize = true;
            this.urlDefined.Location = new System.Drawing.Point(6, 82);
            this.urlDefined.Name = "urlDefined";
            this.urlDefined.Size = new System.Drawing.Size(48, 17);
            this.urlDefined.TabIndex = 5;
            this.urlDefined.Text = "URL";
            this.urlDefined.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left));
            this.groupBox2.Controls.Add(this.queryStringToRemove);
            this.groupBox2.Controls.Add(this.removeQueryString);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.urlTransformationReplace);
            this.groupBox2.Controls.Add(this.urlTransformationMatch);
            this.groupBox2.Controls.Add(this.setUrlTransformation);
            this.groupBox2.Controls.Add(this.changeFrequency);
            this.groupBox2.Controls.Add(this.priority);
            this.groupBox2.Controls.Add(this.lastModified);
            this.groupBox2.Controls.Add(this.setExclude);
            this.groupBox2.Controls.Add(this.setLastModifiedDate);
            this.groupBox2.Controls.Add(this.setChangeFrequency);
            this.groupBox2.Controls.Add(this.setPriority);
            this.groupBox2.Location = new System.Drawing.Point(15, 268);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(381, 209);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Action";
            // 
            // queryStringToRemove
            // 
            this.queryStringToRemove.Enabled = false;
            this.queryStringToRemove.Location = new System.Drawing.Point(155, 127);
            this.queryStringToRemove.Name = "queryStringToRemove";
            this.queryStringToRemove.Size = new System.Drawing.Size(200, 20);
            this.queryStringToRemove.TabIndex = 27;
            // 
            // removeQueryString
            // 
            this.removeQueryString.AutoSize = true;
            this.removeQueryString.Location = new System.Drawing.Point(11, 129);
            this.removeQueryString.Name = "removeQueryString";
            this.removeQueryString.Size = new System.Drawing.Size(123, 17);
            this.removeQueryString.TabIndex = 26;
            this.removeQueryString.Text = "Remove query string";
            this.removeQueryString.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(239, 160);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 25;
            this.label3.Text = "replace reg exp";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(103, 160);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 24;
            this.label2.Text = "match reg exp";
            // 
            // urlTransformationReplace
            // 
            this.urlTransformationReplace.Enabled = false;
            this.urlTransformationReplace.Location = new System.Drawing.Point(242, 176);
            this.urlTransformationReplace.Name = "urlTransformationReplace";
            this.urlTransformationReplace.Size = new System.Drawing.Size(125, 20);
            this.urlTransformationReplace.TabIndex = 10;
            // 
            // urlTransformationMatch
            // 
            this.urlTransformationMatch.Enabled = false;
            this.urlTransformationMatch.Location = new System.Drawing.Point(106, 176);
            this.urlTransformationMatch.Name = "urlTransformationMatch";
            this.urlTransformationMatch.Size = new System.Drawing.Size(130, 20);
            this.urlTransformationMatch.TabIndex = 9;
            // 
            // setUrlTransformation
            // 
            this.setUrlTransformation.AutoSize = true;
            this.setUrlTransformation.Location = new System.Drawing.Point(11, 176);
            this.setUrlTransformation.Name = "setUrlTransformation";
            this.setUrlTransformation.Size = new System.Drawing.Size(89, 17);
            this.setUrlTransformation.TabIndex = 7;
            this.setUrlTransformation.Text = "Transform Url";
            this.setUrlTransformation.UseVisualStyleBackColor = true;
            // 
            // loadFromLibrary
            // 
            this.loadFromLibrary.Location = new System.Drawing.Point(298, 4);
            this.loadFromLibrary.Name = "loadFromLibrary";
            this.loadFromLibrary.Size = new System.Drawing.Size(98, 23);
            this.loadFromLibrary.TabIndex = 21;
            this.loadFromLibrary.Text = "Load from library";
            this.loadFromLibrary.UseVisualStyleBackColor = true;
            this.loadFromLibrary.Click += new System.EventHandler(this.loadFromLibrary_Click);
            // 
            // addToLibrary
            // 
            this.addToLibrary.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.addToLibrary.Location = new System.Drawing.Point(171, 494);
            this.addToLibrary.Name = "addToLibrary";
            this.addToLibrary.Size = new System.Drawing.Size(80, 23);
            this.addToLibrary.TabIndex = 22;
            this.addToLibrary.Text = "Add to library";
            this.addToLibrary.UseVisualStyleBackColor = true;
            // 
            // RuleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(418, 529);
            this.Controls.Add(this.addToLibrary);
            this.Controls.Add(this.loadFromLibrary);
            this.Controls.Add(this.ruleName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.saveChanges);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Name = "RuleEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sitemap Generator Rule Editor";
            this.Load += new System.EventHandler(this.RuleEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.priority)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox changeFrequency;
        private System.Windows.Forms.CheckBox setExclude;
        private System.Windows.Forms.CheckBox setChangeFrequency;
        private System.Windows.Forms.CheckBox setPriority;
        private System.Windows.Forms.CheckBox setLastModifiedDate;
        private System.Windows.Forms.DateTimePicker lastModified;
        private System.Windows.Forms.Button saveChanges;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.NumericUpDown priority;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox ruleName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button loadFromLibrary;
        private System.Windows.Forms.Button addToLibrary;
        private System.Windows.Forms.TextBox urlTarget;
        private System.Windows.Forms.ComboBox urlMatchType;
        private System.Windows.Forms.CheckBox urlDefined;
        private System.Windows.Forms.TextBox pageDepthTarget;
        private System.Windows.Forms.ComboBox pageDepthMatchType;
        private System.Windows.Forms.CheckBox pageDepthDefined;
        private System.Windows.Forms.CheckBox referrerDefined;
        private System.Windows.Forms.CheckBox contentTypeDefined;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox referrerTarget;
        private System.Windows.Forms.TextBox contentTypeTarget;
        private System.Windows.Forms.ComboBox contentTypeMatchType;
        private System.Windows.Forms.ComboBox referrerMatchType;
        private System.Windows.Forms.Label moreTargetsLabel;
        private System.Windows.Forms.Button moreTargets;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox urlTransformationReplace;
        private System.Windows.Forms.TextBox urlTransformationMatch;
        private System.Windows.Forms.CheckBox setUrlTransformation;
        private System.Windows.Forms.TextBox queryStringToRemove;
        private System.Windows.Forms.CheckBox removeQueryString;
        private System.Windows.Forms.CheckBox matchAll;

    }
}
