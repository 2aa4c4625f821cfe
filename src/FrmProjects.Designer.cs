namespace WBDownload
{
    partial class frmProjects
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
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tvProjects = new System.Windows.Forms.TreeView();
            this.lblCertificate = new System.Windows.Forms.Label();
            this.lblDownLoadLevel = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.lblMD5 = new System.Windows.Forms.Label();
            this.lblFileSize = new System.Windows.Forms.Label();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblTransferred = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnDownload = new System.Windows.Forms.Button();
            this.cboLevel = new System.Windows.Forms.ComboBox();
            this.grpCompare = new System.Windows.Forms.GroupBox();
            this.rbCertificate = new System.Windows.Forms.RadioButton();
            this.rbMD5 = new System.Windows.Forms.RadioButton();
            this.rbVersion = new System.Windows.Forms.RadioButton();
            this.ctxProject = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.downloadAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadChangedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.generateUpdatesiniToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadUpdatesiniToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.setFTPPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSavedLinksToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.createFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxFolder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.downloadAllToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadUpdatedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadAllAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadUpdatedAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.uploadFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.addNewFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addNewScriptsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addSelectedFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setLocalFolderNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.certifyScriptsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.certify3ScriptsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeCertificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.setAsSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkSourceAsChildToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxFile = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.downloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setWebSitePathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.certifyScriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.certify3ScriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeCertificationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.setAsSourceToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.bwDownload = new System.ComponentModel.BackgroundWorker();
            this.bwUpload = new System.ComponentModel.BackgroundWorker();
            this.ctxProjects = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveWinbuilderiniToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSavedLinksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxLink = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.downloadToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadAsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chkPreserveState = new System.Windows.Forms.CheckBox();
            this.downloadExactToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.grpCompare.SuspendLayout();
            this.ctxProject.SuspendLayout();
            this.ctxFolder.SuspendLayout();
            this.ctxFile.SuspendLayout();
            this.ctxProjects.SuspendLayout();
            this.ctxLink.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.DataBindings.Add(new System.Windows.Forms.Binding("SplitterDistance", global::WBDownload.Properties.Settings.Default, "SplitterDistance", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tvProjects);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lblCertificate);
            this.splitContainer1.Panel2.Controls.Add(this.lblDownLoadLevel);
            this.splitContainer1.Panel2.Controls.Add(this.txtPath);
            this.splitContainer1.Panel2.Controls.Add(this.lblMD5);
            this.splitContainer1.Panel2.Controls.Add(this.lblFileSize);
            this.splitContainer1.Panel2.Controls.Add(this.lblAuthor);
            this.splitContainer1.Panel2.Controls.Add(this.txtDescription);
            this.splitContainer1.Panel2.Controls.Add(this.lblVersion);
            this.splitContainer1.Panel2.Controls.Add(this.lblTitle);
            this.splitContainer1.Size = new System.Drawing.Size(962, 590);
            this.splitContainer1.SplitterDistance = global::WBDownload.Properties.Settings.Default.SplitterDistance;
            this.splitContainer1.TabIndex = 0;
            // 
            // tvProjects
            // 
            this.tvProjects.CheckBoxes = true;
            this.tvProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvProjects.Location = new System.Drawing.Point(0, 0);
            this.tvProjects.Name = "tvProjects";
            this.tvProjects.ShowNodeToolTips = true;
            this.tvProjects.Size = new System.Drawing.Size(477, 586);
            this.tvProjects.TabIndex = 0;
            this.tvProjects.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProjects_AfterSelect);
            this.tvProjects.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvProjects_NodeMouseClick);
            this.tvProjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvProjects_MouseDown);
            // 
            // lblCertificate
            // 
            this.lblCertificate.AutoSize = true;
            this.lblCertificate.Location = new System.Drawing.Point(3, 290);
            this.lblCertificate.Name = "lblCertificate";
            this.lblCertificate.Size = new System.Drawing.Size(64, 13);
            this.lblCertificate.TabIndex = 8;
            this.lblCertificate.Text = "lblCertificate";
            // 
            // lblDownLoadLevel
            // 
            this.lblDownLoadLevel.AutoSize = true;
            this.lblDownLoadLevel.Location = new System.Drawing.Point(3, 320);
            this.lblDownLoadLevel.Name = "lblDownLoadLevel";
            this.lblDownLoadLevel.Size = new System.Drawing.Size(95, 13);
            this.lblDownLoadLevel.TabIndex = 7;
            this.lblDownLoadLevel.Text = "lblDownLoadLevel";
            // 
            // txtPath
            // 
            this.txtPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtPath.Location = new System.Drawing.Point(7, 350);
            this.txtPath.Multiline = true;
            this.txtPath.Name = "txtPath";
            this.txtPath.ReadOnly = true;
            this.txtPath.Size = new System.Drawing.Size(460, 55);
            this.txtPath.TabIndex = 6;
            this.txtPath.TabStop = false;
            this.txtPath.Text = "txtPath";
            // 
            // lblMD5
            // 
            this.lblMD5.AutoSize = true;
            this.lblMD5.Location = new System.Drawing.Point(3, 260);
            this.lblMD5.Name = "lblMD5";
            this.lblMD5.Size = new System.Drawing.Size(40, 13);
            this.lblMD5.TabIndex = 5;
            this.lblMD5.Text = "lblMD5";
            // 
            // lblFileSize
            // 
            this.lblFileSize.AutoSize = true;
            this.lblFileSize.Location = new System.Drawing.Point(3, 230);
            this.lblFileSize.Name = "lblFileSize";
            this.lblFileSize.Size = new System.Drawing.Size(53, 13);
            this.lblFileSize.TabIndex = 4;
            this.lblFileSize.Text = "lblFileSize";
            // 
            // lblAuthor
            // 
            this.lblAuthor.AutoSize = true;
            this.lblAuthor.Location = new System.Drawing.Point(3, 200);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Size = new System.Drawing.Size(48, 13);
            this.lblAuthor.TabIndex = 3;
            this.lblAuthor.Text = "lblAuthor";
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDescription.Location = new System.Drawing.Point(7, 54);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.Size = new System.Drawing.Size(460, 125);
            this.txtDescription.TabIndex = 2;
            this.txtDescription.TabStop = false;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.Location = new System.Drawing.Point(3, 25);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(0, 13);
            this.lblVersion.TabIndex = 1;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 7);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0, 16);
            this.lblTitle.TabIndex = 0;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRefresh.Location = new System.Drawing.Point(24, 600);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.lblTransferred});
            this.statusStrip1.Location = new System.Drawing.Point(0, 632);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(962, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(697, 17);
            this.lblStatus.Spring = true;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTransferred
            // 
            this.lblTransferred.AutoSize = false;
            this.lblTransferred.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lblTransferred.Name = "lblTransferred";
            this.lblTransferred.Size = new System.Drawing.Size(250, 17);
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDownload.Location = new System.Drawing.Point(116, 600);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(75, 23);
            this.btnDownload.TabIndex = 3;
            this.btnDownload.Text = "Download";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // cboLevel
            // 
            this.cboLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cboLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLevel.FormattingEnabled = true;
            this.cboLevel.Items.AddRange(new object[] {
            "Minimum",
            "Recommended",
            "Complete",
            "Beta"});
            this.cboLevel.Location = new System.Drawing.Point(210, 600);
            this.cboLevel.Name = "cboLevel";
            this.cboLevel.Size = new System.Drawing.Size(121, 21);
            this.cboLevel.TabIndex = 4;
            this.cboLevel.SelectedIndexChanged += new System.EventHandler(this.cboLevel_SelectedIndexChanged);
            // 
            // grpCompare
            // 
            this.grpCompare.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpCompare.Controls.Add(this.rbCertificate);
            this.grpCompare.Controls.Add(this.rbMD5);
            this.grpCompare.Controls.Add(this.rbVersion);
            this.grpCompare.Location = new System.Drawing.Point(353, 591);
            this.grpCompare.Name = "grpCompare";
            this.grpCompare.Size = new System.Drawing.Size(220, 36);
            this.grpCompare.TabIndex = 5;
            this.grpCompare.TabStop = false;
            this.grpCompare.Text = "Script Compare";
            // 
            // rbCertificate
            // 
            this.rbCertificate.AutoSize = true;
            this.rbCertificate.Checked = global::WBDownload.Properties.Settings.Default.CompareByCertificate;
            this.rbCertificate.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WBDownload.Properties.Settings.Default, "CompareByCertificate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.rbCertificate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbCertificate.Location = new System.Drawing.Point(152, 13);
            this.rbCertificate.Name = "rbCertificate";
            this.rbCertificate.Size = new System.Drawing.Size(78, 18);
            this.rbCertificate.TabIndex = 2;
            this.rbCertificate.Text = "Certificate";
            this.rbCertificate.UseVisualStyleBackColor = true;
            this.rbCertificate.Click += new System.EventHandler(this.rbVersion_Click);
            // 
            // rbMD5
            // 
            this.rbMD5.AutoSize = true;
            this.rbMD5.Checked = global::WBDownload.Properties.Settings.Default.CompareByMD5;
            this.rbMD5.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WBDownload.Properties.Settings.Default, "CompareByMD5", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.rbMD5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbMD5.Location = new System.Drawing.Point(91, 13);
            this.rbMD5.Name = "rbMD5";
            this.rbMD5.Size = new System.Drawing.Size(54, 18);
            this.rbMD5.TabIndex = 1;
            this.rbMD5.Text = "MD5";
            this.rbMD5.UseVisualStyleBackColor = true;
            this.rbMD5.Click += new System.EventHandler(this.rbVersion_Click);
            // 
            // rbVersion
            // 
            this.rbVersion.AutoSize = true;
            this.rbVersion.Checked = global::WBDownload.Properties.Settings.Default.CompareByVersion;
            this.rbVersion.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WBDownload.Properties.Settings.Default, "CompareByVersion", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.rbVersion.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbVersion.Location = new System.Drawing.Point(20, 13);
            this.rbVersion.Name = "rbVersion";
            this.rbVersion.Size = new System.Drawing.Size(66, 18);
            this.rbVersion.TabIndex = 0;
            this.rbVersion.TabStop = true;
            this.rbVersion.Text = "Version";
            this.rbVersion.UseVisualStyleBackColor = true;
            this.rbVersion.Click += new System.EventHandler(this.rbVersion_Click);
            // 
            // ctxProject
            // 
            this.ctxProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downloadAllToolStripMenuItem,
            this.downloadChangedToolStripMenuItem,
            this.downloadExactToolStripMenuItem,
            this.toolStripSeparator3,
            this.generateUpdatesiniToolStripMenuItem,
            this.refreshToolStripMenuItem,
            this.uploadUpdatesiniToolStripMenuItem,
            this.toolStripSeparator4,
            this.setFTPPropertiesToolStripMenuItem,
            this.removeProjectToolStripMenuItem,
            this.deleteSavedLinksToolStripMenuItem1,
            this.toolStripSeparator11,
            this.createFolderToolStripMenuItem});
            this.ctxProject.Name = "ctxProject";
            this.ctxProject.Size = new System.Drawing.Size(191, 242);
            this.ctxProject.Opening += new System.ComponentModel.CancelEventHandler(this.ctxProject_Opening);
            // 
            // downloadAllToolStripMenuItem
            // 
            this.downloadAllToolStripMenuItem.Name = "downloadAllToolStripMenuItem";
            this.downloadAllToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.downloadAllToolStripMenuItem.Text = "Download All";
            this.downloadAllToolStripMenuItem.Click += new System.EventHandler(this.downloadAllToolStripMenuItem_Click);
            // 
            // downloadChangedToolStripMenuItem
            // 
            this.downloadChangedToolStripMenuItem.Name = "downloadChangedToolStripMenuItem";
            this.downloadChangedToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.downloadChangedToolStripMenuItem.Text = "Download Updated";
            this.downloadChangedToolStripMenuItem.Click += new System.EventHandler(this.downloadUpdatedToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(187, 6);
            // 
            // generateUpdatesiniToolStripMenuItem
            // 
            this.generateUpdatesiniToolStripMenuItem.Name = "generateUpdatesiniToolStripMenuItem";
            this.generateUpdatesiniToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.generateUpdatesiniToolStripMenuItem.Text = "Generate Updates.ini";
            this.generateUpdatesiniToolStripMenuItem.Click += new System.EventHandler(this.generateUpdatesiniToolStripMenuItem_Click);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.refreshToolStripMenuItem.Text = "Download Updates.ini";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // uploadUpdatesiniToolStripMenuItem
            // 
            this.uploadUpdatesiniToolStripMenuItem.Name = "uploadUpdatesiniToolStripMenuItem";
            this.uploadUpdatesiniToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.uploadUpdatesiniToolStripMenuItem.Text = "Upload Updates.ini";
            this.uploadUpdatesiniToolStripMenuItem.Click += new System.EventHandler(this.uploadUpdatesiniToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(187, 6);
            // 
            // setFTPPropertiesToolStripMenuItem
            // 
            this.setFTPPropertiesToolStripMenuItem.Name = "setFTPPropertiesToolStripMenuItem";
            this.setFTPPropertiesToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.setFTPPropertiesToolStripMenuItem.Text = "Set FTP Properties";
            this.setFTPPropertiesToolStripMenuItem.Click += new System.EventHandler(this.setFTPPropertiesToolStripMenuItem_Click);
            // 
            // removeProjectToolStripMenuItem
            // 
            this.removeProjectToolStripMenuItem.Name = "removeProjectToolStripMenuItem";
            this.removeProjectToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.removeProjectToolStripMenuItem.Text = "Remove Project";
            this.removeProjectToolStripMenuItem.Click += new System.EventHandler(this.removeProjectToolStripMenuItem_Click);
            // 
            // deleteSavedLinksToolStripMenuItem1
            // 
            this.deleteSavedLinksToolStripMenuItem1.Name = "deleteSavedLinksToolStripMenuItem1";
            this.deleteSavedLinksToolStripMenuItem1.Size = new System.Drawing.Size(190, 22);
            this.deleteSavedLinksToolStripMenuItem1.Text = "Delete Saved Links";
            this.deleteSavedLinksToolStripMenuItem1.Click += new System.EventHandler(this.deleteSavedLinksToolStripMenuItem1_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(187, 6);
            // 
            // createFolderToolStripMenuItem
            // 
            this.createFolderToolStripMenuItem.Name = "createFolderToolStripMenuItem";
            this.createFolderToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.createFolderToolStripMenuItem.Text = "Create Folder";
            this.createFolderToolStripMenuItem.Click += new System.EventHandler(this.createFolderToolStripMenuItem_Click);
            // 
            // ctxFolder
            // 
            this.ctxFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downloadAllToolStripMenuItem1,
            this.downloadUpdatedToolStripMenuItem,
            this.downloadAllAsToolStripMenuItem,
            this.downloadUpdatedAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.uploadFolderToolStripMenuItem,
            this.toolStripSeparator5,
            this.addNewFilesToolStripMenuItem,
            this.addNewScriptsToolStripMenuItem,
            this.addSelectedFilesToolStripMenuItem,
            this.deleteFolderToolStripMenuItem,
            this.setLocalFolderNameToolStripMenuItem,
            this.toolStripSeparator6,
            this.certifyScriptsToolStripMenuItem,
            this.certify3ScriptsToolStripMenuItem,
            this.removeCertificationToolStripMenuItem,
            this.toolStripSeparator7,
            this.setAsSourceToolStripMenuItem,
            this.linkSourceToolStripMenuItem,
            this.linkSourceAsChildToolStripMenuItem});
            this.ctxFolder.Name = "ctxFolder";
            this.ctxFolder.Size = new System.Drawing.Size(193, 308);
            this.ctxFolder.Opening += new System.ComponentModel.CancelEventHandler(this.ctxFolder_Opening);
            // 
            // downloadAllToolStripMenuItem1
            // 
            this.downloadAllToolStripMenuItem1.Name = "downloadAllToolStripMenuItem1";
            this.downloadAllToolStripMenuItem1.Size = new System.Drawing.Size(192, 22);
            this.downloadAllToolStripMenuItem1.Text = "Download All";
            this.downloadAllToolStripMenuItem1.Click += new System.EventHandler(this.downloadAllToolStripMenuItem_Click);
            // 
            // downloadUpdatedToolStripMenuItem
            // 
            this.downloadUpdatedToolStripMenuItem.Name = "downloadUpdatedToolStripMenuItem";
            this.downloadUpdatedToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.downloadUpdatedToolStripMenuItem.Text = "Download Updated";
            this.downloadUpdatedToolStripMenuItem.Click += new System.EventHandler(this.downloadUpdatedToolStripMenuItem_Click);
            // 
            // downloadAllAsToolStripMenuItem
            // 
            this.downloadAllAsToolStripMenuItem.Name = "downloadAllAsToolStripMenuItem";
            this.downloadAllAsToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.downloadAllAsToolStripMenuItem.Text = "Download All As";
            this.downloadAllAsToolStripMenuItem.Click += new System.EventHandler(this.downloadAllAsToolStripMenuItem_Click);
            // 
            // downloadUpdatedAsToolStripMenuItem
            // 
            this.downloadUpdatedAsToolStripMenuItem.Name = "downloadUpdatedAsToolStripMenuItem";
            this.downloadUpdatedAsToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.downloadUpdatedAsToolStripMenuItem.Text = "Download Updated As";
            this.downloadUpdatedAsToolStripMenuItem.Click += new System.EventHandler(this.downloadUpdatedAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(189, 6);
            // 
            // uploadFolderToolStripMenuItem
            // 
            this.uploadFolderToolStripMenuItem.Name = "uploadFolderToolStripMenuItem";
            this.uploadFolderToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.uploadFolderToolStripMenuItem.Text = "Upload Folder";
            this.uploadFolderToolStripMenuItem.Click += new System.EventHandler(this.uploadFolderToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(189, 6);
            // 
            // addNewFilesToolStripMenuItem
            // 
            this.addNewFilesToolStripMenuItem.Name = "addNewFilesToolStripMenuItem";
            this.addNewFilesToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.addNewFilesToolStripMenuItem.Text = "Add New Files";
            this.addNewFilesToolStripMenuItem.Click += new System.EventHandler(this.addNewFilesToolStripMenuItem_Click);
            // 
            // addNewScriptsToolStripMenuItem
            // 
            this.addNewScriptsToolStripMenuItem.Name = "addNewScriptsToolStripMenuItem";
            this.addNewScriptsToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.addNewScriptsToolStripMenuItem.Text = "Add New Scripts";
            this.addNewScriptsToolStripMenuItem.Click += new System.EventHandler(this.addNewScriptsToolStripMenuItem_Click);
            // 
            // addSelectedFilesToolStripMenuItem
            // 
            this.addSelectedFilesToolStripMenuItem.Name = "addSelectedFilesToolStripMenuItem";
            this.addSelectedFilesToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.addSelectedFilesToolStripMenuItem.Text = "Add Selected Files";
            this.addSelectedFilesToolStripMenuItem.Click += new System.EventHandler(this.addSelectedFilesToolStripMenuItem_Click);
            // 
            // deleteFolderToolStripMenuItem
            // 
            this.deleteFolderToolStripMenuItem.Name = "deleteFolderToolStripMenuItem";
            this.deleteFolderToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.deleteFolderToolStripMenuItem.Text = "Delete Folder";
            this.deleteFolderToolStripMenuItem.Click += new System.EventHandler(this.deleteFolderToolStripMenuItem_Click);
            // 
            // setLocalFolderNameToolStripMenuItem
            // 
            this.setLocalFolderNameToolStripMenuItem.Name = "setLocalFolderNameToolStripMenuItem";
            this.setLocalFolderNameToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.setLocalFolderNameToolStripMenuItem.Text = "Set Local Folder Name";
            this.setLocalFolderNameToolStripMenuItem.Click += new System.EventHandler(this.setLocalFolderNameToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(189, 6);
            // 
            // certifyScriptsToolStripMenuItem
            // 
            this.certifyScriptsToolStripMenuItem.Name = "certifyScriptsToolStripMenuItem";
            this.certifyScriptsToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.certifyScriptsToolStripMenuItem.Text = "Certify Scripts";
            this.certifyScriptsToolStripMenuItem.Click += new System.EventHandler(this.certifyScriptsToolStripMenuItem_Click);
            // 
            // certify3ScriptsToolStripMenuItem
            // 
            this.certify3ScriptsToolStripMenuItem.Name = "certify3ScriptsToolStripMenuItem";
            this.certify3ScriptsToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.certify3ScriptsToolStripMenuItem.Text = "Certify(3) Scripts";
            this.certify3ScriptsToolStripMenuItem.Click += new System.EventHandler(this.certify3ScriptsToolStripMenuItem_Click);
            // 
            // removeCertificationToolStripMenuItem
            // 
            this.removeCertificationToolStripMenuItem.Name = "removeCertificationToolStripMenuItem";
            this.removeCertificationToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.removeCertificationToolStripMenuItem.Text = "Remove Certification";
            this.removeCertificationToolStripMenuItem.Click += new System.EventHandler(this.removeCertificationToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(189, 6);
            // 
            // setAsSourceToolStripMenuItem
            // 
            this.setAsSourceToolStripMenuItem.Name = "setAsSourceToolStripMenuItem";
            this.setAsSourceToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.setAsSourceToolStripMenuItem.Text = "Set As Source";
            this.setAsSourceToolStripMenuItem.Click += new System.EventHandler(this.setAsSourceToolStripMenuItem_Click);
            // 
            // linkSourceToolStripMenuItem
            // 
            this.linkSourceToolStripMenuItem.Name = "linkSourceToolStripMenuItem";
            this.linkSourceToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.linkSourceToolStripMenuItem.Text = "Link Source";
            this.linkSourceToolStripMenuItem.Click += new System.EventHandler(this.linkSourceToolStripMenuItem_Click);
            // 
            // linkSourceAsChildToolStripMenuItem
            // 
            this.linkSourceAsChildToolStripMenuItem.Name = "linkSourceAsChildToolStripMenuItem";
            this.linkSourceAsChildToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.linkSourceAsChildToolStripMenuItem.Text = "Link Source As Child";
            this.linkSourceAsChildToolStripMenuItem.Click += new System.EventHandler(this.linkSourceAsChildToolStripMenuItem_Click);
            // 
            // ctxFile
            // 
            this.ctxFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downloadToolStripMenuItem,
            this.downloadAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.deleteFileToolStripMenuItem,
            this.uploadFileToolStripMenuItem,
            this.setWebSitePathToolStripMenuItem,
            this.toolStripSeparator10,
            this.certifyScriptToolStripMenuItem,
            this.certify3ScriptToolStripMenuItem,
            this.removeCertificationToolStripMenuItem1,
            this.toolStripSeparator9,
            this.setAsSourceToolStripMenuItem1});
            this.ctxFile.Name = "ctxFile";
            this.ctxFile.Size = new System.Drawing.Size(186, 192);
            this.ctxFile.Opening += new System.ComponentModel.CancelEventHandler(this.ctxFile_Opening);
            // 
            // downloadToolStripMenuItem
            // 
            this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
            this.downloadToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.downloadToolStripMenuItem.Text = "Download";
            this.downloadToolStripMenuItem.Click += new System.EventHandler(this.downloadToolStripMenuItem_Click);
            // 
            // downloadAsToolStripMenuItem
            // 
            this.downloadAsToolStripMenuItem.Name = "downloadAsToolStripMenuItem";
            this.downloadAsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.downloadAsToolStripMenuItem.Text = "Download As";
            this.downloadAsToolStripMenuItem.Click += new System.EventHandler(this.downloadAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(182, 6);
            // 
            // deleteFileToolStripMenuItem
            // 
            this.deleteFileToolStripMenuItem.Name = "deleteFileToolStripMenuItem";
            this.deleteFileToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.deleteFileToolStripMenuItem.Text = "Delete File";
            this.deleteFileToolStripMenuItem.Click += new System.EventHandler(this.deleteFolderToolStripMenuItem_Click);
            // 
            // uploadFileToolStripMenuItem
            // 
            this.uploadFileToolStripMenuItem.Name = "uploadFileToolStripMenuItem";
            this.uploadFileToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.uploadFileToolStripMenuItem.Text = "Upload File";
            this.uploadFileToolStripMenuItem.Click += new System.EventHandler(this.uploadFileToolStripMenuItem_Click);
            // 
            // setWebSitePathToolStripMenuItem
            // 
            this.setWebSitePathToolStripMenuItem.Name = "setWebSitePathToolStripMenuItem";
            this.setWebSitePathToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.setWebSitePathToolStripMenuItem.Text = "Set Web Site Path";
            this.setWebSitePathToolStripMenuItem.Click += new System.EventHandler(this.setWebSitePathToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(182, 6);
            // 
            // certifyScriptToolStripMenuItem
            // 
            this.certifyScriptToolStripMenuItem.Name = "certifyScriptToolStripMenuItem";
            this.certifyScriptToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.certifyScriptToolStripMenuItem.Text = "Certify Script";
            this.certifyScriptToolStripMenuItem.Click += new System.EventHandler(this.certifyScriptsToolStripMenuItem_Click);
            // 
            // certify3ScriptToolStripMenuItem
            // 
            this.certify3ScriptToolStripMenuItem.Name = "certify3ScriptToolStripMenuItem";
            this.certify3ScriptToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.certify3ScriptToolStripMenuItem.Text = "Certify(3) Script";
            this.certify3ScriptToolStripMenuItem.Click += new System.EventHandler(this.certify3ScriptToolStripMenuItem_Click);
            // 
            // removeCertificationToolStripMenuItem1
            // 
            this.removeCertificationToolStripMenuItem1.Name = "removeCertificationToolStripMenuItem1";
            this.removeCertificationToolStripMenuItem1.Size = new System.Drawing.Size(185, 22);
            this.removeCertificationToolStripMenuItem1.Text = "Remove Certification";
            this.removeCertificationToolStripMenuItem1.Click += new System.EventHandler(this.removeCertificationToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(182, 6);
            // 
            // setAsSourceToolStripMenuItem1
            // 
            this.setAsSourceToolStripMenuItem1.Name = "setAsSourceToolStripMenuItem1";
            this.setAsSourceToolStripMenuItem1.Size = new System.Drawing.Size(185, 22);
            this.setAsSourceToolStripMenuItem1.Text = "Set As Source";
            this.setAsSourceToolStripMenuItem1.Click += new System.EventHandler(this.setAsSourceToolStripMenuItem_Click);
            // 
            // bwDownload
            // 
            this.bwDownload.WorkerReportsProgress = true;
            this.bwDownload.WorkerSupportsCancellation = true;
            this.bwDownload.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwDownload_DoWork);
            this.bwDownload.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwDownload_ProgressChanged);
            this.bwDownload.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwDownload_RunWorkerCompleted);
            // 
            // bwUpload
            // 
            this.bwUpload.WorkerReportsProgress = true;
            this.bwUpload.WorkerSupportsCancellation = true;
            this.bwUpload.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwUpload_DoWork);
            this.bwUpload.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwUpload_ProgressChanged);
            this.bwUpload.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwUpload_RunWorkerCompleted);
            // 
            // ctxProjects
            // 
            this.ctxProjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewServerToolStripMenuItem,
            this.saveWinbuilderiniToolStripMenuItem,
            this.deleteSavedLinksToolStripMenuItem});
            this.ctxProjects.Name = "ctxProjects";
            this.ctxProjects.Size = new System.Drawing.Size(176, 48);
            // 
            // addNewServerToolStripMenuItem
            // 
            this.addNewServerToolStripMenuItem.Name = "addNewServerToolStripMenuItem";
            this.addNewServerToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.addNewServerToolStripMenuItem.Text = "Add New Server";
            this.addNewServerToolStripMenuItem.Click += new System.EventHandler(this.addNewServerToolStripMenuItem_Click);
            // 
            // saveWinbuilderiniToolStripMenuItem
            // 
            this.saveWinbuilderiniToolStripMenuItem.Name = "saveWinbuilderiniToolStripMenuItem";
            this.saveWinbuilderiniToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.saveWinbuilderiniToolStripMenuItem.Text = "Save Winbuilder.ini";
            this.saveWinbuilderiniToolStripMenuItem.Click += new System.EventHandler(this.saveWinbuilderiniToolStripMenuItem_Click);
            // 
            // deleteSavedLinksToolStripMenuItem
            // 
            this.deleteSavedLinksToolStripMenuItem.Name = "deleteSavedLinksToolStripMenuItem";
            this.deleteSavedLinksToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.deleteSavedLinksToolStripMenuItem.Text = "Delete Saved Links";
            this.deleteSavedLinksToolStripMenuItem.Click += new System.EventHandler(this.deleteSavedLinksToolStripMenuItem_Click);
            // 
            // ctxLink
            // 
            this.ctxLink.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downloadToolStripMenuItem1,
            this.downloadAsToolStripMenuItem1,
            this.toolStripSeparator8,
            this.deleteToolStripMenuItem});
            this.ctxLink.Name = "ctxLink";
            this.ctxLink.Size = new System.Drawing.Size(145, 76);
            // 
            // downloadToolStripMenuItem1
            // 
            this.downloadToolStripMenuItem1.Name = "downloadToolStripMenuItem1";
            this.downloadToolStripMenuItem1.Size = new System.Drawing.Size(144, 22);
            this.downloadToolStripMenuItem1.Text = "Download";
            this.downloadToolStripMenuItem1.Click += new System.EventHandler(this.downloadToolStripMenuItem_Click);
            // 
            // downloadAsToolStripMenuItem1
            // 
            this.downloadAsToolStripMenuItem1.Name = "downloadAsToolStripMenuItem1";
            this.downloadAsToolStripMenuItem1.Size = new System.Drawing.Size(144, 22);
            this.downloadAsToolStripMenuItem1.Text = "Download As";
            this.downloadAsToolStripMenuItem1.Click += new System.EventHandler(this.downloadAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(141, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.deleteToolStripMenuItem.Text = "Delete Link";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteFolderToolStripMenuItem_Click);
            // 
            // chkPreserveState
            // 
            this.chkPreserveState.AutoSize = true;
            this.chkPreserveState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkPreserveState.Location = new System.Drawing.Point(589, 604);
            this.chkPreserveState.Name = "chkPreserveState";
            this.chkPreserveState.Size = new System.Drawing.Size(126, 17);
            this.chkPreserveState.TabIndex = 6;
            this.chkPreserveState.Text = "Preserve Script State";
            this.chkPreserveState.UseVisualStyleBackColor = true;
            // 
            // downloadExactToolStripMenuItem
            // 
            this.downloadExactToolStripMenuItem.Name = "downloadExactToolStripMenuItem";
            this.downloadExactToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.downloadExactToolStripMenuItem.Text = "Download Exact";
            this.downloadExactToolStripMenuItem.Click += new System.EventHandler(this.downloadExactToolStripMenuItem_Click);
            // 
            // frmProjects
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(962, 654);
            this.Controls.Add(this.chkPreserveState);
            this.Controls.Add(this.grpCompare);
            this.Controls.Add(this.cboLevel);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.splitContainer1);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::WBDownload.Properties.Settings.Default, "Location", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.Location = global::WBDownload.Properties.Settings.Default.Location;
            this.Name = "frmProjects";
            this.Text = "WinBuilder Project Download Utility";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmProjects_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.grpCompare.ResumeLayout(false);
            this.grpCompare.PerformLayout();
            this.ctxProject.ResumeLayout(false);
            this.ctxFolder.ResumeLayout(false);
            this.ctxFile.ResumeLayout(false);
            this.ctxProjects.ResumeLayout(false);
            this.ctxLink.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView tvProjects;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblMD5;
        private System.Windows.Forms.Label lblFileSize;
        private System.Windows.Forms.Label lblAuthor;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.ComboBox cboLevel;
        private System.Windows.Forms.GroupBox grpCompare;
        private System.Windows.Forms.RadioButton rbMD5;
        private System.Windows.Forms.RadioButton rbVersion;
        private System.Windows.Forms.ContextMenuStrip ctxProject;
        private System.Windows.Forms.ToolStripMenuItem downloadAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadChangedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generateUpdatesiniToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip ctxFolder;
        private System.Windows.Forms.ToolStripMenuItem downloadAllToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem downloadUpdatedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadAllAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadUpdatedAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip ctxFile;
        private System.Windows.Forms.ToolStripMenuItem downloadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadAsToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker bwDownload;
        private System.Windows.Forms.ToolStripStatusLabel lblTransferred;
        private System.Windows.Forms.ToolStripMenuItem addNewFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem deleteFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem deleteFileToolStripMenuItem;
        private System.Windows.Forms.Label lblDownLoadLevel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem uploadUpdatesiniToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem setFTPPropertiesToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker bwUpload;
        private System.Windows.Forms.ToolStripMenuItem uploadFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem uploadFileToolStripMenuItem;
        private System.Windows.Forms.RadioButton rbCertificate;
        private System.Windows.Forms.ContextMenuStrip ctxProjects;
        private System.Windows.Forms.ToolStripMenuItem addNewServerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveWinbuilderiniToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ContextMenuStrip ctxLink;
        private System.Windows.Forms.ToolStripMenuItem downloadToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem downloadAsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem certifyScriptsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem certifyScriptToolStripMenuItem;
        private System.Windows.Forms.Label lblCertificate;
        private System.Windows.Forms.ToolStripMenuItem removeCertificationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeCertificationToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem addSelectedFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setWebSitePathToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem createFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addNewScriptsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setLocalFolderNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem certify3ScriptsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem certify3ScriptToolStripMenuItem;
        private System.Windows.Forms.CheckBox chkPreserveState;
        private System.Windows.Forms.ToolStripMenuItem downloadExactToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem setAsSourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem linkSourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem linkSourceAsChildToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem setAsSourceToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deleteSavedLinksToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deleteSavedLinksToolStripMenuItem;
    }
}
