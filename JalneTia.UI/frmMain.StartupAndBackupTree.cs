/*
 * Runs the main window's startup, its background backup, and the gathering of files checked in the
 * backup tree. The constructor wires two BackgroundWorkers: one runs a Backup over a file list,
 * and the other refreshes the restore tree. frmMain_Load sets the encryption icon, the title and
 * the account switcher. frmMain_Shown then checks the version and the schedule, wires the tree
 * events, and either resumes or deletes an incomplete earlier backup.
 * GetSelectedItemsFromBackupTreeRecursively walks the checked nodes and turns them into FileDetail
 * entries, using AddAllFilesUnderThisNodeToBackupFileList and IsExcludeFolder, and
 * FillBackupListView shows the result. Flags such as IsReloadRestoreTree, IsCancelBackupSet and
 * totalBackupFileCounter are fields shared between the UI thread and the worker callbacks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using JalneTia.BusinessLayer;
using System.ComponentModel;
using JalneTia.Configuration;
using JalneTia.Controls.Tree;
using JalneTia.Controls;
using JalneTia.Configuration.PopupControl;
using JalneTia.Controls.Tree.NodeControls;
using JalneTia.Controls.SkinRenderer;
using System.Drawing;
using System.Collections;
using System.Windows;

namespace JalneTia.UI
{
    public partial class frmMain : Form
    {
        #region Delegates

        #endregion Delegates

        #region Private Varibales

        private IContainer components = null;

        /// <summary>
        /// Starts true. AsyncBackupOperation sets it on success, the worker's completion handler
        /// then overwrites it with the parsed "True"/"False" result, and tsbFind_Click forces it to
        /// true before asking for a restore-tree refresh.
        /// </summary>
        private bool IsReloadRestoreTree = true;
        private String BackupOperationTitleBeforeSearchAndDelete = String.Empty;
        /// <summary>
        /// Goes up by one for each existing file seen during a scan, including non-.pst files in an
        /// "outlook" folder that are not added. Because it starts at 1, it reads N+1 after N files
        /// unless it is reset elsewhere.
        /// </summary>
        private int totalBackupFileCounter = 1;
        private String lastBackupFileName = String.Empty;
        private Boolean IsLastSessionFavourite = false;

        //flags for pause backup operation
        private Boolean IsPauseBackup = false;
        /// <summary>
        /// Set and read by pause and cancel handling for the running backup.
        /// </summary>
        private Boolean IsCancelBackup = false;
        /// <summary>
        /// Set to true by tsbFind_Click before the restore tree is refreshed for a search.
        /// </summary>
        private Boolean IsLoadSearch = false;
        /// <summary>
        /// True only while ResumeBackupOperation runs from frmMain_Shown; a finally block clears it
        /// even if the resume throws.
        /// </summary>
        private Boolean IsPreviousBackupSession = false;
        /// <summary>
        /// Checked at the start of every directory visited by
        /// AddAllFilesUnderThisNodeToBackupFileList. Once it is true, no further directories are
        /// entered, but files already being listed in the current directory are still added.
        /// </summary>
        private Boolean IsCancelBackupSet = false;
        private Boolean IsDownloadRestoreTreeFirstTime = true;
        /// <summary>
        /// Runs AsyncBackupOperation off the UI thread; its argument must be a
        /// List&lt;FileDetail&gt;.
        /// </summary>
        private BackgroundWorker bw_AsyncWorker = new BackgroundWorker();
        /// <summary>
        /// Runs AsyncRefreshRestoreTree; its completion handler is not attached here.
        /// </summary>
        private BackgroundWorker bw_LoadRestoreTree = new BackgroundWorker();

        #endregion Private Varibales

        #region Class Constructor

        /// <summary>
        /// Sets double buffering and painting styles, builds the designer controls, creates the
        /// popup tooltip, and wires the two background workers.
        /// </summary>
        public frmMain()
        {
            this.DoubleBuffered = true;
            // Painting is done by the form itself in WM_PAINT, into an off-screen buffer, and the
            // form repaints on resize, which cuts flicker on this control-heavy window.
            SetStyle(ControlStyles.ContainerControl |
                    ControlStyles.UserPaint |
                    ControlStyles.ResizeRedraw |
                    ControlStyles.SupportsTransparentBackColor |
                    ControlStyles.AllPaintingInWmPaint
                    | ControlStyles.OptimizedDoubleBuffer, true);
            System.Windows.Forms.Application.DoEvents();
            InitializeComponent();

            // A failure while building the popup tooltip is only logged, so construction goes on
            // and toolTip may stay unset.
            try
            {
                customToolTip = new CustomToolTip();
                toolTip = new Popup(customToolTip);
                toolTip.AutoClose = true;
                toolTip.FocusOnOpen = false;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }

            // Progress and cancellation are turned on so the backup worker can be paused,
            // cancelled and report progress. Its completion handler copies the worker's string
            // result into IsReloadRestoreTree.
            bw_AsyncWorker.WorkerReportsProgress = true;
            bw_AsyncWorker.WorkerSupportsCancellation = true;
            bw_AsyncWorker.DoWork += new DoWorkEventHandler(
                   AsyncBackupOperation);            
            bw_AsyncWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(bw_AsyncWorker_RunWorkerCompleted);

            // The restore-tree worker's RunWorkerCompleted handler is attached by refreshRestoreTree.
            bw_LoadRestoreTree.WorkerReportsProgress = true;
            bw_LoadRestoreTree.WorkerSupportsCancellation = true;
            bw_LoadRestoreTree.DoWork += new DoWorkEventHandler(
                   AsyncRefreshRestoreTree);
        }

        #endregion Class Constructor

        #region Events

        /// <summary>
        /// Runs on the UI thread after AsyncBackupOperation ends. e.Result is "True" or "False",
        /// and Convert.ToBoolean parses it. If the worker's outer catch fired before a result was
        /// set, the result is null, which converts to false.
        /// </summary>
        private void bw_AsyncWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                IsReloadRestoreTree = Convert.ToBoolean(e.Result);
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        #endregion Events
        /// <summary>
        /// Runs on the worker thread and blocks until Backup.BackupFile returns. A fresh Backup is
        /// created on every run, so its event handlers never pile up across runs. If the argument
        /// is not a List&lt;FileDetail&gt;, the cast throws into the outer catch, which only logs
        /// it.
        /// </summary>
        private void AsyncBackupOperation(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<FileDetail> lstBackupFileList = (List<FileDetail>)e.Argument;
                Backup backup = new Backup();
                // Each of the four handlers is raised on this worker thread and must marshal to
                // the UI itself, as backup_WSProgress does.
                backup.WSProgress +=
                                             new JalneTiaEventHandler(backup_WSProgress);
                backup.UpdateUsedSpace +=
                    new JalneTiaUsedSpaceEventHandler(backup_UpdateUsedSpace);
                backup.LastBackupFile +=
             new JalneTiaLastBackupFileEventHandler(backup_LastBackupFile);
                backup.FileSizeExceededAvailableSpace +=
          new JalneTiaFileSizeExceededEventHandler(backup_FileSizeExceededAvailableSpace);
                bool returnValue = false;
                // Blocks this worker thread until the whole list has been sent; the progress,
                // used-space, last-file and space-exceeded events are raised while it runs. A
                // backup that throws counts as failed, and the panel below is still reset.
                try
                {
                    returnValue = backup.BackupFile(lstBackupFileList, false, String.Empty);
                }
                catch (Exception ex)
                {
                    ErrorLogger.Write(ex);
                }

                // On success the server is marked as unsynchronized and the restore tree is
                // flagged for a reload. The string result is what
                // bw_AsyncWorker_RunWorkerCompleted parses afterwards.
                if (returnValue)
                {

                    JalneTia.BusinessLayer.CommonFunction.SetIsServerSynchronized(false);
                    IsReloadRestoreTree = true;
                    e.Result = "True";
                }
                else
                {
                    e.Result = "False";
                }

                // Control.Invoke runs the delegate on the UI thread and waits for it. The backup
                // panel is reset (buttons, labels, progress bar, pending list) whether the backup
                // succeeded or failed.
                btnStartBackup.Invoke(new System.Windows.Forms.MethodInvoker(delegate()
                {
                    Application.DoEvents();
                    btnStartBackup.Enabled = true;
                    this.Cursor = Cursors.Default;
                    btnPause.Visible = false;
                    btnCancel.Visible = false;
                    lblOperationStatus.Text = "";
                    lblOperationTitle.Text = "";
                    pbOperationProgress.Value = 0;
                    lblOperationTransferred.Text = String.Empty;
                    pbOperationProgress.Visible = false;
                    picBackupProgress.Visible = false;
                    lblDragDropMessage.Visible = true;
                    lvBackupListView.Items.Clear();
                    btnAddToBackupList.Enabled = true;
                    btnClearBackupList.Enabled = true;
                    Application.DoEvents();

                    if (!(lvBackupListView.Items.Count > 0))
                    {
                        lblDragDropMessage.Visible = true;
                    }
                }));
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Raised on the backup worker thread. Invoke moves the call onto the UI thread before
        /// RestoreWebServiceProgress updates controls, and any marshalling failure is logged.
        /// </summary>
        private void backup_WSProgress(
         String guid, int progressPercentage, String message)
        {
            try
            {
                lblOperationStatus.Invoke(new MethodInvoker(delegate()
                {
                    RestoreWebServiceProgress(guid, progressPercentage, message);
                }));
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        #region Toolbar Events

        /// <summary>
        /// toolStripButton8 and toolStripButton4 both open the same activity log as a modal dialog.
        /// </summary>
        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            frmActivityLog f = new frmActivityLog();
            f.ShowDialog();
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            frmInfo f = new frmInfo();
            f.ShowDialog();
        }

        /// <summary>
        /// Opens frmMessage modally without a version set, unlike the update prompt in
        /// frmMain_Shown.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            frmMessage f = new frmMessage();
            f.ShowDialog();
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            frmActivityLog f = new frmActivityLog();
            f.ShowDialog();
        }

        #endregion Toolbar Events

        #region Form Events

        /// <summary>
        /// Sets up the UI state that does not depend on the server. Each part has its own try, so a
        /// failure in the encryption icon or the account setup does not stop the rest.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Startup always marks the server as unsynchronized and flags the first sync.
                JalneTia.BusinessLayer.CommonFunction.SetIsServerSynchronized(false);

                GlobalSettings.Instance.IsFirstTimeSync = true;
                bool isCompEncrypSelected = GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption;
                bool isCustomEncryption = GlobalSettings.Instance.UserSettings.HasCustomKey;
                // The two booleans are passed as "True"/"False" strings. Only "None", "System" and
                // "Custom" change the icon; any other result leaves the designer image in place.
                string encryptionType = JalneTia.Configuration.CommonFunction.GetEncryptionTypeForList(isCompEncrypSelected.ToString(), isCustomEncryption.ToString());
                switch (encryptionType)
                {
                    case "None":
                        {
                            this.picEncryptionType.Image = JalneTia.UI.Properties.Resources.encNone;
                            break;
                        }
                    case "System":
                        {
                            this.picEncryptionType.Image = JalneTia.UI.Properties.Resources.encSystem;
                            break;
                        }
                    case "Custom":
                        {
                            this.picEncryptionType.Image = JalneTia.UI.Properties.Resources.encCustom;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }

            toolStrip2.Renderer = new WindowsVistaRenderer();
            menuStrip1.Renderer = new WindowsVistaRenderer();
            btnRestore.Visible = false;

            try
            {
                // The title is built as "ICU Backup (version <assembly version>) Logged in as
                // <user name>".
                this.Text = "ICU Backup" + " (version " +
                                                      System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()
                                                      + ")" + " Logged in as " + GlobalSettings.Instance.UserSettings.UserName.ToString();

                //Code for Admin Panel 
                if (GlobalSettings.Instance.UserSettings.UserType == UserType.Master)
                {
                    cboAccount.Items.AddRange(GlobalSettings.Instance.
                                                                UserSettings.ChildUsers.ToArray());
                    cboAccount.Items.Add(GlobalSettings.Instance.UserSettings.UserName);
                    cboAccount.Text = GlobalSettings.Instance.UserSettings.UserName;
                    cboAccount.Visible = true;
                    lblSwitchTo.Visible = true;
                }
                else
                {
                    cboAccount.Visible = false;
                    lblSwitchTo.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }

            // The auto-selection settings are deserialized again each time the form loads.
            if (AutoSelectionSettings.DeSerialize().IsActivateSettings)
            {
                lblAutoSelectionNotify.Visible = true;
                lblAutoSelectionNotify.Text = "Your Favourite Items Will Be Backed Up";
            }
            else
            {
                lblAutoSelectionNotify.Visible = false;
            }

            attachmentColumn.DefaultCellStyle.NullValue = null;
            imlTreeView.ImageSize = new Size(16, 16);
            imlTreeView.TransparentColor = Color.Magenta;

            imlTreeView.ImageSize = new Size(16, 16);

            // Runs outside any try, so an exception from LoadSavedBackupList leaves frmMain_Load.
            LoadSavedBackupList();

        }

        /// <summary>
        /// Lists saved backup lists stored as files in the user folder. The extension is dropped,
        /// and only names starting with "sdbs_" are kept, shown without those five characters, so
        /// "sdbs_Work.xml" appears as "Work". Directory.GetFiles throws if the folder is missing.
        /// </summary>
        private void LoadSavedBackupList()
        {
            String[] files = Directory.GetFiles(GlobalSettings.Instance.CurrentUserFolderPath);
            for (int i = 0; i < files.Length; i++)
            {
                String file = files[i];
                String fName = Path.GetFileNameWithoutExtension(file);
                if (fName.StartsWith("sdbs_")) cboSavedBackupList.Items.Add(fName.Substring(5));
            }
        }

        /// <summary>
        /// Asks the server for the used space; the overload below takes a value that is already
        /// known.
        /// </summary>
        private String SetUsedSpace()
        {
            return SetUsedSpaceBase(String.Empty);
        }
        private String SetUsedSpace(String locallyCalculatedUsedSpace)
        {
            return SetUsedSpaceBase(locallyCalculatedUsedSpace);
        }

        /// <summary>
        /// A null or empty argument makes it fetch the used space through GetUsedSpace; any other
        /// value is shown as given. With used space "X", allocated space 10 and unit GB, the label
        /// reads "X | 10 GB".
        /// </summary>
        private String SetUsedSpaceBase(String locallyCalculatedUsedSpace)
        {
            String spaceUsed = String.Empty;
            if (String.IsNullOrEmpty(locallyCalculatedUsedSpace))
            {
                spaceUsed = JalneTia.BusinessLayer.CommonFunction.GetUsedSpace();
            }
            else
            {
                spaceUsed = locallyCalculatedUsedSpace;
            }
            String allocatedSpace = GlobalSettings.Instance.UserSettings.AllocatedSpace.ToString();
            String allocationUnit = GlobalSettings.Instance.UserSettings.AllocatedUnit.ToString();
            // Invoke lets this run from the worker thread as well as the UI thread; either way the
            // used-space string is returned to the caller.
            lblSpaceUsed.Invoke(new System.Windows.Forms.MethodInvoker(delegate()
            {
                lblSpaceUsed.Text = spaceUsed +
                                                     " " + "|" + " " + allocatedSpace + " " + allocationUnit;
            }
            ));
            return spaceUsed;
        }

        /// <summary>
        /// Reloads the saved schedule list and shows the first entry's next run time. An empty list
        /// or a failed load throws to frmMain_Shown, which hides the label.
        /// </summary>
        private void DisplayNextScheduleTime()
        {
            JalneTia.BackupScheduler.ScheduleList.DeSerialize();
            JalneTia.BackupScheduler.Schedule s = (JalneTia.BackupScheduler.Schedule)JalneTia.BackupScheduler.Scheduler.GetScheduleList()[0];
            lblNextScheduledBackup.Text = String.Empty;
            // The label is hidden only when the run time's text form is empty; otherwise that text
            // is appended to the caption.
            if (String.IsNullOrEmpty(s.NextInvokeTime.ToString()))
            {
                lblNextScheduledBackup.Visible = false;
                lblNextScheduledBackup.Text = String.Empty;
            }
            else
            {
                lblNextScheduledBackup.Text = "Next Scheduled Backup:" + s.NextInvokeTime.ToString();
                lblNextScheduledBackup.Visible = true;
            }
        }


        /// <summary>
        /// Runs the startup sequence once the form is visible: update check, schedule label, login
        /// form hiding, key reset, tree wiring, then detection of an incomplete earlier backup. The
        /// loading panel and wait cursor stay up until one of the two exit points resets them.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    String latestVersionString;

                    // Any difference between the local assembly version string and the server's
                    // string triggers the prompt, not only a newer server version. On Yes, the
                    // installer download is started, processes with a fixed name are killed, and
                    // then this process is killed. Errors in this block are swallowed by the empty
                    // catch.
                    if (!String.IsNullOrEmpty(GlobalSettings.Instance.UserSettings.AppVersionOnLiveServer))
                    {
                        latestVersionString = GlobalSettings.Instance.UserSettings.AppVersionOnLiveServer;
                        String localVersionString = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        if (!(localVersionString.Equals(latestVersionString)))
                        {
                            frmMessage f = new frmMessage();
                            f.SetVersion(localVersionString, latestVersionString);
                            DialogResult d = f.ShowDialog();
                            if (d == DialogResult.Yes)
                            {
                                try
                                {
                                    System.Diagnostics.Process.Start("http://updates.example/download/Setup.exe");
                                    System.Diagnostics.Process[] p = System.Diagnostics.Process.GetProcessesByName("GarreLix Scheduler");
                                    foreach (System.Diagnostics.Process proc in p)
                                    {
                                        proc.Kill();
                                    }
                                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                                }
                                catch (Exception ex)
                                {
                                    ErrorLogger.Write(ex);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

                // An empty schedule list or a failed deserialize only hides the next-backup label.
                try
                {
                    DisplayNextScheduleTime();
                }
                catch (Exception)
                {
                    lblNextScheduledBackup.Visible = false;
                    lblNextScheduledBackup.Text = String.Empty;
                }

                lblLoadingData.Text = "Loading components..Please wait.";
                this.Cursor = Cursors.WaitCursor;
                pnlLoadingData.Visible = true;
                lblDragDropMessage.Visible = true;

                // Hides the first open form named "frmLogin" and leaves it open.
                foreach (Form frm in System.Windows.Forms.Application.OpenForms)
                {
                    if (frm.Name.ToString() == "frmLogin")
                    {
                        frm.Hide();
                        break;
                    }
                }

                System.Windows.Forms.Application.DoEvents();

                // With no custom key on the account, the stored preference key is cleared and both
                // settings files are saved. The reset notice is shown only if a key had been
                // stored.
                if (!GlobalSettings.Instance.UserSettings.HasCustomKey)
                {
                    if (GlobalSettings.Instance.PreferenceSettings.EncKey != String.Empty)
                    {
                        MessageBox.Show("Your account has been reset. You can now specify a new custom encryption key from Preference Window.",
                                                         "Account Reset", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    GlobalSettings.Instance.PreferenceSettings.EncKey = string.Empty;

                    PreferenceSettings.Serialize(GlobalSettings.Instance.PreferenceSettings);
                    GlobalSettings.Serialize();
                }

                try
                {
                    // IsBackupModifiedFilesOnly is nullable; if it is null, .Value throws, the
                    // error is logged, and the label keeps its designer visibility.
                    lblOnlyModifiedFiles.Visible = GlobalSettings.Instance.PreferenceSettings.IsBackupModifiedFilesOnly.Value;
                }
                catch (Exception ex)
                {
                    ErrorLogger.Write(ex);
                }

                // Tree event handlers are attached before the model is assigned. Assigning
                // FolderBrowserModel builds the root nodes, and the first child is then checked by
                // default.
                name.ToolTipProvider = new ToolTipProvider();
                name.EditorShowing += name_EditorShowing;
                checkBox.CheckStateChangedNode += _checkBox_CheckStateChangedNode;
                treeView.Expanded += _treeView_Expanded;
                treeView.Model = new FolderBrowserModel();

                try
                {
                    // If the root has no children, this throws and the error is logged, which
                    // leaves nothing checked.
                    BaseItem rootItem = (BaseItem)treeView.Root.Children[0].Tag;
                    rootItem.CheckState = CheckState.Checked;
                }
                catch (Exception ex)
                {
                    ErrorLogger.Write(ex);
                }
                restoreName.ToolTipProvider = new ToolTipProvider();
                restoreCheckBox.CheckStateChangedNode += restoreCheckBox_CheckStateChangedNode;
                treeViewRestore.Expanded += treeViewRestore_Expanded;
                lblLoadingData.Text = "Verifying previous backup session...Please wait.";

                // The returned FileDetail describes the last backup. A Type of "NO", in any case,
                // marks it as incomplete, and Fullpath names its local file.
                FileDetail fd = JalneTia.BusinessLayer.CommonFunction.IsLastBackupComplete(false);
                System.Windows.Forms.Application.DoEvents();
                SetUsedSpace();
                // If the recorded local file no longer exists, the incomplete upload is deleted
                // from the account.
                if (!(File.Exists(fd.Fullpath.ToString())))
                {
                    Backup backUp = new Backup();
                    lblLoadingData.Text = "Removing incomplete backup file from web account...Please wait.";
                    backUp.DeleteIncompletebackup(false, String.Empty);
                }

                // The path is joined by plain concatenation, so CurrentUserFolderPath must already
                // end with a separator.
                String backupListFilePath = GlobalSettings.Instance.CurrentUserFolderPath + @"bkupList.lst";
                // Without the saved pending list there is nothing to resume. Any incomplete upload
                // is deleted, the loading panel is cleared, and the method returns early.
                if (!File.Exists(backupListFilePath))
                {
                    if (fd.Type.ToUpper() == "NO")
                    {
                        Backup backUp = new Backup();
                        lblLoadingData.Text = "Removing incomplete backup file from web account...Please wait.";
                        backUp.DeleteIncompletebackup(false, String.Empty);
                    }
                    lblLoadingData.Text = "Working..Please wait";
                    pnlLoadingData.Visible = false;
                    this.Cursor = Cursors.Default;
                    return;
                }


                // An incomplete backup is resumed automatically, or only after the user confirms
                // in frmResumeBackup when the preference asks for a prompt; declining deletes the
                // remote partial upload.
                if (fd.Type.ToUpper() == "NO")
                {
                    if (GlobalSettings.Instance.PreferenceSettings.IsPromptForResumeAfterIncompleteBackup)
                    {
                        pnlLoadingData.Visible = false;
                        frmResumeBackup fraResumeBackup = new frmResumeBackup();
                        DialogResult dlgResult = fraResumeBackup.ShowDialog();
                        if (dlgResult == DialogResult.OK)
                        {
                            lblDragDropMessage.Visible = false;
                            lblLoadingData.Text = "Resuming previous incomplete backup session...Please wait.";
                            pnlLoadingData.Visible = true;
                            try
                            {

                                IsPreviousBackupSession = true;
                                ResumeBackupOperation(fd);
                            }
                            catch (Exception ex)
                            {
                                ErrorLogger.Write(ex);
                            }
                            finally
                            {
                                IsPreviousBackupSession = false;
                            }
                        }
                        else
                        {
                            Backup backUp = new Backup();
                            lblLoadingData.Text = "Removing incomplete backup file from web account...Please wait.";
                            pnlLoadingData.Visible = true;
                            backUp.DeleteIncompletebackup(false, String.Empty);
                            lblDragDropMessage.Visible = true;
                        }
                    }
                    else
                    {
                        lblDragDropMessage.Visible = false;
                        lblLoadingData.Text = "Resuming previous incomplete backup session...Please wait.";
                        try
                        {
                            IsPreviousBackupSession = true;
                            ResumeBackupOperation(fd);
                        }
                        catch (Exception ex)
                        {
                            ErrorLogger.Write(ex);
                        }
                        finally
                        {
                            IsPreviousBackupSession = false;
                        }
                    }

                }
                // Normal exit point; the early return above resets the same cursor, label text and
                // panel.
                this.Cursor = Cursors.Default;
                lblLoadingData.Text = "Working..Please wait";
                pnlLoadingData.Visible = false;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        #endregion Form Events

        #region Backup

        private void restoreCheckBox_CheckStateChangedNode(object sender, TreeViewAdvEventArgs e)
        {
            treeViewRestore.Refresh();
        }

        private void treeViewRestore_Expanded(object sender, TreeViewAdvEventArgs e)
        {
            treeViewRestore.Refresh();
        }

        /// <summary>
        /// Cancelling the editor keeps the root item from being renamed.
        /// </summary>
        private void name_EditorShowing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (treeView.CurrentNode.Tag is RootItem)
                e.Cancel = true;
        }

        private void _checkBox_CheckStateChangedNode(object sender, TreeViewAdvEventArgs e)
        {
            treeView.Refresh();
        }

        private void _treeView_Expanded(object sender, TreeViewAdvEventArgs e)
        {
            treeView.Refresh();
        }

        #endregion Backup

        #region GetSelectedItemsFromTreeview

        /// <summary>
        /// A checked file node adds that file. A checked folder node adds its whole directory tree
        /// from disk, whatever its child nodes show. An unchecked node is only descended into to
        /// find checked descendants, so a checked folder under an unchecked drive is still
        /// collected.
        /// </summary>
        private void GetSelectedItemsFromBackupTreeRecursively(TreeNodeAdv parentNode,
            List<FileDetail> backupFileList)
        {
            try
            {
                foreach (TreeNodeAdv node in parentNode.Children)
                {
                    BaseItem item = ((BaseItem)node.Tag);

                    if (item.CheckState == CheckState.Checked)
                    {
                        if (node.Tag is FileItem)
                        {
                            // An excluded file is skipped; its remaining siblings are still scanned.
                            if (IsExcludeFolder(item.ItemPath.ToString())) continue;

                            try
                            {
                                FileInfo fileInfo = new FileInfo(item.ItemPath.ToString());
                                // Type holds the extension with its leading dot, for example
                                // ".docx", and Size is the length formatted by GetFileSizeInUnit.
                                if (File.Exists(item.ItemPath.ToString()))
                                {
                                    FileDetail fileDetail = new FileDetail();
                                    fileDetail.Fullpath = item.ItemPath.ToString();
                                    fileDetail.Type = fileInfo.Extension.ToString();
                                    fileDetail.Size = JalneTia.BusinessLayer.CommonFunction.GetFileSizeInUnit(Convert.
                                        ToDecimal(fileInfo.Length));
                                    fileDetail.LastModified = fileInfo.LastWriteTime.ToString();
                                    backupFileList.Add(fileDetail);
                                    picLoadingData.Refresh();
                                    totalBackupFileCounter++;

                                    System.Windows.Forms.Application.DoEvents();
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogger.Write(ex);
                            }
                        }
                        else
                        {
                            // "My Computer" and "Standard Backup" are recognized by display name
                            // and expand to fixed sets of locations instead of their ItemPath.
                            if (item.Name.Equals("My Computer"))
                            {
                                if (item.CheckState == CheckState.Checked)
                                {
                                    AddAllFilesUnderMyComputer(new DirectoryInfo(item.ItemPath.ToString()), backupFileList);
                                    // Every logical drive is already added, so the loop over the
                                    // remaining siblings stops.
                                    break;
                                }
                            }
                            else if (item.Name.Equals("Standard Backup"))
                            {
                                // Adds Documents, Desktop and Favorites. When GetOSInfo reports
                                // "vista" or "7", it also adds the folders beside MyPictures and
                                // the shared Public folder. For MyPictures "C:\Users\A\Pictures",
                                // userAccountFolderName is "C:\Users\A", so C:\Users\A\Pictures,
                                // Music and Videos are added, along with C:\Users\Public.
                                AddAllFilesUnderThisNodeToBackupFileList(new DirectoryInfo(
                                    Environment.GetFolderPath(Environment.SpecialFolder.Personal)), backupFileList);
                                AddAllFilesUnderThisNodeToBackupFileList(new DirectoryInfo(
                                   Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)), backupFileList);
                                AddAllFilesUnderThisNodeToBackupFileList(new DirectoryInfo(
                                   Environment.GetFolderPath(Environment.SpecialFolder.Favorites)), backupFileList);

                                if ((JalneTia.Configuration.CommonFunction.GetOSInfo().Equals("vista")) || (JalneTia.Configuration.CommonFunction.GetOSInfo().Equals("7")))
                                {
                                    String driveName = Path.Combine(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)), "Users");
                                    String userAccountFolderName = Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
                                    AddAllFilesUnderThisNodeToBackupFileList(new DirectoryInfo(
                                  Path.Combine(userAccountFolderName, "Pictures")), backupFileList);
                                    AddAllFilesUnderThisNodeToBackupFileList(new DirectoryInfo(
                                            Path.Combine(userAccountFolderName, "Music")), backupFileList);
                                    AddAllFilesUnderThisNodeToBackupFileList(new DirectoryInfo(
                                            Path.Combine(userAccountFolderName, "Videos")), backupFileList);
                                    AddAllFilesUnderThisNodeToBackupFileList(new DirectoryInfo(
                                       Path.Combine(driveName, "Public")), backupFileList);
                                }
                            }
                            else
                            {
                                AddAllFilesUnderThisNodeToBackupFileList(new DirectoryInfo(
                               item.ItemPath.ToString()), backupFileList);
                            }
                        }
                    }
                    else
                    {
                        // Only unchecked nodes with children are searched further; unchecked
                        // leaves contribute nothing.
                        if (node.Children.Count >= 1)
                        {
                            GetSelectedItemsFromBackupTreeRecursively(node, backupFileList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here ends the loop at this level, so the remaining siblings are not
                // scanned.
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Adds every logical drive returned by Directory.GetLogicalDrives, each scanned
        /// recursively.
        /// </summary>
        private void AddAllFilesUnderMyComputer(DirectoryInfo directoryInfo, List<FileDetail> backupFileList)
        {
            String[] drives = Directory.GetLogicalDrives();
            foreach (String driveName in drives)
            {
                AddAllFilesUnderThisNodeToBackupFileList(new DirectoryInfo(driveName), backupFileList);
            }
        }

        /// <summary>
        /// Depth-first scan that lists a directory's files before recursing into its
        /// subdirectories. "System Volume Information", excluded paths and a set cancel flag each
        /// stop the branch at once.
        /// </summary>
        private void AddAllFilesUnderThisNodeToBackupFileList(DirectoryInfo dirInfo, List<FileDetail> backupFileList)
        {
            if (dirInfo.Name == "System Volume Information") return;
            if (IsExcludeFolder(dirInfo.FullName.ToString())) return;
            if (IsCancelBackupSet)
            {
                return;
            }

            try
            {
                // A failure to list files is logged, and the subdirectories are still scanned.
                try
                {
                    FileInfo[] files = dirInfo.GetFiles();
                    foreach (FileInfo file in files)
                    {
                        if (File.Exists(file.FullName.ToString()))
                        {
                            FileDetail fileDetail = new FileDetail();
                            fileDetail.Fullpath = file.FullName.ToString();
                            fileDetail.Type = file.Extension.ToString();
                            fileDetail.Size = JalneTia.BusinessLayer.CommonFunction.GetFileSizeInUnit(Convert.
                                ToDecimal(file.Length));
                            fileDetail.LastModified = file.LastWriteTime.ToString();
                            // Marks entries that came from a folder scan; files checked one at a
                            // time in the tree walk leave this unset.
                            fileDetail.IsParentFolderBackup = true;
                            // Inside a folder named "outlook", only .pst files are added, whatever
                            // the case of the extension.
                            if (dirInfo.Name.ToLower() == "outlook")
                            {
                                if (fileDetail.Type.ToLower().Equals(".pst"))
                                    backupFileList.Add(fileDetail);
                            }
                            else
                            {
                                backupFileList.Add(fileDetail);
                            }


                            // The loading picture is repainted and pending messages are processed
                            // after each file, so the form keeps drawing during a long scan.
                            picLoadingData.Refresh();

                            totalBackupFileCounter++;

                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.Write(ex);
                }
                // If GetDirectories throws, for example on access denied, the outer catch logs it
                // and this branch ends without the rest of its subfolders.
                DirectoryInfo[] Dirs = dirInfo.GetDirectories();
                foreach (DirectoryInfo subDirInfo in Dirs)
                {
                    AddAllFilesUnderThisNodeToBackupFileList(subDirInfo, backupFileList);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Matches the excluded folder itself and the paths under it, so "C:\Temp" excludes
        /// "C:\Temp\a.txt" but not "C:\Temp2". Entries whose Value is "False" are turned off. Any
        /// error counts as not excluded.
        /// </summary>
        private Boolean IsExcludeFolder(String folder)
        {
            try
            {
                List<NameValue> lstExcludeFolderList = GlobalSettings.Instance.PreferenceSettings.FullPathBasedExcludedFolderList;
                // A null or empty exclusion list excludes nothing.
                if (lstExcludeFolderList == null) return false;
                if (lstExcludeFolderList.Count <= 0) return false;
                foreach (NameValue keyValue in lstExcludeFolderList)
                {
                    // Only the exact string "False" turns an entry off; any other value, including
                    // "false", keeps it active.
                    if (keyValue.Value != "False")
                    {
                        // Both sides get exactly one trailing separator before the case-sensitive
                        // prefix test, which is what keeps "C:\Temp2" from matching "C:\Temp".
                        if ((folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(keyValue.Name.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return false;
            }
        }
        #endregion GetSelectedItemsFromTreeview
        /// <summary>
        /// Sorts the caller's list in place by Fullpath, using the default string comparer, then
        /// rebuilds the list view. The columns are path, extension, size, last-write time and
        /// "True"/"False" for IsParentFolderBackup.
        /// </summary>
        private void FillBackupListView(List<FileDetail> backupFileList)
        {
            try
            {
                lvBackupListView.Items.Clear();
                backupFileList.Sort(delegate(FileDetail fileDetail1, FileDetail fileDetail2) { return Comparer<string>.Default.Compare(fileDetail1.Fullpath, fileDetail2.Fullpath); });
                foreach (FileDetail fileDetail in backupFileList)
                {
                    String[] str = new String[5];
                    str[0] = fileDetail.Fullpath;
                    str[1] = fileDetail.Type;
                    str[2] = fileDetail.Size;
                    str[3] = fileDetail.LastModified;
                    str[4] = fileDetail.IsParentFolderBackup.ToString();
                    lvBackupListView.Items.Add(new ListViewItem(str));
                    picLoadingData.Refresh();
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        #region Restore

        private List<FileDetail> SelectedRestoreFileList()
        {
            List<FileDetail> restoreFileList = new List<FileDetail>();
            if (restoreFileList.Count > 0)
            {
                return restoreFileList;
            }
            else
            {
                return new List<FileDetail>();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            List<FileDetail> restoreFileList = SelectedRestoreFileList();
        }

        #endregion Restore

        /// <summary>
        /// Forces a reload and marks the refresh as being for search before calling
        /// refreshRestoreTree with the search status text. Exceptions from starting the refresh are
        /// logged.
        /// </summary>
        private void tsbFind_Click(object sender, EventArgs e)
        {
            try
            {
                IsLoadSearch = true;
                IsReloadRestoreTree = true;
                refreshRestoreTree(true, false,
                                                      "Synchronizing data for Search...Please wait");
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Unlike backup_WSProgress, it calls RestoreWebServiceProgress directly, on whatever
        /// thread raises the event.
        /// </summary>
        private void formSearch_WSProgress(string guid, int progressPercentage, String message)
        {
            RestoreWebServiceProgress(guid, progressPercentage, message);
        }


    }
}
