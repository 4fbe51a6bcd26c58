/*
 * Runs the main window's backup and restore operations. A backup starts a background worker on the
 * paths in the backup list view, and the worker calls back here to read the cancel or pause state,
 * report each finished file and ask what to do when space runs out. Restore-side actions (delete,
 * sync, version history, search) gather checked nodes from the restore tree. They then reload that
 * tree through a second worker that synchronizes with the server and rewrites RestoreTree.XML. The
 * visibility of btnPause and pbOperationProgress serves as the shared "operation running" flag.
 * IsReloadRestoreTree must be true before refreshRestoreTree does any work.
 */
namespace JalneTia.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using JalneTia.BackupScheduler;
    using JalneTia.BusinessLayer;
    using JalneTia.Configuration;
    using JalneTia.Controls.ProgressBar;
    using JalneTia.Controls.Tree;
    using JalneTia.Controls.Tree.NodeControls;
    using System.Xml;

    public partial class frmMain : Form
    {
        /// <summary>
        /// Guard the search window calls before a restore. btnPause is visible only while
        /// BackupOperation has a backup running, so the restore is refused with a warning and
        /// false. Otherwise the shared progress bar and animation are shown for the restore and
        /// true is returned.
        /// </summary>
        private bool formSearch_RestoreOperationStarted()
        {
            if (btnPause.Visible)
            {
                MessageBox.Show(
                    "Backup Operation is underway. Please Cancel or Complete the Backup Operation first.",
                    "Unable to restore",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

                return false;
            }
            else
            {
                pbOperationProgress.Visible = true;
                this.picBackupProgress.Visible = true;
                return true;
            }
        }

        private void formSearch_RestoreOperationCompleted()
        {
            this.RestoreOperationCompleted();
        }

        /// <summary>
        /// Resets every shared progress control to its idle state after a restore or similar
        /// operation. This hides the bar, blanks the labels, sets the value to 0 and re-enables the
        /// start button. The final DoEvents lets the cleared state paint before control returns to
        /// the calling window.
        /// </summary>
        private void RestoreOperationCompleted()
        {
            this.Cursor = Cursors.Default;
            lblOperationStatus.Text = "";
            lblOperationTitle.Text = "";
            pbOperationProgress.Value = 0;
            this.btnStartBackup.Enabled = true;
            this.btnStartBackup.Refresh();
            this.Cursor = Cursors.Default;

            lblOperationTransferred.Text = string.Empty;
            pbOperationProgress.Visible = false;
            this.picBackupProgress.Visible = false;
            Application.DoEvents();
        }

        /// <summary>
        /// The locally calculated figure is ignored here; SetUsedSpace() takes the used space from
        /// its own source. backup_UpdateUsedSpace, by contrast, passes the figure through.
        /// </summary>
        private string formSearch_UpdateUsedSpace(string locallyCalculatedUsedSpace)
        {
            return SetUsedSpace();
        }

        #region Backup Versioning Window events
        /// <summary>
        /// Opens the version window for the selected restore-tree node, passing the node's path in
        /// the window's Tag. With no selection nothing happens. An OK result marks the restore tree
        /// for reload and starts the asynchronous refresh.
        /// </summary>
        private void tsbFileVersionHistory_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.treeViewRestore.SelectedNode == null)
                {
                    return;
                }

                frmVersionHistory frm = new frmVersionHistory();
                frm.UpdateUsedSpace += this.formVersionHistory_UpdateUsedSpace;
                frm.RestoreOperationStarted += this.formVersionHistory_RestoreOperationStarted;
                frm.RestoreOperationCompleted += this.formVersionHistory_RestoreOperationCompleted;
                frm.WSProgress += this.formVersionHistory_WSProgress;
                frm.Shown += this.formVersionHistory_Shown;

                // The node's Tag must be a BaseItem; any other object throws here, and the
                // exception is logged by the catch below without opening the window.
                BaseItem item = (BaseItem)(this.treeViewRestore.SelectedNode.Tag);
                if (!item.ItemPath.Equals(string.Empty))
                    frm.Tag = item.ItemPath.ToString();

                // The loading panel is painted before the modal window starts loading version
                // data. formVersionHistory_Shown hides it again once that window appears.
                lblLoadingData.Text = "Retrieving Version Information...Please wait.";
                pnlLoadingData.Visible = true;
                Application.DoEvents();

                // ShowDialog blocks this handler until the window closes. The window's events
                // (used space, restore start and end, progress) still reach the handlers below
                // during that time.
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    this.IsReloadRestoreTree = true;
                    this.refreshRestoreTree(true, true, "Refreshing Restore Tree...Please wait");
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Runs when the version window first appears: it puts the loading label back to its
        /// generic text and hides the panel shown by the click handler.
        /// </summary>
        private void formVersionHistory_Shown(object sender, EventArgs e)
        {
            lblLoadingData.Text = "Working...";
            pnlLoadingData.Visible = false;
        }

        private void formVersionHistory_WSProgress(string guid, int progressPercentage, string message)
        {
            this.RestoreWebServiceProgress(guid, progressPercentage, message);
        }

        private void formVersionHistory_RestoreOperationCompleted()
        {
            this.RestoreOperationCompleted();
        }

        /// <summary>
        /// Same gate as the search window's start handler: while btnPause is visible a backup is
        /// running, so the restore is refused with false. Otherwise the progress controls are shown
        /// and true is returned.
        /// </summary>
        private bool formVersionHistory_RestoreOperationStarted()
        {
            if (btnPause.Visible)
            {
                MessageBox.Show(
                    "Backup operation is underway. Please Cancel or Complete the Backup Operation first.",
                    "Unable to restore",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

                return false;
            }
            else
            {
                pbOperationProgress.Visible = true;
                this.picBackupProgress.Visible = true;
                return true;
            }
        }

        private string formVersionHistory_UpdateUsedSpace(string locallyCalculatedUsedSpace)
        {
            return SetUsedSpace();
        }

        #endregion

        #region Backup Operations


        /// <summary>
        /// Prepares the progress area and launches the backup worker. A missing workspace folder
        /// ends the call silently, before any control changes. IsCancelBackup is cleared first, so
        /// a cancel left over from an earlier run does not stop this one at its first query.
        /// </summary>
        private void BackupOperation()
        {
            try
            {
                //Check if Backup folder is present
                if (!JalneTia.BusinessLayer.CommonFunction.CheckIfWorkspaceFolderExist())
                {
                    return;
                }

                IsCancelBackup = false;
                lblDragDropMessage.Visible = false;

                pbOperationProgress.Visible = true;
                pbOperationProgress.Text = "0%";
                pbOperationProgress.Value = 0;
                picBackupProgress.Visible = true;
                this.picBackupProgress.Visible = true;
                // The pause and cancel buttons show while the backup runs; its end hides them.
                btnPause.Visible = true;
                btnCancel.Visible = true;
                lblOperationTransferred.Text = "Loading...";

                lblOperationTitle.Text = "Please wait while initializing transfer service...";
                this.Cursor = Cursors.WaitCursor;
                Application.DoEvents();

                // The file list is built on the UI thread from the list view and handed to the
                // worker as its argument, so the worker never reads the list view directly. If the
                // worker is still busy, only a warning is shown and nothing new starts.
                if (bw_AsyncWorker.IsBusy)
                    MessageBox.Show("A Backup operation is already underway.", "Backup already running",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    bw_AsyncWorker.RunWorkerAsync(this.SelectedBackupFileList());

            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }

        }



        /// <summary>
        /// The worker reports a finished file through this handler. Invoke runs the update on the
        /// UI thread and blocks the caller until it is done. The top row of the list view is
        /// removed and the set size recalculated, so the list shrinks as the backup proceeds; with
        /// the list already empty only the size labels are refreshed.
        /// </summary>
        private void backup_LastBackupFile(string lastBackupFile)
        {
            lvBackupListView.Invoke(new MethodInvoker(delegate
                                                              {
                                                                  if (lvBackupListView.Items.Count > 0)
                                                                  {
                                                                      lvBackupListView.Items[0].Remove();
                                                                  }
                                                                  SetBackupSetSize();
                                                              }));
        }



        /// <summary>
        /// The backup worker polls this handler for its state. Cancel wins over pause: with both
        /// IsCancelBackup and IsPauseBackup true the answer is "CANCEL". "NONE" means the worker
        /// should carry on.
        /// </summary>
        private string backup_CancelBackup()
        {
            if (IsCancelBackup)
            {
                return "CANCEL";
            }
            else if (this.IsPauseBackup)
            {
                return "PAUSE";
            }
            else
            {
                return "NONE";
            }
        }

        /// <summary>
        /// Asked when the next queued file does not fit in the remaining web space. A modal message
        /// window shows the remaining amount and lets the user free space from there. The result is
        /// true only when that window closes with OK; any exception while building or showing it
        /// counts as false.
        /// </summary>
        private bool backup_FileSizeExceededAvailableSpace(string remainingSpace)
        {
            try
            {
                frmMessageWindow frmMessageWindow = new frmMessageWindow();
                frmMessageWindow.WSProgress += this.formMessageWindow_WSProgress;
                frmMessageWindow.UpdateUsedSpace += this.formMessageWindow_UpdateUsedSpace;
                frmMessageWindow.BackupResumedAfterSearchAndDelete += this.formMessageWindow_BackupResumedAfterSearchAndDelete;
                frmMessageWindow.RestoreOperationStarted += this.formMessageWindow_RestoreOperationStarted;
                frmMessageWindow.RestoreOperationCompleted += this.formMessageWindow_RestoreOperationCompleted;
                frmMessageWindow.Message("The next file in Backup Queue is larger than the available disk space. \nRemaining amount of disk space on your Web Account is " + remainingSpace + "\n\nPlease upgrade your account or delete some of the backed up files to continue.");
                frmMessageWindow.Text = "Backup limit reached!";
                if (frmMessageWindow.ShowDialog() == DialogResult.OK)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return false;
            }
        }

        private void formMessageWindow_WSProgress(string guid, int progressPercentage, string message)
        {
            this.RestoreWebServiceProgress(guid, progressPercentage, message);
        }

        /// <summary>
        /// The message window's restore-end notification is deliberately left without effect on
        /// this window's controls.
        /// </summary>
        private void formMessageWindow_RestoreOperationCompleted()
        {
        }

        /// <summary>
        /// Unlike the search and version windows, the message window is always allowed to start a
        /// restore; btnPause is not checked here.
        /// </summary>
        private bool formMessageWindow_RestoreOperationStarted()
        {
            return true;
        }

        /// <summary>
        /// Called when the backup resumes after files were searched for and deleted in the message
        /// window. It puts back the backup title saved in BackupOperationTitleBeforeSearchAndDelete
        /// and resets the bar to 0. Clearing the saved title afterwards keeps a later resume from
        /// showing a stale title.
        /// </summary>
        private bool formMessageWindow_BackupResumedAfterSearchAndDelete()
        {
            lblOperationTitle.Text = BackupOperationTitleBeforeSearchAndDelete;
            lblOperationStatus.Text = string.Empty;
            pbOperationProgress.Value = 0;
            lblOperationTransferred.Text = "Transferred";
            pbOperationProgress.Visible = true;
            picBackupProgress.Visible = true;
            BackupOperationTitleBeforeSearchAndDelete = string.Empty;

            return true;
        }

        private string formMessageWindow_UpdateUsedSpace(string locallyCalculatedUsedSpace)
        {
            return SetUsedSpace();
        }

        /// <summary>
        /// Busy-waits on the UI thread for nSeconds. It compares the time since year 1, not the
        /// time of day, so a wait across midnight ends on time; no messages are pumped while it
        /// runs.
        /// </summary>
        protected void DelayExecution(int nSeconds)
        {
            try
            {
                System.TimeSpan myTimeSpan;
                //Get the first time capture.
                DateTime myDate = System.DateTime.Now;
                myTimeSpan = new TimeSpan(myDate.Ticks);
                double startSeconds = myTimeSpan.TotalSeconds;

                // endSeconds starts equal to startSeconds, so an nSeconds of 0 or less returns at
                // once. With 3, the loop keeps reading the clock until at least three seconds of
                // ticks have passed.
                double endSeconds = startSeconds;

                //Inner loop queries for the system time and calculates the new TimeSpan.
                while (endSeconds - startSeconds < nSeconds)
                {		//Get the second time capture.
                    myDate = System.DateTime.Now;

                    myTimeSpan = new TimeSpan(myDate.Ticks);
                    endSeconds = myTimeSpan.TotalSeconds;
                }
            }
            catch (Exception ex)
            {
                JalneTia.Configuration.ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Unlike the search and version handlers, the worker's own used-space figure is passed on
        /// to SetUsedSpace.
        /// </summary>
        private string backup_UpdateUsedSpace(string locallyCalculatedUsedSpace)
        {
            return SetUsedSpace(locallyCalculatedUsedSpace);
        }

        //Build the list of files which are selected to be backed up
        public List<FileDetail> SelectedBackupFileList()
        {
            // Only the full path from the first column is copied into each FileDetail. If reading
            // a row throws, the exception is logged and the rows already collected are returned,
            // so the caller may get a partial list rather than none.
            List<FileDetail> filelist = new List<FileDetail>();
            try
            {
                FileDetail file;
                foreach (ListViewItem item in this.lvBackupListView.Items)
                {
                    file = new FileDetail();
                    file.Fullpath = item.SubItems[0].Text.ToString();
                    filelist.Add(file);
                }
                return filelist;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return filelist;
            }
        }

        //Get the total backed up files size in MB
        private void SetBackupSetSize()
        {
            try
            {
                // The size is summed in decimal from each row's path and then formatted with
                // GetFileSizeInUnit. An empty list shows a size of 0 and a count of 0. One failing
                // row aborts the whole sum, and both labels keep their previous text.
                decimal size = new decimal(0);
                foreach (ListViewItem item in this.lvBackupListView.Items)
                {
                    size += Convert.ToDecimal(JalneTia.BusinessLayer.CommonFunction.GetFileSize(item.SubItems[0].Text.ToString()));
                }
                this.lblBackupSetSize.Text = "BackupSet Size:-" + JalneTia.BusinessLayer.CommonFunction.GetFileSizeInUnit(size);
                this.lblTotalBackupFiles.Text = "Total Files :- " + Convert.ToString(this.lvBackupListView.Items.Count);

            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }
        #endregion


        private void toolStripButton1_Click_1(object sender, EventArgs e)
        {
            OpenScheduler();
        }

        /// <summary>
        /// Saves the current backup list as a named schedule. Columns 0, 1, 3 and 4 of each row
        /// fill path, type, last-modified time and the parent-folder flag. The list replaces
        /// BackupList.Instance.FileList and is serialized to the user folder as scheduleName plus
        /// ".sbl".
        /// </summary>
        private void Instance_OnScheduleCreated(string scheduleName)
        {
            //Captured Backup Schedule
            List<FileDetail> ItemsToBackup = new List<FileDetail>();

            try
            {
                foreach (ListViewItem item in this.lvBackupListView.Items)
                {
                    FileDetail file = new FileDetail();
                    file.Fullpath = item.SubItems[0].Text.ToString();
                    file.Type = item.SubItems[1].Text.ToString();
                    file.LastModified = item.SubItems[3].Text.ToString();
                    // A flag text that Convert.ToBoolean cannot parse is logged, and the row is
                    // still added with the flag at its default value.
                    try
                    {
                        file.IsParentFolderBackup = Convert.ToBoolean(item.SubItems[4].Text.ToString());
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.Write(ex);
                    }
                    ItemsToBackup.Add(file);
                }

                // The shared BackupList singleton is overwritten before serializing, so other
                // readers of BackupList.Instance see this schedule's list afterwards.
                BackupList.Instance.FileList = ItemsToBackup;
                BackupList.Serialize(GlobalSettings.Instance.CurrentUserFolderPath + scheduleName + ".sbl");
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }


        /// <summary>
        /// Setting IsPauseBackup makes backup_CancelBackup answer "PAUSE" (unless a cancel is
        /// already set) to a running worker before the window is disposed and the application
        /// exits.
        /// </summary>
        private void tsbExit_Click(object sender, EventArgs e)
        {
            try
            {
                this.IsPauseBackup = true;
                this.Dispose();
                GC.Collect();
                Application.DoEvents();
                // Under Mono a DoEvents after Exit takes the quit message and the program stays.
                Application.Exit();
            }
            catch (Exception ex)
            { ErrorLogger.Write(ex); }
        }

        //recursively get all the selected file ids
        private void GetSelectedItemsFromRestoreTreeRecursively(TreeNodeAdv parentNode, List<FileDetail> restoreFileList)
        {
            try
            {
                BaseItem item;
                FileDetail NodeToBeRestored;

                foreach (TreeNodeAdv node in parentNode.Children)
                {
                    // Every child's Tag is cast to BaseItem. Because each recursive call has its
                    // own try, a failure deep in the tree is logged there and the parent level
                    // goes on with its next sibling.
                    item = (BaseItem)(node.Tag);

                    if (item.CheckState == CheckState.Checked)
                    {
                        //if this node is a file,add it to the list to restore
                        if (node.Tag is FileItem)
                        {
                            NodeToBeRestored = new FileDetail();
                            NodeToBeRestored.Fullpath = item.ItemPath.ToString();
                            NodeToBeRestored.Version = item.Version.ToString();
                            NodeToBeRestored.Type = item.Type.ToString();
                            NodeToBeRestored.Size = item.Size.ToString();
                            NodeToBeRestored.LastModified = item.Date.ToString();

                            restoreFileList.Add(NodeToBeRestored);
                            this.picLoadingData.Refresh();
                            Application.DoEvents();
                        }
                        //the folder is checked, so add all the children of this folder to the restore list
                        else
                        {
                            AddAllFilesUnderThisNodeToRestoreFileList(node, restoreFileList);
                        }
                    }
                    else
                    {
                        //if the folder is not checked, perhaps some of it's children is checked,look for children recursively
                        if (node.Children.Count >= 1)
                        {
                            this.GetSelectedItemsFromRestoreTreeRecursively(node, restoreFileList);
                        }
                    }
                }
            }
            catch (Exception ex)
            { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// Adds every FileItem below parentNode in depth-first order and skips folder entries
        /// themselves. Each added file also increments totalBackupFileCounter. The repeated Refresh
        /// and DoEvents keep the loading animation moving during a long walk.
        /// </summary>
        private void AddAllFilesUnderThisNodeToRestoreFileList(TreeNodeAdv parentNode, List<FileDetail> restoreFileList)
        {
            try
            {
                BaseItem item;
                FileDetail NodeToBeRestored;
                foreach (TreeNodeAdv node in parentNode.Children)
                {
                    item = (BaseItem)(node.Tag);
                    if (node.Tag is FileItem)//only include files
                    {
                        NodeToBeRestored = new FileDetail();
                        NodeToBeRestored.Fullpath = item.ItemPath.ToString();
                        NodeToBeRestored.Version = item.Version.ToString();
                        NodeToBeRestored.Type = item.Type.ToString();
                        NodeToBeRestored.Size = item.Size.ToString();
                        NodeToBeRestored.LastModified = item.Date.ToString();

                        restoreFileList.Add(NodeToBeRestored);
                        this.picLoadingData.Refresh();
                        this.totalBackupFileCounter += 1;
                        Application.DoEvents();
                    }
                    else
                    {
                        if (node.Children.Count > 0)
                        {
                            this.AddAllFilesUnderThisNodeToRestoreFileList(node, restoreFileList);
                        }
                    }
                }
            }
            catch (Exception ex)
            { ErrorLogger.Write(ex); }
        }

        #region Restore Operations

        /// <summary>
        /// On the backup tab (index 0), a confirmed refresh swaps in a fresh folder model and
        /// clears the backup list. On the restore tab it clears
        /// GlobalSettings.Instance.IsServerSync and starts a full synchronizing reload of the
        /// restore tree. SetUsedSpace runs straight after, while that reload is still running on
        /// its worker.
        /// </summary>
        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            if (tabBackupRestore.SelectedIndex == 0)
            {
                if (MessageBox.Show("Please note: Using the refresh button will lose your current backup file selection.\n\nDo you wish to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    this.treeView.Model = null;
                    this.treeView.Model = new FolderBrowserModel();
                    lvBackupListView.Items.Clear();
                }
            }
            else
            {
                if (MessageBox.Show("ICU Backup will now fetch the list of files backed up on our servers.\nPlease Note:  This may take some time if you have a lot of files backed up.\n\nDo you wish to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    try
                    {
                        GlobalSettings.Instance.IsServerSync = false;
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.Write(ex);
                    }
                    this.IsReloadRestoreTree = true;
                    this.refreshRestoreTree(true, false, "Synchronizing Restore Data with Web Account...Please wait.");
                    SetUsedSpace();
                }
            }
        }

        //Ignore operation is any file operation is going on
        private bool RefuseOperation()
        {
            if (this.pbOperationProgress.Visible)
            {
                MessageBox.Show("A file operation is in progress.\nTherefore, You cannot perform this action at the meoment.", "Access Denied", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the checked restore-tree files permanently. It builds the list from the tree
        /// root, confirms with the user, and then deletes each file version on the server and in
        /// the local catalog while logging every attempt. Finally it updates used space and reloads
        /// the tree. Each early exit hides the loading panel and restores the cursor itself.
        /// </summary>
        private void tsbDeleteFile_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                lblLoadingData.Text = "Preparing list of files to delete...Please wait.";
                lblLoadingData.Refresh();
                pnlLoadingData.Visible = true;
                this.picLoadingData.Refresh();
                pnlLoadingData.Refresh();
                Application.DoEvents();

                List<FileDetail> restoreFileList = new List<FileDetail>();
                this.GetSelectedItemsFromRestoreTreeRecursively(treeViewRestore.Root, restoreFileList);

                if (!(restoreFileList.Count > 0))
                {
                    this.Cursor = Cursors.Default;
                    lblLoadingData.Text = "No files have been selected so far...";

                    MessageBox.Show("Please select atleast one file to delete.",
                        "Nothing to delete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    pnlLoadingData.Visible = false;
                    lblLoadingData.Text = "Working";
                    lblLoadingData.Refresh();
                    return;
                }

                // MessageBoxDefaultButton.Button2 makes "No" the default, so pressing Enter at
                // this prompt cancels the deletion.
                if (MessageBox.Show("All the selected files will be deleted permanently.\n\n Are you sure you want to delete these files?",
                    "Warning!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    this.Cursor = Cursors.Default;
                    pnlLoadingData.Visible = false;
                    lblLoadingData.Text = "Working";
                    lblLoadingData.Refresh();

                    return;
                }

                Restore objRestore = new Restore();
                LocalFileCatalogManager objLocalFileCatalogManager = new LocalFileCatalogManager();
                string strLocalFileCatalogPath =
                    GlobalSettings.Instance.CurrentUserFolderPath + "FileCatalog.XML";

                // One ActivityLog covers the whole delete, with one InnerDetails entry per file.
                // Start and end times are stored as DateTime.Now converted to strings in the
                // current culture.
                ActivityLog objActivityLog = new ActivityLog();
                objActivityLog.OperationType = OperationType.Delete.ToString();
                objActivityLog.StartTime = Convert.ToString(DateTime.Now);
                foreach (FileDetail obFileDetail in restoreFileList)
                {
                    InnerDetails objInnerDetails = new InnerDetails();
                    objInnerDetails.OperationType = OperationType.Delete.ToString();
                    objInnerDetails.FileName = obFileDetail.Fullpath.ToString();
                    objInnerDetails.FileSize = obFileDetail.Size.ToString();
                    objInnerDetails.FileVersion = obFileDetail.Version.ToString();
                    objInnerDetails.FileLastModified = obFileDetail.LastModified.ToString();
                    objInnerDetails.StartTime = Convert.ToString(DateTime.Now);
                    // The server delete is issued first; only a version it deleted leaves the
                    // local catalog. A failed delete or catalog update is only logged, and the
                    // loop goes on to the next file.
                    try
                    {
                        if (objRestore.DeleteFile(obFileDetail.Fullpath.ToString(), obFileDetail.Version.ToString()))
                            objLocalFileCatalogManager.DeleteFileVersionFromFileCatalog(strLocalFileCatalogPath
                                                                                    ,
                                                                                    obFileDetail.Fullpath.ToString(),
                                                                                    obFileDetail.Version.ToString());
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.Write(ex);
                    }
                    // The end time and the entry are recorded even when the delete threw or
                    // returned false, so the saved log holds one entry for each file attempted,
                    // not only for each file deleted.
                    objInnerDetails.EndTime = Convert.ToString(DateTime.Now);
                    objActivityLog.InnerDetails.Add(objInnerDetails);
                }
                objActivityLog.EndTime = Convert.ToString(DateTime.Now);
                objActivityLog.Save();

                lblLoadingData.Text = "Updating Used Space Information...";
                lblLoadingData.Refresh();

                SetUsedSpace();

                // The reload is asynchronous. The panel hidden just below is shown again by
                // refreshRestoreTree and hidden for good by bw_LoadRestoreTree_RunWorkerCompleted.
                this.IsReloadRestoreTree = true;
                this.refreshRestoreTree(true, true, "Refreshing Restore Tree...Please wait");

                pnlLoadingData.Visible = false;
                lblLoadingData.Text = "Working...";
                lblLoadingData.Refresh();
                Application.DoEvents();

                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                // E.g. the used space cannot be read while the server is out of reach: the
                // window is not left waiting.
                ErrorLogger.Write(ex);
                pnlLoadingData.Visible = false;
                this.Cursor = Cursors.Default;
            }
        }

        //sync with server
        private void tsbSync_Click(object sender, EventArgs e)
        {
            try
            {
                frmVersionHistory frm = new frmVersionHistory();
                frm.UpdateUsedSpace += this.formVersionHistory_UpdateUsedSpace;
                frm.RestoreOperationStarted += this.formVersionHistory_RestoreOperationStarted;
                frm.RestoreOperationCompleted += this.formVersionHistory_RestoreOperationCompleted;
                frm.WSProgress += this.formVersionHistory_WSProgress;
                GetSyncableFiles();
                frm.Tag = "Sync";
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SetUsedSpace();
                    this.IsReloadRestoreTree = true;
                    this.refreshRestoreTree(true, true, "Refreshing Restore Tree...Please wait");
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }



        /// <summary>
        /// Fills GlobalSettings.Instance.FileList with the server files that are absent from the
        /// local disk. The refresh is run with fill set to false, so its completion handler leaves
        /// the tree view's model unchanged. If refreshRestoreTree returns early, the worker is not
        /// busy and whatever RestoreTree.XML already exists is read.
        /// </summary>
        private void GetSyncableFiles()
        {
            this.IsReloadRestoreTree = true;
            this.refreshRestoreTree(false, true, "Analysing files on web account to perform synchronization...Please wait.");
            // The refresh rewrites RestoreTree.XML on its worker: the file is read once it is done.
            while (bw_LoadRestoreTree.IsBusy)
                Application.DoEvents();

            List<FileDetail> SyncableFiles = new List<FileDetail>();

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(GlobalSettings.Instance.CurrentUserFolderPath + "RestoreTree.XML");


                // Each "File" element must carry fullpath, version, type, size and lastmodified
                // attributes. A missing one throws, the outer catch ends the whole scan, and
                // FileList keeps its previous value.
                XmlNodeList xmlChildNodes = xmlDoc.GetElementsByTagName("File");
                foreach (XmlNode node in xmlChildNodes)
                {

                    string filePath = node.Attributes["fullpath"].InnerText.ToString();
                    try
                    {
                        // Replace changes every occurrence of "Network Drive", not only the
                        // leading one. For example, "Network Drive\srv\share\a.txt" becomes
                        // "\\srv\share\a.txt", a UNC path that File.Exists can check.
                        if (filePath.StartsWith("Network Drive"))
                        {
                            filePath = filePath.Replace("Network Drive", "\\");
                        }
                    }
                    catch
                    {
                    }
                    //this file does not exist on disk
                    if (!File.Exists(filePath))
                    {
                        FileDetail file = new FileDetail();
                        file.Fullpath = filePath;
                        file.Version = node.Attributes["version"].InnerText.ToString();
                        file.Type = node.Attributes["type"].InnerText.ToString();
                        file.Size = node.Attributes["size"].InnerText.ToString();
                        file.LastModified = node.Attributes["lastmodified"].InnerText.ToString();
                        SyncableFiles.Add(file);
                    }
                }

                GlobalSettings.Instance.FileList = SyncableFiles;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }



        #endregion

        //receives updates about current operation from the web service
        private void restore_WSProgress(string guid, int progressPercentage, string message)
        {
            this.RestoreWebServiceProgress(guid, progressPercentage, message);
        }

        //displays web service progress
        private void RestoreWebServiceProgress(string guid, int progressPercentage, string message)
        {
            try
            {
                if (guid == "*$FileExistDialogShown$*")
                {
                    this.Refresh();
                    return;
                }
                Application.DoEvents();
                lblOperationStatus.Text = message;
                // An empty title means the controls were reset by RestoreOperationCompleted, so
                // this first update after a reset restores the "Transferred" caption.
                if (lblOperationTitle.Text == string.Empty)
                {
                    lblOperationTransferred.Text = "Transferred";
                }
                lblOperationTitle.Text = guid;
                // Only values strictly between 0 and the bar's Maximum move the bar. With Maximum
                // 100, 37 shows "37%", while 0 or 100 leave the bar as it was and only the title
                // and status change. A message containing "waiting" in any letter case hides the
                // bar.
                if (progressPercentage > 0 && progressPercentage < pbOperationProgress.Maximum)
                {
                    pbOperationProgress.Value = progressPercentage;
                    pbOperationProgress.Text = progressPercentage.ToString() + "%";
                    pbOperationProgress.Visible = (message.ToLower().IndexOf("waiting") >= 0) ? false : true;
                    lblOperationStatus.Text = message;
                }
                else
                {
                    lblOperationTitle.Text = guid;
                }
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Switches the controls between the backup tab (index 0) and the restore tab. The first
        /// visit to the restore tab forces a synchronizing reload. Later visits call
        /// refreshRestoreTree without setting IsReloadRestoreTree, so they reload only when another
        /// action has already left that flag true.
        /// </summary>
        private void tabBackupRestore_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPageIndex == 0)
            {
                pnlNextBackup.Visible = true;
                tsbDeleteFile.Enabled = false;
                tsbFileVersionHistory.Enabled = false;
                btnRestore.Visible = false;
                btnStartBackup.Visible = true;
                this.btnBackupSchedule.Visible = true;
            }
            else
            {
                pnlNextBackup.Visible = false;
                tsbDeleteFile.Enabled = true;
                tsbFileVersionHistory.Enabled = true;
                btnRestore.Visible = true;
                btnStartBackup.Visible = false;
                this.btnBackupSchedule.Visible = false;

                if (IsDownloadRestoreTreeFirstTime)
                {
                    IsReloadRestoreTree = true;
                    this.refreshRestoreTree(true, false, "Synchronizing Restore Data with Web Account...Please wait.");

                    IsDownloadRestoreTreeFirstTime = false;
                }
                else
                {
                    this.refreshRestoreTree(true, false, "Synchronizing Restore Data with Web Account...Please wait.");
                }
            }
        }

        #region helper methods for getting and writing a file
        //Read a file from disk and return it's content
        private static string readfile(string path)
        {

            //set up a streamreader to read the file

            StreamReader sr = new StreamReader(path);
            string contents = sr.ReadToEnd();
            sr.Close();
            return contents;

        }



        //write content to a file
        private static void makefile(string text, string sd)
        {
            StreamWriter sw = new StreamWriter("c:\\" + sd);
            sw.Write(text);
            sw.Close();
        }
        #endregion

        /// <summary>
        /// DoWork handler of bw_LoadRestoreTree, running off the UI thread. The two strings are
        /// "True"/"False" values from refreshRestoreTree. e.Result is true only when a fill was
        /// requested and SynchronizeServer succeeded. On an exception e.Result stays null, and
        /// Convert.ToBoolean(null) is false, so the completion handler keeps the old model.
        /// </summary>
        private void AsyncRefreshRestoreTree(object sender, DoWorkEventArgs e)
        {
            try
            {
                string[] Arguments = (string[])e.Argument;
                bool IsFillRestoreTreeView = Convert.ToBoolean(Arguments[0]);
                bool IsBuildRestoreTreeWithoutSync = Convert.ToBoolean(Arguments[1]);
                bool result = JalneTia.BusinessLayer.CommonFunction.SynchronizeServer(IsFillRestoreTreeView, true,
                    IsBuildRestoreTreeWithoutSync);
                e.Result = result && IsFillRestoreTreeView;

                Application.DoEvents();

                // The empty delegate runs nothing. Invoke only blocks this worker until the UI
                // thread has processed the call.
                pnlNextBackup.Invoke(new MethodInvoker(delegate
                {
                }));
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Starts an asynchronous reload of the restore tree, doing nothing when the workspace
        /// folder is missing or IsReloadRestoreTree is false. The flag is not cleared here, so it
        /// stays true for later calls.
        /// </summary>
        private void refreshRestoreTree(bool IsFillRestoreTreeView, bool IsBuildRestoreTreeWithoutSync, string statusMessage)
        {
            if (!JalneTia.BusinessLayer.CommonFunction.CheckIfWorkspaceFolderExist())
                return;

            if (!IsReloadRestoreTree)
            {
                return;
            }

            tsbRefresh.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            // A null or empty message falls back to the generic loading text.
            if (string.IsNullOrEmpty(statusMessage))
                lblLoadingData.Text = "Loading Restore Tree from Web account...Please wait.";
            else
                lblLoadingData.Text = statusMessage;
            lblLoadingData.Refresh();
            pnlLoadingData.Visible = true;
            this.picLoadingData.Refresh();
            pnlLoadingData.Refresh();
            Application.DoEvents();

            try
            {
                // The booleans travel to AsyncRefreshRestoreTree as "True"/"False" strings, which
                // Convert.ToBoolean parses back there.
                string[] Arguments = new string[2];
                Arguments[0] = IsFillRestoreTreeView.ToString();
                Arguments[1] = IsBuildRestoreTreeWithoutSync.ToString();

                // When the worker is already busy only a message is shown. The panel, wait cursor
                // and disabled refresh button set above stay as they are until the running
                // worker's completion resets them.
                if (bw_LoadRestoreTree.IsBusy)
                    MessageBox.Show("GarreLix is busy at the moment. Please try again later.", "GarreLix Busy",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                else
                {
                    // Removing the handler before adding it keeps exactly one subscription,
                    // however many times this method runs, so the completion handler fires once
                    // per reload.
                    bw_LoadRestoreTree.RunWorkerCompleted -=
                        new RunWorkerCompletedEventHandler(bw_LoadRestoreTree_RunWorkerCompleted);
                    bw_LoadRestoreTree.RunWorkerCompleted +=
                        new RunWorkerCompletedEventHandler(bw_LoadRestoreTree_RunWorkerCompleted);
                    bw_LoadRestoreTree.RunWorkerAsync(Arguments);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread when a reload ends. It installs the new model when the worker
        /// reported success, hides the loading panel, restores the cursor and re-enables the
        /// refresh button.
        /// </summary>
        private void bw_LoadRestoreTree_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A refresh that fills the tree view shows the RestoreTree.XML it has just built.
                if (Convert.ToBoolean(e.Result))
                    treeViewRestore.Model = new RestoreTreeModel(GlobalSettings.Instance.CurrentUserFolderPath + "RestoreTree.XML");
                pnlLoadingData.Visible = false;
                this.Cursor = Cursors.Default;
                tsbRefresh.Enabled = true;

                // With IsLoadSearch set, the search window opens once the tree is loaded. If the
                // search ends with OK, another reload is started. The worker is no longer busy at
                // this point, so that reload is accepted, and IsLoadSearch is false by the time
                // its completion arrives, so the search window does not reopen.
                if (IsLoadSearch)
                {
                    frmSearch frm = new frmSearch();
                    frm.UpdateUsedSpace += this.formSearch_UpdateUsedSpace;
                    frm.RestoreOperationStarted += this.formSearch_RestoreOperationStarted;
                    frm.RestoreOperationCompleted += this.formSearch_RestoreOperationCompleted;
                    frm.WSProgress += this.formSearch_WSProgress;
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        Application.DoEvents();
                        this.IsReloadRestoreTree = true;
                        this.refreshRestoreTree(true, true, "Refreshing Restore Tree...Please wait");
                    }
                    IsLoadSearch = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }
    }
}
