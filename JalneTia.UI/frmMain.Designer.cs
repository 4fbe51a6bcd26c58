namespace JalneTia.UI
{
    public partial class frmMain
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.favouriteItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testBandwidthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activityLogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cleanSlateDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.logOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoTutorialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.supportCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.supportForumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.submitRequestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.liveChatSupportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contactSupportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.checkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutGarreLixToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.tsbSync = new System.Windows.Forms.ToolStripButton();
            this.tsbFind = new System.Windows.Forms.ToolStripButton();
            this.tsbFileVersionHistory = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteFile = new System.Windows.Forms.ToolStripButton();
            this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
            this.tsbExit = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblSpaceUsed = new System.Windows.Forms.Label();
            this.picEncryptionType = new System.Windows.Forms.PictureBox();
            this.pnlNextBackup = new System.Windows.Forms.Panel();
            this.lblNextScheduledBackup = new JalneTia.BackupScheduler.GlassButton();
            this.lblAutoSelectionNotify = new System.Windows.Forms.Label();
            this.lblOnlyModifiedFiles = new System.Windows.Forms.Label();
            this.lblSwitchTo = new System.Windows.Forms.Label();
            this.cboAccount = new System.Windows.Forms.ComboBox();
            this.btnMyWebAccount = new JalneTia.BackupScheduler.GlassButton();
            this.btnUpgradeAccount = new JalneTia.BackupScheduler.GlassButton();
            this.tabBackupRestore = new System.Windows.Forms.TabControl();
            this.tpBackup = new System.Windows.Forms.TabPage();
            this.lblDragDropMessage = new System.Windows.Forms.Label();
            this.lvBackupListView = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.panel6 = new System.Windows.Forms.Panel();
            this.lblBackupSetSize = new System.Windows.Forms.Label();
            this.lblTotalBackupFiles = new System.Windows.Forms.Label();
            this.btnStartBackup = new JalneTia.BackupScheduler.GlassButton();
            this.btnBackupSchedule = new JalneTia.BackupScheduler.GlassButton();
            this.btnPause = new JalneTia.BackupScheduler.GlassButton();
            this.btnCancel = new JalneTia.BackupScheduler.GlassButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnAddToBackupList = new JalneTia.BackupScheduler.GlassButton();
            this.btnClearBackupList = new JalneTia.BackupScheduler.GlassButton();
            this.btnCancelAddToBackupList = new JalneTia.BackupScheduler.GlassButton();
            this.label4 = new System.Windows.Forms.Label();
            this.cboSavedBackupList = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.treeView = new JalneTia.Controls.Tree.TreeViewAdv();
            this.cmnuBackup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.excludeFromBackupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkBox = new JalneTia.Controls.Tree.NodeControls.NodeCheckBox();
            this.icon = new JalneTia.Controls.Tree.NodeControls.NodeStateIcon();
            this.name = new JalneTia.Controls.Tree.NodeControls.NodeTextBox();
            this.size = new JalneTia.Controls.Tree.NodeControls.NodeTextBox();
            this.date = new JalneTia.Controls.Tree.NodeControls.NodeTextBox();
            this.type = new JalneTia.Controls.Tree.NodeControls.NodeTextBox();
            this.tcName = new JalneTia.Controls.Tree.TreeColumn();
            this.tcSize = new JalneTia.Controls.Tree.TreeColumn();
            this.tcDate = new JalneTia.Controls.Tree.TreeColumn();
            this.tcType = new JalneTia.Controls.Tree.TreeColumn();
            this.tcRestoreName = new JalneTia.Controls.Tree.TreeColumn();
            this.tcRestoreSize = new JalneTia.Controls.Tree.TreeColumn();
            this.tcRestoreType = new JalneTia.Controls.Tree.TreeColumn();
            this.tcRestoreDate = new JalneTia.Controls.Tree.TreeColumn();
            this.tcRestoreVersion = new JalneTia.Controls.Tree.TreeColumn();
            this.tpRestore = new System.Windows.Forms.TabPage();
            this.treeViewRestore = new JalneTia.Controls.Tree.TreeViewAdv();
            this.restoreCheckBox = new JalneTia.Controls.Tree.NodeControls.NodeCheckBox();
            this.restoreIcon = new JalneTia.Controls.Tree.NodeControls.NodeStateIcon();
            this.restoreName = new JalneTia.Controls.Tree.NodeControls.NodeTextBox();
            this.restoreSize = new JalneTia.Controls.Tree.NodeControls.NodeTextBox();
            this.restoreType = new JalneTia.Controls.Tree.NodeControls.NodeTextBox();
            this.restoreDate = new JalneTia.Controls.Tree.NodeControls.NodeTextBox();
            this.restoreVersion = new JalneTia.Controls.Tree.NodeControls.NodeTextBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.btnRestore = new JalneTia.BackupScheduler.GlassButton();
            this.btnRestorePause = new JalneTia.BackupScheduler.GlassButton();
            this.btnRestoreCancel = new JalneTia.BackupScheduler.GlassButton();
            this.panel8 = new System.Windows.Forms.Panel();
            this.lblOperationTitle = new System.Windows.Forms.Label();
            this.lblOperationStatus = new System.Windows.Forms.Label();
            this.lblOperationTransferred = new System.Windows.Forms.Label();
            this.pbOperationProgress = new JalneTia.Controls.ProgressBar.ProgressBarEx();
            this.picBackupProgress = new System.Windows.Forms.PictureBox();
            this.pnlLoadingData = new System.Windows.Forms.Panel();
            this.picLoadingData = new System.Windows.Forms.PictureBox();
            this.lblLoadingData = new System.Windows.Forms.Label();
            this.imlTreeView = new System.Windows.Forms.ImageList(this.components);
            this.attachmentColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.menuStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlNextBackup.SuspendLayout();
            this.tabBackupRestore.SuspendLayout();
            this.tpBackup.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.cmnuBackup.SuspendLayout();
            this.tpRestore.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.pnlLoadingData.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.favouriteItemsToolStripMenuItem,
            this.preferencesToolStripMenuItem,
            this.testBandwidthToolStripMenuItem,
            this.activityLogsToolStripMenuItem,
            this.cleanSlateDeleteToolStripMenuItem,
            this.toolStripSeparator1,
            this.logOutToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Text = "&Tools";
            this.favouriteItemsToolStripMenuItem.Name = "favouriteItemsToolStripMenuItem";
            this.favouriteItemsToolStripMenuItem.Text = "Favourite Items";
            this.favouriteItemsToolStripMenuItem.Click += new System.EventHandler(this.favouriteItemsToolStripMenuItem_Click);
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            this.preferencesToolStripMenuItem.Text = "Preferences";
            this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
            this.testBandwidthToolStripMenuItem.Name = "testBandwidthToolStripMenuItem";
            this.testBandwidthToolStripMenuItem.Text = "Test Bandwidth";
            this.testBandwidthToolStripMenuItem.Click += new System.EventHandler(this.testBandwidthToolStripMenuItem_Click);
            this.activityLogsToolStripMenuItem.Name = "activityLogsToolStripMenuItem";
            this.activityLogsToolStripMenuItem.Text = "Activity Logs";
            this.activityLogsToolStripMenuItem.Click += new System.EventHandler(this.activityLogsToolStripMenuItem_Click);
            this.cleanSlateDeleteToolStripMenuItem.Name = "cleanSlateDeleteToolStripMenuItem";
            this.cleanSlateDeleteToolStripMenuItem.Text = "Clean Slate Delete";
            this.cleanSlateDeleteToolStripMenuItem.Click += new System.EventHandler(this.cleanSlateDeleteToolStripMenuItem_Click);
            this.logOutToolStripMenuItem.Name = "logOutToolStripMenuItem";
            this.logOutToolStripMenuItem.Text = "Log Out";
            this.logOutToolStripMenuItem.Click += new System.EventHandler(this.logOutToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.videoTutorialToolStripMenuItem,
            this.supportCenterToolStripMenuItem,
            this.supportForumToolStripMenuItem,
            this.submitRequestToolStripMenuItem,
            this.liveChatSupportToolStripMenuItem,
            this.contactSupportToolStripMenuItem,
            this.toolStripSeparator2,
            this.checkToolStripMenuItem,
            this.toolStripSeparator3,
            this.aboutGarreLixToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";
            this.videoTutorialToolStripMenuItem.Name = "videoTutorialToolStripMenuItem";
            this.videoTutorialToolStripMenuItem.Text = "Video Tutorial";
            this.videoTutorialToolStripMenuItem.Click += new System.EventHandler(this.videoTutorialToolStripMenuItem_Click);
            this.supportCenterToolStripMenuItem.Name = "supportCenterToolStripMenuItem";
            this.supportCenterToolStripMenuItem.Text = "Support Center";
            this.supportCenterToolStripMenuItem.Click += new System.EventHandler(this.supportCenterToolStripMenuItem_Click);
            this.supportForumToolStripMenuItem.Name = "supportForumToolStripMenuItem";
            this.supportForumToolStripMenuItem.Text = "Support Forum";
            this.supportForumToolStripMenuItem.Click += new System.EventHandler(this.supportForumToolStripMenuItem_Click);
            this.submitRequestToolStripMenuItem.Name = "submitRequestToolStripMenuItem";
            this.submitRequestToolStripMenuItem.Text = "Submit a Request";
            this.submitRequestToolStripMenuItem.Click += new System.EventHandler(this.submitRequestToolStripMenuItem_Click);
            this.liveChatSupportToolStripMenuItem.Name = "liveChatSupportToolStripMenuItem";
            this.liveChatSupportToolStripMenuItem.Text = "Live Chat Support";
            this.liveChatSupportToolStripMenuItem.Click += new System.EventHandler(this.liveChatSupportToolStripMenuItem_Click);
            this.contactSupportToolStripMenuItem.Name = "contactSupportToolStripMenuItem";
            this.contactSupportToolStripMenuItem.Text = "Contact Support";
            this.contactSupportToolStripMenuItem.Click += new System.EventHandler(this.contactSupportToolStripMenuItem_Click);
            this.checkToolStripMenuItem.Name = "checkToolStripMenuItem";
            this.checkToolStripMenuItem.Text = "Check for Updates";
            this.checkToolStripMenuItem.Click += new System.EventHandler(this.checkToolStripMenuItem_Click);
            this.aboutGarreLixToolStripMenuItem.Name = "aboutGarreLixToolStripMenuItem";
            this.aboutGarreLixToolStripMenuItem.Text = "About";
            this.aboutGarreLixToolStripMenuItem.Click += new System.EventHandler(this.aboutGarreLixToolStripMenuItem_Click);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.tsbSync,
            this.tsbFind,
            this.tsbFileVersionHistory,
            this.tsbDeleteFile,
            this.tsbRefresh,
            this.tsbExit});
            this.toolStrip2.Name = "toolStrip2";
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Text = "Schedule";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click_1);
            this.tsbSync.Name = "tsbSync";
            this.tsbSync.Text = "Sync";
            this.tsbSync.Click += new System.EventHandler(this.tsbSync_Click);
            this.tsbFind.Name = "tsbFind";
            this.tsbFind.Text = "Find";
            this.tsbFind.Click += new System.EventHandler(this.tsbFind_Click);
            this.tsbFileVersionHistory.Enabled = false;
            this.tsbFileVersionHistory.Name = "tsbFileVersionHistory";
            this.tsbFileVersionHistory.Text = "Version History";
            this.tsbFileVersionHistory.Click += new System.EventHandler(this.tsbFileVersionHistory_Click);
            this.tsbDeleteFile.Enabled = false;
            this.tsbDeleteFile.Name = "tsbDeleteFile";
            this.tsbDeleteFile.Text = "Delete";
            this.tsbDeleteFile.Click += new System.EventHandler(this.tsbDeleteFile_Click);
            this.tsbRefresh.Name = "tsbRefresh";
            this.tsbRefresh.Text = "Refresh";
            this.tsbRefresh.Click += new System.EventHandler(this.tsbRefresh_Click);
            this.tsbExit.Name = "tsbExit";
            this.tsbExit.Text = "Exit";
            this.tsbExit.Click += new System.EventHandler(this.tsbExit_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lblSpaceUsed);
            this.panel1.Controls.Add(this.picEncryptionType);
            this.panel1.Controls.Add(this.pnlNextBackup);
            this.panel1.Controls.Add(this.lblSwitchTo);
            this.panel1.Controls.Add(this.cboAccount);
            this.panel1.Controls.Add(this.btnMyWebAccount);
            this.panel1.Controls.Add(this.btnUpgradeAccount);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(860, 64);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Text = "Space used:";
            this.lblSpaceUsed.AutoSize = true;
            this.lblSpaceUsed.Location = new System.Drawing.Point(80, 8);
            this.lblSpaceUsed.Name = "lblSpaceUsed";
            this.picEncryptionType.Location = new System.Drawing.Point(8, 34);
            this.picEncryptionType.Name = "picEncryptionType";
            this.picEncryptionType.Size = new System.Drawing.Size(16, 16);
            // 
            // pnlNextBackup
            // 
            this.pnlNextBackup.Controls.Add(this.lblNextScheduledBackup);
            this.pnlNextBackup.Controls.Add(this.lblAutoSelectionNotify);
            this.pnlNextBackup.Controls.Add(this.lblOnlyModifiedFiles);
            this.pnlNextBackup.Location = new System.Drawing.Point(230, 2);
            this.pnlNextBackup.Name = "pnlNextBackup";
            this.pnlNextBackup.Size = new System.Drawing.Size(300, 60);
            this.lblNextScheduledBackup.Location = new System.Drawing.Point(0, 2);
            this.lblNextScheduledBackup.Name = "lblNextScheduledBackup";
            this.lblNextScheduledBackup.Size = new System.Drawing.Size(296, 20);
            this.lblNextScheduledBackup.Visible = false;
            this.lblNextScheduledBackup.Click += new System.EventHandler(this.lblNextScheduledBackup_Click);
            this.lblAutoSelectionNotify.AutoSize = true;
            this.lblAutoSelectionNotify.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAutoSelectionNotify.ForeColor = System.Drawing.Color.Blue;
            this.lblAutoSelectionNotify.Location = new System.Drawing.Point(0, 26);
            this.lblAutoSelectionNotify.Name = "lblAutoSelectionNotify";
            this.lblAutoSelectionNotify.Visible = false;
            this.lblAutoSelectionNotify.Click += new System.EventHandler(this.lblAutoSelectionNotify_Click);
            this.lblOnlyModifiedFiles.AutoSize = true;
            this.lblOnlyModifiedFiles.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblOnlyModifiedFiles.Location = new System.Drawing.Point(0, 44);
            this.lblOnlyModifiedFiles.Name = "lblOnlyModifiedFiles";
            this.lblOnlyModifiedFiles.Text = "Only modified files";
            this.lblOnlyModifiedFiles.Visible = false;
            this.lblOnlyModifiedFiles.Click += new System.EventHandler(this.lblOnlyModifiedFiles_Click);
            this.lblSwitchTo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSwitchTo.AutoSize = true;
            this.lblSwitchTo.Location = new System.Drawing.Point(540, 38);
            this.lblSwitchTo.Name = "lblSwitchTo";
            this.lblSwitchTo.Text = "Switch to:";
            this.lblSwitchTo.Visible = false;
            this.cboAccount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAccount.Location = new System.Drawing.Point(600, 34);
            this.cboAccount.Name = "cboAccount";
            this.cboAccount.Size = new System.Drawing.Size(250, 21);
            this.cboAccount.Visible = false;
            this.cboAccount.SelectedIndexChanged += new System.EventHandler(this.cboAccount_SelectedIndexChanged);
            this.btnMyWebAccount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnMyWebAccount.Location = new System.Drawing.Point(600, 4);
            this.btnMyWebAccount.Name = "btnMyWebAccount";
            this.btnMyWebAccount.Size = new System.Drawing.Size(120, 24);
            this.btnMyWebAccount.Text = "My Web Account";
            this.btnMyWebAccount.Click += new System.EventHandler(this.btnMyWebAccount_Click);
            this.btnUpgradeAccount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnUpgradeAccount.Location = new System.Drawing.Point(730, 4);
            this.btnUpgradeAccount.Name = "btnUpgradeAccount";
            this.btnUpgradeAccount.Size = new System.Drawing.Size(120, 24);
            this.btnUpgradeAccount.Text = "Upgrade Account";
            this.btnUpgradeAccount.Click += new System.EventHandler(this.btnUpgradeAccount_Click);
            this.btnUpgradeAccount.MouseHover += new System.EventHandler(this.btnUpgradeAccount_MouseHover);
            this.btnUpgradeAccount.MouseLeave += new System.EventHandler(this.btnUpgradeAccount_MouseLeave);
            // 
            // tabBackupRestore
            // 
            this.tabBackupRestore.Controls.Add(this.tpBackup);
            this.tabBackupRestore.Controls.Add(this.tpRestore);
            this.tabBackupRestore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabBackupRestore.Location = new System.Drawing.Point(0, 113);
            this.tabBackupRestore.Name = "tabBackupRestore";
            this.tabBackupRestore.Size = new System.Drawing.Size(860, 457);
            this.tabBackupRestore.SelectedIndex = 0;
            this.tabBackupRestore.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabBackupRestore_Selected);
            // 
            // tpBackup
            // 
            this.tpBackup.Controls.Add(this.lblDragDropMessage);
            this.tpBackup.Controls.Add(this.lvBackupListView);
            this.tpBackup.Controls.Add(this.panel6);
            this.tpBackup.Controls.Add(this.panel3);
            this.tpBackup.Controls.Add(this.panel2);
            this.tpBackup.Name = "tpBackup";
            this.tpBackup.Size = new System.Drawing.Size(852, 431);
            this.tpBackup.Text = "Backup";
            this.lblDragDropMessage.AutoSize = true;
            this.lblDragDropMessage.BackColor = System.Drawing.SystemColors.Window;
            this.lblDragDropMessage.ForeColor = System.Drawing.Color.Gray;
            this.lblDragDropMessage.Location = new System.Drawing.Point(20, 300);
            this.lblDragDropMessage.Name = "lblDragDropMessage";
            this.lblDragDropMessage.Text = "Drag and drop files here, or check folders above and click Add to Backup List.";
            // 
            // lvBackupListView
            // 
            this.lvBackupListView.AllowDrop = true;
            this.lvBackupListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader7,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader1});
            this.lvBackupListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvBackupListView.FullRowSelect = true;
            this.lvBackupListView.Name = "lvBackupListView";
            this.lvBackupListView.View = System.Windows.Forms.View.Details;
            this.lvBackupListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvBackupListView_DragDrop);
            this.lvBackupListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvBackupListView_DragEnter);
            this.lvBackupListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvBackupListView_KeyDown);
            this.columnHeader4.Text = "File Path";
            this.columnHeader4.Width = 380;
            this.columnHeader7.Text = "Type";
            this.columnHeader7.Width = 60;
            this.columnHeader5.Text = "Size";
            this.columnHeader5.Width = 80;
            this.columnHeader6.Text = "Modified";
            this.columnHeader6.Width = 140;
            this.columnHeader1.Text = "Folder Backup";
            this.columnHeader1.Width = 90;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.lblBackupSetSize);
            this.panel6.Controls.Add(this.lblTotalBackupFiles);
            this.panel6.Controls.Add(this.btnStartBackup);
            this.panel6.Controls.Add(this.btnBackupSchedule);
            this.panel6.Controls.Add(this.btnPause);
            this.panel6.Controls.Add(this.btnCancel);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(852, 40);
            this.lblBackupSetSize.AutoSize = true;
            this.lblBackupSetSize.Location = new System.Drawing.Point(6, 4);
            this.lblBackupSetSize.Name = "lblBackupSetSize";
            this.lblBackupSetSize.Text = "Backup set size :- 0.00";
            this.lblTotalBackupFiles.AutoSize = true;
            this.lblTotalBackupFiles.Location = new System.Drawing.Point(6, 21);
            this.lblTotalBackupFiles.Name = "lblTotalBackupFiles";
            this.lblTotalBackupFiles.Text = "Total Files :- 0";
            this.btnPause.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnPause.Location = new System.Drawing.Point(420, 8);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(80, 26);
            this.btnPause.Text = "Pause";
            this.btnPause.Visible = false;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.Location = new System.Drawing.Point(503, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnBackupSchedule.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBackupSchedule.Location = new System.Drawing.Point(626, 8);
            this.btnBackupSchedule.Name = "btnBackupSchedule";
            this.btnBackupSchedule.Size = new System.Drawing.Size(100, 26);
            this.btnBackupSchedule.Text = "Schedule";
            this.btnBackupSchedule.Click += new System.EventHandler(this.btnBackupSchedule_Click);
            this.btnStartBackup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnStartBackup.Location = new System.Drawing.Point(732, 8);
            this.btnStartBackup.Name = "btnStartBackup";
            this.btnStartBackup.Size = new System.Drawing.Size(110, 26);
            this.btnStartBackup.Text = "Start Backup";
            this.btnStartBackup.Click += new System.EventHandler(this.btnStartBackup_Click);
            this.btnStartBackup.MouseHover += new System.EventHandler(this.btnStartBackup_MouseHover);
            this.btnStartBackup.MouseLeave += new System.EventHandler(this.btnStartBackup_MouseLeave);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnAddToBackupList);
            this.panel3.Controls.Add(this.btnClearBackupList);
            this.panel3.Controls.Add(this.btnCancelAddToBackupList);
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.cboSavedBackupList);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(852, 34);
            this.btnAddToBackupList.Location = new System.Drawing.Point(6, 4);
            this.btnAddToBackupList.Name = "btnAddToBackupList";
            this.btnAddToBackupList.Size = new System.Drawing.Size(130, 26);
            this.btnAddToBackupList.Text = "Add to Backup List";
            this.btnAddToBackupList.Click += new System.EventHandler(this.btnAddToBackupList_Click);
            this.btnAddToBackupList.MouseHover += new System.EventHandler(this.btnAddToBackupList_MouseHover);
            this.btnAddToBackupList.MouseLeave += new System.EventHandler(this.btnAddToBackupList_MouseLeave);
            this.btnClearBackupList.Location = new System.Drawing.Point(142, 4);
            this.btnClearBackupList.Name = "btnClearBackupList";
            this.btnClearBackupList.Size = new System.Drawing.Size(70, 26);
            this.btnClearBackupList.Text = "Clear";
            this.btnClearBackupList.Click += new System.EventHandler(this.btnClearBackupList_Click);
            this.btnClearBackupList.MouseHover += new System.EventHandler(this.btnClearBackupList_MouseHover);
            this.btnClearBackupList.MouseLeave += new System.EventHandler(this.btnClearBackupList_MouseLeave);
            this.btnCancelAddToBackupList.Location = new System.Drawing.Point(218, 4);
            this.btnCancelAddToBackupList.Name = "btnCancelAddToBackupList";
            this.btnCancelAddToBackupList.Size = new System.Drawing.Size(290, 26);
            this.btnCancelAddToBackupList.Text = "Processing Backup Set...Click here to abort ";
            this.btnCancelAddToBackupList.Visible = false;
            this.btnCancelAddToBackupList.Click += new System.EventHandler(this.btnCancelAddToBackupList_Click);
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(530, 10);
            this.label4.Name = "label4";
            this.label4.Text = "Saved backup list:";
            this.cboSavedBackupList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboSavedBackupList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSavedBackupList.Location = new System.Drawing.Point(642, 6);
            this.cboSavedBackupList.Name = "cboSavedBackupList";
            this.cboSavedBackupList.Size = new System.Drawing.Size(200, 21);
            this.cboSavedBackupList.SelectedIndexChanged += new System.EventHandler(this.cboSavedBackupList_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.treeView);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(852, 230);
            // 
            // treeView
            // 
            this.treeView.ContextMenuStrip = this.cmnuBackup;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Name = "treeView";
            this.tcName.Header = "Name";
            this.tcName.Width = 330;
            this.treeView.Columns.Add(this.tcName);
            this.tcSize.Header = "Size";
            this.tcSize.Width = 90;
            this.treeView.Columns.Add(this.tcSize);
            this.tcDate.Header = "Date Modified";
            this.tcDate.Width = 150;
            this.treeView.Columns.Add(this.tcDate);
            this.tcType.Header = "Type";
            this.tcType.Width = 90;
            this.treeView.Columns.Add(this.tcType);
            this.checkBox.DataPropertyName = "CheckState";
            this.checkBox.ParentColumn = this.tcName;
            this.treeView.NodeControls.Add(this.checkBox);
            this.icon.ParentColumn = this.tcName;
            this.treeView.NodeControls.Add(this.icon);
            this.name.DataPropertyName = "Name";
            this.name.ParentColumn = this.tcName;
            this.treeView.NodeControls.Add(this.name);
            this.size.DataPropertyName = "Size";
            this.size.ParentColumn = this.tcSize;
            this.treeView.NodeControls.Add(this.size);
            this.date.DataPropertyName = "Date";
            this.date.ParentColumn = this.tcDate;
            this.treeView.NodeControls.Add(this.date);
            this.type.DataPropertyName = "Type";
            this.type.ParentColumn = this.tcType;
            this.treeView.NodeControls.Add(this.type);
            this.treeView.UseColumns = true;
            // 
            // cmnuBackup
            // 
            this.cmnuBackup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.excludeFromBackupToolStripMenuItem});
            this.cmnuBackup.Name = "cmnuBackup";
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            this.excludeFromBackupToolStripMenuItem.Name = "excludeFromBackupToolStripMenuItem";
            this.excludeFromBackupToolStripMenuItem.Text = "Exclude from backup";
            this.excludeFromBackupToolStripMenuItem.Click += new System.EventHandler(this.excludeFromBackupToolStripMenuItem_Click);
            // 
            // tpRestore
            // 
            this.tpRestore.Controls.Add(this.treeViewRestore);
            this.tpRestore.Controls.Add(this.panel7);
            this.tpRestore.Name = "tpRestore";
            this.tpRestore.Size = new System.Drawing.Size(852, 431);
            this.tpRestore.Text = "Restore";
            // 
            // treeViewRestore
            // 
            this.treeViewRestore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewRestore.Name = "treeViewRestore";
            this.treeViewRestore.LoadOnDemand = false;
            this.tcRestoreName.Header = "Name";
            this.tcRestoreName.Width = 330;
            this.treeViewRestore.Columns.Add(this.tcRestoreName);
            this.tcRestoreSize.Header = "Size";
            this.tcRestoreSize.Width = 90;
            this.treeViewRestore.Columns.Add(this.tcRestoreSize);
            this.tcRestoreType.Header = "Type";
            this.tcRestoreType.Width = 70;
            this.treeViewRestore.Columns.Add(this.tcRestoreType);
            this.tcRestoreDate.Header = "Date Modified";
            this.tcRestoreDate.Width = 150;
            this.treeViewRestore.Columns.Add(this.tcRestoreDate);
            this.tcRestoreVersion.Header = "Version";
            this.tcRestoreVersion.Width = 60;
            this.treeViewRestore.Columns.Add(this.tcRestoreVersion);
            this.restoreCheckBox.DataPropertyName = "CheckState";
            this.restoreCheckBox.ParentColumn = this.tcRestoreName;
            this.treeViewRestore.NodeControls.Add(this.restoreCheckBox);
            this.restoreIcon.ParentColumn = this.tcRestoreName;
            this.treeViewRestore.NodeControls.Add(this.restoreIcon);
            this.restoreName.DataPropertyName = "Name";
            this.restoreName.ParentColumn = this.tcRestoreName;
            this.treeViewRestore.NodeControls.Add(this.restoreName);
            this.restoreSize.DataPropertyName = "Size";
            this.restoreSize.ParentColumn = this.tcRestoreSize;
            this.treeViewRestore.NodeControls.Add(this.restoreSize);
            this.restoreType.DataPropertyName = "Type";
            this.restoreType.ParentColumn = this.tcRestoreType;
            this.treeViewRestore.NodeControls.Add(this.restoreType);
            this.restoreDate.DataPropertyName = "Date";
            this.restoreDate.ParentColumn = this.tcRestoreDate;
            this.treeViewRestore.NodeControls.Add(this.restoreDate);
            this.restoreVersion.DataPropertyName = "Version";
            this.restoreVersion.ParentColumn = this.tcRestoreVersion;
            this.treeViewRestore.NodeControls.Add(this.restoreVersion);
            this.treeViewRestore.UseColumns = true;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.btnRestore);
            this.panel7.Controls.Add(this.btnRestorePause);
            this.panel7.Controls.Add(this.btnRestoreCancel);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(852, 40);
            this.btnRestorePause.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnRestorePause.Location = new System.Drawing.Point(560, 8);
            this.btnRestorePause.Name = "btnRestorePause";
            this.btnRestorePause.Size = new System.Drawing.Size(80, 26);
            this.btnRestorePause.Text = "Pause";
            this.btnRestorePause.Visible = false;
            this.btnRestorePause.Click += new System.EventHandler(this.btnRestorePause_Click);
            this.btnRestoreCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnRestoreCancel.Location = new System.Drawing.Point(646, 8);
            this.btnRestoreCancel.Name = "btnRestoreCancel";
            this.btnRestoreCancel.Size = new System.Drawing.Size(80, 26);
            this.btnRestoreCancel.Text = "Cancel";
            this.btnRestoreCancel.Visible = false;
            this.btnRestoreCancel.Click += new System.EventHandler(this.btnRestoreCancel_Click);
            this.btnRestore.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnRestore.Location = new System.Drawing.Point(732, 8);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(110, 26);
            this.btnRestore.Text = "Restore";
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.lblOperationTitle);
            this.panel8.Controls.Add(this.lblOperationStatus);
            this.panel8.Controls.Add(this.lblOperationTransferred);
            this.panel8.Controls.Add(this.pbOperationProgress);
            this.panel8.Controls.Add(this.picBackupProgress);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(860, 70);
            this.lblOperationTitle.AutoSize = true;
            this.lblOperationTitle.Location = new System.Drawing.Point(8, 4);
            this.lblOperationTitle.Name = "lblOperationTitle";
            this.lblOperationStatus.AutoSize = true;
            this.lblOperationStatus.Location = new System.Drawing.Point(8, 22);
            this.lblOperationStatus.Name = "lblOperationStatus";
            this.lblOperationTransferred.AutoSize = true;
            this.lblOperationTransferred.Location = new System.Drawing.Point(8, 44);
            this.lblOperationTransferred.Name = "lblOperationTransferred";
            this.pbOperationProgress.Location = new System.Drawing.Point(100, 42);
            this.pbOperationProgress.Name = "pbOperationProgress";
            this.pbOperationProgress.Size = new System.Drawing.Size(400, 20);
            this.pbOperationProgress.Visible = false;
            this.picBackupProgress.Location = new System.Drawing.Point(508, 44);
            this.picBackupProgress.Name = "picBackupProgress";
            this.picBackupProgress.Size = new System.Drawing.Size(16, 16);
            this.picBackupProgress.Visible = false;
            // 
            // pnlLoadingData
            // 
            this.pnlLoadingData.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlLoadingData.BackColor = System.Drawing.Color.White;
            this.pnlLoadingData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLoadingData.Controls.Add(this.picLoadingData);
            this.pnlLoadingData.Controls.Add(this.lblLoadingData);
            this.pnlLoadingData.Location = new System.Drawing.Point(200, 280);
            this.pnlLoadingData.Name = "pnlLoadingData";
            this.pnlLoadingData.Size = new System.Drawing.Size(460, 60);
            this.pnlLoadingData.Visible = false;
            this.picLoadingData.Location = new System.Drawing.Point(10, 14);
            this.picLoadingData.Name = "picLoadingData";
            this.picLoadingData.Size = new System.Drawing.Size(32, 32);
            this.lblLoadingData.Location = new System.Drawing.Point(50, 10);
            this.lblLoadingData.Name = "lblLoadingData";
            this.lblLoadingData.Size = new System.Drawing.Size(400, 40);
            this.lblLoadingData.Text = "Working..Please wait";
            this.lblLoadingData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // imlTreeView
            // 
            this.imlTreeView.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(860, 640);
            this.Controls.Add(this.pnlLoadingData);
            this.Controls.Add(this.tabBackupRestore);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ICU Backup";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlNextBackup.ResumeLayout(false);
            this.pnlNextBackup.PerformLayout();
            this.tabBackupRestore.ResumeLayout(false);
            this.tpBackup.ResumeLayout(false);
            this.tpBackup.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.cmnuBackup.ResumeLayout(false);
            this.tpRestore.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.pnlLoadingData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private JalneTia.Controls.Tree.TreeColumn tcName;
        private JalneTia.Controls.Tree.TreeColumn tcSize;
        private JalneTia.Controls.Tree.TreeColumn tcDate;
        private JalneTia.Controls.Tree.TreeColumn tcType;
        private JalneTia.Controls.Tree.TreeColumn tcRestoreName;
        private JalneTia.Controls.Tree.TreeColumn tcRestoreSize;
        private JalneTia.Controls.Tree.TreeColumn tcRestoreType;
        private JalneTia.Controls.Tree.TreeColumn tcRestoreDate;
        private JalneTia.Controls.Tree.TreeColumn tcRestoreVersion;
    }
}
