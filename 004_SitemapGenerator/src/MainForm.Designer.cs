namespace SitemapGenerator
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.registerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.feedbackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.startUrls = new System.Windows.Forms.TextBox();
            this.targetUrl = new System.Windows.Forms.TextBox();
            this.sitemapPath = new System.Windows.Forms.TextBox();
            this.changeFrequency = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lastModified = new System.Windows.Forms.DateTimePicker();
            this.label10 = new System.Windows.Forms.Label();
            this.generateSitemap = new System.Windows.Forms.Button();
            this.editMaintenanceRule = new System.Windows.Forms.Button();
            this.addMaintenanceRule = new System.Windows.Forms.Button();
            this.deleteMaintenanceRule = new System.Windows.Forms.Button();
            this.exit = new System.Windows.Forms.Button();
            this.browseForSitemapFile = new System.Windows.Forms.Button();
            this.priority = new System.Windows.Forms.NumericUpDown();
            this.maintenanceRules = new System.Windows.Forms.ListBox();
            this.setDefaultChangeFrequency = new System.Windows.Forms.CheckBox();
            this.setDefaultPriority = new System.Windows.Forms.CheckBox();
            this.setDefaultLastModifiedDate = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.startUrlInfo = new System.Windows.Forms.PictureBox();
            this.targetUrlInfo = new System.Windows.Forms.PictureBox();
            this.maintenanceRulesInfo = new System.Windows.Forms.PictureBox();
            this.createCompressedSitemap = new System.Windows.Forms.CheckBox();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.priority)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startUrlInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.targetUrlInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maintenanceRulesInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(441, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(111, 22);
            this.optionsToolStripMenuItem.Text = "Options";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1,
            this.registerToolStripMenuItem,
            this.feedbackToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(135, 22);
            this.helpToolStripMenuItem1.Text = "Help ...";
            this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
            // 
            // registerToolStripMenuItem
            // 
            this.registerToolStripMenuItem.Name = "registerToolStripMenuItem";
            this.registerToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.registerToolStripMenuItem.Text = "Register ...";
            this.registerToolStripMenuItem.Click += new System.EventHandler(this.registerToolStripMenuItem_Click);
            // 
            // feedbackToolStripMenuItem
            // 
            this.feedbackToolStripMenuItem.Name = "feedbackToolStripMenuItem";
            this.feedbackToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.feedbackToolStripMenuItem.Text = "Feedback ...";
            this.feedbackToolStripMenuItem.Click += new System.EventHandler(this.feedbackToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Start URL(s):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 156);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Target URL:";
            // 
            // startUrls
            // 
            this.startUrls.Location = new System.Drawing.Point(25, 60);
            this.startUrls.Multiline = true;
            this.startUrls.Name = "startUrls";
            this.startUrls.Size = new System.Drawing.Size(390, 76);
            this.startUrls.TabIndex = 0;
            // 
            // targetUrl
            // 
            this.targetUrl.Location = new System.Drawing.Point(25, 172);
            this.targetUrl.Name = "targetUrl";
            this.targetUrl.Size = new System.Drawing.Size(390, 20);
            this.targetUrl.TabIndex = 1;
            // 
            // sitemapPath
            // 
            this.sitemapPath.Location = new System.Drawing.Point(92, 453);
            this.sitemapPath.Name = "sitemapPath";
            this.sitemapPath.Size = new System.Drawing.Size(224, 20);
            this.sitemapPath.TabIndex = 7;
            // 
            // changeFrequency
            // 
            this.changeFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.changeFrequency.FormattingEnabled = true;
            this.changeFrequency.Location = new System.Drawing.Point(182, 19);
            this.changeFrequency.Name = "changeFrequency";
            this.changeFrequency.Size = new System.Drawing.Size(121, 21);
            this.changeFrequency.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(22, 331);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(97, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Maintenance rules:";
            // 
            // lastModified
            // 
            this.lastModified.Location = new System.Drawing.Point(182, 68);
            this.lastModified.Name = "lastModified";
            this.lastModified.Size = new System.Drawing.Size(186, 20);
            this.lastModified.TabIndex = 5;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(30, 437);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(86, 13);
            this.label10.TabIndex = 19;
            this.label10.Text = "Save sitemap to:";
            // 
            // generateSitemap
            // 
            this.generateSitemap.Location = new System.Drawing.Point(120, 507);
            this.generateSitemap.Name = "generateSitemap";
            this.generateSitemap.Size = new System.Drawing.Size(75, 23);
            this.generateSitemap.TabIndex = 9;
            this.generateSitemap.Text = "Generate";
            this.generateSitemap.UseVisualStyleBackColor = true;
            this.generateSitemap.Click += new System.EventHandler(this.generateSitemap_Click);
            // 
            // editMaintenanceRule
            // 
            this.editMaintenanceRule.Image = global::SitemapGenerator.Properties.Resources.edit_find;
            this.editMaintenanceRule.Location = new System.Drawing.Point(340, 383);
            this.editMaintenanceRule.Name = "editMaintenanceRule";
            this.editMaintenanceRule.Size = new System.Drawing.Size(75, 23);
            this.editMaintenanceRule.TabIndex = 5;
            this.editMaintenanceRule.Text = "Edit";
            this.editMaintenanceRule.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.editMaintenanceRule.UseVisualStyleBackColor = true;
            this.editMaintenanceRule.Click += new System.EventHandler(this.editMaintenanceRule_Click);
            // 
            // addMaintenanceRule
            // 
            this.addMaintenanceRule.Image = global::SitemapGenerator.Properties.Resources.list_add;
            this.addMaintenanceRule.Location = new System.Drawing.Point(340, 354);
            this.addMaintenanceRule.Name = "addMaintenanceRule";
            this.addMaintenanceRule.Size = new System.Drawing.Size(75, 23);
            this.addMaintenanceRule.TabIndex = 4;
            this.addMaintenanceRule.Text = "Add";
            this.addMaintenanceRule.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.addMaintenanceRule.UseVisualStyleBackColor = true;
            this.addMaintenanceRule.Click += new System.EventHandler(this.addMaintenanceRule_Click);
            // 
            // deleteMaintenanceRule
            // 
            this.deleteMaintenanceRule.Image = global::SitemapGenerator.Properties.Resources.list_remove;
            this.deleteMaintenanceRule.Location = new System.Drawing.Point(340, 412);
            this.deleteMaintenanceRule.Name = "deleteMaintenanceRule";
            this.deleteMaintenanceRule.Size = new System.Drawing.Size(75, 23);
            this.deleteMaintenanceRule.TabIndex = 6;
            this.deleteMaintenanceRule.Text = "Remove";
            this.deleteMaintenanceRule.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.deleteMaintenanceRule.UseVisualStyleBackColor = true;
            this.deleteMaintenanceRule.Click += new System.EventHandler(this.deleteMaintenanceRule_Click);
            // 
            // exit
            // 
            this.exit.Location = new System.Drawing.Point(245, 507);
            this.exit.Name = "exit";
            this.exit.Size = new System.Drawing.Size(75, 23);
            this.exit.TabIndex = 10;
            this.exit.Text = "Exit";
            this.exit.UseVisualStyleBackColor = true;
            this.exit.Click += new System.EventHandler(this.exit_Click);
            // 
            // browseForSitemapFile
            // 
            this.browseForSitemapFile.Image = global::SitemapGenerator.Properties.Resources.folder;
            this.browseForSitemapFile.Location = new System.Drawing.Point(340, 453);
            this.browseForSitemapFile.Name = "browseForSitemapFile";
            this.browseForSitemapFile.Size = new System.Drawing.Size(75, 23);
            this.browseForSitemapFile.TabIndex = 8;
            this.browseForSitemapFile.Text = "Browse";
            this.browseForSitemapFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.browseForSitemapFile.UseVisualStyleBackColor = true;
            this.browseForSitemapFile.Click += new System.EventHandler(this.browseForSitemapFile_Click);
            // 
            // priority
            // 
            this.priority.DecimalPlaces = 1;
            this.priority.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.priority.Location = new System.Drawing.Point(183, 42);
            this.priority.Name = "priority";
            this.priority.Size = new System.Drawing.Size(120, 20);
            this.priority.TabIndex = 3;
            // 
            // maintenanceRules
            // 
            this.maintenanceRules.FormattingEnabled = true;
            this.maintenanceRules.Location = new System.Drawing.Point(25, 355);
            this.maintenanceRules.Name = "maintenanceRules";
            this.maintenanceRules.Size = new System.Drawing.Size(291, 95);
            this.maintenanceRules.TabIndex = 3;
            // 
            // setDefaultChangeFrequency
            // 
            this.setDefaultChangeFrequency.AutoSize = true;
            this.setDefaultChangeFrequency.Location = new System.Drawing.Point(8, 19);
            this.setDefaultChangeFrequency.Name = "setDefaultChangeFrequency";
            this.setDefaultChangeFrequency.Size = new System.Drawing.Size(166, 17);
            this.setDefaultChangeFrequency.TabIndex = 0;
            this.setDefaultChangeFrequency.Text = "Set default change frequency";
            this.setDefaultChangeFrequency.UseVisualStyleBackColor = true;
            // 
            // setDefaultPriority
            // 
            this.setDefaultPriority.AutoSize = true;
            this.setDefaultPriority.Location = new System.Drawing.Point(8, 45);
            this.setDefaultPriority.Name = "setDefaultPriority";
            this.setDefaultPriority.Size = new System.Drawing.Size(110, 17);
            this.setDefaultPriority.TabIndex = 2;
            this.setDefaultPriority.Text = "Set default priority";
            this.setDefaultPriority.UseVisualStyleBackColor = true;
            // 
            // setDefaultLastModifiedDate
            // 
            this.setDefaultLastModifiedDate.AutoSize = true;
            this.setDefaultLastModifiedDate.Location = new System.Drawing.Point(8, 68);
            this.setDefaultLastModifiedDate.Name = "setDefaultLastModifiedDate";
            this.setDefaultLastModifiedDate.Size = new System.Drawing.Size(162, 17);
            this.setDefaultLastModifiedDate.TabIndex = 4;
            this.setDefaultLastModifiedDate.Text = "Set default last modified date";
            this.setDefaultLastModifiedDate.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(22, 456);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 13);
            this.label2.TabIndex = 20;
            this.label2.Text = "Sitemap file:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.setDefaultChangeFrequency);
            this.groupBox1.Controls.Add(this.setDefaultLastModifiedDate);
            this.groupBox1.Controls.Add(this.changeFrequency);
            this.groupBox1.Controls.Add(this.setDefaultPriority);
            this.groupBox1.Controls.Add(this.lastModified);
            this.groupBox1.Controls.Add(this.priority);
            this.groupBox1.Location = new System.Drawing.Point(25, 212);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(390, 100);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Defaults";
            // 
            // startUrlInfo
            // 
            this.startUrlInfo.Image = global::SitemapGenerator.Properties.Resources.information;
            this.startUrlInfo.Location = new System.Drawing.Point(100, 40);
            this.startUrlInfo.Name = "startUrlInfo";
            this.startUrlInfo.Padding = new System.Windows.Forms.Padding(1);
            this.startUrlInfo.Size = new System.Drawing.Size(19, 19);
            this.startUrlInfo.TabIndex = 39;
            this.startUrlInfo.TabStop = false;
            // 
            // targetUrlInfo
            // 
            this.targetUrlInfo.Image = global::SitemapGenerator.Properties.Resources.information;
            this.targetUrlInfo.Location = new System.Drawing.Point(96, 150);
            this.targetUrlInfo.Name = "targetUrlInfo";
            this.targetUrlInfo.Padding = new System.Windows.Forms.Padding(1);
            this.targetUrlInfo.Size = new System.Drawing.Size(19, 19);
            this.targetUrlInfo.TabIndex = 40;
            this.targetUrlInfo.TabStop = false;
            // 
            // maintenanceRulesInfo
            // 
            this.maintenanceRulesInfo.Image = global::SitemapGenerator.Properties.Resources.information;
            this.maintenanceRulesInfo.Location = new System.Drawing.Point(125, 330);
            this.maintenanceRulesInfo.Name = "maintenanceRulesInfo";
            this.maintenanceRulesInfo.Padding = new System.Windows.Forms.Padding(1);
            this.maintenanceRulesInfo.Size = new System.Drawing.Size(19, 19);
            this.maintenanceRulesInfo.TabIndex = 41;
            this.maintenanceRulesInfo.TabStop = false;
            // 
            // createCompressedSitemap
            // 
            this.createCompressedSitemap.AutoSize = true;
            this.createCompressedSitemap.Location = new System.Drawing.Point(25, 479);
            this.createCompressedSitemap.Name = "createCompressedSitemap";
            this.createCompressedSitemap.Size = new System.Drawing.Size(156, 17);
            this.createCompressedSitemap.TabIndex = 6;
            this.createCompressedSitemap.Text = "Create compressed sitemap";
            this.createCompressedSitemap.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(441, 542);
            this.Controls.Add(this.createCompressedSitemap);
            this.Controls.Add(this.maintenanceRulesInfo);
            this.Controls.Add(this.targetUrlInfo);
            this.Controls.Add(this.startUrlInfo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.maintenanceRules);
            this.Controls.Add(this.browseForSitemapFile);
            this.Controls.Add(this.exit);
            this.Controls.Add(this.deleteMaintenanceRule);
            this.Controls.Add(this.addMaintenanceRule);
            this.Controls.Add(this.editMaintenanceRule);
            this.Controls.Add(this.generateSitemap);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.sitemapPath);
            this.Controls.Add(this.targetUrl);
            this.Controls.Add(this.startUrls);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "XML Sitemap generator";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.priority)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startUrlInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.targetUrlInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maintenanceRulesInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox startUrls;
        private System.Windows.Forms.TextBox targetUrl;
        private System.Windows.Forms.TextBox sitemapPath;
        private System.Windows.Forms.ComboBox changeFrequency;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker lastModified;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button generateSitemap;
        private System.Windows.Forms.Button editMaintenanceRule;
        private System.Windows.Forms.Button addMaintenanceRule;
        private System.Windows.Forms.Button deleteMaintenanceRule;
        private System.Windows.Forms.Button exit;
        private System.Windows.Forms.Button browseForSitemapFile;
        private System.Windows.Forms.NumericUpDown priority;
        private System.Windows.Forms.ListBox maintenanceRules;
        private System.Windows.Forms.CheckBox setDefaultChangeFrequency;
        private System.Windows.Forms.CheckBox setDefaultPriority;
        private System.Windows.Forms.CheckBox setDefaultLastModifiedDate;
        private System.Windows.Forms.ToolStripMenuItem registerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem feedbackToolStripMenuItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.PictureBox startUrlInfo;
        private System.Windows.Forms.PictureBox targetUrlInfo;
        private System.Windows.Forms.PictureBox maintenanceRulesInfo;
        private System.Windows.Forms.CheckBox createCompressedSitemap;
    }
}
