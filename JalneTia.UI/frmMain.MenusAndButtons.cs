/*
 * Wires the main window's menu items, buttons and combo boxes to the backup, restore, account and
 * help actions, which run as handlers sharing the window's controls and the GlobalSettings
 * singleton. Backup and restore are guarded by checking whether the pause button or the progress
 * bar is visible, and busy-state buttons are disabled for the duration. Most handlers catch
 * exceptions and pass them to ErrorLogger; some also show a message box, and the tooltip handlers
 * swallow them silently. Settings changes are written to disk through
 * PreferenceSettings.Serialize, while account switches and clean-slate deletes mark server sync as
 * stale and reload the restore tree.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Net;

using JalneTia.Configuration;
using JalneTia.Controls.Tree;
using JalneTia.BusinessLayer;
using JalneTia.Configuration.PopupControl;

using System.Diagnostics;
using System.Reflection;

namespace JalneTia.UI
{
    public partial class frmMain : Form
    {
        #region Events

        /// <summary>
        /// Adds the folder selected in the backup tree to the path-based exclusion list in the
        /// preferences and saves the preferences at once.
        /// </summary>
        private void excludeFromBackupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Throws when no node is selected or its Tag is not a BaseItem; the outer catch
                // only logs it, so the click does nothing visible.
                var item = (BaseItem)treeView.SelectedNode.Tag;
                // Only folders and the root can be excluded; a file node falls through without any
                // change.
                if (item is FolderItem || item is RootItem)
                {
                    var oldNameValueList = GlobalSettings.Instance.PreferenceSettings.FullPathBasedExcludedFolderList;

                    // The list is null until the first exclusion, so one is created here.
                    if (oldNameValueList == null) oldNameValueList = new List<NameValue>();
                    var nameValue = new NameValue();
                    // The full item path is the key and "True" the value; Add does no lookup, so
                    // excluding the same folder twice stores two entries.
                    nameValue.Name = item.ItemPath.ToString();
                    nameValue.Value = "True";

                    oldNameValueList.Add(nameValue);

                    // Reassigns the list so that a newly created list is attached to the settings
                    // object before it is serialized.
                    GlobalSettings.Instance.PreferenceSettings.FullPathBasedExcludedFolderList = oldNameValueList;

                    // Persists the whole PreferenceSettings object, so the exclusion survives a
                    // restart.
                    PreferenceSettings.Serialize(GlobalSettings.Instance.PreferenceSettings);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        private void connectMeToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        #region Upgrade Account

        /// <summary>
        /// Opens the account upgrade page, passing the current user id in encrypted form.
        /// </summary>
        private void btnUpgradeAccount_Click(object sender, EventArgs e)
        {
            try
            {
                // The URL is the public site base, the login page, the encrypted user id in the
                // invoke parameter and pg=upgrade, which the login page receives alongside the id.
                string Url = GlobalSettings.Instance.PublicWebsiteURL + "UserLogin.aspx?invoke=" + Configuration.CommonFunction.EncryptAccountInfo(GlobalSettings.Instance.UserSettings.UserId) + "&pg=upgrade";

                Process.Start(Url);
            }
            catch (Exception ex)
            {
                // A failure is logged and the user is told to retry; the button stays usable.
                ErrorLogger.Write(ex);
                MessageBox.Show("Unable to connect you to control panel rightnow, Please try again later");
            }
        }

        #endregion

        #region --> Change User Selection


        /// <summary>
        /// Switches the active account to the name chosen in the combo box, then reloads the
        /// restore tree and the used-space display for that account.
        /// </summary>
        private void cboAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty name leaves every setting untouched; a null SelectedItem throws here
                // instead and is logged by the catch.
                if (String.IsNullOrEmpty(cboAccount.SelectedItem.ToString())) return;

                GlobalSettings.Instance.UserSettings.UserName = cboAccount.SelectedItem.ToString();
                // Each account has its own folder under the application path, named after the
                // account; saved backup lists are read from this folder later.
                GlobalSettings.Instance.CurrentUserFolderPath = Path.Combine(GlobalSettings.Instance.ApplicationPath, cboAccount.SelectedItem.ToString());
                // Marks local data as out of sync before the reload, so refreshRestoreTree fetches
                // the restore data for the new account again.
                BusinessLayer.CommonFunction.SetIsServerSynchronized(false);
                IsReloadRestoreTree = true;
                refreshRestoreTree(true, false, "Synchronizing Restore Data with Web Account...Please wait.");
                // Runs after the tree refresh so that the used-space figure reflects the newly
                // selected account.
                SetUsedSpace();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex, "Error while switching User");
            }
        }


        #endregion

        #region BackUp Tab
        #region Add to Backup List
        /// <summary>
        /// Shows the custom popup describing the add button, but only when tooltips are enabled in
        /// the preferences.
        /// </summary>
        private void btnAddToBackupList_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (GlobalSettings.Instance.PreferenceSettings.IsShowToolTip)
                {
                    // The two numbers set the popup window size for this message; each button
                    // passes its own pair to fit its text.
                    toolTip.SetPopupWindowSize(100, 220);

                    // The popup content is set on customToolTip before toolTip is shown, since
                    // toolTip displays that control.
                    customToolTip.SetTootipMessage("Add Files To Backup List", "You can click this button to add all the files that you have selected in the Tree above. Thereafter, you can initiate back of these files by clicking the [Backup] button.");

                    toolTip.Show(btnAddToBackupList);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the popup when the pointer leaves; errors, such as closing a popup that never
        /// opened, are ignored.
        /// </summary>
        private void btnAddToBackupList_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                toolTip.Close();
            }
            catch
            {
            }
        }
        #endregion

        #region Clear Backup List
        /// <summary>
        /// Same popup pattern as the add button, with a smaller size for the shorter text.
        /// </summary>
        private void btnClearBackupList_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (GlobalSettings.Instance.PreferenceSettings.IsShowToolTip)
                {
                    toolTip.SetPopupWindowSize(80, 150);

                    customToolTip.SetTootipMessage("Clear Backup List", "You can click this button to remove all files from the backup list below");

                    toolTip.Show(btnClearBackupList);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the clear-list popup; exceptions are swallowed like the other leave handlers.
        /// </summary>
        private void btnClearBackupList_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                toolTip.Close();
            }
            catch
            {
            }
        }
        #endregion
        #region Start Backup
        /// <summary>
        /// Popup for the backup button, shown only when tooltips are enabled.
        /// </summary>
        private void btnStartBackup_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (GlobalSettings.Instance.PreferenceSettings.IsShowToolTip)
                {
                    toolTip.SetPopupWindowSize(80, 220);

                    customToolTip.SetTootipMessage("Backup Files To Web Account.", "You can click this button to start uploading files in the backup list to your web account.");

                    toolTip.Show(btnStartBackup);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the backup button popup on mouse leave.
        /// </summary>
        private void btnStartBackup_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                toolTip.Close();
            }
            catch
            {
            }
        }
        #endregion
        #region Upgrade Account
        /// <summary>
        /// Popup for the upgrade button, sized taller to fit its longer description.
        /// </summary>
        private void btnUpgradeAccount_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (GlobalSettings.Instance.PreferenceSettings.IsShowToolTip)
                {
                    toolTip.SetPopupWindowSize(110, 220);

                    customToolTip.SetTootipMessage("Upgrade Your Web Account", "You can click this button to open upgrade account page on the www.vendor.example website. You can upgrade your account to any other premium account to enjoy more freedom and features.");

                    toolTip.Show(btnUpgradeAccount);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the upgrade button popup on mouse leave.
        /// </summary>
        private void btnUpgradeAccount_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                toolTip.Close();
            }
            catch
            {
            }
        }
        #endregion
        #endregion

        #region Application Update check

        /// <summary>
        /// Reads the latest published version from a remote file and compares it with this
        /// assembly's version. Returns true only when they differ and the user confirms the
        /// download in frmMessage; it returns false on a match, on a decline, or on any error.
        /// </summary>
        private bool IsDownloadNewVersion()
        {
            // UseDefaultCredentials is set below so that the request can pass through a proxy or
            // server that needs the Windows logon.
            var wc = new WebClient();
            StreamReader readerref = null;
            try
            {
                wc.UseDefaultCredentials = true;
                // The URL comes from the LatestVersionUrl app setting, with a built-in address
                // used when the key is absent.
                readerref = new StreamReader(wc.OpenRead(System.Configuration.ConfigurationManager.AppSettings["LatestVersionUrl"] ?? "http://vendor.example/download/dnversion.xml"));

                // Lets the window repaint while the remote stream is open, since this runs on the
                // UI thread.
                Application.DoEvents();

                // Only the first line of the file is used as the version; an empty file makes
                // ReadLine return null, and the resulting exception is logged and false is
                // returned.
                var newVersion = readerref.ReadLine().ToUpper().ToString();
                string currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // The reader is closed here and again in finally; the finally block tolerates the
                // repeat.
                readerref.Close();
                readerref.Dispose();

                // The comparison is a plain string equality check, so any text difference at all,
                // not only a higher number, counts as a new version.
                if (currentVersion.Equals(newVersion))
                {
                    MessageBox.Show("You have latest version of GarreLix installed on your system.", "No new updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                else
                {
                    // Shows both versions and asks whether to download; only a Yes result leads to
                    // the installer link.
                    var frmMessage = new frmMessage();
                    frmMessage.SetVersion(currentVersion, newVersion);
                    if (frmMessage.ShowDialog() == DialogResult.Yes)
                    {
                        try
                        {
                            // A failure to open the installer link is logged, but true is still
                            // returned, so the caller ends the process anyway.
                            Process.Start("http://vendor.example/download/Setup.exe");
                        }
                        catch (Exception objException)
                        {
                            ErrorLogger.Write(objException);
                        }

                        return true;
                    }
                    return false;
                }
            }
            catch (Exception objException)
            {
                ErrorLogger.Write(objException);
                return false;
            }
            finally
            {
                // Cleanup errors are logged rather than thrown, so they cannot override the return
                // value chosen above.
                try
                {
                    wc.Dispose();
                    if (readerref != null)
                    {
                        readerref.Close();
                        readerref.Dispose();
                    }
                }
                catch (Exception objException)
                {
                    ErrorLogger.Write(objException);
                }
            }
        }

        #endregion
        #region Web Account helper menu

        /// <summary>
        /// Opens the web account control panel with the encrypted user id, the same URL as the
        /// upgrade button minus the page parameter.
        /// </summary>
        private void btnMyWebAccount_Click(object sender, EventArgs e)
        {
            try
            {
                string Url = GlobalSettings.Instance.PublicWebsiteURL + "UserLogin.aspx?invoke=" + Configuration.CommonFunction.EncryptAccountInfo(GlobalSettings.Instance.UserSettings.UserId);

                Process.Start(Url);
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                MessageBox.Show("Unable to connect you to control panel rightnow, Please try again later");
            }
        }

        /// <summary>
        /// Opens the bandwidth tester modally; there is no catch, so an error here is not logged by
        /// this handler.
        /// </summary>
        private void testBandwidthToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var frmSpeedTester = new frmSpeedTester();
            frmSpeedTester.ShowDialog();
        }
        #endregion
        /// <summary>
        /// Clicking the next-scheduled-backup label opens the same scheduler as the schedule
        /// button.
        /// </summary>
        private void lblNextScheduledBackup_Click(object sender, EventArgs e)
        {
            OpenScheduler();
        }

        /// <summary>
        /// Runs the update check and, when the user has chosen to download the installer, kills the
        /// current process so that it can be replaced.
        /// </summary>
        private void checkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsDownloadNewVersion())
                {
                    try
                    {
                        // Kill ends the process immediately, without the normal form closing
                        // events.
                        Process.GetCurrentProcess().Kill();
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.Write(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only for errors that escape IsDownloadNewVersion; that method catches
                // its own errors, so most failures just return false.
                MessageBox.Show("Error occured while checking for application update. Try again later or contact GarreLix support in case you are just unable to update.", "Application failed to check updates", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLogger.Write(ex, "Error While checking for app updates");
            }
        }

        /// <summary>
        /// Opens the activity log window only when ActivityLog.Read returns a non-null result.
        /// </summary>
        private void activityLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var objActivityLog = new ActivityLog();
                // A null result from Read means there is nothing to show, and no window opens.
                if (objActivityLog.Read() != null)
                {
                    var frmActivityLog = new frmActivityLog();
                    frmActivityLog.Show();
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Opens the support forum page; failure is logged only, with no message to the user.
        /// </summary>
        private void supportForumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://support.vendor.example/forums");
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Opens the anonymous support request page; failures are logged only.
        /// </summary>
        private void submitRequestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://support.vendor.example/anonymous_requests/new");
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Opens the support center home page; failures are logged only.
        /// </summary>
        private void supportCenterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://support.vendor.example/home");
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Opens the live chat page through Process.Start; failures are logged only.
        /// </summary>
        private void liveChatSupportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("https://server.iad.liveperson.net/hc/YOUR_SITE_ID/?cmd=file&file=visitorWantsToChat&site=YOUR_SITE_ID&byhref=1&SESSIONVAR!opid=2&imageUrl=https://server.iad.liveperson.net/hcp/Gallery/ChatBox-Gallery/English/General/1a/");
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }


        /// <summary>
        /// Shows the about dialog modally.
        /// </summary>
        private void aboutGarreLixToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var frmAbout = new frmAbout();
            frmAbout.ShowDialog();
        }

        /// <summary>
        /// Opens the tutorial window modelessly, so the main window stays usable.
        /// </summary>
        private void videoTutorialToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var tutorialFrm = new frmTutorial();
            tutorialFrm.Show();
        }


        /// <summary>
        /// Deletes every file from the web account after a warning and an account verification,
        /// then resyncs the restore tree.
        /// </summary>
        private void cleanSlateDeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Refused while a backup is running, judged by the visible progress bar together with
            // the busy background worker.
            if (pbOperationProgress.Visible && bw_AsyncWorker.IsBusy)
            {
                MessageBox.Show("Backup process is running. Please cancel the backup or wait for it to complete.", "Request Denied", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // First confirmation: the user must answer Yes to the warning before verification is
            // asked for.
            if (MessageBox.Show("Please note: Using this command will delete all your files from your web account.\n\nDo you wish to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                var frmVerifyAccount = new frmVerifyAccount();
                frmVerifyAccount.ShowDialog();
                // Only a verified account, with frmVerifyAccount returning OK, goes on; any other
                // result leaves the account untouched.
                if (frmVerifyAccount.DialogResult == DialogResult.OK)
                {
                    try
                    {
                        // Clears the sync flag so that the refresh below fetches the now-emptied
                        // server state.
                        GlobalSettings.Instance.IsServerSync = false;
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.Write(ex);
                    }

                    // Forces a full tree reload and a used-space recount, the same steps used
                    // after switching account.
                    IsReloadRestoreTree = true;
                    refreshRestoreTree(true, false, "Synchronizing Restore Data with Web Account...Please wait.");
                    SetUsedSpace();
                }
            }
        }

        /// <summary>
        /// Shows the contact support form modally.
        /// </summary>
        private void contactSupportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var frmSupport = new frmSupport();
            frmSupport.ShowDialog();
        }

        /// <summary>
        /// The Delete key removes every selected row from the backup list view.
        /// </summary>
        private void lvBackupListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                try
                {
                    // Indices are copied first because removing items changes the live
                    // SelectedIndices collection.
                    var selectedIndices = new List<int>();
                    foreach (int i in lvBackupListView.SelectedIndices)
                    {
                        selectedIndices.Add(i);
                    }
                    // Removing from the highest index down keeps the lower indices valid; with
                    // selection 1 and 3, removing 1 first would move the old row 3 to index 2.
                    selectedIndices.Sort();
                    for (int j = selectedIndices.Count - 1; j >= 0; j--)
                    {
                        lvBackupListView.Items.RemoveAt(selectedIndices[j]);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Asks the running backup-set load to stop; the flag is read by the population code, which
        /// keeps the files added so far.
        /// </summary>
        private void btnCancelAddToBackupList_Click(object sender, EventArgs e)
        {
            // The label changes at once so the user sees that the cancel request was taken while
            // the list finishes.
            btnCancelAddToBackupList.Text = "Populating files added so far...Please wait.  ";
            IsCancelBackupSet = true;
        }


        #region Restore Buttons
        /// <summary>
        /// Sets the global pause flag for the running restore, which the restore code reads to hold
        /// its work.
        /// </summary>
        private void btnRestorePause_Click(object sender, EventArgs e)
        {
            try
            {
                btnRestorePause.Enabled = true;
                GlobalSettings.Instance.IsRestorePaused = true;
                // Pumps messages so the flag change and UI update take effect while the restore
                // loop is running on this thread.
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Cancels the running restore by setting the cancel flag.
        /// </summary>
        private void btnRestoreCancel_Click(object sender, EventArgs e)
        {
            try
            {
                GlobalSettings.Instance.IsRestoreCancelled = true;
                // Pause is cleared together with cancel so that a paused restore can wake up and
                // see the cancel.
                GlobalSettings.Instance.IsRestorePaused = false;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }
        #endregion
        #region Online Backup Operation

        /// <summary>
        /// Starts an upload of the backup list after guarding against a running backup and an empty
        /// list.
        /// </summary>
        private void btnStartBackup_Click(object sender, EventArgs e)
        {
            try
            {
                // A visible pause button means a backup is already in progress.
                if (btnPause.Visible)
                {
                    MessageBox.Show("Backup process is already running. Please cancel the backup or wait for it to complete.", "Backup already running", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Runs before the list checks, so any leftover from an incomplete earlier backup
                // is dealt with first.
                CheckInCompleteBackup();

                //check backuplist here
                if (lvBackupListView.Items.Count == 0 && lblAutoSelectionNotify.Visible == false)
                {
                    // Shown only when the list is empty and automatic favourite selection is off,
                    // so there is nothing that could be backed up.
                    MessageBox.Show("Please select atleast one file to backup.", "Insufficiant Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // An empty list with Favourite Items on backs up the favourite items.
                if (lvBackupListView.Items.Count == 0)
                {
                    // An empty list with the favourites notice visible fills the grid from the
                    // favourite items and returns; this handler does not start the backup in this
                    // case.
                    PopulateGridWithFavouriteItems();
                    return;
                }

                // The list is saved to disk before uploading starts.
                DumpBackupListToDisk();

                // Disabled before BackupOperation, and DoEvents paints the change so a second
                // click cannot start another run.
                btnStartBackup.Enabled = false;
                Application.DoEvents();

                BackupOperation();                
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        #endregion
        #region Online Restore Operation

        /// <summary>
        /// Restores the files checked in the restore tree, disabling backup and restore buttons for
        /// the duration and showing pause and cancel controls.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops with no UI change when CheckIfWorkspaceFolderExist returns false.
                if (!BusinessLayer.CommonFunction.CheckIfWorkspaceFolderExist())                
                    return;
                
                // Buttons are disabled before the busy check, so each early return below must
                // enable them again.
                btnRestore.Enabled = false;
                btnAddToBackupList.Enabled = false;
                btnStartBackup.Enabled = false;

                // No restore is started while a backup is running; all three buttons are enabled
                // again before returning.
                if (btnPause.Visible)
                {
                    MessageBox.Show("Backup operation is underway. Please Cancel or Complete the Backup Operation first.", "Unable to restore", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnRestore.Enabled = true;
                    btnStartBackup.Enabled = true;
                    btnAddToBackupList.Enabled = true;
                    return;
                }

                Cursor = Cursors.WaitCursor;
                pbOperationProgress.Text = "0%";

                lblLoadingData.Text = "Preparing list of files to restore...Please wait.";
                lblLoadingData.Refresh();
                pnlLoadingData.Visible = true;
                picLoadingData.Refresh();
                pnlLoadingData.Refresh();
                
                // Lets the loading panel paint before the possibly slow walk of the restore tree.
                Application.DoEvents();

                var listOfFilesToBeRestored = new List<FileDetail>();
                // Walks the tree from the root, collecting the selected file entries into the
                // list.
                GetSelectedItemsFromRestoreTreeRecursively(treeViewRestore.Root, listOfFilesToBeRestored);

                // With nothing selected, the panel is hidden, the buttons are enabled and the
                // label is reset before returning.
                if (!(listOfFilesToBeRestored.Count > 0))
                {
                    Cursor = Cursors.Default;
                    lblLoadingData.Text = "No files have been selected so far...";
                    MessageBox.Show("Please select atleast one file to restore.", "Nothing to restore", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    pnlLoadingData.Visible = false;
                    btnRestore.Enabled = true;
                    btnAddToBackupList.Enabled = true;
                    btnStartBackup.Enabled = true;
                    lblLoadingData.Text = "Working";
                    lblLoadingData.Refresh();
                    return;
                }

                lblLoadingData.Refresh();
                pnlLoadingData.Visible = false;
                lblLoadingData.Text = "Working...";
                lblLoadingData.Refresh();
                Application.DoEvents();

                // The progress bar and the animation become visible only once there is something
                // to restore.
                pbOperationProgress.Visible = true;
                picBackupProgress.Visible = true;

                btnRestore.Enabled = false;
                Cursor = Cursors.WaitCursor;

                var objRestore = new Restore();
                // restore_WSProgress receives progress events from Restore and updates the UI as
                // files come down.
                objRestore.WSProgress += restore_WSProgress;

                //for pause cancel button
                btnRestorePause.Visible = true;
                // Pause and cancel are shown only for the duration of the restore; finally hides
                // them on every exit path.
                btnRestoreCancel.Visible = true;


                // Runs on the UI thread and blocks this handler until it returns; the pause and
                // cancel buttons work through DoEvents and the global flags. The result is not
                // used further.
                bool IsRestore = objRestore.RestoreFile(listOfFilesToBeRestored);

                // Resets every status control and enables the buttons again after the restore
                // returns; this is skipped when an exception occurs, leaving only the finally
                // cleanup.
                Cursor = Cursors.Default;
                lblOperationStatus.Text = "";
                lblOperationTitle.Text = "";
                pbOperationProgress.Value = 0;
                btnRestore.Enabled = true;
                btnAddToBackupList.Enabled = true;
                btnStartBackup.Enabled = true;
                btnRestore.Refresh();
                Cursor = Cursors.Default;
                lblOperationTransferred.Text = string.Empty;
                pbOperationProgress.Visible = false;
                picBackupProgress.Visible = false;
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            finally
            {
                // Hidden on every path, including early returns and errors, so they never stay
                // visible after a restore.
                btnRestorePause.Visible = false;
                btnRestoreCancel.Visible = false;
            }
        }

        #endregion


        #region schedule

        /// <summary>
        /// Opens the backup scheduler.
        /// </summary>
        private void btnBackupSchedule_Click(object sender, EventArgs e)
        {
            OpenScheduler();
        }
        #endregion
        #region --> Help Window events

        /// <summary>
        /// Explains the modified-files-only label when it is clicked.
        /// </summary>
        private void lblOnlyModifiedFiles_Click(object sender, EventArgs e)
        {
            MessageBox.Show("This indicates that only those files that have been modified/edited since their previous backup will be added to backup list.");
        }

        #endregion

        #region Saved Backup List

        /// <summary>
        /// Loads a saved backup list chosen in the combo box into the backup list view, after
        /// confirmation.
        /// </summary>
        private void cboSavedBackupList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The confirmation comes before the busy check, so the user may answer Yes and still
            // be refused.
            if (MessageBox.Show("Do you want to add files to backup list from the selected saved backup list?", "Load backup list from Disk?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // Loading is refused while a backup runs, since it would clear the list in use.
            if (btnPause.Visible)
            {
                MessageBox.Show("Backup process is running. Please cancel the backup or wait for it to complete.", "Request Denied", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The add button stays disabled during loading, and the cancel button is shown so
            // loading can be aborted.
            btnAddToBackupList.Enabled = false;
            try
            {
                btnCancelAddToBackupList.Visible = true;
                AddToBackupListFromSavedBackupList();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            finally
            {
                btnAddToBackupList.Enabled = true;
                btnCancelAddToBackupList.Visible = false;
                // Resets the cancel button text and the cancel flag for the next load, whether
                // loading finished, was cancelled or failed.
                btnCancelAddToBackupList.Text = "Processing Backup Set...Click here to abort ";
                IsCancelBackupSet = false;
            }
        }


        /// <summary>
        /// Rebuilds the backup list view from a saved list file, keeping only modified files and
        /// dropping duplicates.
        /// </summary>
        private void AddToBackupListFromSavedBackupList()
        {
            try
            {
                // The view is cleared first, so a saved list replaces the current list rather than
                // being merged into it.
                lvBackupListView.Items.Clear();
                Application.DoEvents();

                // The backup button is enabled only when no backup is running.
                if (!btnPause.Visible) btnStartBackup.Enabled = true;

                // The counter is reset here; the files count label below shows it after
                // RemoveUnmodifiedFiles has run.
                totalBackupFileCounter = 0;
                lblTotalBackupFiles.Text = "Total Files :- 0";

                lblLoadingData.Text = "Analysing && Building Backup Set...Please wait.";
                pnlLoadingData.Visible = true;
                picLoadingData.Refresh();
                Application.DoEvents();

                // Saved lists are stored in the current user's folder as the selected name plus
                // ".sbl", for example a list named Docs is read from Docs.sbl.
                BackupList backupList = BackupList.DeSerialize(GlobalSettings.Instance.CurrentUserFolderPath + Path.DirectorySeparatorChar + cboSavedBackupList.Text + ".sbl");

                // Filters the saved file list down to files changed since their last backup,
                // matching the modified-files-only label.
                var newBackupList = RemoveUnmodifiedFiles(backupList.FileList);

                // The total is shown only if something remains after filtering; otherwise the
                // panel is hidden and the method returns with an empty view.
                if (newBackupList.Count > 0)
                {
                    lblTotalBackupFiles.Text = "Total Files :- " + Convert.ToString(totalBackupFileCounter);
                }
                else
                {
                    Cursor = Cursors.Default;
                    lblLoadingData.Text = "No files have been selected so far...";
                    pnlLoadingData.Visible = false;
                    btnAddToBackupList.Enabled = true;
                    lblLoadingData.Text = "Working";
                    lblLoadingData.Refresh();
                    // The favourite session flag is cleared on both paths, since the list now
                    // comes from a saved set.
                    IsLastSessionFavourite = false;
                    return;
                }

                IsLastSessionFavourite = false;
                lblDragDropMessage.Visible = false;
                lblLoadingData.Text = "Populating List View...Please wait.";
                lblLoadingData.Refresh();
                // Duplicates are removed just before filling, so the view holds each file once.
                FillBackupListView(RemoveDuplicateFiles(newBackupList));
                pnlLoadingData.Visible = false;
                lblLoadingData.Text = "Working...";
                Application.DoEvents();

                // Recomputes the displayed size of the backup set after the view is filled.
                SetBackupSetSize();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }


        #endregion

        #endregion

        #region TreeView Tooltip provider

        /// <summary>
        /// Supplies hover text for tree nodes.
        /// </summary>
        class ToolTipProvider : IToolTipProvider
        {
            public string GetToolTip(TreeNodeAdv node)
            {
                // The root node gets no tooltip; returning null shows none.
                if (node.Tag is RootItem)
                {
                    return null;
                }

                var item = (BaseItem)node.Tag;
                // Other nodes show the path and size, for example a path C:\Docs with size 12 KB
                // gives "C:\Docs  [12 KB]"; a Tag that is not a BaseItem makes the cast throw.
                return item.ItemPath + "  [" + item.Size + "]";
            }
        }

        #endregion
    }
}
