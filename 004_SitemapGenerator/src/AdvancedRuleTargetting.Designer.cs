namespace SitemapGenerator
{
    partial class AdvancedRuleTargetting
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

        private void InitializeComponent()
        {
            this.targetTabs = new System.Windows.Forms.TabControl();
            this.templateTab = new System.Windows.Forms.TabPage();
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
            this.removeTarget = new System.Windows.Forms.Button();
            this.addTarget = new System.Windows.Forms.Button();
            this.saveChanges = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.targetTabs.SuspendLayout();
            this.templateTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // targetTabs
            // 
            this.targetTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.targetTabs.Controls.Add(this.templateTab);
            this.targetTabs.Location = new System.Drawing.Point(12, 12);
            this.targetTabs.Name = "targetTabs";
            this.targetTabs.SelectedIndex = 0;
            this.targetTabs.Size = new System.Drawing.Size(420, 211);
            this.targetTabs.TabIndex = 0;
            // 
            // templateTab
            // 
            this.templateTab.Controls.Add(this.label1);
            this.templateTab.Controls.Add(this.referrerTarget);
            this.templateTab.Controls.Add(this.contentTypeTarget);
            this.templateTab.Controls.Add(this.contentTypeMatchType);
            this.templateTab.Controls.Add(this.referrerMatchType);
            this.templateTab.Controls.Add(this.referrerDefined);
            this.templateTab.Controls.Add(this.contentTypeDefined);
            this.templateTab.Controls.Add(this.pageDepthTarget);
            this.templateTab.Controls.Add(this.pageDepthMatchType);
            this.templateTab.Controls.Add(this.pageDepthDefined);
            this.templateTab.Controls.Add(this.urlTarget);
            this.templateTab.Controls.Add(this.urlMatchType);
            this.templateTab.Controls.Add(this.urlDefined);
            this.templateTab.Location = new System.Drawing.Point(4, 22);
            this.templateTab.Name = "templateTab";
            this.templateTab.Padding = new System.Windows.Forms.Padding(3);
            this.templateTab.Size = new System.Drawing.Size(412, 185);
            this.templateTab.TabIndex = 1;
            this.templateTab.Text = "Add Target";
            this.templateTab.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(369, 32);
            this.label1.TabIndex = 36;
            this.label1.Text = "Select at least one target type. If multiple target types are selected then they must all match.";
            // 
            // referrerTarget
            // 
            this.referrerTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.referrerTarget.Location = new System.Drawing.Point(228, 142);
            this.referrerTarget.Name = "referrerTarget";
            this.referrerTarget.Size = new System.Drawing.Size(173, 20);
            this.referrerTarget.TabIndex = 35;
            // 
            // contentTypeTarget
            // 
            this.contentTypeTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contentTypeTarget.Location = new System.Drawing.Point(228, 112);
            this.contentTypeTarget.Name = "contentTypeTarget";
            this.contentTypeTarget.Size = new System.Drawing.Size(173, 20);
            this.contentTypeTarget.TabIndex = 34;
            // 
            // contentTypeMatchType
            // 
            this.contentTypeMatchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.contentTypeMatchType.Enabled = false;
            this.contentTypeMatchType.FormattingEnabled = true;
            this.contentTypeMatchType.Location = new System.Drawing.Point(101, 112);
            this.contentTypeMatchType.Name = "contentTypeMatchType";
            this.contentTypeMatchType.Size = new System.Drawing.Size(121, 21);
            this.contentTypeMatchType.TabIndex = 33;
            // 
            // referrerMatchType
            // 
            this.referrerMatchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.referrerMatchType.Enabled = false;
            this.referrerMatchType.FormattingEnabled = true;
            this.referrerMatchType.Location = new System.Drawing.Point(101, 142);
            this.referrerMatchType.Name = "referrerMatchType";
            this.referrerMatchType.Size = new System.Drawing.Size(121, 21);
            this.referrerMatchType.TabIndex = 32;
            // 
            // referrerDefined
            // 
            this.referrerDefined.AutoSize = true;
            this.referrerDefined.Location = new System.Drawing.Point(8, 144);
            this.referrerDefined.Name = "referrerDefined";
            this.referrerDefined.Size = new System.Drawing.Size(64, 17);
            this.referrerDefined.TabIndex = 31;
            this.referrerDefined.Text = "Referrer";
            this.referrerDefined.UseVisualStyleBackColor = true;
            // 
            // contentTypeDefined
            // 
            this.contentTypeDefined.AutoSize = true;
            this.contentTypeDefined.Location = new System.Drawing.Point(8, 114);
            this.contentTypeDefined.Name = "contentTypeDefined";
            this.contentTypeDefined.Size = new System.Drawing.Size(90, 17);
            this.contentTypeDefined.TabIndex = 30;
            this.contentTypeDefined.Text = "Content Type";
            this.contentTypeDefined.UseVisualStyleBackColor = true;
            // 
            // pageDepthTarget
            // 
            this.pageDepthTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pageDepthTarget.Location = new System.Drawing.Point(228, 82);
            this.pageDepthTarget.Name = "pageDepthTarget";
            this.pageDepthTarget.Size = new System.Drawing.Size(173, 20);
            this.pageDepthTarget.TabIndex = 29;
            // 
            // pageDepthMatchType
            // 
            this.pageDepthMatchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pageDepthMatchType.Enabled = false;
            this.pageDepthMatchType.FormattingEnabled = true;
            this.pageDepthMatchType.Location = new System.Drawing.Point(101, 82);
            this.pageDepthMatchType.Name = "pageDepthMatchType";
            this.pageDepthMatchType.Size = new System.Drawing.Size(121, 21);
            this.pageDepthMatchType.TabIndex = 28;
            // 
            // pageDepthDefined
            // 
            this.pageDepthDefined.AutoSize = true;
            this.pageDepthDefined.Location = new System.Drawing.Point(8, 84);
            this.pageDepthDefined.Name = "pageDepthDefined";
            this.pageDepthDefined.Size = new System.Drawing.Size(81, 17);
            this.pageDepthDefined.TabIndex = 27;
            this.pageDepthDefined.Text = "Page depth";
            this.pageDepthDefined.UseVisualStyleBackColor = true;
            // 
            // urlTarget
            // 
            this.urlTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.urlTarget.Location = new System.Drawing.Point(228, 52);
            this.urlTarget.Name = "urlTarget";
            this.urlTarget.Size = new System.Drawing.Size(173, 20);
            this.urlTarget.TabIndex = 26;
            // 
            // urlMatchType
            // 
            this.urlMatchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.urlMatchType.Enabled = false;
            this.urlMatchType.FormattingEnabled = true;
            this.urlMatchType.Location = new System.Drawing.Point(101, 52);
            this.urlMatchType.Name = "urlMatchType";
            this.urlMatchType.Size = new System.Drawing.Size(121, 21);
            this.urlMatchType.TabIndex = 25;
            // 
            // urlDefined
            // 
            this.urlDefined.AutoSize = true;
            this.urlDefined.Location = new System.Drawing.Point(8, 54);
            this.urlDefined.Name = "urlDefined";
            this.urlDefined.Size = new System.Drawing.Size(48, 17);
            this.urlDefined.TabIndex = 24;
            this.urlDefined.Text = "URL";
            this.urlDefined.UseVisualStyleBackColor = true;
            // 
            // removeTarget
            // 
            this.removeTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.removeTarget.Image = global::SitemapGenerator.Properties.Resources.list_remove;
            this.removeTarget.Location = new System.Drawing.Point(117, 228);
            this.removeTarget.Name = "removeTarget";
            this.removeTarget.Size = new System.Drawing.Size(113, 23);
            this.removeTarget.TabIndex = 37;
            this.removeTarget.Text = "Remove Target";
            this.removeTarget.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.removeTarget.UseVisualStyleBackColor = true;
            this.removeTarget.Click += new System.EventHandler(this.removeTarget_Click);
            // 
            // addTarget
            // 
            this.addTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addTarget.Image = global::SitemapGenerator.Properties.Resources.list_add;
            this.addTarget.Location = new System.Drawing.Point(12, 228);
            this.addTarget.Name = "addTarget";
            this.addTarget.Size = new System.Drawing.Size(93, 23);
            this.addTarget.TabIndex = 38;
            this.addTarget.Text = "Add Target";
            this.addTarget.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.addTarget.UseVisualStyleBackColor = true;
            this.addTarget.Click += new System.EventHandler(this.addTarget_Click);
            // 
            // saveChanges
            // 
            this.saveChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveChanges.Image = global::SitemapGenerator.Properties.Resources.disk;
            this.saveChanges.Location = new System.Drawing.Point(242, 228);
            this.saveChanges.Name = "saveChanges";
            this.saveChanges.Size = new System.Drawing.Size(110, 23);
            this.saveChanges.TabIndex = 39;
            this.saveChanges.Text = "Save Changes";
            this.saveChanges.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.saveChanges.UseVisualStyleBackColor = true;
            this.saveChanges.Click += new System.EventHandler(this.saveChanges_Click);
            // 
            // cancel
            // 
            this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cancel.Image = global::SitemapGenerator.Properties.Resources.process_stop;
            this.cancel.Location = new System.Drawing.Point(361, 228);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(69, 23);
            this.cancel.TabIndex = 40;
            this.cancel.Text = "Cancel";
            this.cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // AdvancedRuleTargetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 264);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.saveChanges);
            this.Controls.Add(this.removeTarget);
            this.Controls.Add(this.addTarget);
            this.Controls.Add(this.targetTabs);
            this.Name = "AdvancedRuleTargetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Rule Targetting";
            this.Load += new System.EventHandler(this.AdvancedRuleTargetting_Load);
            this.targetTabs.ResumeLayout(false);
            this.templateTab.ResumeLayout(false);
            this.templateTab.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl targetTabs;
        private System.Windows.Forms.TabPage templateTab;
        private System.Windows.Forms.Button removeTarget;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox referrerTarget;
        private System.Windows.Forms.TextBox contentTypeTarget;
        private System.Windows.Forms.ComboBox contentTypeMatchType;
        private System.Windows.Forms.ComboBox referrerMatchType;
        private System.Windows.Forms.CheckBox referrerDefined;
        private System.Windows.Forms.CheckBox contentTypeDefined;
        private System.Windows.Forms.TextBox pageDepthTarget;
        private System.Windows.Forms.ComboBox pageDepthMatchType;
        private System.Windows.Forms.CheckBox pageDepthDefined;
        private System.Windows.Forms.TextBox urlTarget;
        private System.Windows.Forms.ComboBox urlMatchType;
        private System.Windows.Forms.CheckBox urlDefined;
        private System.Windows.Forms.Button addTarget;
        private System.Windows.Forms.Button saveChanges;
        private System.Windows.Forms.Button cancel;
    }
}
