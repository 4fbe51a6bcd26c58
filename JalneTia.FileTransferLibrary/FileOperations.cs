/*
 * Moves files between this machine and a remote file-transfer web service, and passes the
 * service's catalog, account, mail and key calls through to the caller. Each download or upload
 * builds a transfer worker that shares this instance's cookie container and runs it synchronously.
 * It then reads back the IsFatalError and IsCancelled flags that ft_RunWorkerCompleted sets. A
 * download lands in the workspace folder, is decrypted according to the type the service reports,
 * is decompressed, and is then copied to the target folder. An upload is zipped into the
 * workspace, optionally encoded, sent, and its workspace copies deleted. Custom-key checks upload
 * a fixed test file encoded with the key, then later download it and try to decode it.
 */
namespace JalneTia.FileTransferLibrary
{
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using JalneTia.Configuration;

    /// <summary>
    /// Per-transfer state (progress text, current file name, error flag) lives in fields. Two
    /// transfers running at once on one instance would overwrite each other's state, and each
    /// download or upload overwrites what the previous one left.
    /// </summary>
    public class FileOperations : FileTransferBase
    {
        /// <summary>
        /// Prefix of the progress text. It is set to a restore phrase by downloads and a backup
        /// phrase by uploads, and ftd_WSProgress and ftu_WSProgress put it in front of fileName.
        /// </summary>
        public string operation = string.Empty;
        /// <summary>
        /// Only the last path part of the file in transfer, taken with Path.GetFileName. It appears
        /// in progress text, and DownloadFileBase also uses it to name the file in the target
        /// folder.
        /// </summary>
        public string fileName = string.Empty;
        /// <summary>
        /// Set after ProcessCustomKey first downloads the test key file. Later calls on this
        /// instance download it again only when the file is missing on disk.
        /// </summary>
        private bool IsTestKeyFileAlreadyExist = false;
        /// <summary>
        /// Set by ft_RunWorkerCompleted when the worker finished with an error and read after
        /// RunWorkerSync returns. AbortDownload and a failed upload clear it, so it does not carry
        /// over into the next transfer.
        /// </summary>
        private bool IsFatalError = false;
        private string KeyFile = string.Empty;

        #region Events
        /// <summary>
        /// Delegate behind WSProgress. Most places invoke it without a null check, so a subscriber
        /// has to be attached before a transfer starts; ftu_WSProgress is the one path that checks.
        /// </summary>
        private JalneTiaEventHandler wsProgressHandler;
        public event JalneTiaEventHandler WSProgress
        {
            // Synchronized accessors lock on this instance. Concurrent subscribe and unsubscribe
            // calls therefore cannot lose a handler while the delegate is being combined or
            // removed.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.wsProgressHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.wsProgressHandler -= value;
            }

        }
        #endregion Events

        #region DownloadFile
        #region DownloadFile
        /// <summary>
        /// Plain download with IsTestCustomEncKey false. A normal file is decrypted and
        /// decompressed into the target folder; a system file becomes FileCatalog.XML there.
        /// </summary>
        public bool DownloadFile(string fileToDownload, string fileVersion , string localSaveDirectory, bool isSystemFile)
        {
            return this.DownloadFileBase(fileToDownload, fileVersion , localSaveDirectory, isSystemFile,false);
        }
        #endregion DownloadFile

        #region DownloadFile
        /// <summary>
        /// Download the file
        /// </summary>
        /// <param name="fileToDownload">full path of the remote file to be downloaded</param>
        /// <param name="localSaveDirectory">Local dir where to save the downloaded file</param>
        /// <param name="IsSystemFile">system file means hidden file which need not be decompressed or decrypted</param>
        public bool DownloadFile(string fileToDownload, string fileVersion, string localSaveDirectory, bool IsSystemFile, bool IsTestCustomEncKey)
        {
            // When IsTestCustomEncKey and IsSystemFile are both true, the downloaded file is
            // copied raw to the target and the call returns false through AbortDownload.
            // ProcessCustomKey calls it this way and then checks the file on disk instead.
            return this.DownloadFileBase(fileToDownload, fileVersion,
                localSaveDirectory, IsSystemFile, IsTestCustomEncKey);
        }
        #endregion DownloadFile


