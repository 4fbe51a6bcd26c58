using System;
using System.Collections.Generic;
using JalneTia.Configuration;
using JalneTia.FileTransferLibrary;

namespace JalneTia.ServiceLayer
{
    /// <summary>
    /// Backup calls of the business layer, handed on to the file transfer library.
    /// </summary>
    public class BackupOperation
    {
        private FileOperations fileOperations = new FileOperations();

        /// <summary>
        /// The progress of the upload, as FileOperations raises it.
        /// </summary>
        public event JalneTiaEventHandler WSProgress
        {
            add { this.fileOperations.WSProgress += value; }
            remove { this.fileOperations.WSProgress -= value; }
        }

        /// <summary>
        /// Uploads the file from its start.
        /// </summary>
        public bool BackupFile(string fileToUpload, bool IsScheduledBackup, string ScheduledBackupInfoFile)
        {
            return this.fileOperations.UploadFile(fileToUpload, IsScheduledBackup, ScheduledBackupInfoFile);
        }

        /// <summary>
        /// Uploads the rest of an incomplete upload from the offset the server holds.
        /// </summary>
        public bool ResumeTransfer(string fileToUpload, long offset, string guid, bool IsScheduledBackup,
                                    string ScheduledBackupInfoFile, EncryptionType encryptionType)
        {
            return this.fileOperations.UploadFile(fileToUpload, offset, guid, IsScheduledBackup, ScheduledBackupInfoFile, encryptionType);
        }

        public void DeleteIncompletebackup(bool IsScheduledBackup, string ScheduledBackupInfoFile)
        {
            this.fileOperations.DeleteIncompletebackup(IsScheduledBackup, ScheduledBackupInfoFile);
        }

        public string GetScheduledBackupInfoFile()
        {
            return this.fileOperations.GetScheduledBackupInfoFile();
        }

        public List<FileDetail> GetScheduledBackupInfoFileList()
        {
            return this.fileOperations.GetScheduledBackupInfoFileList();
        }
    }
}
