using System;
using System.Collections.Generic;

using System.Windows.Forms;

using System.IO;

using JalneTia.Configuration;

using JalneTia.ServiceLayer;

namespace JalneTia.BusinessLayer
{
    /// <summary>
    /// Uploads a list of files one at a time, raising progress, space, and failure events, and
    /// writing an activity log.
    /// </summary>
    public class Backup
    {
        
        /// <summary>
        /// Starts at "1" because it holds the ordinal of the file in progress, used in "n out of
        /// total".
        /// </summary>
        String backedUpFileCount = "1";
        String TotalFileCount = "0";
        decimal usedSpace;

        /// <summary>
        /// This event gets fires after every progress of the current backup operation.
        /// </summary>
        public event JalneTiaEventHandler WSProgress;

        /// <summary>
        /// This event gets fires every time backup operation encounters a file size greater than the allocated free space. 
        /// </summary>
        public event JalneTiaFileSizeExceededEventHandler FileSizeExceededAvailableSpace;

        /// <summary>
        /// This event gets triggered after every successful file backup and updates the Used Space on the Header Tool Bar.
        /// </summary>
        public event JalneTiaUsedSpaceEventHandler UpdateUsedSpace;

        /// <summary>
        /// This event gets triggered when the backup of a file fails.
        /// </summary>
        public event JalneTiaLastBackupFileEventHandler LastBackupFile;