        #region DownloadFileBase
        /// <summary>
        /// Download the file
        /// </summary>
        /// <param name="fileToDownload">full path of the remote file to be downloaded</param>
        /// <param name="localSaveDirectory">Local dir where to save the downloaded file</param>
        /// <param name="IsSystemFile">system file means hidden file which need not be decompressed or decrypted</param>
        private bool DownloadFileBase(string fileToDownload, string fileVersion, string localSaveDirectory,
                                        bool isSystemFile, bool IsTestCustomEncKey)
        {
            // The steps run in order. First it makes sure the workspace exists, then configures
            // the worker and runs it synchronously, and stops on error or cancel. A normal file is
            // then decrypted and decompressed into the target folder, a test-key file is copied
            // raw, and a system file is unzipped into FileCatalog.XML. Failures leave through
            // AbortDownload or return false directly, and true comes only after all steps.
            FileTransferDownload ftd = new FileTransferDownload();

            try
            {

                // A fresh GUID per download identifies this transfer to the worker.
                string guid = Guid.NewGuid().ToString();

                string workSpaceFolder = GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder;

                try
                {
                    // The workspace folder is created on demand. Any failure, such as an empty or
                    // invalid path or missing rights, ends the download with a message box and
                    // false before any transfer starts.
                    if (!Directory.Exists(workSpaceFolder))
                    {
                        Directory.CreateDirectory(workSpaceFolder);
                    }
                }
                catch (Exception ee)
                {
                    ErrorLogger.Write(ee, "Error Creating Workspace folder");
                    System.Windows.Forms.MessageBox.Show("Application Workspace directory not found. Please specify a workspace directory" +
                        " in the Preference window first.", "Workspace dirctory unspecified!",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                // Sharing the cookie container means the worker's service requests carry the same
                // cookies as this instance's own service proxy.
                ftd.WebService.CookieContainer = base.WebService.CookieContainer;

                ftd.Guid = guid;
                ftd.IsBackupOperation = false;
                // BackgroundWorker only allows CancelAsync when this is true. A user cancel then
                // reaches ft_RunWorkerCompleted as e.Cancelled.
                ftd.WorkerSupportsCancellation = true;


                if (GlobalSettings.Instance.PreferenceSettings != null)
                {

                    // A null IsAutoDataPacketSize counts as auto, so only an explicit false makes
                    // the configured size apply.
                    bool isAuto = !GlobalSettings.Instance.PreferenceSettings.IsAutoDataPacketSize.HasValue || GlobalSettings.Instance.PreferenceSettings.IsAutoDataPacketSize.Value;

                    if (isAuto)
                    {
                        ftd.AutoSetChunkSize = true;
                    }
                    else
                    {
                        // DataPacketSizeInKB is used as it stands, with 16 * 1024 when it is
                        // empty. For example, "64" gives ChunkSize 64 and "" gives 16384. A
                        // non-numeric value makes Convert.ToInt32 throw, and the outer catch turns
                        // that into false.
                        ftd.ChunkSize = string.IsNullOrEmpty(GlobalSettings.Instance.PreferenceSettings.DataPacketSizeInKB) ? 16 * 1024 : Convert.ToInt32(GlobalSettings.Instance.PreferenceSettings.DataPacketSizeInKB);
                        ftd.AutoSetChunkSize = false;
                    }
                }
                else
                {
                    ftd.AutoSetChunkSize = true;
                }

                ftd.RemoteFileName = fileToDownload;
                // For example, "docs\a.txt" shows as "a.txt" in progress and is saved under that
                // name in the target folder.
                this.fileName = Path.GetFileName(fileToDownload);
                // The worker saves into the workspace, not into localSaveDirectory; the target
                // folder only receives the finished file.
                ftd.LocalSaveFolder = workSpaceFolder;
                ftd.FileVersion = fileVersion;

                ftd.IsSystemFile = isSystemFile;
                this.operation = "Please wait while restoring ";

                ftd.IncludeHashVerification = false;
                // Handlers are attached before the run. ftd_WSProgress re-raises progress, and
                // ft_RunWorkerCompleted sets the IsFatalError or IsCancelled flag that the checks
                // right after RunWorkerSync read.
                ftd.WSProgress += new JalneTiaEventHandler(this.ftd_WSProgress);
                ftd.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ft_RunWorkerCompleted);

                //force the method to be async but wait till operation completes to move forward by calling worker sync
                ftd.RunWorkerSync(new DoWorkEventArgs(0));

                if (this.IsFatalError)
                {
                    return this.AbortDownload(ftd);

                }

                // A cancelled download holds only part of the file: it is neither decoded nor
                // copied to the target.
                if (this.IsCancelled)
                    return this.AbortDownload(ftd);

                // The downloaded file lands in the workspace under its remote name. decryptedFile
                // (.tvd) holds the decrypted bytes, unzippedFile (.tvz) the decompressed bytes, and
                // only finalPath is in the target folder. For example, with fileToDownload
                // "docs\a.txt", file is "<workspace>\a.txt", decryptedFile "<workspace>\a.tvd",
                // unzippedFile "<workspace>\a.tvz".
                string localFile = Path.Combine(localSaveDirectory, this.fileName);
                string file = Path.Combine(workSpaceFolder, Path.GetFileName(fileToDownload));
                string decryptedFile = Path.Combine(workSpaceFolder, Path.GetFileName(Path.ChangeExtension(localFile, "tvd")));
                string unzippedFile = Path.Combine(workSpaceFolder, Path.GetFileName(Path.ChangeExtension(localFile, "tvz")));
                string finalPath = localFile;

                #region Decrypt / UnCompress
                // System files skip decryption and decompression here and are handled by the
                // FileCatalog block further down.
                if (!isSystemFile)
                {

                    #region Decrypt
                    try
                    {
                        // encType starts at 0 (None). If the service call throws, the restore
                        // stops instead of guessing what form the bytes are in.
                        int encType = 0;
                        try
                        {
                            // The service reports how this exact version was stored. For example,
                            // 1 becomes System and 2 becomes Custom through GetEncryptionType.
                            encType = this.WebService.GetEncryptionType(PASS_CODE, this.userName, fileToDownload, fileVersion);
                        }
                        catch (System.Exception eefe)
                        {
                            ErrorLogger.Write(eefe);
                            System.Windows.Forms.MessageBox.Show("Error occured while trying to fetch Encryption information about this file.\nThe" +
                                    " restored file may not be usable if it is in encrypted form.\n\nPlease try again.", "Error", System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Warning);
                            return this.AbortDownload(ftd);
                        }

                        Cryptic c = null;

                        EncryptionType et = GetEncryptionType(encType);

                        switch (et)
                        {
                            // Any index outside 0..2 maps to Unknown, and the restore is
                            // abandoned instead of writing bytes whose form is unknown.
                            case EncryptionType.Unknown:
                                return this.AbortDownload(ftd);
                            case EncryptionType.None:
                                break;
                            case EncryptionType.System:
                                // The System type is decoded with a Cryptic made from an empty
                                // key, the same construction the upload path uses to encode when
                                // no custom key is set.
                                c = new Cryptic(string.Empty);
                                this.wsProgressHandler.Invoke("Please wait while decrypting " + this.fileName, 100, "[Decoding]");

                                try
                                {
                                    // DecodeFile writes decryptedFile in the workspace. The
                                    // encrypted download is then deleted and file points at the
                                    // decrypted copy, so the decompression step reads the decoded
                                    // bytes.
                                    c.DecodeFile(file, Path.GetFileName(decryptedFile), workSpaceFolder);

                                    if (File.Exists(file))
                                    {
                                        File.Delete(file);
                                    }

                                    file = decryptedFile;
                                }
                                catch (Exception ex)
                                {

                                    ErrorLogger.Write(ex);
                                    System.Windows.Forms.MessageBox.Show("There was some problem in decrypting this file.\n\nPlease try again or contact administrator for support.",
                                                         "Error", System.Windows.Forms.MessageBoxButtons.OK,
                                                        System.Windows.Forms.MessageBoxIcon.Error);
                                    return this.AbortDownload(ftd);
                                }
                                break;
                            case EncryptionType.Custom:
                                // HasCustomKey says the account uses a custom key. EncKey holds
                                // that key in its stored form, which DecryptAccountInfo turns back
                                // into plain text for Cryptic.
                                if (GlobalSettings.Instance.UserSettings.HasCustomKey)
                                {
                                    if (string.IsNullOrEmpty(GlobalSettings.Instance.PreferenceSettings.EncKey))
                                    {
                                        System.Windows.Forms.MessageBox.Show("ICUBackup cannot restore the file as Custom Encryption Key is missing.\n\n Please restart application to continue.",
                                             "Custom encryption Key not found!", System.Windows.Forms.MessageBoxButtons.OK,
                                            System.Windows.Forms.MessageBoxIcon.Error);

                                        // Without a key the downloaded file is removed here and c
                                        // stays null, so the DecodeFile call below throws and the
                                        // download fails, leaving nothing in the target folder.
                                        if (File.Exists(file))
                                        {
                                            File.Delete(file);
                                        }

                                    }
                                    else
                                    {
                                        string keyUnEncrypted = CommonFunction.DecryptAccountInfo(GlobalSettings.Instance.PreferenceSettings.EncKey);

                                        c = new Cryptic(keyUnEncrypted);
                                        this.wsProgressHandler.Invoke("Please wait while decrypting " + this.fileName, 100, "[Decoding]");
                                    }
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Sorry this file can not be decrypted as the System is unable to find the custom encryption key \nwith which it was decrypted." +
                                      "\n\nPlease contact administrator for support.", "Custom Key is missing",
                                     System.Windows.Forms.MessageBoxButtons.OK,
                                     System.Windows.Forms.MessageBoxIcon.Warning);

                                }

                                // This decode runs after every custom-key branch, including those
                                // that leave c null; there, as with a wrong key, it throws and the
                                // download fails without copying the encrypted file to the target.
                                try
                                {
                                    c.DecodeFile(file, Path.GetFileName(decryptedFile), workSpaceFolder);
                                    if (File.Exists(file))
                                    {
                                        File.Delete(file);
                                    }
                                    file = decryptedFile;
                                }
                                catch (Exception ex)
                                {

                                    ErrorLogger.Write(ex);
                                    System.Windows.Forms.MessageBox.Show("There was some problem in decrypting this file.\n\nPlease try again or contact administrator for support.",
                                                         "Error", System.Windows.Forms.MessageBoxButtons.OK,
                                                        System.Windows.Forms.MessageBoxIcon.Error);
                                    return this.AbortDownload(ftd);
                                }
                                break;

                        }
                        #endregion

                        #region UnCompress

                        try
                        {
                            try
                            {
                                // UnZip writes unzippedFile. When that file exists, it overwrites
                                // finalPath in the target folder and the workspace copy is
                                // removed.
                                Compression.UnZip(file, unzippedFile, 10240, string.Empty);
                                if (File.Exists(unzippedFile))
                                {
                                    File.Copy(unzippedFile, finalPath, true);
                                    File.Delete(unzippedFile);
                                }
                            }
                            catch
                            {
                                // If UnZip throws, the bytes are treated as not compressed and
                                // copied to finalPath unchanged.
                                File.Copy(file, finalPath, true);
                            }
                            // The downloaded or decrypted workspace file is removed in both cases.
                            // If the copy itself fails, the catch below ends the download with
                            // false.
                            File.Delete(file);
                        }
                        catch (Exception cmx)
                        {
                            ErrorLogger.Write(cmx, "Error while Decompressing");
                            return this.AbortDownload(ftd);
                        }

                        #endregion
                    }
                    catch (Exception dex)
                    {
                        // Any other error escaping the decrypt and decompress steps is logged and
                        // ends the restore through AbortDownload.
                        ErrorLogger.Write(dex, "Error While Decrypting file");
                        return this.AbortDownload(ftd);
                    }
                    #endregion
                }

                try
                {
                    // In test-key mode the raw file goes to the target and the call ends through
                    // AbortDownload, so it returns false even after a good copy. A failed copy is
                    // only logged, and execution falls through to the system-file block.
                    if (IsTestCustomEncKey)
                    {
                        File.Copy(file, finalPath, true);
                        File.Delete(file);
                        return this.AbortDownload(ftd);
                    }
                }
                catch (Exception mex)
                {
                    ErrorLogger.Write(mex, "Error While Moving Custom Key File to User Folder");
                }
                #region Copy as FileCatalog

                // For system files, a non-empty download is unzipped with a fixed archive password
                // and written over localSaveDirectory\FileCatalog.XML. An empty download is copied
                // unchanged, giving an empty catalog file. If the worker left no file, nothing is
                // written and true is still returned.
                if (isSystemFile)
                {
                    try
                    {
                        if (File.Exists(file))
                        {
                            string copyTofile = Path.Combine(localSaveDirectory, "FileCatalog.XML");
                            FileInfo fi = new FileInfo(file);

                            if (fi.Length > 0)
                            {
                                Compression.UnZip(file, unzippedFile, 2048, "CATALOG_ARCHIVE_PASSWORD");
                                File.Copy(unzippedFile, copyTofile, true);
                                File.Delete(unzippedFile);
                            }
                            else
                            {
                                File.Copy(file, copyTofile, true);
                            }
                            File.Delete(file);
                        }
                    }
                    catch (Exception gex)
                    {
                        ErrorLogger.Write(gex, "Error while decompressing FileCatalog");
                        return false;
                    }
                }

                #endregion

                // The worker's service reference is dropped here on success, as AbortDownload does
                // on the failure paths.
                ftd.WebService = null;
                return true;
            }
            catch (Exception ex)
            {
                // The outer catch covers unexpected failures, such as a non-numeric chunk size
                // setting, and reports false after releasing the worker's service.
                try
                {
                    ftd.WebService = null;
                }
                catch (Exception eex)
                {
                    ErrorLogger.Write(eex, "Error While Disposing FileTransferDownload object");
                }
                ErrorLogger.Write(ex, "Error while downloading file");
                return false;
            }
        }

