/*
 * Builds, trims, saves and drives the backup list shown in lvBackupListView, and handles pause,
 * cancel, logout and close for the main form. Entries come from checked tree nodes, dropped files
 * and folders, favourite items or the rest of an interrupted session. Collected lists of
 * FileDetail go through RemoveUnmodifiedFiles, which compares them with RestoreTree.XML, then
 * through RemoveDuplicateFiles, before filling the list view. The list view itself is the working
 * state: DumpBackupListToDisk, IsFileAlreadyExistInList and the backup start all read it back.
 * Pause, cancel and logout set and clear the IsBackupPaused and IsBackupCancelled flags on
 * GlobalSettings.Instance, and long loops call Application.DoEvents so the form keeps painting on
 * the UI thread.
 */
#region namespace directives

using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Threading;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Net.NetworkInformation;
using JalneTia.BackupScheduler;
using JalneTia.Controls.Tree;
using JalneTia.Controls.Tree.NodeControls;
using JalneTia.Configuration;
using JalneTia.BusinessLayer;
using JalneTia.Controls;

#endregion

namespace JalneTia.UI
{
    /// <summary>
    /// This form is backup screen where user can browse files and folders and 
    /// add them to backup list. After adding files and folders to backup list this
    /// window can also be used to configure scheduled backup and backup now options.
    /// </summary>
    public partial class frmMain : Form
    {
        #region PRIVATE METHODS

        /// <summary>
        /// This function kills the application when main form is closing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The outer try logs any failure of the shutdown steps, so closing never raises an
            // error to the user.
            try
            {
                try
                {
                    // Killing the current process ends the program at once. The cleanup below runs
                    // only if Kill throws, which is logged by the inner catch, or if it returns
                    // before the process is gone.
                    Process.GetCurrentProcess().Kill();
                }
                catch (Exception killEx) { ErrorLogger.Write(killEx); }

                // The form is disposed and a collection forced, then pending messages are pumped
                // on both sides of Application.Exit so the close messages that Exit queues are
                // processed before the handler returns.
                this.Dispose(true);
                GC.Collect();
                Application.DoEvents();
                Application.Exit();
                Application.DoEvents();
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }
        
