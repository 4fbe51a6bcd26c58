/*
 * Opens LocalFilePath, seeks to the offset given as the work argument and sends chunks; each
 * AppendChunk returns the offset the service now holds, and the file is re-seeked there, so the
 * service's count, not the bytes read, decides the next chunk. Pausing and cancelling follow the
 * global backup flags, and a cancel returns before CompleteUpload. After the last chunk,
 * CompleteUpload reports the size and last-write time of LocalFilePathForAttribute, not of the
 * file sent.
 */
namespace JalneTia.FileTransferLibrary
{
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using JalneTia.Configuration;

    /// <summary>
    /// Sends LocalFilePath in chunks from the offset given to RunWorkerSync. At the end the service
    /// files it under LocalFilePathForAttribute; until then it keeps it as the incomplete backup.
    /// </summary>
    public class FileTransferUpload : FileTransferBase
    {
        public string Guid = string.Empty;
        public bool IsEncryptedFile = false;
        public bool IsCustomKeyEncryptedFile = false;
        public bool IsScheduledBackup = false;
        public string ScheduledBackupInfoFile = string.Empty;
        public string LocalFilePathForAttribute = string.Empty;
        public string NewFileName = string.Empty;

        private string _localFilePath = string.Empty;
        public string LocalFilePath
        {
            get { return this._localFilePath; }
            set { this._localFilePath = value; }
        }

        public event JalneTiaEventHandler WSProgress;

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Convert.ToInt64 turns a null argument into 0, so the upload then starts at the
            // beginning.
            long offset = Convert.ToInt64(e.Argument);
            // The stored name keeps the extension of the staged copy; its name without extension is
            // the guid. The test key file keeps its own name.
            string remoteName = this.IsTestKeyFile ? this.NewFileName : this.NewFileName + Path.GetExtension(this.LocalFilePath);
            bool isEncoded = this.IsEncryptedFile;
            // The custom-key flag is sent only for an encrypted file.
            bool isCustomKeyEncoded = this.IsEncryptedFile && this.IsCustomKeyEncryptedFile;

            using (FileStream fs = new FileStream(this.LocalFilePath, FileMode.Open, FileAccess.Read))
            {
                long length = fs.Length;
                fs.Seek(offset, SeekOrigin.Begin);

                // A do-while runs at least once, so an empty file still sends one zero-length
                // chunk before completing.
                do
                {
                    while (GlobalSettings.Instance.IsBackupPaused && !this.CheckCancelled(e, GlobalSettings.Instance.IsBackupCancelled))
                        Thread.Sleep(200);
                    if (this.CheckCancelled(e, GlobalSettings.Instance.IsBackupCancelled))
                        return;

                    // Sized to the bytes left, so the last chunk is exact; e.g. length 40,000,
                    // offset 32,768 and ChunkSize 16,384 give 7,232 bytes.
                    byte[] buffer = new byte[(int)Math.Min(this.ChunkSize, length - offset)];
                    int read = fs.Read(buffer, 0, buffer.Length);
                    DateTime start = DateTime.Now;
                    offset = this.WebService.AppendChunk(PASS_CODE, this.userName, remoteName, this.LocalFilePathForAttribute,
                        isEncoded, isCustomKeyEncoded, this.IsScheduledBackup, this.ScheduledBackupInfoFile, buffer, offset);
                    this.AdjustChunkSize(DateTime.Now - start);
                    fs.Seek(offset, SeekOrigin.Begin);

                    if (this.WSProgress != null)
                    {
                        // An empty file reports 100 instead of dividing by zero.
                        int percent = length == 0 ? 100 : (int)(offset * 100 / length);
                        this.WSProgress(this.Guid, percent, "[" + offset + " of " + length + " bytes]");
                    }
                }
                while (offset < length);
            }

            // FileInfo.Length throws if this file does not exist; LastWriteTime is sent as text
            // formatted by the current culture.
            FileInfo original = new FileInfo(this.LocalFilePathForAttribute);
            this.WebService.CompleteUpload(PASS_CODE, this.userName, remoteName, this.LocalFilePathForAttribute,
                original.Length.ToString(), original.LastWriteTime.ToString(), isEncoded, isCustomKeyEncoded,
                this.IsTestKeyFile, this.IsScheduledBackup, this.ScheduledBackupInfoFile);
        }
    }
}