        /// <summary>
        /// Common exit for failed or cancelled downloads. It releases the worker's service, clears
        /// IsFatalError so the next transfer on this instance starts clean, and returns false so
        /// callers can write return AbortDownload(ftd). IsCancelled is not reset here.
        /// </summary>
        private bool AbortDownload(FileTransferDownload ftd)
        {
            try
            {
                ftd.WebService = null;
            }
            catch (Exception eex)
            {
                ErrorLogger.Write(eex, "Error While Disposing FileTransferDownload object");
            }
            this.IsFatalError = false;
            return false;
        }
        #endregion DownloadFileBase

        #region GetEncryptionType
        /// <summary>
        /// This method returns Encryption type based on the index passed to it
        /// </summary>
        /// <param name="encTypeIndex">type Int32. Encryption Type Index (0 : None, 1: Normal, 2: Custom)</param>
        /// <returns>Encryption Type</returns>
        private EncryptionType GetEncryptionType(int encTypeIndex)
        {
            // The stored index maps as 0 to None, 1 to System and 2 to Custom. Anything else, such
            // as -1 or 3, maps to Unknown, and DownloadFileBase stops the restore on that.
            switch (encTypeIndex)
            {
                case 0:
                    return EncryptionType.None;
                case 1:
                    return EncryptionType.System;
                case 2:
                    return EncryptionType.Custom;
                default:
                    return EncryptionType.Unknown;

            }
        }
        #endregion GetEncryptionType

