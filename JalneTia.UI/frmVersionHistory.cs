/*
 * Lists files in one of two modes, chosen by the form's Tag before it loads, and acts on them
 * through the business layer. In history mode each row is one stored version of a single file.
 * Restore passes the selected version to a Restore object; Delete removes it from the web account
 * and then from the local catalog. In sync mode the rows come from the shared FileList and carry
 * check boxes, and Synchronize removes each checked file from both places. Each row keeps its
 * FileDetail in Tag, and the events let the owner refuse a restore, follow its progress and
 * refresh used space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using JalneTia.BusinessLayer;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// With a file path in Tag, lists the stored versions of that file: one can be restored, or
    /// deleted (the window then closes with OK). With "Sync" in Tag, lists the backed-up files
    /// that are gone from this computer (GlobalSettings.FileList); Synchronize removes the checked
    /// ones from the web account and closes with OK.
    /// </summary>
    public class frmVersionHistory : Form
    {
        #region Events
        /// <summary>
        /// Raised with an empty string after a restore or a delete, so the owner can refresh its
        /// used-space display.
        /// </summary>
        public event JalneTiaUsedSpaceEventHandler UpdateUsedSpace;
        /// <summary>
        /// A handler that returns false stops the restore before any Restore object is created.
        /// </summary>
        public event JalneTiaRestoreOperationStartedEventHandler RestoreOperationStarted;
        public event JalneTiaRestoreOperationCompletedEventHandler RestoreOperationCompleted;
        /// <summary>
        /// Carries progress from the Restore object created in btnRestore_Click, relayed by
        /// restore_WSProgress.
        /// </summary>
        public event JalneTiaEventHandler WSProgress;
        #endregion
        #region Private Objects
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private Panel panel3;
        public ListView lvFiles;
        private ColumnHeader colName;
        private ColumnHeader colPath;
        private ColumnHeader colVersion;
        private ColumnHeader colSize;
        private ColumnHeader colDate;
        public Label lblResult;
        public GlassButton btnRestore;
        public GlassButton btnDelete;
        public GlassButton btnSynchronize;
        public GlassButton btnClose;
        #endregion
        #region Public Constructors
        public frmVersionHistory()
        {
            InitializeComponent();
        }
        #endregion
        #region Cleaning Resources
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private bool IsSync
        {
            // Calling Equals on the literal copes with a null Tag. The result is true only when
            // Tag is the string "Sync"; any other value selects history mode.
            get { return "Sync".Equals(this.Tag); }
        }

        private string CatalogFile
        {
            // The file name is joined by plain concatenation, so CurrentUserFolderPath must end
            // with a separator; for example, X:\Backup\ gives X:\Backup\FileCatalog.XML.
            get { return GlobalSettings.Instance.CurrentUserFolderPath + "FileCatalog.XML"; }
        }

        private void frmVersionHistory_Load(object sender, EventArgs e)
        {
            // This stays null when Tag is null, and the early return below then leaves the list
            // empty.
            List<FileDetail> files = null;
            try
            {
                if (IsSync)
                {
                    this.Text = "Synchronize";
                    label1.Text = "Synchronize Web Account";
                    label2.Text = "These backed-up files are no longer on this computer. Check the ones to remove from your web account.";
                    // Only sync mode shows check boxes. btnSynchronize_Click reads CheckedItems,
                    // while the history buttons read SelectedItems.
                    lvFiles.CheckBoxes = true;
                    btnRestore.Visible = false;
                    btnDelete.Visible = false;
                    btnSynchronize.Visible = true;
                    // In sync mode the rows come from the list held in GlobalSettings; this method
                    // does not reload it.
                    files = GlobalSettings.Instance.FileList;
                }
                else if (this.Tag != null)
                {
                    // In history mode Tag holds the file's full path, which is shown as the
                    // subtitle and passed to the history lookup.
                    label2.Text = this.Tag.ToString();
                    files = new FileHistory().LoadFileVersionHistory(this.Tag.ToString());
                }
                if (files == null) return;
                foreach (FileDetail fileDetail in files)
                {
                    // The cells follow the column order Name, Path, Version, Size, Date Modified.
                    // Size goes through Convert.ToDecimal, and an exception there ends the loop
                    // through the catch below, so rows after it are not added.
                    ListViewItem item = new ListViewItem(new string[] {
                        Path.GetFileName(fileDetail.Fullpath),
                        fileDetail.Fullpath,
                        fileDetail.Version,
                        BusinessLayer.CommonFunction.GetFileSizeInUnit(Convert.ToDecimal(fileDetail.Size)),
                        fileDetail.LastModified });
                    // The FileDetail stays in Tag so the button handlers get it back without
                    // parsing the column text.
                    item.Tag = fileDetail;
                    lvFiles.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            // This also runs after the catch, so the count shows however many rows were added
            // before a failure; for example, it reads "0 file(s)" when loading throws at once.
            lblResult.Text = lvFiles.Items.Count + " file(s)";
        }

        private FileDetail GetSelectedVersion()
        {
            // MultiSelect is off, so at most one row is selected and index 0 is the only
            // candidate; a null return tells the caller to stop.
            if (lvFiles.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select a version first.", "No version selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            return (FileDetail)lvFiles.SelectedItems[0].Tag;
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            FileDetail fileDetail = GetSelectedVersion();
            if (fileDetail == null) return;
            // The caller may refuse, e.g. while a backup is running.
            if (RestoreOperationStarted != null && !RestoreOperationStarted())
                return;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Restore restore = new Restore();
                restore.WSProgress += this.restore_WSProgress;
                // RestoreFile takes a list, so the single version is wrapped in a one-element
                // list.
                restore.RestoreFile(new List<FileDetail> { fileDetail });
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                // These calls sit in finally, so once the owner has allowed the restore to start,
                // it is told the restore ended even when the restore threw.
                if (RestoreOperationCompleted != null) RestoreOperationCompleted();
                if (UpdateUsedSpace != null) UpdateUsedSpace(string.Empty);
            }
        }

        private void restore_WSProgress(string guid, int progressPercentage, string message)
        {
            // Passes each progress report unchanged to this form's WSProgress subscribers, if
            // there are any.
            if (WSProgress != null) WSProgress(guid, progressPercentage, message);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            FileDetail fileDetail = GetSelectedVersion();
            if (fileDetail == null) return;
            // Button2 (No) is the default, so pressing Enter declines the delete.
            if (MessageBox.Show("Version " + fileDetail.Version + " of this file will be deleted permanently.\n\n Are you sure?",
                "Warning!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                return;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The catalog entry is removed only when the web-side delete returns true, so the
                // catalog keeps a version whose online delete did not succeed.
                if (new FileHistory().DeleteFile(fileDetail.Fullpath, fileDetail.Version))
                    new LocalFileCatalogManager().DeleteFileVersionFromFileCatalog(CatalogFile, fileDetail.Fullpath, fileDetail.Version);
                if (UpdateUsedSpace != null) UpdateUsedSpace(string.Empty);
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            this.Cursor = Cursors.Default;
            // This line is reached after a success, a false result or a logged exception alike, so
            // OK means a delete was attempted.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Every version of each checked file goes from the web account and from the local
        /// catalog, so the rebuilt restore tree no longer shows it.
        /// </summary>
        private void btnSynchronize_Click(object sender, EventArgs e)
        {
            if (lvFiles.CheckedItems.Count == 0)
            {
                MessageBox.Show("Please select atleast one file to synchronize.", "Nothing to synchronize", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // One Sync object is used for every checked item.
                Sync sync = new Sync();
                // An exception on any item leaves the loop through the catch, so later checked
                // items are not processed.
                foreach (ListViewItem item in lvFiles.CheckedItems)
                {
                    FileDetail fileDetail = (FileDetail)item.Tag;
                    // Where btnDelete_Click passes a single version, this passes an empty version
                    // string, and the catalog entry goes only when the web-side removal reports
                    // true.
                    if (sync.PerformSynchronization(fileDetail))
                        new LocalFileCatalogManager().DeleteFileVersionFromFileCatalog(CatalogFile, fileDetail.Fullpath, string.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            this.Cursor = Cursors.Default;
            // As in btnDelete_Click, OK is set even after a logged exception.
            this.DialogResult = DialogResult.OK;
        }

        #region Designer Code
        /// <summary>
        /// Designer method
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lvFiles = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colPath = new System.Windows.Forms.ColumnHeader();
            this.colVersion = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblResult = new System.Windows.Forms.Label();
            this.btnRestore = new GlassButton();
            this.btnDelete = new GlassButton();
            this.btnSynchronize = new GlassButton();
            this.btnClose = new GlassButton();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::JalneTia.UI.Properties.Resources.logo_BG;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(700, 57);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(148, 13);
            this.label1.Text = "File Version History";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(12, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(600, 20);
            this.label2.Text = string.Empty;
            // 
            // lvFiles
            // 
            this.lvFiles.HideSelection = false;
            this.lvFiles.MultiSelect = false;
            this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colPath,
            this.colVersion,
            this.colSize,
            this.colDate});
            this.lvFiles.FullRowSelect = true;
            this.lvFiles.Location = new System.Drawing.Point(6, 63);
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.Size = new System.Drawing.Size(688, 292);
            this.lvFiles.TabIndex = 4;
            this.lvFiles.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 150;
            // 
            // colPath
            // 
            this.colPath.Text = "Path";
            this.colPath.Width = 270;
            // 
            // colVersion
            // 
            this.colVersion.Text = "Version";
            this.colVersion.Width = 50;
            // 
            // colSize
            // 
            this.colSize.Text = "Size";
            this.colSize.Width = 70;
            // 
            // colDate
            // 
            this.colDate.Text = "Date Modified";
            this.colDate.Width = 130;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::JalneTia.UI.Properties.Resources.Bottom_BG;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.lblResult);
            this.panel3.Controls.Add(this.btnRestore);
            this.panel3.Controls.Add(this.btnDelete);
            this.panel3.Controls.Add(this.btnSynchronize);
            this.panel3.Controls.Add(this.btnClose);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 362);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(700, 42);
            this.panel3.TabIndex = 5;
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.BackColor = System.Drawing.Color.Transparent;
            this.lblResult.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblResult.ForeColor = System.Drawing.Color.White;
            this.lblResult.Location = new System.Drawing.Point(11, 13);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(100, 13);
            // 
            // btnRestore
            // 
            this.btnRestore.BackColor = System.Drawing.Color.Silver;
            this.btnRestore.CornerRadius = 3;
            this.btnRestore.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnRestore.ForeColor = System.Drawing.Color.Black;
            this.btnRestore.Location = new System.Drawing.Point(447, 8);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnRestore.Size = new System.Drawing.Size(78, 24);
            this.btnRestore.TabIndex = 0;
            this.btnRestore.Text = "&Restore";
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.Silver;
            this.btnDelete.CornerRadius = 3;
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnDelete.ForeColor = System.Drawing.Color.Black;
            this.btnDelete.Location = new System.Drawing.Point(531, 8);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnDelete.Size = new System.Drawing.Size(78, 24);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSynchronize
            // 
            this.btnSynchronize.BackColor = System.Drawing.Color.Silver;
            this.btnSynchronize.CornerRadius = 3;
            this.btnSynchronize.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnSynchronize.ForeColor = System.Drawing.Color.Black;
            this.btnSynchronize.Location = new System.Drawing.Point(511, 8);
            this.btnSynchronize.Name = "btnSynchronize";
            this.btnSynchronize.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnSynchronize.Size = new System.Drawing.Size(98, 24);
            this.btnSynchronize.TabIndex = 1;
            this.btnSynchronize.Text = "S&ynchronize";
            this.btnSynchronize.Visible = false;
            this.btnSynchronize.Click += new System.EventHandler(this.btnSynchronize_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Silver;
            this.btnClose.CornerRadius = 3;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnClose.ForeColor = System.Drawing.Color.Black;
            this.btnClose.Location = new System.Drawing.Point(615, 8);
            this.btnClose.Name = "btnClose";
            this.btnClose.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnClose.Size = new System.Drawing.Size(78, 24);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Close";
            // 
            // frmVersionHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(700, 404);
            this.Controls.Add(this.lvFiles);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmVersionHistory";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "File Version History";
            this.Load += new System.EventHandler(this.frmVersionHistory_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
