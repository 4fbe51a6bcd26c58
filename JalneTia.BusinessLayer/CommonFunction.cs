using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using JalneTia.Configuration;
using JalneTia.ServiceLayer;

namespace JalneTia.BusinessLayer
{
    public static class CommonFunction
    {
        #region Member variables

        static bool _isSyncComplete = false;
        #endregion

        #region public properties

        /// <summary>
        /// This property holds the value, whether the sync operation is complete or not. 
        /// </summary>
        public static bool IsSyncCompelete
        {
            get { return _isSyncComplete; }
            set { _isSyncComplete = value; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Method to get the URLs. 
        /// </summary>
        /// <returns>Public Website URL and support website url</returns>
        public static ArrayList PublicWebsiteURL()
        {
            CommonFileOperations commonFileOperations = new CommonFileOperations();
            return commonFileOperations.PublicWebsiteURL();
        }

        /// <summary>
        /// Method to propagate the key, when user changes the password. 
        /// </summary>
        /// <returns>Whether the operation is success or not.</returns>
        public static bool MarkKeyFlag()
        {
            CommonFileOperations commonFileOperations = new CommonFileOperations();
            return commonFileOperations.MarkKeyFlag();
        }

        /// <summary>
        /// Method to notify the user, by mail about particular event. 
        /// </summary>
        /// <param name="subjectMatter">The subject to be mailed</param>
        /// <param name="bodyMatter">The content to be mailed</param>
        /// <param name="mailType">The type of mail to be sent</param>
        /// <param name="param">The param.</param>
        /// <returns>
        /// Whether operation is success or not.
        /// </returns>
        public static bool NotifyByMail(string subjectMatter, string bodyMatter, MailType mailType, string[] param)
        {
            string to = string.Empty;
            string from = string.Empty;
            string cc = string.Empty;
            string bcc = string.Empty;

            //from address
            try
            {
                // we need to have this option in settings dialog "Notify in Mail on backup and restore" checked
                if (!GlobalSettings.Instance.PreferenceSettings.IsNotifyByMail)
                {
                    return false;
                }
                from = @"support@garrelix.example";
                to = CommonFunction.GetEmailAdderess();
                if (string.IsNullOrEmpty(to))
                {
                    return false;
                }
                cc = string.Empty;
                bcc = string.Empty;

            }
            catch
            {
                return false;
            }


            //bodyMattter and SubjectMatter 

            if (string.IsNullOrEmpty(bodyMatter) || string.IsNullOrEmpty(subjectMatter))
            {
                switch (mailType)
                {
                    case MailType.Backup:

                        subjectMatter = string.Empty;
                        bodyMatter = string.Empty;
                        break;

                    case MailType.Restore:

                        subjectMatter = string.Empty;
                        bodyMatter = string.Empty;
                        break;

                    case MailType.ScheduleBackupFailure:

                        subjectMatter = "garrelix Notification: Scheduled Backup failed!";
                        bodyMatter = "Dear  " + GlobalSettings.Instance.UserSettings.UserName + "</b><br/> <br/> GarreLix are sorry to inform you that<br>Following Scheduled Backup  <font color=red>did not</font> complete successfully:<br><br>Scheduled Backup Name: <b>" + param[0] + "</b><br/>Scheduled Backup Type: <b>" + param[1] + "</b><br/>Scheduled Backup Start Time: <b>" + param[2] + "</b><br/>Scheduled Backup Next Occurrence Date: <b>" + param[3] + "</b><br/>Reason : <b>" + param[4] + "</b><br/><br/>We recommend you to login to your GarreLix app and set your backup, So you know your Data is safe today.<br/><br/>Regards,<br>GarreLix support <br/><i><font size=2>Please do not reply to this email. This mailbox is not monitored and you will not receive a response. For assistance, please log a support ticket<a href=\"http://support.garrelix.example/anonymous_requests/new\"> here </a> </font></i>";
                        break;

                    case MailType.ScheduleBackupSuccess:

                        subjectMatter = "garrelix Notification: Scheduled Backup finished successfully!";
                        bodyMatter = "Dear  " + GlobalSettings.Instance.UserSettings.UserName + "</b><br/> <br/> GarreLix is pleased to inform you that<br>Following Scheduled Backup <font color=red>completed</font> successfully:<br><br>Scheduled Backup Name: <b>" + param[0] + "</b><br/>Scheduled Backup Type: <b>" + param[1] + "</b><br/>Scheduled Backup Start Time: <b>" + param[2] + "</b><br/>Scheduled Backup Next Occurrence Date: <b>" + param[3] + "</b><br/><br/>Regards,<br>GarreLix support <br/><i><font size=3>Please do not reply to this email. This mailbox is not monitored and you will not receive a response. For assistance, please log a support ticket<a href=\"http://support.garrelix.example/anonymous_requests/new\"> here </a> </font></i>";
                        break;
                }
            }


            CommonFileOperations commonFileOperations = new CommonFileOperations();

            //send email
            return commonFileOperations.NotifyByMail(from, to, cc, bcc, subjectMatter, bodyMatter);

        }

        /// <summary>
        /// Method to notify the user by mail. 
        /// </summary>
        /// <param name="fromAddress">From address</param>
        /// <param name="toAddress">To address</param>
        /// <param name="subjectMatter">Subject matter</param>
        /// <param name="bodyMatter">Body matter</param>
        /// <returns>Whether the operation is succeeded or not.</returns>
        public static bool SendMailWithoutAttachment(string fromAddress, string toAddress, string subjectMatter, string bodyMatter)
        {
            CommonFileOperations commonFileOperations = new CommonFileOperations();
            return commonFileOperations.NotifyByMail(fromAddress, toAddress, String.Empty, String.Empty, subjectMatter, bodyMatter);

        }


        /// <summary>
        /// Method to get the he email addresses from the configuration. 
        /// </summary>
        /// <returns>The collections of email addresses to be notified</returns>
        private static string GetEmailAdderess()
        {
            string listMailAddress = String.Empty;//comma seperated 
            List<string> mailAddressList;
            try
            {
                mailAddressList = GlobalSettings.Instance.PreferenceSettings.MailAddressList;

                foreach (var item in mailAddressList)
                {
                    listMailAddress = item + ";" + listMailAddress;
                }
                return listMailAddress;
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                return listMailAddress;
            }


        }



        /// <summary>
        /// Method to create the workspace folder, if doesnt exist. 
        /// </summary>
        /// <returns>Whether the operation is succeeded or not.</returns>
        public static bool CheckIfWorkspaceFolderExist()
        {
            try
            {
                if (!string.IsNullOrEmpty(GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder))
                {
                    try
                    {
                        if (!Directory.Exists(GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder))
                        {
                            Directory.CreateDirectory(GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder);
                        }
                    }
                    catch (Exception exception)
                    {
                        ErrorLogger.Write(exception);
                        return false;
                    }

                    return true;
                }

                MessageBox.Show("You must specify application workspace directory.\n GarreLix will use this as a temporary directory to perfom backup-restore tasks.", "Workspace directory"
                       , MessageBoxButtons.OK, MessageBoxIcon.Information);

                //open window to select a folder
                FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
                folderBrowser.ShowNewFolderButton = true;
                folderBrowser.ShowDialog();



                if (!string.IsNullOrEmpty(folderBrowser.SelectedPath))
                {

                    //Provide the user with a Folder Browse dialog so they can define a specific folder + subfolder system.
                    GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder = folderBrowser.SelectedPath + Path.DirectorySeparatorChar;

                    //serialize the objects.
                    //save the preference settings file.
                    PreferenceSettings preferenceSettings = GlobalSettings.Instance.PreferenceSettings;
                    PreferenceSettings.Serialize(preferenceSettings);
                    GlobalSettings.Serialize();

                    return true;
                }

                return false;

            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                return false;
            }
        }

        /// <summary>
        /// Method to check if file exist.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>whether file exist or not.</returns>
        public static bool IsFileExist(string file)
        {
            if (File.Exists(file))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method to get the used space. 
        /// </summary>
        /// <returns>Used size.</returns>
        public static string GetUsedSpace()
        {
            CommonFileOperations commonFileOperation = new CommonFileOperations();
            return GetFileSizeInUnit(Convert.ToDecimal(commonFileOperation.GetUsedSpace()));
        }

        /// <summary>
        /// Method to get the used space. 
        /// </summary>
        /// <returns>Used size.</returns>
        public static decimal GetUsedSpaceInBytes()
        {
            CommonFileOperations commonFileOperation = new CommonFileOperations();
            return Convert.ToDecimal(commonFileOperation.GetUsedSpace());
        }


        /// <summary>
        /// Method to check if the file has exceeded the allocated space. 
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="remainingSpace">The remaining space.</param>
        /// <returns>Whether allocated space is exceeded or not.</returns>
        public static bool IsUsedSpaceExceedAllocatedSpace(string file, out string remainingSpace, decimal usedSpace)
        {
            string allocatedSize = GlobalSettings.Instance.UserSettings.AllocatedSpace.ToString();
            string unit = GlobalSettings.Instance.UserSettings.AllocatedUnit.ToString();
            decimal actualAllocatedSize = Convert.ToDecimal(allocatedSize);
            switch (unit)
            {
                case "GB":
                    actualAllocatedSize = actualAllocatedSize * 1073741824;
                    break;

                case "MB":
                    actualAllocatedSize = actualAllocatedSize * 1048576;
                    break;

                case "KB":
                    actualAllocatedSize = actualAllocatedSize * 1024;
                    break;
            }

            //get the file size
            decimal fileSize = GetFileSize(file);

            //check if file size is less than balance allocated space
            if (usedSpace + fileSize >= actualAllocatedSize)
            {
                remainingSpace = GetFileSizeInUnit(actualAllocatedSize - usedSpace);
                return true;
            }
            else
            {
                remainingSpace = "0 KB";
                return false;
            }
        }

        /// <summary>
        /// Method to get the size of the file. 
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>File size</returns>
        public static long GetFileSize(string file)
        {
            long fileSize = 0;

            try
            {
                FileInfo fileInfo = new FileInfo(file);
                fileSize = fileInfo.Length;
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                fileSize = 0;
            }

            return fileSize;
        }

        /// <summary>
        /// Method to get the file size in a particular unit.
        /// </summary>
        /// <param name="fileSize">Size of the file.</param>
        /// <returns>File size in unit</returns>
        static public string GetFileSizeInUnit(decimal fileSize)
        {
            decimal convertedSize = 0;
            string unit = string.Empty;

            //check the size, if more than 1gb
            //convert the bytes into gb and pass the value
            if (fileSize >= 1073741824)
            {
                unit = "GB";
                convertedSize = fileSize / 1073741824;
            }
                //else check the size, if more than 1mb
                //convert the bytes in mb and pass the value
            else if (fileSize >= 1048576)
            {
                unit = "MB";
                convertedSize = fileSize / 1048576;
            }
                //else file size is in kb
                //convert the bytes in kb and pass the value
            else if (fileSize >= 1024 && fileSize < 1048576)
            {
                unit = "KB";
                convertedSize = fileSize / 1024;
            }
            else
            {
                unit = "Bytes";
                convertedSize = fileSize;
            }

            //Round of the value to 2 digits after decimal
            convertedSize = decimal.Round(convertedSize, 2);

            //Returned the final value with unit in string
            return convertedSize.ToString() + " " + unit;
        }

        /// <summary>
        /// Method to get the used size percentage. 
        /// </summary>
        /// <param name="unit">The unit of the allocated size.</param>
        /// <param name="allocatedSize">The allocated size.</param>
        /// <param name="strUsedSize">The used size with its unit.</param>
        /// <returns>The used size perectage.</returns>
        static public string getUsedSizePercentage(string unit, decimal allocatedSize, string strUsedSize)
        {
            decimal percentage = 0;

            //convert to bytes
            decimal usedSize = Convert.ToDecimal(strUsedSize.Split(' ')[0]);
            switch (strUsedSize.Split(' ')[1])
            {
                case "GB":
                    usedSize = usedSize * 1073741824;
                    break;

                case "MB":
                    usedSize = usedSize * 1048576;
                    break;

                case "KB":
                    usedSize = usedSize * 1024;
                    break;
            }

            switch (unit)
            {
                case "GB":
                    //percentage = used size/(allocated size * 1gb) * 100;
                    percentage = (usedSize / (allocatedSize * 1073741824)) * 100;
                    break;

                case "MB":
                    //percentage = used size/(allocated size * 1mb) * 100;
                    percentage = (usedSize / (allocatedSize * 1048576)) * 100;
                    break;

                case "KB":
                    //percentage = used size/(allocated size * 1kb) * 100;
                    percentage = (usedSize / (allocatedSize * 1024)) * 100;
                    break;
            }
            percentage = decimal.Ceiling(percentage);

            if (percentage > 100)
            {
                percentage = 100;
            }

            return percentage.ToString();
        }

        /// <summary>
        /// Method to log the Backup and restore activities. 
        /// </summary>
        /// <param name="operationType">Type of the operation.</param>
        /// <returns>activity log object.</returns>
        public static ActivityLog PreLogActivity(string operationType)
        {
            ActivityLog activityLog = new ActivityLog();
            activityLog.OperationType = operationType;
            activityLog.StartTime = Convert.ToString(DateTime.Now);
            return activityLog;
        }

        /// <summary>
        /// Sets the end time of the backup or restore activity and saves the log.
        /// </summary>
        /// <param name="activityLog">The activity log.</param>
        public static void PostLogActivity(ActivityLog activityLog)
        {
            activityLog.EndTime = Convert.ToString(DateTime.Now);
            activityLog.Save();
        }

        /// <summary>
        /// Method to check if last backup is complete. 
        /// </summary>
        /// <param name="IsScheduledBackup">If set to <c>true</c> is scheduled backup.</param>
        /// <returns>File detail object, whether last backup is comppleted or not.</returns>
        public static FileDetail IsLastBackupComplete(bool IsScheduledBackup)
        {
            CommonFileOperations commonFileOperation = new CommonFileOperations();
            return commonFileOperation.IsResumeTransfer(IsScheduledBackup);
        }

        /// <summary>
        /// Method to encrypt the string value. 
        /// </summary>
        /// <param name="strValue">The string value.</param>
        /// <returns>Encrypted string.</returns>
        public static string Encrypt(string strValue)
        {
            return genNewString(strValue);
        }


        /// <summary>
        /// Method to return the Encrypted String
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static string genNewString(string strValue)
        {
            //This is ROT13, basically it converts everyletter that is uppercase or lowercase 13 letters after the current letter.
            if (String.IsNullOrEmpty(strValue))
            {
                return strValue;
            }
            int i;
            int iLetterInt;
            int iLetterIntNew;
            string strNewValue = "";
            char[] chrOldValue = strValue.ToCharArray();
            for (i = 0; i <= chrOldValue.Length - 1; i++)
            {
                //Convert to Decimal
                iLetterInt = chrOldValue[i];
                iLetterIntNew = iLetterInt;
                if (iLetterIntNew >= 97 && iLetterIntNew <= 109)
                {
                    //a-m
                    iLetterIntNew = iLetterIntNew + 13;
                }
                else if (iLetterIntNew >= 110 && iLetterIntNew <= 122)
                {
                    //n-z
                    iLetterIntNew = iLetterIntNew - 13;
                }
                else if (iLetterIntNew >= 65 && iLetterIntNew <= 77)
                {
                    //A-M
                    iLetterIntNew = iLetterIntNew + 13;
                }
                else if (iLetterIntNew >= 78 && iLetterIntNew <= 90)
                {
                    //N-Z
                    iLetterIntNew = iLetterIntNew - 13;
                }

                strNewValue = strNewValue + (char)iLetterIntNew;
            }

            return strNewValue;
        }


        /// <summary>
        /// Method to check if the file is open is managed or unmanaged code. 
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>Whether the file is in use or not.</returns>
        public static bool IsFileInUse(string path)
        {
            try
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open)) { }
                return false;
            }
            catch (IOException ioException)
            {
                // Sharing or lock violation (Win32 errors 32 and 33), whatever the message's language.
                int errorCode = ioException.HResult & 0xFFFF;
                if (errorCode == 32 || errorCode == 33)
                {
                    return true;
                }

                return false;
            }
            catch (Exception exception)
            {
                string message = exception.Message;
                if (message.Contains("The process cannot access the file"))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Method to set the server synchronization value. 
        /// </summary>
        /// <param name="value">The value.</param>
        public static void SetIsServerSynchronized(bool value)
        {
            try
            {
                GlobalSettings.Instance.IsServerSync = value;
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
            }
        }

        /// <summary>
        /// Method to unzip the restore tree zip and user file catalog zip download from server. 
        /// </summary>
        private static void UnZip()
        {
            string folderPath = GlobalSettings.Instance.CurrentUserFolderPath;
            try
            {
                Compression.UnZip(Path.Combine(folderPath, "RestoreTree.XML"), Path.Combine(folderPath, "FileCatalog.XML"),(4 * 1024), "ZIP_KEY_PLACEHOLDER");
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
            }
        }

        /// <summary>
        /// Method to sync the file catalog. 
        /// </summary>
        /// <param name="restoreFile">The restore file.</param>
        /// <returns>whether the operation is succeeded or not.</returns>
        private static bool SyncFileCatalog(string restoreFile)
        {
            try
            {
                Restore restore = new Restore();
                restore.RestoreFile(restoreFile, String.Empty, true);
                string filecatalog = System.IO.Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath , "FileCatalog.XML");

                try
                {
                    if (System.IO.File.Exists(filecatalog))
                    {
                        GlobalSettings.Instance.IsServerSync = true;
                        return true;
                    }

                    return false;
                }
                catch (Exception exception)
                {
                    ErrorLogger.Write(exception);
                }
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Synchronize server for filetree
        /// </summary>
        /// <param name="IsFillRestoreTreeView">if set to <c>true</c> [is for restoretreeview].</param>
        /// <param name="IsBuildRestoreTree">if set to <c>true</c> [is build restore tree].</param>
        /// <param name="IsBuildRestoreTreeWithoutSync">if set to <c>true</c> [is sync flag].</param>
        /// <returns>whether the operation is succeeded or not.</returns>
        public static bool SynchronizeServer(bool IsFillRestoreTreeView, bool IsBuildRestoreTree, bool IsBuildRestoreTreeWithoutSync)
        {
            string restoreFile = System.IO.Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "RestoreTree.XML");

            bool status = false;

            try
            {
                status = GlobalSettings.Instance.IsServerSync;

                if (status.Equals(false))
                {
                    if (GlobalSettings.Instance.IsFirstTimeSync)
                    {
                        if (!SyncFileCatalog(restoreFile))
                        {
                            //Added because sometimes error came that synchronization error.
                            //Mostly while user is logging onto his garrelix account, and he doesn't have any data backuped
                            //so, we need to add this flag for the code so that further it doesnt check anymore
                            GlobalSettings.Instance.IsFirstTimeSync = false;
                        }
                    }
                    else
                    {
                        //this is for resume transfer
                        if (IsBuildRestoreTreeWithoutSync)
                        {
                            //we dont need to perform any sync operation. 
                        }
                        else if (!SyncFileCatalog(restoreFile))
                        {
                            return false;
                        }
                    }

                }
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                return false;
            }

            //try to build the restore tree
            if (!IsBuildRestoreTree)
            {
                //we dont need to build restore tree as resume tranfer going on. thats all we need
                return true;
            }

            StreamReader resultReader = null;
            StreamWriter resultWriter = null;
            try
            {
                //if user has logged in the root folder wont be there if user has not perfomred any backup

                //build restore tree
                LocalFileCatalogManager localFileCatalogManager = new LocalFileCatalogManager();
                localFileCatalogManager.BuildRestoreTree(System.IO.Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "FileCatalog.XML") , restoreFile);

                resultReader = new StreamReader(restoreFile);
                string result = resultReader.ReadToEnd();
                result = result.Replace("&", "&amp;");
                resultReader.Close();
                resultReader.Dispose();

                if (IsFillRestoreTreeView)
                {
                    result = result.Replace("~`-NDF-`~1", "Network Drive");
                }
                else
                {
                    result = result.Replace("~`-NDF-`~1", Path.DirectorySeparatorChar.ToString());
                }

                //write the file for consistency checking
                resultWriter = new StreamWriter(restoreFile);
                resultWriter.Write(result);
                resultWriter.Close();
                resultWriter.Dispose();

                IsSyncCompelete = true;
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                return false;
            }
            finally
            {
                try
                {
                    if (resultReader != null)
                    {
                        resultReader.Close();
                        resultReader.Dispose();
                    }
                }
                catch { }

                try
                {
                    if (resultWriter != null)
                    {
                        resultWriter.Close();
                        resultWriter.Dispose();
                    }
                }
                catch { }
            }

            return true;
        }

        #region Clean Slate

        /// <summary>
        /// Method to delete all file permanently. 
        /// </summary>
        /// <returns>Whether the operation is succeed or not.</returns>
        public static bool CleanSlateDelete()
        {
            CommonFileOperations commonFileOperations = new CommonFileOperations();
            return commonFileOperations.CleanSlateDelete();
        }

        #endregion

        #endregion
    }
}
