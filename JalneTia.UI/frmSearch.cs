/*
 * Searches the catalog through Search.SearchFile and lists the matches in a checked list view.
 * Each row carries its FileDetail in Tag, so the action buttons work on exact versions. Load fills
 * the type filter and selects its first entry before any search can run. Restore passes the
 * checked files to a new Restore object, lets the owner veto the start through an event, and
 * forwards progress, completion and a used-space refresh. Delete removes each checked version on
 * the web account and then from the local catalog file, and records the whole batch in one
 * ActivityLog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using JalneTia.BusinessLayer;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Finds backed-up files in the synced catalog by part of their name and type. The checked
    /// matches can be restored, or deleted from the web account; after a delete the window closes
    /// with OK so the caller reloads its restore tree.
    /// </summary>
    public class frmSearch : Form
    {
        #region Events
        /// <summary>
        /// Raised with an empty string after every restore attempt that got past the start check,
        /// and after a delete batch whose log was saved.
        /// </summary>
        public event JalneTiaUsedSpaceEventHandler UpdateUsedSpace;
        /// <summary>
        /// When there is no handler, the restore goes ahead; a handler returning false stops it
        /// before any work or completion event.
        /// </summary>
        public event JalneTiaRestoreOperationStartedEventHandler RestoreOperationStarted;
        public event JalneTiaRestoreOperationCompletedEventHandler RestoreOperationCompleted;
        /// <summary>
        /// Relays each progress report of the Restore object this form creates, through
        /// restore_WSProgress.
        /// </summary>
        public event JalneTiaEventHandler WSProgress;
        #endregion
        #region Private Objects
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// First entry of the type list. A search with it selected passes an empty type, which is
        /// also what Load passes to fetch every file.
        /// </summary>
        private const string AllTypes = "All Types";
        private Panel panel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Panel panel3;
        public TextBox txtSearch;
        public ComboBox cboFileType;
        public GlassButton btnSearch;
        /// <summary>
        /// Has CheckBoxes on. Each row's Tag holds the FileDetail it shows, which GetCheckedFiles
        /// reads back.
        /// </summary>
        public ListView lvSearchResult;
        private ColumnHeader colName;
        private ColumnHeader colPath;
        private ColumnHeader colVersion;
        private ColumnHeader colSize;
        private ColumnHeader colDate;
        private ColumnHeader colEncryption;
        public Label lblResult;
        public GlassButton btnRestore;
        public GlassButton btnDelete;
        public GlassButton btnClose;
        #endregion
        #region Public Constructors
        public frmSearch()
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

        /// <summary>
        /// The type list holds the types found in the catalog; an empty search text matches every
        /// name.
        /// </summary>
        private void frmSearch_Load(object sender, EventArgs e)
        {
            // Added before the catalog types so it stays at index 0, which the last line of Load
            // selects even when the catalog load fails.
            cboFileType.Items.Add(AllTypes);
            try
            {
                // Empty name and type fetch every catalog entry, and each type is added once;
                // catalog types doc, doc, txt give All Types, doc, txt.
                List<FileDetail> allFiles = new Search().SearchFile(string.Empty, string.Empty);
                if (allFiles != null)
                {
                    foreach (FileDetail fileDetail in allFiles)
                    {
                        if (!cboFileType.Items.Contains(fileDetail.Type))
                            cboFileType.Items.Add(fileDetail.Type);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logged, so the list keeps the all-types entry plus any types added before
                // the failure.
                ErrorLogger.Write(ex);
            }
            cboFileType.SelectedIndex = 0;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Whitespace-only text counts as empty, so this button never runs the match-everything
            // search that Load uses.
            if (txtSearch.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter the name or a part of the name of the file to search.", "Nothing to search", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Old rows are cleared first, so a search returning null leaves the list empty and
            // reports 0 file(s) found.
            lvSearchResult.Items.Clear();
            // cboFileType is a DropDownList, so its Text is the selected entry, and the sentinel
            // becomes an empty type.
            string fileType = cboFileType.Text == AllTypes ? string.Empty : cboFileType.Text;
            List<FileDetail> files = new Search().SearchFile(txtSearch.Text.Trim(), fileType);
            if (files != null)
            {
                foreach (FileDetail fileDetail in files)
                {
                    // The cell order must match the designer columns: name, path, version, size,
                    // date, encryption. Size goes through decimal into the unit formatter.
                    ListViewItem item = new ListViewItem(new string[] {
                        fileDetail.Name,
                        fileDetail.Fullpath,
                        fileDetail.Version,
                        BusinessLayer.CommonFunction.GetFileSizeInUnit(Convert.ToDecimal(fileDetail.Size)),
                        fileDetail.LastModified,
                        Configuration.CommonFunction.GetEncryptionTypeForList(fileDetail.IsEncoded, fileDetail.IsCustomKeyEncoded) });
                    // Kept so that restore and delete act on the exact FileDetail, version
                    // included, rather than on the displayed text.
                    item.Tag = fileDetail;
                    lvSearchResult.Items.Add(item);
                }
            }
            lblResult.Text = lvSearchResult.Items.Count + " file(s) found";
        }

        /// <summary>
        /// Follows the order of the list's checked items. It returns an empty list when nothing is
        /// checked, which both action handlers refuse.
        /// </summary>
        private List<FileDetail> GetCheckedFiles()
        {
            List<FileDetail> files = new List<FileDetail>();
            foreach (ListViewItem item in lvSearchResult.CheckedItems)
                files.Add((FileDetail)item.Tag);
            return files;
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            List<FileDetail> files = GetCheckedFiles();
            if (files.Count == 0)
            {
                MessageBox.Show("Please select atleast one file to restore.", "Nothing to restore", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The caller may refuse, e.g. while a backup is running.
            if (RestoreOperationStarted != null && !RestoreOperationStarted())
                return;
            // Once this block is entered, the finally block resets the cursor and raises the
            // completion and used-space events even after a failed restore, so each accepted start
            // is paired with one completion.
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Restore restore = new Restore();
                // Subscribed before RestoreFile so every progress report during that call reaches
                // WSProgress.
                restore.WSProgress += this.restore_WSProgress;
                restore.RestoreFile(files);
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                if (RestoreOperationCompleted != null) RestoreOperationCompleted();
                if (UpdateUsedSpace != null) UpdateUsedSpace(string.Empty);
            }
        }

        /// <summary>
        /// Passes the arguments through unchanged; with no subscriber, the reports are dropped.
        /// </summary>
        private void restore_WSProgress(string guid, int progressPercentage, string message)
        {
            if (WSProgress != null) WSProgress(guid, progressPercentage, message);
        }

        /// <summary>
        /// Deletes the checked versions from the web account and the local catalog, logs the
        /// deletion as the main window's delete does, and closes with OK.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            List<FileDetail> files = GetCheckedFiles();
            if (files.Count == 0)
            {
                MessageBox.Show("Please select atleast one file to delete.", "Nothing to delete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // No is the default button, so pressing Enter on the prompt cancels the delete.
            if (MessageBox.Show("All the selected files will be deleted permanently.\n\n Are you sure you want to delete these files?",
                "Warning!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                return;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Search search = new Search();
                LocalFileCatalogManager localFileCatalogManager = new LocalFileCatalogManager();
                // Built by plain concatenation, so CurrentUserFolderPath must end with a path
                // separator.
                string localFileCatalogPath = GlobalSettings.Instance.CurrentUserFolderPath + "FileCatalog.XML";
                // One log entry covers the whole batch, with one InnerDetails per checked file.
                ActivityLog activityLog = new ActivityLog();
                activityLog.OperationType = OperationType.Delete.ToString();
                activityLog.StartTime = Convert.ToString(DateTime.Now);
                foreach (FileDetail fileDetail in files)
                {
                    InnerDetails innerDetails = new InnerDetails();
                    innerDetails.OperationType = OperationType.Delete.ToString();
                    innerDetails.FileName = fileDetail.Fullpath;
                    innerDetails.FileSize = fileDetail.Size;
                    innerDetails.FileVersion = fileDetail.Version;
                    innerDetails.FileLastModified = fileDetail.LastModified;
                    innerDetails.StartTime = Convert.ToString(DateTime.Now);
                    // The inner try keeps one failing file from stopping the batch. A failed or
                    // refused delete is still timed and added to the log.
                    try
                    {
                        // Only a version deleted on the web account leaves the local catalog.
                        if (search.DeleteFile(fileDetail.Fullpath, fileDetail.Version))
                            localFileCatalogManager.DeleteFileVersionFromFileCatalog(localFileCatalogPath, fileDetail.Fullpath, fileDetail.Version);
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.Write(ex);
                    }
                    innerDetails.EndTime = Convert.ToString(DateTime.Now);
                    activityLog.InnerDetails.Add(innerDetails);
                }
                // Save runs once after the loop. If it throws, the outer catch logs the error and
                // UpdateUsedSpace is skipped.
                activityLog.EndTime = Convert.ToString(DateTime.Now);
                activityLog.Save();
                if (UpdateUsedSpace != null) UpdateUsedSpace(string.Empty);
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            // Reached after either path, so the form returns OK whenever the user confirmed,
            // whatever happened to the individual deletes.
            this.Cursor = Cursors.Default;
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
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.cboFileType = new System.Windows.Forms.ComboBox();
            this.btnSearch = new GlassButton();
            this.lvSearchResult = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colPath = new System.Windows.Forms.ColumnHeader();
            this.colVersion = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.colEncryption = new System.Windows.Forms.ColumnHeader();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblResult = new System.Windows.Forms.Label();
            this.btnRestore = new GlassButton();
            this.btnDelete = new GlassButton();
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
            this.label1.Text = "Search Backed Up Files";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(12, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(600, 20);
            this.label2.Text = "Find files on your web account, then restore or delete the checked ones.";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.Text = "File name:";
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(75, 65);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(280, 20);
            this.txtSearch.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(368, 68);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.Text = "Type:";
            // 
            // cboFileType
            // 
            this.cboFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileType.Location = new System.Drawing.Point(408, 65);
            this.cboFileType.Name = "cboFileType";
            this.cboFileType.Size = new System.Drawing.Size(180, 21);
            this.cboFileType.TabIndex = 2;
            // 
            // btnSearch
            // 
            this.btnSearch.BackColor = System.Drawing.Color.Silver;
            this.btnSearch.CornerRadius = 3;
            this.btnSearch.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnSearch.ForeColor = System.Drawing.Color.Black;
            this.btnSearch.Location = new System.Drawing.Point(612, 63);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnSearch.Size = new System.Drawing.Size(78, 24);
            this.btnSearch.TabIndex = 3;
            this.btnSearch.Text = "&Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // lvSearchResult
            // 
            this.lvSearchResult.CheckBoxes = true;
            this.lvSearchResult.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colPath,
            this.colVersion,
            this.colSize,
            this.colDate,
            this.colEncryption});
            this.lvSearchResult.FullRowSelect = true;
            this.lvSearchResult.Location = new System.Drawing.Point(6, 95);
            this.lvSearchResult.Name = "lvSearchResult";
            this.lvSearchResult.Size = new System.Drawing.Size(688, 260);
            this.lvSearchResult.TabIndex = 4;
            this.lvSearchResult.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 130;
            // 
            // colPath
            // 
            this.colPath.Text = "Path";
            this.colPath.Width = 220;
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
            // colEncryption
            // 
            this.colEncryption.Text = "Encryption";
            this.colEncryption.Width = 70;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::JalneTia.UI.Properties.Resources.Bottom_BG;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.lblResult);
            this.panel3.Controls.Add(this.btnRestore);
            this.panel3.Controls.Add(this.btnDelete);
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
            // frmSearch
            // 
            this.AcceptButton = this.btnSearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(700, 404);
            this.Controls.Add(this.lvSearchResult);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.cboFileType);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSearch";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Find";
            this.Load += new System.EventHandler(this.frmSearch_Load);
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
