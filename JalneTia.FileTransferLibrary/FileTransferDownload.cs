/*
 * Asks the service for the file's size, creates or overwrites the local file and requests chunks
 * from the current offset until the bytes received reach that size, writing them in order. Before
 * each chunk it waits while restore is paused and returns on restore or worker cancellation,
 * leaving a partial file. Each round trip's time tunes ChunkSize through AdjustChunkSize, and
 * WSProgress reports percent and bytes.
 */
namespace JalneTia.FileTransferLibrary
{
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using JalneTia.Configuration;

    /// <summary>
    /// Fetches RemoteFileName at FileVersion (empty: the latest) into LocalSaveFolder under its
    /// file name, in chunks.
    /// </summary>
    public class FileTransferDownload : FileTransferBase
    {
        public string Guid = string.Empty;
        public string RemoteFileName = string.Empty;
        public string LocalSaveFolder = string.Empty;
        public string FileVersion = string.Empty;
        public bool IsSystemFile = false;

        public event JalneTiaEventHandler WSProgress;

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            long length = this.WebService.GetFileSize(PASS_CODE, this.userName, this.RemoteFileName, this.FileVersion, this.IsSystemFile);
            string localFile = Path.Combine(this.LocalSaveFolder, Path.GetFileName(this.RemoteFileName));
            long offset = 0;

            // FileMode.Create truncates an existing file; a size of 0 leaves an empty file and no
            // chunk is requested.
            using (FileStream fs = new FileStream(localFile, FileMode.Create, FileAccess.Write))
            {
                while (offset < length)
                {
                    // Polled every 200 ms; the cancel check inside lets a cancel end the wait, and
                    // the next check then returns.
                    while (GlobalSettings.Instance.IsRestorePaused && !this.CheckCancelled(e, GlobalSettings.Instance.IsRestoreCancelled))
                        Thread.Sleep(200);
                    if (this.CheckCancelled(e, GlobalSettings.Instance.IsRestoreCancelled))
                        return;

                    DateTime start = DateTime.Now;
                    byte[] buffer = this.WebService.DownloadChunk(PASS_CODE, this.userName, this.RemoteFileName, this.FileVersion,
                        this.IsSystemFile, offset, this.ChunkSize);
                    this.AdjustChunkSize(DateTime.Now - start);
                    // An empty reply would never advance offset, so it ends the download with an
                    // IOException.
                    if (buffer == null || buffer.Length == 0)
                        throw new IOException("The service sent " + offset + " of " + length + " bytes of " + this.RemoteFileName);
                    fs.Write(buffer, 0, buffer.Length);
                    offset += buffer.Length;

                    if (this.WSProgress != null)
                        this.WSProgress(this.Guid, (int)(offset * 100 / length), "[" + offset + " of " + length + " bytes]");
                }
            }
        }
    }
}