        /// <summary>
        /// This method takes a list of files and uploads them to the Remote Workspace.
        /// </summary>
        /// <param name="fileList">List of Files to be uploaded.</param>
        /// <returns>True if File has been Successfully Uploaded.</returns>
        public bool BackupFile(List<FileDetail> fileList, Boolean IsScheduledBackup, string ScheduledBackupInfoFile)
        {
            ActivityLog activityLog = null;
            Boolean isSuccessfull = false;
            // Used space is read once; afterwards it is kept current by adding each uploaded
            // file's length.
            usedSpace = CommonFunction.GetUsedSpaceInBytes();
            try
            {
                // Counts every file in the list, including the ones skipped later, so "n out of
                // total" may never reach the total.
                TotalFileCount= fileList.Count.ToString();
                activityLog = CommonFunction.PreLogActivity(IsScheduledBackup ? OperationType.ScheduledBackup.ToString() : OperationType.InteractiveBackup.ToString());
                int fileIndex = 1;
                foreach (FileDetail fileDetail in fileList)
                {
                    //Bug 2062 Skipping backing up file that does not exist from File Catalog
                    if (!CommonFunction.IsFileExist(fileDetail.Fullpath.ToString()))
                        continue;

                    string remainingSpace;
                    //Bug 2427 Backupping Files greater than free space
                    if (CommonFunction.IsUsedSpaceExceedAllocatedSpace(fileDetail.Fullpath.ToString(), out remainingSpace, usedSpace))
                    {
                        //Skip the file, or exit the write call if the backup is not to be continued.
                        bool isSkipFile = FileSizeExceededAvailableSpace(remainingSpace);
                        // When the handler chooses not to skip, the whole backup stops. It returns
                        // true only if at least one earlier file was uploaded.
                        if (isSkipFile)
                            continue;
                        else
                        {
                            if (isSuccessfull)
                                return true;
                            else
                                return false;
                        }
                    }

                    InnerDetails innerDetails = new InnerDetails();
                    innerDetails.OperationType = IsScheduledBackup ? OperationType.ScheduledBackup.ToString() : OperationType.InteractiveBackup.ToString() ;
                    innerDetails.FileName = fileDetail.Fullpath;
                    innerDetails.FileSize = fileDetail.Size;
                    innerDetails.FileVersion = fileDetail.Version;
                    innerDetails.FileLastModified = fileDetail.LastModified;
                    innerDetails.StartTime = Convert.ToString(DateTime.Now);

                    BackupOperation backupOperation = new BackupOperation();
                    backupOperation.WSProgress += new JalneTiaEventHandler(backupOperation_WSProgress);

                    Boolean isFileInUseSkipped = false;
                    Boolean uploadSuccessful = false;
                    // The loop repeats for as long as the user keeps choosing Retry while the file
                    // is still locked.
                    while (CommonFunction.IsFileInUse(fileDetail.Fullpath))
                    {
                        //Depending upon the user preference ask for user to close the file in use.
                        if (!GlobalSettings.Instance.PreferenceSettings.IsPromptForFileInUseDuringBackup)
                        {
                            // When prompting is off, a locked file is skipped silently.
                            isFileInUseSkipped = true;
                            break;
                        }

                        //Prompt with a Retry or Cancel confirmation box.
                        if (MessageBox.Show(String.Format("The file {0} is in use by another process.\n\nPlease close the process that is using this file and Click Retry \n\nOR \n\nClick Cancel to skip this file and continue the Backup Process.", fileDetail.Fullpath.ToString()),
                            "File In Use", MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk) != DialogResult.Retry)
                        {
                            isFileInUseSkipped = true;
                            break;
                        }
                    }

                    // A skipped locked file still goes on to the cancel check below, but not to the
                    // used-space step.
                    if (!isFileInUseSkipped)
                    {
                        try
                        {
                            if (IsScheduledBackup)
                            {
                                // Scheduled runs pass the file path to this event, while manual
                                // runs pass a formatted size further down.
                                UpdateUsedSpace(fileDetail.Fullpath);
                            }

                            uploadSuccessful = backupOperation.BackupFile(fileDetail.Fullpath.ToString(), IsScheduledBackup, ScheduledBackupInfoFile);
                            if (uploadSuccessful)
                            {
                                innerDetails.EndTime = Convert.ToString(DateTime.Now);
                                activityLog.InnerDetails.Add(innerDetails);
                                isSuccessfull = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLogger.Write(ex);
                            if (GlobalSettings.Instance.PreferenceSettings.IsPromptForFileInUseDuringBackup)
                                MessageBox.Show("Error Occured:\n\n" + ex.Message, "Access Denied by the Operating System", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                            //Delete the Tve file if file upload fails.
                            if (GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption)
                            {
                                // Assumes the compressed and encrypted copy sits next to the
                                // source with a .tve extension.
                                string tveFileName = Path.ChangeExtension(fileDetail.Fullpath.ToString(), "tve");
                                if (File.Exists(tveFileName))
                                    File.Delete(tveFileName);
                            }


                            //Bug 2559 Workaround:Not showing file in use pops up if "Cancel" backup button is pressed
                            if (GlobalSettings.Instance.IsBackupCancelled)
                            {
                                // Cleared here too, so the next backup starts uncancelled.
                                GlobalSettings.Instance.IsBackupCancelled = false;
                                break;
                            }
                            //Update the Last Upload File Message and Progress bar.
                            LastBackupFile(fileDetail.Fullpath);

                            // A failed file still advances the counter shown as "n out of total".
                            fileIndex++;
                            backedUpFileCount = fileIndex.ToString();

                            continue;
                        }
                    }

                    //Check if user has pressed the cancel button and return Back.
                    if (GlobalSettings.Instance.IsBackupCancelled)
                    {
                        // The cancel flag is reset here so the next backup starts clean.
                        GlobalSettings.Instance.IsBackupCancelled = false;

                        //If Manual File Uploaded, Update the IsServerSynchronized value in XML file.
                        if (isSuccessfull)
                        {
                            CommonFunction.SetIsServerSynchronized(false);
                            return true;
                        }
                        else
                        {
                            isSuccessfull = false;
                            return false;
                        }
                    }

                    // A file that was skipped or not uploaded adds nothing to the used space or the
                    // count.
                    if (!uploadSuccessful)
                        continue;

                    FileInfo uploadedFile = new FileInfo(fileDetail.Fullpath.ToString());
                    try
                    {
                        if (IsScheduledBackup)
                        {
                            // Adds the local file length as the uploaded size; it may differ from
                            // the stored size when compression is on.
                            usedSpace = usedSpace + Convert.ToDecimal(uploadedFile.Length);
                        }
                        else
                        {
                            UpdateUsedSpace(CalculateUsedSpace(usedSpace, uploadedFile.Length));
                            usedSpace = usedSpace + Convert.ToDecimal(uploadedFile.Length);
                        }
                    }
                    catch
                    {
                        if (IsScheduledBackup)
                        {
                            usedSpace = CommonFunction.GetUsedSpaceInBytes();
                        }
                        else
                        {
                            // If the length cannot be read, the server figure is fetched again,
                            // and an empty string tells the header to refresh.
                            usedSpace = CommonFunction.GetUsedSpaceInBytes();
                            UpdateUsedSpace(String.Empty);
                        }
                        isSuccessfull = true;
                        

                    }
                    fileIndex++;

                    backedUpFileCount = fileIndex.ToString();

                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                MessageBox.Show("Error Occured:\n\n" + ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return isSuccessfull =  false;
            }
            finally
            {
                // The activity log is written only if some upload succeeded.
                if (null != activityLog)
                {
                    if (isSuccessfull)
                    {
                        //Write Activity Log
                        CommonFunction.PostLogActivity(activityLog);
                    }
                }
            }
            return isSuccessfull;
        }

        //Supplemet method to calculate Included Space
        String CalculateUsedSpace(decimal usedSpace, long fileSize)
        {
            // Example: 1,000 bytes used plus a 500-byte file gives the unit text for 1,500 bytes.
            return CommonFunction.GetFileSizeInUnit(usedSpace + Convert.ToDecimal(fileSize));
        }

        //Supplement method for tracking Backup Progress.
        void backupOperation_WSProgress(String guid, int progressPercentage, String message)
        {
            // Stops the progress text from showing "out of 0".
            if (TotalFileCount == "0")
                TotalFileCount = "1";
            WSProgress(guid+"   (" + backedUpFileCount + " out of " + TotalFileCount + ")", progressPercentage, message);
        }


        /// <summary>
        /// This Method is used for uploading the remaining part of the file in case of upload failure or user cancelling the backup operation.
        /// </summary>
        /// <param name="fileToUpload">File to be uploaded.</param>
        /// <returns>True if File has been successfully uploaded.</returns>
        public Boolean ResumeTransfer(String fileToUpload, long offset, String guid, Boolean IsScheduledBackup, string ScheduledBackupInfoFile, EncryptionType encryptionType)
        {
            if (!CommonFunction.CheckIfWorkspaceFolderExist())
                return false;

            //Delegate the backup operation to the WS Backup Operation Module.
            BackupOperation backupOperation = new BackupOperation();
            // Uses the same "n out of total" counters as the last BackupFile run on this instance.
            backupOperation.WSProgress += new JalneTiaEventHandler(backupOperation_WSProgress);
            Boolean isSuccessful = backupOperation.ResumeTransfer(fileToUpload, offset, guid, IsScheduledBackup, ScheduledBackupInfoFile, encryptionType);

            //Update the IsServerSynchronized value in XML file.
            CommonFunction.SetIsServerSynchronized(false);

            return isSuccessful;


        }
        /// <summary>
        /// This Method is used to delete the remains of the incomplete backup files
        /// 1. Used in case of failed backups
        /// 2. Used in case the user cancelled the ongoing backup process. 
        /// </summary>
        public void DeleteIncompletebackup(Boolean IsScheduledBackup, string ScheduledBackupInfoFile)
        {
            // Does nothing if the workspace folder is missing.
            if (!CommonFunction.CheckIfWorkspaceFolderExist())
                return;

            //Delegate the delete backup operation to the ServiceLayer.
            BackupOperation backupOperation = new BackupOperation();
            backupOperation.DeleteIncompletebackup(IsScheduledBackup, ScheduledBackupInfoFile);
        }

        /// <summary>
        /// This method is used to get the info.xml file for backup operation.
        /// </summary>
        /// <returns></returns>
        public String GetScheduledBackupInfoFile()
        {
            BackupOperation backupOperation = new BackupOperation();
            return backupOperation.GetScheduledBackupInfoFile();
        }

        /// <summary>
        /// This method is used to get the List of ScheduledBackupInfo FileList.
        /// </summary>
        /// <returns></returns>
        public List<FileDetail> GetScheduledBackupInfoFileList()
        {
            BackupOperation backupOperation = new BackupOperation();
            return backupOperation.GetScheduledBackupInfoFileList();
        }

    }

}
