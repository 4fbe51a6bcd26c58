/*
 * Restores backed-up files to the local disk through RestoreOperation, taking the target folder
 * from the preference settings or from a folder dialog. When a local file with the same name
 * already exists, it is deleted first, after a prompt if overwriting is turned off. Each
 * RestoreOperation's progress is routed through restoreOperation_WSProgress, which raises this
 * class's WSProgress with a file counter added to the identifier. The counter fields are filled by
 * the list overload and reset in its finally block. Deleting a version and quick restore pass
 * straight through to the service-layer operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalneTia.ServiceLayer;
using System.Windows.Forms;
using JalneTia.Configuration;
using System.IO;

namespace JalneTia.BusinessLayer
{
    public class Restore
    {
        /// <summary>
        /// Position of the file being restored in a list restore, as shown in the progress text. It
        /// starts at "1" and moves up after each finished file.
        /// </summary>
        string restoreFileCount = "1";
        /// <summary>
        /// Total files in the current list restore. Outside a list restore it keeps its reset
        /// value, so progress from the single-file and quick-restore methods carries these default
        /// counts.
        /// </summary>
        string TotalFileCount = "0";
        /// <summary>
        /// Set to a non-empty value after a name clash is handled. The next forwarded progress
        /// event uses it and clears it.
        /// </summary>
        string flagFileExistDialog = string.Empty;

        /// <summary>
        /// Method to restore single file.
        /// </summary>
        /// <param name="IsSystemFile">Call from backup if this is false, else system file backup</param>
        public bool RestoreFile(string file, string version, bool IsSystemFile)
        {
            // Each call uses a new operation. Subscribing before the restore starts lets its
            // progress reach this class's WSProgress.
            RestoreOperation restoreOperation = new RestoreOperation();
            restoreOperation.WSProgress += new JalneTiaEventHandler(restoreOperation_WSProgress);
            string localSaveDirectory = string.Empty;
            // For a system file the target is the current user's folder, and the file at the given
            // path is deleted before it is restored.
            if (IsSystemFile)
            {
                localSaveDirectory = GlobalSettings.Instance.CurrentUserFolderPath;

                FileInfo fi = new FileInfo(file);
                if (fi.Exists)
                {
                    File.Delete(file);
                }
            }
            else
            {
                // As in the list overload, the folder dialog appears when the prompt setting is
                // on, and the default folder is used when it is off. If the default folder is
                // missing or no folder is chosen, nothing is restored.
                if (!GlobalSettings.Instance.PreferenceSettings.IsPromptForRestoreDirectory)
                {
                    DirectoryInfo checkFolder = new DirectoryInfo(GlobalSettings.Instance.PreferenceSettings.DefaultRestoreDirectory);

                    if (checkFolder.Exists)
                    {
                        localSaveDirectory = GlobalSettings.Instance.PreferenceSettings.DefaultRestoreDirectory;
                    }

                }
                else
                {
                    FolderBrowserDialog fbd = new FolderBrowserDialog();
                    fbd.ShowDialog();
                    // SelectedPath is read whichever button closed the dialog. If it is empty, the
                    // check below ends the method.
                    localSaveDirectory = fbd.SelectedPath;
                }
                if (string.IsNullOrEmpty(localSaveDirectory))
                    return false;

                //Delete existing file with same name
                string localFile = localSaveDirectory + Path.DirectorySeparatorChar + Path.GetFileName(file);
                // The clash check uses only the file name, because this overload restores straight
                // into the chosen folder.
                if (File.Exists(localFile))
                {
                    // With overwrite off, the user is asked, and No returns false without
                    // restoring anything. With overwrite on, the file is deleted without asking.
                    if (GlobalSettings.Instance.PreferenceSettings.IsOverwriteExistingFileInRestore == false)
                    {
                        if (MessageBox.Show("A file with same name [" + Path.GetFileName(file) + "] already exists.\nThe file will be overwritten. Proceed? \n\nChoosing No will skip downloading the file and continue.", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        {
                            File.Delete(localFile);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                        File.Delete(localFile);

                    // Makes the next progress event report the clash marker instead of the file
                    // counter.
                    flagFileExistDialog = "Shown";
                }

            }
            // The operation receives a folder, not a full file path. For a system file this is the
            // user folder set above.
            return restoreOperation.RestoreFile(file, version, localSaveDirectory, IsSystemFile);
        }

        /// <summary>
        /// Method to restore multiple file from file list.
        /// </summary>
        public bool RestoreFile(List<FileDetail> fileList)
        {
            // An empty list returns false before any dialog is shown or any log entry is made.
            if (fileList.Count <= 0) return false;

            // Declared outside the try block so the finally block can post whatever entries were
            // added, even after an early return or an exception.
            ActivityLog activityLog = null;
            bool flag = false;
            try
            {

                string localSaveDirectory = string.Empty;
                // In prompt mode, cancelling the dialog leaves SelectedPath empty, which ends the
                // restore.
                if (GlobalSettings.Instance.PreferenceSettings.IsPromptForRestoreDirectory)
                {
                    FolderBrowserDialog fbd = new FolderBrowserDialog();
                    fbd.ShowDialog();
                    if (string.IsNullOrEmpty(fbd.SelectedPath))
                        return false;
                    localSaveDirectory = fbd.SelectedPath;
                }
                else
                {
                    // With no default folder set, the user may pick one. The choice is saved to
                    // the preferences, so the existence check below then finds it and uses it.
                    if (GlobalSettings.Instance.PreferenceSettings.DefaultRestoreDirectory == string.Empty)
                    {
                        localSaveDirectory = ShowFolderDialogForDefaultRestoreDIR();
                        if (localSaveDirectory.Equals(string.Empty))
                            return false;
                    }

                    DirectoryInfo checkFolder = new DirectoryInfo(GlobalSettings.Instance.PreferenceSettings.DefaultRestoreDirectory);

                    if (checkFolder.Exists)
                    {
                        localSaveDirectory = GlobalSettings.Instance.PreferenceSettings.DefaultRestoreDirectory;
                    }
                    else
                    {
                        // A saved default folder that no longer exists is handled the same way,
                        // and the user's choice replaces the saved setting.
                        localSaveDirectory = ShowFolderDialogForDefaultRestoreDIR();
                        if (localSaveDirectory.Equals(string.Empty))
                            return false;
                    }
                }

                TotalFileCount = fileList.Count.ToString();

                activityLog = CommonFunction.PreLogActivity(OperationType.Restore.ToString());

                int count = 1;

                // Each file is restored into a subfolder of the target that mirrors its source
                // path with colons removed. For example, C:\Docs\a.txt restored under D:\Restore
                // becomes D:\Restore\C\Docs\a.txt.
                foreach (FileDetail fileDtl in fileList)
                {
                    //Delete existing file with same name, where the file is restored below
                    string localFile = localSaveDirectory + Path.DirectorySeparatorChar + fileDtl.Fullpath.ToString().Replace(":", string.Empty);

                    if (File.Exists(localFile))
                    {
                        // Unlike the single-file method, answering No skips only this file and the
                        // loop goes on to the next one.
                        if (GlobalSettings.Instance.PreferenceSettings.IsOverwriteExistingFileInRestore == false)
                        {
                            if (MessageBox.Show("A file with same name [" + Path.GetFileName(fileDtl.Fullpath.ToString()) + "] already exists.\nThe file will be overwritten. Proceed? \n\nChoose No to skip this file and continue.", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                File.Delete(localFile);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                            File.Delete(localFile);

                        flagFileExistDialog = "Shown";
                    }


                    // The log entry is built before the download but added to the activity log
                    // only after the download succeeds.
                    InnerDetails innerDtl = new InnerDetails();
                    innerDtl.OperationType = OperationType.Restore.ToString();
                    innerDtl.FileName = fileDtl.Fullpath;
                    innerDtl.FileSize = fileDtl.Size;
                    innerDtl.FileVersion = fileDtl.Version;
                    innerDtl.FileLastModified = fileDtl.LastModified;
                    innerDtl.FileDestinationDirectory = localSaveDirectory;
                    innerDtl.StartTime = Convert.ToString(DateTime.Now);

                    RestoreOperation resOperation = new RestoreOperation();
                    resOperation.WSProgress += new JalneTiaEventHandler(restoreOperation_WSProgress);

                    string localWindowsPath = fileDtl.Fullpath.ToString();
                    localWindowsPath = localWindowsPath.Replace(":", string.Empty);
                    // Uses the same mirrored path as localFile, but only its directory part. That
                    // directory is created if it is missing, because the operation takes a folder.
                    string saveDirectory = localSaveDirectory + Path.DirectorySeparatorChar + Path.GetDirectoryName(localWindowsPath);

                    if (!Directory.Exists(saveDirectory))
                        Directory.CreateDirectory(saveDirectory);

                    flag = resOperation.RestoreFile(fileDtl.Fullpath.ToString(), fileDtl.Version, saveDirectory, false);
                    // The first failed file ends the whole batch. The finally block still writes
                    // the log, and it holds only the files that finished. A cancelled download
                    // fails too, so the cancel flag is cleared here as well.
                    if (!flag)
                    {
                        GlobalSettings.Instance.IsRestoreCancelled = false;
                        return flag;
                    }
                    innerDtl.EndTime = Convert.ToString(DateTime.Now);
                    activityLog.InnerDetails.Add(innerDtl);

                    count++;
                    // Moved up after each completed file, so progress for the next file reads, for
                    // example, "2 out of 5".
                    restoreFileCount = count.ToString();

                    // Cancellation is checked between files, not during one. The flag is cleared
                    // so that a later restore is not stopped at once.
                    if (GlobalSettings.Instance.IsRestoreCancelled)
                    {
                        GlobalSettings.Instance.IsRestoreCancelled = false;
                        flag = false;
                        return false;
                    }


                }
                flag = true;
            }
            catch (Exception ex)
            {
                // An exception is logged and the method returns false. The finally block still
                // posts the log and resets the counters.
                ErrorLogger.Write(ex);
                return flag = false;
            }

            finally
            {
                if (activityLog != null)
                {
                    CommonFunction.PostLogActivity(activityLog);
                }
                // The next restore on this instance counts from the start again.
                restoreFileCount = "1";
                TotalFileCount = "0";
            }
            return flag;
        }

        /// <summary>
        /// Asks whether to pick a new default folder. Returns the chosen path, or an empty string
        /// if the user declines or cancels the dialog.
        /// </summary>
        private string ShowFolderDialogForDefaultRestoreDIR()
        {
            string localSaveDirectory = string.Empty;
            if (MessageBox.Show("Default Directory does not exist. You can specify Default directory location in Preferences window.\n\n Do you want to set Default Diectory now?", "Default Directory not found!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                fbd.ShowDialog();
                localSaveDirectory = fbd.SelectedPath;

                // The same settings object is changed, serialized and assigned back, so the saved
                // copy and the in-memory copy match. A cancelled dialog keeps the saved folder.
                if (string.IsNullOrEmpty(localSaveDirectory))
                    return string.Empty;
                PreferenceSettings preferenceSettings = GlobalSettings.Instance.PreferenceSettings;
                preferenceSettings.DefaultRestoreDirectory = localSaveDirectory;
                PreferenceSettings.Serialize(preferenceSettings);
                GlobalSettings.Instance.PreferenceSettings = preferenceSettings;
            }
            else
                localSaveDirectory = string.Empty;

            return localSaveDirectory;
        }


        /// <summary>
        /// Forwards progress from each RestoreOperation created in this class. If a clash was
        /// handled since the last event, the marker string replaces the identifier once. Otherwise
        /// the identifier gets the counter added, for example "file   (2 out of 5)". When no
        /// handler is attached, nothing is sent and the clash flag stays set.
        /// </summary>
        private void restoreOperation_WSProgress(string guid, int progressPercentage, string message)
        {
            if (WSProgress != null)
            {
                if (flagFileExistDialog != string.Empty)
                {
                    flagFileExistDialog = string.Empty;
                    WSProgress("*$FileExistDialogShown$*", progressPercentage, message);
                }
                else
                {
                    flagFileExistDialog = string.Empty;
                    WSProgress(guid + "   (" + restoreFileCount + " out of " + TotalFileCount + ")", progressPercentage, message);
                }
            }
        }

        /// <summary>
        /// Raised with the rewritten identifier. The percentage and the message pass through
        /// unchanged.
        /// </summary>
        public event JalneTiaEventHandler WSProgress;

        /// <summary>
        /// Method to delete file version.
        /// </summary>
        public bool DeleteFile(string file, string fileVersion)
        {
            // Passes straight through to DeleteOperation, with no prompt and no progress
            // forwarding.
            DeleteOperation delOperation = new DeleteOperation();
            return delOperation.DeleteFileVersion(file, fileVersion);
        }

        /// <summary>
        /// Method to Quick Restore single file.
        /// </summary>
        public bool QuickRestore(string file, string version, string localSaveDirectory, bool IsSystemFile, bool IsTestCustomEncKey)
        {
            // The caller supplies the folder, and no clash check or deletion happens here. The
            // extra key-test flag is passed on to the operation.
            RestoreOperation resOperation = new RestoreOperation();
            resOperation.WSProgress += new JalneTiaEventHandler(restoreOperation_WSProgress);
            return resOperation.RestoreFile(file, version, localSaveDirectory, IsSystemFile, IsTestCustomEncKey);
        }
    }

}