        /// <summary>
        /// This function writes back up list available in list view at the moment to BackupList.lst file
        /// </summary>
        private void DumpBackupListToDisk()
        {
            // Any failure is logged and the saved list is left as it was before the call.
            try
            {
                //create list of files selected for backup
                List<FileDetail> backupFileList = new List<FileDetail>();
                // One FileDetail is created for each row, and the variable is reused for every
                // row.
                FileDetail file;
                // Only column 0 (full path) and column 1 (type) are copied. The size and date
                // columns of the view are not written into the saved FileDetail objects.
                foreach (ListViewItem li in this.lvBackupListView.Items)
                {
                    file = new FileDetail();
                    file.Fullpath = li.SubItems[0].Text.ToString();                    
                    file.Type = li.SubItems[1].Text.ToString();
                    backupFileList.Add(file);
                }
                // The singleton's FileList is replaced as a whole before Serialize is called, so
                // what is written is exactly the current rows in view order, with no merge with
                // earlier content.
                BackupList.Instance.FileList = backupFileList;
                BackupList.Serialize();
                Application.DoEvents();
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function is called when backup is terminated before completion and user 
        /// wants to complete the previous backup session. It automatically generates 
        /// the backup list of previously terminated session. 
        /// </summary>
        /// <param name="file"></param>
        private void ResumeBackupOperation(FileDetail file)
        {
            try
            {
                Application.DoEvents();
                lblOperationTitle.Text = "Please wait while initializing Transfer Service";

                //Populate Backuplist with previously incomplete backup list.
                if (IsPreviousBackupSession)
                {
                    // The saved list is reloaded, and only the entries that come after the one
                    // whose full path equals file.Fullpath are put back. The matching entry itself
                    // is skipped because it is resumed separately below. For a saved list A, B, C,
                    // D with file = B, the view gets C and D. If no entry matches, the view stays
                    // empty.
                    List<FileDetail> backupFileList = BackupList.DeSerialize().FileList;
                    lvBackupListView.Items.Clear();
                    pnlLoadingData.Visible = true;
                    lblLoadingData.Text = "Loading Last Backup Session Contents...Please wait.";
                    Application.DoEvents();
                    // Stays false until the interrupted file is met, so every entry before it
                    // counts as already sent and is skipped.
                    bool isNextFileRecorded = false;
                    foreach (FileDetail fileDetail in backupFileList)
                    {
                        if (fileDetail.Fullpath.ToString().Equals(file.Fullpath.ToString()))
                        {
                            isNextFileRecorded = true;
                            continue;
                        }

                        if (!isNextFileRecorded) continue;
                        // Entries whose files no longer exist on disk are dropped without any
                        // message.
                        if (!System.IO.File.Exists(fileDetail.Fullpath.ToString()))
                            continue;

                        FileInfo fileInfo = new FileInfo(fileDetail.Fullpath);
                        // The four columns are full path, extension without its dot ("report.docx"
                        // gives "docx"; no extension gives an empty string), size as given by
                        // GetFileSizeInUnit, and the last write time as a local string. This is
                        // the same layout the drag-and-drop handler uses.
                        string[] itemText = new string[]{ fileDetail.Fullpath,
					     string.IsNullOrEmpty(fileInfo.Extension.ToString()) 
                            ? string.Empty : fileInfo.Extension.Substring(1).ToString(),
					     JalneTia.BusinessLayer.CommonFunction.GetFileSizeInUnit(
                            Convert.ToDecimal(fileInfo.Length)),
					     fileInfo.LastWriteTime.ToString() };

                        // Add Paths.
                        lvBackupListView.Items.Add(new ListViewItem(itemText));
                        // The loading picture is repainted and messages pumped once for each added
                        // item, so the panel stays live while large lists load.
                        picLoadingData.Refresh();
                        Application.DoEvents();
                    }
                    pnlLoadingData.Visible = false;
                    lblLoadingData.Text = "Working...Please wait.";
                    btnStartBackup.Enabled = false;
                    Application.DoEvents();
                }

                //Create new back up set of which last backup session was interrupted.
                btnPause.Visible = true;
                // A new Backup object is created for each resume, and its WSProgress events go to
                // backup_WSProgress.
                btnCancel.Visible = true;
                this.SetBackupSetSize();
                Backup backup = new Backup();
                backup.WSProgress += new JalneTiaEventHandler(backup_WSProgress);
                // An empty or null Size becomes "0" so the Convert.ToInt64 call below does not
                // fail.
                if (string.IsNullOrEmpty(file.Size))
                    file.Size = "0";

                lblOperationTransferred.Text = "Loading...";
                lblOperationTitle.Text = "Please wait while initializing transfer service...";
                btnStartBackup.Enabled = false;
                lblOperationTransferred.Text = "Transferred ";
                picBackupProgress.Visible = true;
                lblDragDropMessage.Visible = false;
                // Only the file name part is kept, for example "a.txt" from a full path ending in
                // \a.txt.
                lastBackupFileName = Path.GetFileName(file.Fullpath.ToString());

                // The interrupted file is resumed only if it still exists locally. Otherwise, when
                // a previous session was flagged, its incomplete backup is deleted and a normal
                // backup of the list follows.
                if (System.IO.File.Exists(file.Fullpath.ToString()))
                {
                    bool returnValue = false;
                    try
                    {
                        btnPause.Visible = false;

                        // The full path, the recorded size as Int64, the code name without its
                        // extension and the encryption type taken from file are passed on. A false
                        // return means the resume did not go ahead.
                        returnValue = backup.ResumeTransfer(file.Fullpath.ToString(),
                        Convert.ToInt64(file.Size),
                        Path.GetFileNameWithoutExtension(file.CodeName.ToString()),
                        false, string.Empty, JalneTia.Configuration.CommonFunction.getEncryptionType(file));

                        // On a failed resume the UI is set back to idle and the method returns
                        // early, so BackupOperation is not started for the remaining list.
                        if (!returnValue)
                        {
                            btnStartBackup.Enabled = true;
                            this.Cursor = Cursors.Default;

                            btnPause.Visible = false;
                            btnCancel.Visible = false;

                            lblOperationStatus.Text = "";
                            lblOperationTitle.Text = "";
                            pbOperationProgress.Value = 0;
                            lblOperationTransferred.Text = string.Empty;                            
                            pbOperationProgress.Visible = false;                            
                            picBackupProgress.Visible = false;
                            btnAddToBackupList.Enabled = true;
                            btnClearBackupList.Enabled = true;
                            Application.DoEvents();

                            // The drag-and-drop hint comes back only when the list is empty.
                            if (lvBackupListView.Items.Count <= 0)
                            {
                                
                                lblDragDropMessage.Visible = true;
                            }
                            
                            Application.DoEvents();
                            // The cancel flag is left cleared for the next run.
                            GlobalSettings.Instance.IsBackupCancelled = false;
                            return;
                        }
                    }
                    catch
                    {
                        // Any exception while resuming deletes the incomplete backup. Control then
                        // falls through to start BackupOperation with the rest of the list.
                        backup.DeleteIncompletebackup(false, string.Empty);
                    }
                    finally
                    {
                        // This finally also runs on the early return above. It moves btnCancel
                        // right by the pause button's width plus 3 pixels (left 200 with a pause
                        // width of 80 gives 283) and ends the previous-session mode.
                        btnCancel.Left = btnCancel.Left + btnPause.Width + 3;
                        this.IsPreviousBackupSession = false;
                    }
                }
                else
                {
                    if (this.IsPreviousBackupSession)
                    {
                        backup.DeleteIncompletebackup(false, string.Empty);
                    }
                }
                // Cleared again here for the branch where the file was missing and no finally
                // block ran.
                this.IsPreviousBackupSession = false;

                // After a resume attempt, the rest of the list is sized and backed up normally.
                btnPause.Visible = true;
                this.SetBackupSetSize();
                BackupOperation();
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function removes the file which is being resuumed from the 
        /// list to avoid the duplication in backup set.
        /// </summary>
        /// <param name="fileName"></param>
        private void RemoveResumeFileFromBackupSet(string fileName)
        {
            try
            {
                // Only the first row whose column 0 equals fileName exactly, with a case-sensitive
                // match, is removed. The break stops the enumeration as soon as the collection has
                // changed.
                if (lvBackupListView.Items.Count > 0)
                {
                    foreach (ListViewItem lvi in lvBackupListView.Items)
                    {
                        if (lvi.SubItems[0].Text.ToString() == fileName)
                        {
                            lvBackupListView.Items.Remove(lvi);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function opens the AutoSelection window where users can select the 
        /// files or folders which represents important files on their computers.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblAutoSelectionNotify_Click(object sender, EventArgs e)
        {
            // After the modal dialog closes, the settings are read back through DeSerialize
            // instead of from the dialog, and the label follows their IsActivateSettings value.
            frmAutoSelection asSettings = new frmAutoSelection();
            asSettings.ShowDialog();
            if (AutoSelectionSettings.DeSerialize().IsActivateSettings)
            {
                lblAutoSelectionNotify.Visible = true;
                lblAutoSelectionNotify.Text = "Your Favourite Items Will Be Backed Up";
            }
            else
            {
                lblAutoSelectionNotify.Visible = false;
            }
        }

        /// <summary>
        /// This function restarts the application in the logout mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void logOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A running backup (a visible progress bar and a busy worker) refuses logout and
                // goes on: it is checked before the worker is asked to stop.
                if (pbOperationProgress.Visible && bw_AsyncWorker.IsBusy)
                {
                    // Refused while the progress bar is shown and the worker is busy; nothing else
                    // changes.
                    MessageBox.Show("Backup process is running. Please cancel the backup or wait for it to complete.", "Request Denied", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Other work of the worker is asked to stop.
                GlobalSettings.Instance.IsBackupCancelled = true;
                // CancelAsync is called only when the worker is busy and no cancellation is
                // pending yet.
                if (bw_AsyncWorker.IsBusy)
                {
                    if (!bw_AsyncWorker.CancellationPending)
                    {
                        bw_AsyncWorker.CancelAsync();
                    }
                }
                // After messages are pumped, both flags are reset and saved through
                // GlobalSettings.Serialize, so the stored settings show neither paused nor
                // cancelled.
                Application.DoEvents();
                GlobalSettings.Instance.IsBackupPaused = false;
                GlobalSettings.Instance.IsBackupCancelled = false;
                this.IsPauseBackup = true;
                GlobalSettings.Serialize();
                Application.DoEvents();
                // The login form is found by its Name "frmLogin" among open forms. Only the first
                // match is shown, and this form is disposed afterwards in either case.
                foreach (Form frmObj in Application.OpenForms)
                {
                    if (frmObj.Name.ToString() == "frmLogin")
                    {
                        frmObj.Visible = true;
                        break;
                    }
                }
                this.Dispose();
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function open the AutoSelection window where user can select
        /// important files on their computer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void favouriteItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same steps as lblAutoSelectionNotify_Click, reached from the menu instead of the
            // label.
            frmAutoSelection asSettings = new frmAutoSelection();
            asSettings.ShowDialog();
            if (AutoSelectionSettings.DeSerialize().IsActivateSettings)
            {
                lblAutoSelectionNotify.Visible = true;
                lblAutoSelectionNotify.Text = "Your Favourite Items Will Be Backed Up";
            }
            else
            {
                lblAutoSelectionNotify.Visible = false;
            }
        }

        /// <summary>
        /// This function generates the backup list using favourite items.
        /// </summary>
        private void PopulateGridWithFavouriteItems()
        {
            try
            {
                // The view is cleared before the auto-selection check, so with auto selection off
                // the list ends empty.
                lvBackupListView.Items.Clear();
                if (AutoSelection.IsAutoSelectionOn() == false)
                    return;

                List<FileDetail> favouriteList = new List<FileDetail>();

                pnlLoadingData.Visible = true;
                lblLoadingData.Text = "Building List of Favourite Items...Please wait.";
                Application.DoEvents();

                //Get the favourite list
                AutoSelection autoSelection = new AutoSelection();
                // Progress text from the selection scan is shown through
                // autoSelection_TaskProgress while GetAutoSelectionFavouriteItems runs.
                autoSelection.TaskProgress += new JalneTiaTaskProgressHandler(autoSelection_TaskProgress);
                favouriteList = autoSelection.GetAutoSelectionFavouriteItems();
                // The modified-files filter may prompt the user once and refresh the restore tree
                // before it returns.
                favouriteList = RemoveUnmodifiedFiles(favouriteList);

                // An empty favourite list returns early, and the loading panel is hidden.
                if (favouriteList.Count <= 0)
                {
                    pnlLoadingData.Visible = false;
                    return;
                }

                lblLoadingData.Text = "Populating ListView with Favourite Items...Please wait.";
                Application.DoEvents();
                foreach (FileDetail fileDetail in favouriteList)
                {
                    // Columns are taken from the FileDetail values as they are, without looking
                    // the file up on disk.
                    string[] itemText = new string[]{fileDetail.Fullpath,
						    fileDetail.Type, 
						    fileDetail.Size,
						    fileDetail.LastModified};

                    ListViewItem obj_new = new ListViewItem(itemText);

                    // Add Paths.
                    lvBackupListView.Items.Add(obj_new);
                    picLoadingData.Refresh();
                }

                this.SetBackupSetSize();
                pnlLoadingData.Visible = false;
                lblLoadingData.Text = "Working...Please wait.";
                // The session is marked as favourite-based, and the backup starts at once without
                // a confirmation step.
                this.IsLastSessionFavourite = true;
                //Start the backup process
                BackupOperation();
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }


        /// <summary>
        /// This function display the task progress.
        /// </summary>
        /// <param name="itemInProgress"></param>
        private void autoSelection_TaskProgress(string itemInProgress)
        {
            // Each progress message replaces the label text and is painted right away by the
            // refresh and message pump.
            lblLoadingData.Text = itemInProgress;
            picLoadingData.Refresh();
            Application.DoEvents();
        }

        /// <summary>
        /// This function opens the preference windows.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                frmPreference preference = new frmPreference();                
                // The encryption picture changes only when the dialog returns OK with compression
                // and encryption enabled. Nothing here switches it back when that option is off.
                if (preference.ShowDialog() == DialogResult.OK)
                {                    
                    if (GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption)
                    {
                        picEncryptionType.Image = Properties.Resources.encCustom;
                    }                   
                }
                // Runs whatever the dialog result. If IsBackupModifiedFilesOnly has no value,
                // .Value throws and the catch logs it.
                lblOnlyModifiedFiles.Visible = GlobalSettings.Instance.PreferenceSettings.IsBackupModifiedFilesOnly.Value;
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function kills the application when main form is closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Guarded by IsDisposed because FormClosing may already have disposed the form.
                if (!this.IsDisposed)
                {
                    this.Dispose(true);
                    GC.Collect();
                    Application.DoEvents();
                    Application.Exit();
                    Application.DoEvents();
                }
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function add the selected items to the backset.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddToBackupList_Click(object sender, EventArgs e)
        {
            // A visible pause button is taken to mean a backup is running, and adding is refused
            // while it is.
            if (btnPause.Visible)
            {
                MessageBox.Show("Backup process is running. Please cancel the backup or wait for it to complete.", "Request Denied", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // The second child of the tree root is treated as the item for the whole computer.
                // When it is checked the user is warned first.
                BaseItem myComputerItem = (BaseItem)treeView.Root.Children[1].Tag;
                if (myComputerItem.CheckState == System.Windows.Forms.CheckState.Checked)
                {
                    if (MessageBox.Show("When backing up your entire computer it can take several minutes to generate the backup list. For the fastest results\nwe suggest you browse through and select the most important folders to backup first.\n\nDo you want to continue anyway?", "Warning!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        // Declining sets a fresh FolderBrowserModel, after clearing the model to
                        // null first, so the tree is rebuilt and every check is removed.
                        treeView.Model = null;
                        treeView.Model = new FolderBrowserModel();
                        return;
                    }
                }
            }
            catch (Exception ex1) { ErrorLogger.Write(ex1); }

            // The add button stays disabled during the build. The finally block re-enables it,
            // hides the abort button, resets its caption and clears IsCancelBackupSet, even when
            // AddToBackupList fails.
            btnAddToBackupList.Enabled = false;
            try
            {
                btnCancelAddToBackupList.Visible = true;
                AddToBackupList();
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
            finally
            {
                btnAddToBackupList.Enabled = true;
                btnCancelAddToBackupList.Visible = false;
                btnCancelAddToBackupList.Text = "Processing Backup Set...Click here to abort ";
                this.IsCancelBackupSet = false;

            }
        }

        /// <summary>
        /// This function checks the addtional checkbox and if selected
        /// then calls the respective backup operation.
        /// </summary>
        private void AddToBackupList()
        {
            try
            {
                // The list is rebuilt from scratch, so rows added earlier, dropped files included,
                // are replaced.
                lvBackupListView.Items.Clear();
                Application.DoEvents();
                // Start is enabled only when no backup is running, which is judged by the pause
                // button's visibility.
                if (!btnPause.Visible)
                    btnStartBackup.Enabled = true;

                // The counter is reset here. The total shown below is this counter, not
                // backupFileList.Count.
                totalBackupFileCounter = 0;
                lblTotalBackupFiles.Text = "Total Files :- 0";
                lblBackupSetSize.Text = "Backup set size :- 0.00";

                // In a WinForms label "&&" shows one ampersand, because a single "&" would be read
                // as a mnemonic marker.
                lblLoadingData.Text = "Analysing && Building Backup Set...Please wait.";
                pnlLoadingData.Visible = true;
                picLoadingData.Refresh();
                Application.DoEvents();

                List<FileDetail> backupFileList = new List<FileDetail>();
                GetSelectedItemsFromBackupTreeRecursively(treeView.Root, backupFileList);
                // Steps run in this order: collect the checked items, drop unmodified files, then
                // remove duplicates and fill the view below.
                backupFileList = RemoveUnmodifiedFiles(backupFileList);

                if (backupFileList.Count > 0)
                {
                    lblTotalBackupFiles.Text = "Total Files :- " + Convert.ToString(totalBackupFileCounter);
                }
                else
                {
                    // On an empty result the panel is hidden, the add button is re-enabled and the
                    // favourite mark is cleared, and the list view stays empty.
                    this.Cursor = Cursors.Default;
                    lblLoadingData.Text = "No files have been selected so far...";
                    pnlLoadingData.Visible = false;
                    btnAddToBackupList.Enabled = true;
                    lblLoadingData.Text = "Working";
                    lblLoadingData.Refresh();
                    this.IsLastSessionFavourite = false;
                    return;
                }

                this.IsLastSessionFavourite = false;

                lblDragDropMessage.Visible = false;

                lblLoadingData.Text = "Populating List View...Please wait.";
                lblLoadingData.Refresh();

                FillBackupListView(RemoveDuplicateFiles(backupFileList));
                pnlLoadingData.Visible = false;
                lblLoadingData.Text = "Working...";
                Application.DoEvents();
                this.SetBackupSetSize();
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function removes duplicate files from backup set.
        /// </summary>
        private List<FileDetail> RemoveDuplicateFiles(List<FileDetail> backupFileList)
        {
            // Sorts the caller's list in place by Fullpath, then keeps one entry for each run of
            // equal adjacent paths, which is the last of that run. For input b, a, b, c the sorted
            // order is a, b, b, c and the result is a, the second b, and c. Callers pass a
            // non-empty list: AddToBackupList only reaches here when Count > 0.
            List<FileDetail> backupFileList_new = new List<FileDetail>();

            try
            {
                backupFileList.Sort((fileDetail1, fileDetail2) => Comparer<string>.Default.Compare(fileDetail1.Fullpath, fileDetail2.Fullpath));
                FileDetail prevFileDetail = null;
                foreach (FileDetail fd in backupFileList)
                {
                    if (prevFileDetail == null)
                    {
                        prevFileDetail = fd;
                        continue;
                    }
                    if (!prevFileDetail.Fullpath.Equals(fd.Fullpath))
                        backupFileList_new.Add(prevFileDetail);
                    prevFileDetail = fd;
                }
                // The final run's entry is added after the loop, because entries are only added
                // when the next path differs.
                backupFileList_new.Add(prevFileDetail);
                return backupFileList_new;
            }
            catch (Exception ex) { ErrorLogger.Write(ex); return backupFileList_new; }
        }

        /// <summary>
        /// This function clears the backlist.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearBackupList_Click(object sender, EventArgs e)
        {
            // Only the view and its labels are reset. Saved list files on disk are untouched.
            lvBackupListView.Items.Clear();
            lblBackupSetSize.Text = "Backup set size :- 0.00";
            lblTotalBackupFiles.Text = "Total Files :- 0";
            lblDragDropMessage.Visible = true;
        }

        /// <summary>
        /// This function checks the last backupset whether the session
        /// was completed or not. If not then it deletes the respective 
        /// files which are uploaded before the failure.
        /// </summary>
        private void CheckInCompleteBackup()
        {
            try
            {
                // A returned FileDetail whose Type is "NO", in any letter case because of ToUpper,
                // marks the last session as incomplete, and its partly uploaded files are then
                // deleted.
                FileDetail fileDetail = JalneTia.BusinessLayer.CommonFunction.IsLastBackupComplete(false);
                if (fileDetail.Type.ToUpper() == "NO")
                {
                    Backup backup = new Backup();
                    backup.DeleteIncompletebackup(false, string.Empty);
                }
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function opens the scheduler window.
        /// </summary>
        private void OpenScheduler()
        {
            try
            {
                // With scheduling off, the user is asked first, and No is the default button. Yes
                // turns scheduling on and saves the preference settings before the scheduler
                // opens.
                if (!GlobalSettings.Instance.PreferenceSettings.IsScheduledBackupTurnedOn)
                {
                    if (MessageBox.Show("Scheduled Backup feature is currently turned off. You can change this setting anytime from Tools > Preferences Window.\n\nDo you want to turn it on now and create Backup Schedules? ", "System Message!", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        GlobalSettings.Instance.PreferenceSettings.IsScheduledBackupTurnedOn = true;
                        PreferenceSettings.Serialize(GlobalSettings.Instance.PreferenceSettings);
                    }
                }

                // Handlers are attached only while the scheduler singleton's Tag is "0". With any
                // other Tag they are not attached again here.
                if (SchedulerUI.Instance.Tag.ToString() == "0")
                {
                    SchedulerUI.Instance.OnScheduleCreated += new JalneTiaScheduleHandler(Instance_OnScheduleCreated);
                    SchedulerUI.Instance.OnSavedBackupList += new BackupSetSaved(Instance_OnSavedBackupList);
                }
                SchedulerUI.Instance.ReadOnly = false;
                // Only an empty list sets IsBackupListEmpty; this code never sets it to false.
                if (lvBackupListView.Items.Count <= 0)
                    SchedulerUI.Instance.IsBackupListEmpty = true;

                // The scheduler is shown, brought to the front, made topmost and focused, so it
                // stays above the main form.
                SchedulerUI.Instance.Show();
                SchedulerUI.Instance.BringToFront();
                SchedulerUI.Instance.TopMost = true;
                SchedulerUI.Instance.Focus();
            }
            catch (Exception err) { ErrorLogger.Write(err); }
        }

        /// <summary>
        /// This function reload the saved backup set list.
        /// </summary>
        private void Instance_OnSavedBackupList()
        {
            // The combo box is cleared before reloading so saved sets are not listed twice.
            cboSavedBackupList.Items.Clear();
            LoadSavedBackupList();
        }

        /// <summary>
        /// This function pause or resume backup operation based on 
        /// where user wants to pause or resume the operation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPause_Click(object sender, EventArgs e)
        {
            try
            {
                // The toggle depends on the caption: "Pause" pauses, and any other text resumes.
                // The button is disabled while the state changes.
                if (this.btnPause.Text == "Pause")
                {
                    btnPause.Enabled = false;
                    btnAddToBackupList.Enabled = false;
                    btnClearBackupList.Enabled = false;
                    this.btnPause.Text = "Resume";
                    btnStartBackup.Enabled = false;
                    btnPause.Enabled = true;
                    JalneTia.Configuration.GlobalSettings.Instance.IsBackupPaused = true;
                    Application.DoEvents();
                }
                else
                {
                    JalneTia.Configuration.GlobalSettings.Instance.IsBackupPaused = false;
                    Application.DoEvents();
                    // On resume the pause button is left disabled, and Start stays disabled on
                    // both paths.
                    btnPause.Enabled = false;
                    btnAddToBackupList.Enabled = true;
                    btnClearBackupList.Enabled = true;
                    this.btnPause.Text = "Pause";
                    btnStartBackup.Enabled = false;
                }
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function cancels the entire operation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The flags are set before the list and its file are cleared, so the flag is
                // already raised when the worker is asked to stop.
                GlobalSettings.Instance.IsBackupCancelled = true;
                GlobalSettings.Instance.IsBackupPaused = false;
                lvBackupListView.Items.Clear();
                // The path is joined with no separator, so CurrentUserFolderPath must end with
                // one. The same holds for RestoreTree.XML below.
                string backuplist_filepath = GlobalSettings.Instance.CurrentUserFolderPath + "bkupList.lst";
                if (System.IO.File.Exists(backuplist_filepath))
                {
                    System.IO.File.Delete(backuplist_filepath);
                }
                // Recomputed after the clear, so the size and count labels drop to zero.
                this.SetBackupSetSize();
                if (!bw_AsyncWorker.CancellationPending)
                {
                    bw_AsyncWorker.CancelAsync();
                }
                Application.DoEvents();
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function checks whether file exists in the list or not.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool IsFileAlreadyExistInList(string file)
        {
            // A linear scan of column 0 with a case-sensitive exact match. A failure is logged and
            // gives false.
            bool IsExists = false;
            try
            {
                foreach (ListViewItem lstItem in lvBackupListView.Items)
                {
                    if (lstItem.SubItems[0].Text.ToString() == file)
                    {
                        IsExists = true;
                        break;
                    }
                }
            }
            catch (Exception ex) { ErrorLogger.Write(ex); return IsExists; }
            return IsExists;
        }

        /// <summary>
        /// This function add the files and folders to the backup list using drag and drop
        /// feature.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvBackupListView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    // A dropped folder stands for the files under it, as a checked folder of the
                    // tree does.
                    List<FileDetail> folderFiles = new List<FileDetail>();
                    // Each dropped folder is expanded into folderFiles by the same helper that
                    // handles checked tree folders.
                    foreach (string folder in files.Where(Directory.Exists))
                        AddAllFilesUnderThisNodeToBackupFileList(new DirectoryInfo(folder), folderFiles);
                    // Dropped plain files come first, followed by the files found in folders.
                    // Dropping a.txt and a folder holding x and y gives a.txt, then the Fullpath
                    // of x and of y.
                    files = files.Where(f => !Directory.Exists(f)).Concat(folderFiles.Select(f => f.Fullpath)).ToArray();
                    foreach (string file in files)
                    {
                        // Duplicates are matched by exact full-path text and reported one by one.
                        if (IsFileAlreadyExistInList(file))
                        {
                            MessageBox.Show(string.Format("File {0} Already Exists in the list.", file), "File Already Exists", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            continue;
                        }
                        // Same four-column layout as the resumed list: path, extension without its
                        // dot, sized length and last write time.
                        string[] itemText = new string[4];
                        FileInfo fileInfo = new FileInfo(file);
                        itemText[0] = file;
                        itemText[1] = string.IsNullOrEmpty(fileInfo.Extension.ToString()) 
                            ? string.Empty : fileInfo.Extension.Substring(1).ToString();
                        itemText[2] = JalneTia.BusinessLayer.CommonFunction.GetFileSizeInUnit(Convert.ToDecimal(fileInfo.Length));
                        itemText[3] = fileInfo.LastWriteTime.ToString();
                        lvBackupListView.Items.Add(new ListViewItem(itemText));
                    }
                    // The hint is hidden once at least one row exists, whether it came from this
                    // drop or from before.
                    if (lvBackupListView.Items.Count >= 1) lblDragDropMessage.Visible = false;
                }   
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This function checks whether file can be dropped in the backup window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvBackupListView_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // Copy is offered only for file drops. Any other data gets None, so no DragDrop
                // event follows for it.
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        /// <summary>
        /// This is a common function used to remove unmodified files which would save
        /// lot of bandwidth of the user when running backup sessions.
        /// </summary>
        /// <param name="listOfFiles">list of files selected for backup</param>        
        /// <returns></returns>
        private List<FileDetail> RemoveUnmodifiedFiles(List<FileDetail> listOfFiles)
        {
            // A null setting means the user has not chosen yet. The choice is asked once and saved
            // in both the preference and the global settings.
            if (!GlobalSettings.Instance.PreferenceSettings.IsBackupModifiedFilesOnly.HasValue)
            {
                if (MessageBox.Show("To save your bandwidth, ICU Backup is set to backup only modified files, \nSelect \"Yes\" if you just want to upload files that have been modified since your last backup (recommended) or \nselect \"No\" to upload all files every time.\n\nYou can change this setting anytime from Preferences window.", "System Message", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    GlobalSettings.Instance.PreferenceSettings.IsBackupModifiedFilesOnly = true;
                }
                else
                {
                    GlobalSettings.Instance.PreferenceSettings.IsBackupModifiedFilesOnly = false;
                }
                PreferenceSettings.Serialize(GlobalSettings.Instance.PreferenceSettings);
                GlobalSettings.Serialize();
            }

            bool isOnlyModified = GlobalSettings.Instance.PreferenceSettings.IsBackupModifiedFilesOnly.Value;
            // With the option off, the input list is returned unchanged and the restore tree is
            // not refreshed.
            if (!isOnlyModified) return listOfFiles;
            try
            {
                IsReloadRestoreTree = true;
                refreshRestoreTree(false, false, "Retrieving file modification info. from web account...Please wait");
                Application.DoEvents();
                // The refresh rewrites RestoreTree.XML on its worker: the file is read once it is
                // done, the form still painting meanwhile. A refresh that failed or could not
                // start leaves the RestoreTree.XML already on disk, which is used as it is.
                while (bw_LoadRestoreTree.IsBusy)
                    Application.DoEvents();
                lblLoadingData.Text = "Generating list of modified files since last backup...";
                lblLoadingData.Refresh();
                pnlLoadingData.Visible = true;
                picLoadingData.Refresh();
                pnlLoadingData.Refresh();
                Application.DoEvents();

                List<FileDetail> listOfModifiedFiles = new List<FileDetail>();
                System.Xml.XmlDocument docResult = new System.Xml.XmlDocument();
                docResult.Load(GlobalSettings.Instance.CurrentUserFolderPath + "RestoreTree.XML");

                // Every File element in the document is searched, at any depth, by its fullpath
                // and lastmodified attributes.
                XmlNodeList fileList = docResult.GetElementsByTagName("File");
                // Each candidate is matched against every node by exact path. No match means the
                // file was never backed up, so it is kept. A match whose local file is gone is
                // dropped. A match whose times differ is kept.
                foreach (FileDetail file in listOfFiles)
                {
                    bool isExists = false;
                    foreach (XmlNode nd in fileList)
                    {
                        if (file.Fullpath.ToString().Equals(nd.Attributes["fullpath"].InnerText.ToString()))
                        {
                            isExists = true;
                            DateTime localMdDate = DateTime.MinValue;
                            if (System.IO.File.Exists(file.Fullpath.ToString()))
                                localMdDate = new FileInfo(file.Fullpath.ToString()).LastWriteTime;
                            else
                                break;

                            // Times are compared as "dd-MM-yyyy HH:mm:ss" text, so sub-second
                            // differences are ignored. A local time of 10:15:30.700 and an online
                            // time of 10:15:30 count as unmodified.
                            DateTime onlineMdDate = Convert.ToDateTime(nd.Attributes["lastmodified"].InnerText.ToString());
                            if (localMdDate.ToString("dd-MM-yyyy HH:mm:ss").CompareTo(onlineMdDate.ToString("dd-MM-yyyy HH:mm:ss")) != 0)
                            {
                                listOfModifiedFiles.Add(file);
                                break;
                            }
                        }
                    }
                    if (!isExists) listOfModifiedFiles.Add(file);
                }
                // The filtered list is also stored in GlobalSettings.Instance.FileList.
                GlobalSettings.Instance.FileList = listOfModifiedFiles;
                // Clearing empties the caller's list object, so callers must use the returned
                // list, as both callers here do.
                listOfFiles.Clear();
                listOfFiles = listOfModifiedFiles;
                return listOfFiles;
            }
            catch (Exception ex) { ErrorLogger.Write(ex); return listOfFiles; }
        }

        /// <summary>
        /// This function opens the files based on users selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The selected node's ItemPath is opened with its associated program. With no
                // selection the cast fails and the error is only logged.
                BaseItem item = (BaseItem)treeView.SelectedNode.Tag;
                System.Diagnostics.Process.Start(item.ItemPath.ToString());
            }
            catch (Exception ex) { ErrorLogger.Write(ex); }
        }

        #endregion PRIVATE METHODS
    }
}