        #region openEncryptionKeyForm

        /// <summary>
        /// Asks the user for the custom key again. On OK, the key text from the form's Tag is
        /// stored in encrypted form in EncKey, both settings objects are serialized, and the plain
        /// key is returned. On Cancel, the key setting is cleared and "CANCEL" is returned. On any
        /// exception, the setting is cleared and an empty string is returned.
        /// </summary>
        private string openEncryptionKeyForm()
        {
            try
            {
                JalneTia.Configuration.frmEncryption keyForm = new JalneTia.Configuration.frmEncryption();
                keyForm.customMessage("ICU Backup is unable to find the custom encryption key that you had specified earlier.", "Please specify the key again here to continue. Please contact administrator for support, If you cannot recall your custom key anyhow.");
                keyForm.TopMost = true;
                if (keyForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    PreferenceSettings pref = GlobalSettings.Instance.PreferenceSettings;
                    pref.EncKey = CommonFunction.EncryptAccountInfo(keyForm.Tag.ToString());
                    GlobalSettings.Instance.PreferenceSettings = pref;
                    PreferenceSettings.Serialize(pref);
                    GlobalSettings.Serialize();
                    return keyForm.Tag.ToString();
                }
                else
                {
                    CommonFunction.ClearKeySetting();
                    return "CANCEL";
                }
            }
            catch (Exception eee)
            {
                ErrorLogger.Write(eee);
                CommonFunction.ClearKeySetting();
                return string.Empty;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Worker progress is re-raised with this instance's operation prefix and file name. When
        /// fileName equals KeyFile, a fixed key-processing message at 0 percent replaces the
        /// worker's values.
        /// </summary>
        private void ftd_WSProgress(string guid, int progressPercentage, string message)
        {
            if (fileName.Equals(KeyFile))
            {
                this.wsProgressHandler.Invoke("Processing Encryption Key...", 0, "N/A");
            }
            else
            {
                this.wsProgressHandler.Invoke(this.operation + this.fileName, progressPercentage, message);
            }
        }

        /// <summary>
        /// Order matters: an error sets IsFatalError and a cancel sets IsCancelled, and both
        /// return before any sound. The sound only plays for a backup that was neither cancelled
        /// nor failed.
        /// </summary>
        private void ft_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                this.IsFatalError = true;
                return;
            }

            if (e.Cancelled)
            {
                this.IsCancelled = true;
                return;
            }

            try
            {

                // Downloads set IsBackupOperation false, so only uploads can reach the sound. The
                // worker's own IsCancelled is checked in addition to e.Cancelled.
                if ((sender as FileTransferBase).IsBackupOperation)
                {
                    if ((sender as FileTransferBase).IsCancelled)
                    {
                        return;
                    }


                    // PreferenceSettings is read without a null check here; a failure is caught
                    // and logged and does not change the transfer's result.
                    if (GlobalSettings.Instance.PreferenceSettings.IsPlaySoundAfterSuccessfulFileUpload)
                    {
                        this.Ding();
                    }

                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }


        }

        private void Ding()
        {
            try
            {
                // SoundPlayer.Play starts the sound on another thread and returns at once, so the
                // transfer does not wait for it. A missing resource or device error is only
                // logged.
                System.Media.SoundPlayer p = new System.Media.SoundPlayer();
                p.Stream = Properties.Resources.download_complete;
                p.Play();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }
        #endregion Event Handlers

        #endregion DownloadFile


        #region UploadFile
        #region UploadFile
        /// <summary>
        /// Upload the File
        /// </summary>
        /// <param name="fileToUpload">full path of the local file to be uploaded</param>
        public bool UploadFile(string fileToUpload, bool IsScheduledBackup, string ScheduledBackupInfoFile)
        {
            // A new upload always gets a fresh GUID and starts at offset 0, with both resume
            // encoding flags false.
            string guid = Guid.NewGuid().ToString();
            long offset = 0;

            // The info file name is forwarded only for scheduled backups; otherwise an empty
            // string is sent, whatever the caller passed.
            if (IsScheduledBackup)
            {
                return this.UploadFileBase(fileToUpload, guid, offset, IsScheduledBackup,
                                        ScheduledBackupInfoFile, false, false, false);
            }
            else
            {
                return this.UploadFileBase(fileToUpload, guid, offset, IsScheduledBackup,
                                    string.Empty, false, false, false);

            }
        }
        #endregion UploadFile

        #region UploadFile
        /// <summary>
        /// Upload the File
        /// </summary>
        /// <param name="fileToUpload">full path of the local file to be uploaded</param>
        public bool UploadFile(string fileToUpload, long offset, string guid, bool IsScheduledBackup,
                                string ScheduledBackupInfoFile,EncryptionType encryptionType)
        {
            // Resume overload: the caller supplies the earlier transfer's GUID and byte offset,
            // and encryptionType tells how the part already sent was encoded.
            bool IsResumeEncoded = false;
            bool IsResumeCustomKeyEncoded = false;

            // The type maps to two flags: None gives false/false, System gives true/false, and
            // Custom gives true/true. Unknown matches no case and leaves both false, so the rest
            // is sent unencoded.
            switch (encryptionType)
            {
                case EncryptionType.None:
                    IsResumeEncoded = false;
                    IsResumeCustomKeyEncoded = false;
                    break;
                case EncryptionType.System:
                    IsResumeEncoded = true;
                    IsResumeCustomKeyEncoded = false;
                    break;
                case EncryptionType.Custom:
                    IsResumeEncoded = true;
                    IsResumeCustomKeyEncoded = true;
                    break;
            }

            if (IsScheduledBackup)
            {
                return this.UploadFileBase(fileToUpload, guid, offset, IsScheduledBackup,
                                        ScheduledBackupInfoFile, true, IsResumeEncoded, IsResumeCustomKeyEncoded);
            }
            else
            {
                return this.UploadFileBase(fileToUpload, guid, offset, IsScheduledBackup,
                                    string.Empty, true, IsResumeEncoded, IsResumeCustomKeyEncoded);

            }
        }
        #endregion UploadFile

        #region UploadFileBase
        /// <summary>
        /// Upload the File
        /// </summary>
        /// <param name="fileToUpload">full path of the local file to be uploaded</param>
        private bool UploadFileBase(string fileToUpload, string guid, long offset,
            bool IsScheduledBackup, string ScheduledBackupInfoFile, bool IsResumeFile,
                bool IsResumeEncoded, bool IsResumeCustomKeyEncoded)
        {
            // The steps run in order. It sets up the worker, makes sure the workspace exists and
            // has room, and zips the file into the workspace unless it is the test key. It then
            // encodes the file when encryption applies, runs the worker synchronously from offset,
            // deletes workspace copies, and turns the completion flags into the result. On a
            // resume, IsResumeEncoded and IsResumeCustomKeyEncoded replace the current settings
            // for encoding and cleanup.
            try
            {
                FileTransferUpload ftu = new FileTransferUpload();

                ftu.WebService.CookieContainer = base.WebService.CookieContainer;

                // IsBackupOperation true is what lets ft_RunWorkerCompleted play the completion
                // sound for uploads.
                ftu.IsBackupOperation = true;
                ftu.WorkerSupportsCancellation = true;
                ftu.WSProgress += new JalneTiaEventHandler(this.ftu_WSProgress);
                string workSpaceFolder = GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder;

                bool IsEncryptedFile = false;

                // IsEncryptedFile follows the compression-and-encryption preference, and it also
                // marks the upload as encrypted.
                IsEncryptedFile = GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption;

                ftu.IsEncryptedFile = IsEncryptedFile;
                try
                {
                    if (!Directory.Exists(workSpaceFolder))
                    {
                        Directory.CreateDirectory(workSpaceFolder);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.Write(ex, "Error Creating Workspace folder");
                    System.Windows.Forms.MessageBox.Show("Application Workspace directory not found. Please specify a workspace directory" +
                        " in the Preference window first.", "Workspace dirctory unspecified!",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
                try
                {

                    FileInfo fi = new FileInfo(fileToUpload);
                    // When encrypting, the check asks for twice the source size, leaving room for
                    // both the zipped copy and the encoded copy. For example, a 50 MB file needs
                    // 100 MB free on the workspace drive, or 50 MB without encryption.
                    long fileLength = IsEncryptedFile ? fi.Length * 2 : fi.Length;

                    // Retry re-reads the drive's free space and checks again. Cancel ends the
                    // upload with false before anything is written.
                    while (true)
                    {
                        DriveInfo drive = new DriveInfo(Path.GetPathRoot(workSpaceFolder));

                        if (drive.AvailableFreeSpace < fileLength)
                        {
                            if (System.Windows.Forms.MessageBox.Show("There is not enough free disk space in " +
                              "Application Workspace directory to perform backup-restore.\nPlease free up some disk space and click Retry.", "Running low on Application Workspace directory disk space!",
                                System.Windows.Forms.MessageBoxButtons.RetryCancel,
                            System.Windows.Forms.MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Retry)
                                continue;
                            
                                return false;
                        }

                        break;
                    }
                }
                catch (Exception es)
                {
                    // Errors in the check itself, such as a missing source file or an unusable
                    // workspace root, are only logged, and the upload goes on.
                    ErrorLogger.Write(es, "Not enough free disk space in Application workspace dir.");
                }

                // For the test key file, the server name is the file's own name rather than a
                // GUID. guid is overwritten here and later becomes NewFileName, so the key file
                // lands under that same name each time.
                if (IsTestKeyFile)
                {
                    ftu.Guid = Path.GetFileName(fileToUpload);
                    guid = Path.GetFileName(fileToUpload);
                    ftu.IsTestKeyFile = true;
                }
                else
                {
                    ftu.Guid = guid;
                }

                ftu.IsScheduledBackup = IsScheduledBackup;
                ftu.ScheduledBackupInfoFile = ScheduledBackupInfoFile;
                // Chunk size follows the same rule as downloads: a null or true
                // IsAutoDataPacketSize means auto, and an empty size setting means 16 * 1024.
                if (GlobalSettings.Instance.PreferenceSettings != null)
                {

                    bool isAuto = !GlobalSettings.Instance.PreferenceSettings.IsAutoDataPacketSize.HasValue || GlobalSettings.Instance.PreferenceSettings.IsAutoDataPacketSize.Value;

                    if (isAuto)
                    {
                        ftu.AutoSetChunkSize = true;
                    }
                    else
                    {
                        ftu.ChunkSize = string.IsNullOrEmpty(GlobalSettings.Instance.PreferenceSettings.DataPacketSizeInKB) ? 16 * 1024 : Convert.ToInt32(GlobalSettings.Instance.PreferenceSettings.DataPacketSizeInKB);
                        ftu.AutoSetChunkSize = false;
                    }
                }
                else
                {
                    ftu.AutoSetChunkSize = true;
                }

                #region Compress / Encrypt / Convert to Resume

                // LocalFilePathForAttribute keeps the original path even after fileToUpload is
                // switched to the workspace copy.
                ftu.LocalFilePathForAttribute = fileToUpload;
                string wsFile = string.Empty;

                // The test key file is sent without zipping, so for it fileToUpload stays the
                // original path and wsFile stays empty.
                if (!IsTestKeyFile)
                {
                    try
                    {
                        this.operation = "Please wait while backing up ";
                        this.fileName = Path.GetFileName(fileToUpload);
                        this.wsProgressHandler.Invoke(this.operation + this.fileName, 0, "[Processing...]");

                        wsFile = Path.Combine(workSpaceFolder, Path.GetFileName(fileToUpload));

                        // Zip writes the compressed copy into the workspace under the same file
                        // name. If it throws, the error is only logged and the original file goes
                        // on unzipped.
                        JalneTia.Configuration.Compression.Zip(fileToUpload, wsFile, 10240, string.Empty);

                        fileToUpload = wsFile;
                        ftu.LocalFilePath = wsFile;
                    }
                    catch (Exception es)
                    {
                        ErrorLogger.Write(es);
                    }
                }
                bool IsCustomKeyAdded = false;
                try
                {
                    // HasCustomKey is read in its own try, so a settings failure only means no
                    // custom key rather than a failed upload.
                    IsCustomKeyAdded = GlobalSettings.Instance.UserSettings.HasCustomKey;
                }
                catch (Exception ess)
                {
                    ErrorLogger.Write(ess);
                }

                // On a resume, the encoding of the part already sent overrides the current
                // settings. For example, a transfer begun with a custom key stays custom-key
                // encoded even if encryption has since been turned off.
                if (IsResumeFile)
                {
                    IsEncryptedFile = IsResumeEncoded;
                    IsCustomKeyAdded = IsResumeCustomKeyEncoded;
                }

                if (IsEncryptedFile)
                {
                    if (!IsTestKeyFile)
                    {
                        this.wsProgressHandler.Invoke(this.operation + this.fileName, 0, "[Encrypting...]");
                    }

                    Cryptic c = null;

                    // When a custom key is expected but EncKey is empty, the user is told, a
                    // resumed backup's partial server copy is deleted, and the process is killed.
                    // If Kill throws, c stays null, and the EncodeFile call below throws into the
                    // outer catch, giving false.
                    if (IsCustomKeyAdded)
                    {
                        if (string.IsNullOrEmpty(GlobalSettings.Instance.PreferenceSettings.EncKey))
                        {
                            System.Windows.Forms.MessageBox.Show("Custom Encryption Key not found!\n\nPlease restart the application to continue...", "Custom Key missing!",
                            System.Windows.Forms.MessageBoxButtons.OK,
                           System.Windows.Forms.MessageBoxIcon.Warning);
                            try
                            {
                                if (IsResumeFile)
                                {
                                    try
                                    {
                                        base.WebService.DeleteIncompleteBackup(PASS_CODE, this.userName, false, string.Empty);
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorLogger.Write(ex);
                                    }
                                }
                                System.Diagnostics.Process.GetCurrentProcess().Kill();
                            }
                            catch (Exception ex)
                            {
                                ErrorLogger.Write(ex);
                            }
                        }
                        else
                        {
                            // The stored key is decrypted to plain text only to build the Cryptic.
                            // IsCustomKeyEncryptedFile passes to the worker which kind of encoding
                            // the uploaded copy has.
                            string key = CommonFunction.DecryptAccountInfo(GlobalSettings.Instance.PreferenceSettings.EncKey);

                            c = new Cryptic(key);

                            ftu.IsCustomKeyEncryptedFile = true;
                        }
                    }
                    else
                    {
                        // Without a custom key, the empty-key Cryptic is used; DownloadFileBase
                        // uses the same construction to decode the System type.
                        c = new Cryptic(string.Empty);
                        ftu.IsCustomKeyEncryptedFile = false;
                    }


                    // Encoding writes a .tve file next to fileToUpload. If encoding fails the
                    // upload is skipped, the zipped copy removed, and the result is false.
                    if (!c.EncodeFile(fileToUpload))
                    {
                        ftu.WebService = null;
                        if (File.Exists(wsFile))
                            File.Delete(wsFile);
                        return false;
                    }

                    // The worker sends the .tve file, not the zip. For example,
                    // "<workspace>\a.txt" becomes "<workspace>\a.tve".
                    ftu.LocalFilePath = Path.ChangeExtension(fileToUpload, "tve");

                    // The zip is no longer needed once the .tve exists. The test key's own source
                    // file is not deleted here.
                    if (!IsTestKeyFile)
                    {
                        if (File.Exists(wsFile))
                            File.Delete(wsFile);
                    }
                }

                // NewFileName is the GUID, or the file name for the test key, and it names the
                // copy on the server.
                ftu.NewFileName = guid;

                #endregion
                ftu.IncludeHashVerification = false;
                ftu.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ft_RunWorkerCompleted);

                // The offset is passed as the worker argument; new uploads pass 0 and resumed ones
                // pass the caller's offset.
                ftu.RunWorkerSync(new DoWorkEventArgs(offset));

                // Cleanup follows the local IsEncryptedFile, which on a resume already holds the
                // resumed flag. The .tve file is deleted when encoded, and the workspace zip
                // otherwise.
                if (IsEncryptedFile)
                {
                    if (File.Exists(ftu.LocalFilePath))
                        File.Delete(ftu.LocalFilePath);
                }
                else
                {
                    if (File.Exists(wsFile))
                        File.Delete(wsFile);
                }

                // The done message is only sent for a regular upload that was neither cancelled
                // nor failed.
                if (!IsTestKeyFile && !this.IsCancelled && !this.IsFatalError)
                {
                    this.wsProgressHandler.Invoke(this.operation + this.fileName, 100, "[Done...]");
                }
            
            ftu.WebService = null;

                // A worker error fails this upload; the flag is cleared so that it does not
                // abort the next download on this instance.
                if (this.IsCancelled || this.IsFatalError)
                {
                    this.IsFatalError = false;
                    return false;

                }
            return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return false;
            }

            
        }

        /// <summary>
        /// Re-raises worker progress with the backup prefix and current file name, but only when a
        /// subscriber is attached.
        /// </summary>
        private void ftu_WSProgress(string guid, int progressPercentage, string message)
        {
            if (this.wsProgressHandler != null)
            {
                this.wsProgressHandler.Invoke(this.operation + this.fileName, progressPercentage, message);
            }
        }
        #endregion UploadFileBase
        #endregion UploadFile

        #region Other Operations

        /// <summary>
        /// Field-by-field copy from the service's FileDetail type to this library's type; no value
        /// is changed or checked, and a null argument throws.
        /// </summary>
        private FileDetail ConvertFileDetail(FileTransferWS.FileDetail fileDetailWS)
        {
            FileDetail fileDetail = new FileDetail();

            fileDetail.Name = fileDetailWS.Name;
            fileDetail.Type = fileDetailWS.Type;
            fileDetail.Fullpath = fileDetailWS.Fullpath;
            fileDetail.CodeName = fileDetailWS.CodeName;
            fileDetail.Size = fileDetailWS.Size;
            fileDetail.Version = fileDetailWS.Version;
            fileDetail.LastModified = fileDetailWS.LastModified;
            fileDetail.IsEncoded = fileDetailWS.IsEncoded;
            fileDetail.IsCustomKeyEncoded = fileDetailWS.IsCustomKeyEncoded;

            return fileDetail;
        }

        /// <summary>
        /// Asks the service for the pending incomplete backup of the chosen kind. Its IsEncoded and
        /// IsCustomKeyEncoded match the two flags the resume UploadFile overload derives from
        /// EncryptionType. A null reply makes ConvertFileDetail throw.
        /// </summary>
        public FileDetail IsResumeTransfer(bool IsScheduledBackup)
        {
            return ConvertFileDetail(this.WebService.ResumeBackup(PASS_CODE, this.userName, IsScheduledBackup));
        }

        public string GetScheduledBackupInfoFile()
        {
            return this.WebService.GetScheduledBackupInfoFileName(PASS_CODE, this.userName);
        }
        /// <summary>
        /// Service errors are logged and give an empty list, as does a null reply, so this method
        /// never returns null.
        /// </summary>
        public List<FileDetail> GetScheduledBackupInfoFileList()
        {
            try
            {
                FileTransferWS.FileDetail[] fileDetailWS = this.WebService.GetScheduledBackupInfoFileList(PASS_CODE, this.userName);

                List<FileDetail> lfd = new List<FileDetail>();

                if (fileDetailWS == null)
                    return new List<FileDetail>();
                foreach (FileTransferWS.FileDetail fdWS in fileDetailWS)
                {
                    lfd.Add(ConvertFileDetail(fdWS));
                }

                return lfd;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }

            return new List<FileDetail>();
        }

        /// <summary>
        /// The info file name is sent only for scheduled backups; otherwise an empty string goes to
        /// the service.
        /// </summary>
        public void DeleteIncompletebackup(bool IsScheduledBackup, String ScheduledBackupInfoFile)
        {
            if(IsScheduledBackup)
            this.WebService.DeleteIncompleteBackup(PASS_CODE, this.userName, IsScheduledBackup, ScheduledBackupInfoFile);
            else
            this.WebService.DeleteIncompleteBackup(PASS_CODE, this.userName, IsScheduledBackup,string.Empty);
        }

        /// <summary>
        /// On success, IsServerSync is cleared in the global settings. A service error is logged
        /// and gives false, leaving the flag as it was.
        /// </summary>
        public bool SyncDeleteFileFromFileCatalog(string fileName)
        {
            try
            {


                this.WebService.SyncDeleteFileFromFileCatalog(PASS_CODE,
                                                        userName, fileName);

                GlobalSettings.Instance.IsServerSync = false;
            }
            catch(Exception ex)
            {
                ErrorLogger.Write(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Service errors are not caught here and reach the caller; a null reply gives an empty
        /// list.
        /// </summary>
        public List<FileDetail> GetFileVersionHistory(string file)
        {
            FileTransferWS.FileDetail[] fileDetailWS = this.WebService.GetFileVersionHistory(PASS_CODE, userName,   file);

            List<FileDetail> lfd = new List<FileDetail>();

            if (fileDetailWS == null)
                return new List<FileDetail>();
            foreach (FileTransferWS.FileDetail fdWS in fileDetailWS)
            {
                lfd.Add(ConvertFileDetail(fdWS));
            }

            return lfd;
        }

        /// <summary>
        /// This service call takes the user name last, after fileName and fileVersion, unlike most
        /// calls in this class.
        /// </summary>
        public bool DeleteFileVersionFromFileCatalog(string fileName, string fileVersion)
        {
            try
            {


                this.WebService.DeleteFileVersionFromFileCatalog(PASS_CODE,
                                                        fileName, fileVersion, userName);
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return false;
            }

            return true;
        }

        public string GetUsedSpace()
        {
            return this.WebService.GetUsedSpaceFromFileCatalog(PASS_CODE, this.userName);
        }
        /// <summary>
        /// Sends the userName parameter, not the instance's userName field, which the parameter
        /// shadows.
        /// </summary>
        public string Userinfo(string userName, string password)
        {
            return WebService.Userinfo(PASS_CODE, userName, password);
        }
        public System.Collections.ArrayList PublicWebsiteURL()
        {
            // Each object from the service is turned into text with ToString, and the list keeps
            // the service's order.
            object[] s = WebService.PublicWebsiteAddress(PASS_CODE);
            ArrayList URL = new ArrayList();
            foreach (object w in s)
            {

                URL.Add(w.ToString());
            }
            return URL;
        }

        /// <summary>
        /// Gets the key from the user and stores it, then checks it by decoding the test key file
        /// that MarkKeyFlag uploaded. It returns "CANCEL" when the dialog is dismissed, and an
        /// empty string when the file cannot be obtained or does not decode. Otherwise it returns
        /// the plain key.
        /// </summary>
        public string ProcessCustomKey()
        {
            JalneTia.Configuration.frmEncryption keyForm = new JalneTia.Configuration.frmEncryption();
            keyForm.customMessage("ICU Backup is unable to find the custom encryption key that you had specified earlier.", "Please specify the key again here to continue. Please contact administrator for support, If you cannot recall your custom key anyhow.");
            keyForm.TopMost = true;
            // On OK, the key is saved before it is verified; a key that fails the check is cleared
            // again by ClearKeySetting further down.
            if (keyForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                PreferenceSettings pref = GlobalSettings.Instance.PreferenceSettings;
                pref.EncKey = CommonFunction.EncryptAccountInfo(keyForm.Tag.ToString());
                GlobalSettings.Instance.PreferenceSettings = pref;
                PreferenceSettings.Serialize(pref);
                GlobalSettings.Serialize();
            }
            else{
            CommonFunction.ClearKeySetting();
            return "CANCEL";
            }
            
            // The form's Tag holds the key as typed, and it is read here in plain form for the
            // decode test.
            string KeyUnEncrypted = keyForm.Tag.ToString();
            // TestKeyFile serves both as the remote name to download and as the local path that is
            // then checked and decoded.
            string KeyFileLocation = GlobalSettings.Instance.TestKeyFile;
            // DecryptedFileName is where the decoded key file is expected, using Cryptic's decrypt
            // extension. It is deleted after the test whether or not decoding worked.
            string DecryptedFileName = Path.ChangeExtension(KeyFileLocation,
                new Configuration.Cryptic(string.Empty).FileDecryptExtension);

             // The download's return value is not used. In test-key mode DownloadFileBase returns
             // false even after copying, so only the file check below decides.
             if (!IsTestKeyFileAlreadyExist)
             {
                 this.DownloadFile(KeyFileLocation, string.Empty, GlobalSettings.Instance.CurrentUserFolderPath, true, true);
                 IsTestKeyFileAlreadyExist = true;
             }
             else
             {
                if(!File.Exists(KeyFileLocation))
                 {
                     this.DownloadFile(KeyFileLocation, string.Empty, GlobalSettings.Instance.CurrentUserFolderPath, true, true);
                     IsTestKeyFileAlreadyExist = true;
                 }

                 
             }
            
             // If the key file is not at KeyFileLocation after the download, the key cannot be
             // verified and is cleared.
             if (!File.Exists(KeyFileLocation))
             {
                 System.Windows.Forms.MessageBox.Show("Could not verify your custom key due to unexpected error." +
                     "Please try again or contact administrator", "Key-Check failed"
                 , System.Windows.Forms.MessageBoxButtons.OK
                 , System.Windows.Forms.MessageBoxIcon.Warning);
                 CommonFunction.ClearKeySetting();
                 return string.Empty;
             }
             else
             {
                 bool res = false;
                 try
                 {

                     JalneTia.Configuration.Cryptic c = new JalneTia.Configuration.Cryptic(KeyUnEncrypted);
                     // Success means DecodeFile returned without throwing. Any exception clears
                     // the stored key and gives an empty result.
                     c.DecodeFile(KeyFileLocation);
                     res = true;
                 }
                 catch (Exception ex)
                 {
                    
                     ErrorLogger.Write(ex);
                     CommonFunction.ClearKeySetting();
                     res = false;
                 }
                 finally
                 {
                     if (File.Exists(DecryptedFileName))
                     {
                         File.Delete(DecryptedFileName);
                     }
                 }

                 return res == true ? KeyUnEncrypted : string.Empty;
             }

        }

        /// <summary>
        /// Sets the account's key flag on the server, then uploads the encoded test file. If the
        /// upload fails, the flag is set back to false. A false from the first service call gives
        /// false without uploading.
        /// </summary>
        public bool MarkKeyFlag()
        {
            try
            {
                if (this.WebService.MarkKeyFlag(PASS_CODE, this.userName, true))
                {
                    if (this.UploadTestKey() == true)
                    {
                        return true;
                    }
                    else
                    {
                        this.WebService.MarkKeyFlag(PASS_CODE, this.userName, false);
                        return false;
                    }
                    
                }
                return false;
            }
            catch (Exception ex)
            {

                ErrorLogger.Write(ex);
                // IsTestKeyFile is reset so that a failure here cannot leave later uploads in
                // test-key mode.
                IsTestKeyFile = false;
                return false;
            }

        }

        private bool UploadTestKey()
        {
            bool IsCompressionAndEncryptionOn = false;
            bool IsUploaded = true;
            try
            {
                string filePath = GlobalSettings.Instance.TestKeyFile;
                // The StreamWriter overwrites any earlier file at this path with the fixed text.
                System.IO.StreamWriter w = new System.IO.StreamWriter(filePath);
                w.Write("THIS IS A DEMO FILE TO TEST CUSTOM ENCRYPTION KEY IN FUTURE");
                w.Close();
                w.Dispose();
                // The user's compression-and-encryption setting is saved so it can be restored
                // after the forced-on upload.
                IsCompressionAndEncryptionOn =
                    GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption;
                // If the file is missing after writing, nothing is uploaded and IsUploaded stays
                // true.
                if (File.Exists(filePath))
                {
                    IsTestKeyFile = true;
                    // Encryption is forced on for the upload, so the test file is always encoded
                    // with the current key. IsTestKeyFile makes UploadFileBase skip zipping and
                    // name the server copy after the file. Both are undone right after the call.
                    GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption = true;
                    IsUploaded = this.UploadFile(filePath, false, string.Empty);
                    GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption = IsCompressionAndEncryptionOn;
                    IsTestKeyFile = false;
                }

                return IsUploaded;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                IsTestKeyFile = false;
                // The saved setting is restored here too, so an exception does not leave
                // encryption forced on.
                GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption = IsCompressionAndEncryptionOn;
                return false;
            }
        }

        #region Notify User By mail

        /// <summary>
        /// Service errors are logged and reported as false.
        /// </summary>
        public bool NotifyByMail(string fromAddress, string toAddress,
            string CCAddress, string BccAddress, string subjectMatter, string bodyMatter)
        {
            try
            {
                return WebService.NotifyByMail(PASS_CODE, fromAddress, toAddress, CCAddress, BccAddress, subjectMatter, bodyMatter);
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return false;
            }
        }

        #endregion

        public bool UserSignUp(string name, string email, string password)
        {
            
           // Errors from the service are not caught and reach the caller.
           return this.WebService.UserSignUp(PASS_CODE, name, email, password);

        }

        public bool CleanSlateDelete()
        {
            // Passes an encrypted fixed string as the first argument instead of PASS_CODE, with
            // this instance's user name and 0 as the last argument.
            return WebService.AccountReset(JalneTia.Configuration.CommonFunction.EncryptAccountInfo("RESET_PASSCODE_PLACEHOLDER"),
                this.userName, 0);
        }
        #endregion Other Operations
    }
}
