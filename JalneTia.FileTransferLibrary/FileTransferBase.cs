namespace JalneTia.FileTransferLibrary
{
using System;
using System.ComponentModel;
using System.Net;
using JalneTia.Configuration;

    /// <summary>
    /// Base of the transfers: the web service client, the pass code the service expects and the
    /// signed-in user. RunWorkerSync does the work on the calling thread, then raises
    /// RunWorkerCompleted with the error or the cancel.
    /// </summary>
    public class FileTransferBase : BackgroundWorker
    {
        protected const string PASS_CODE = "WS_PASS_CODE_PLACEHOLDER";

        private const int MinChunkSize = 4 * 1024;
        private const int MaxChunkSize = 1024 * 1024;

        public FileTransferWS.FileTransfer WebService = new FileTransferWS.FileTransfer();

        public bool IsTestKeyFile = false;
        public bool IsCancelled = false;
        public bool IsBackupOperation = false;
        public bool AutoSetChunkSize = true;
        public int ChunkSize = 16 * 1024;
        public bool IncludeHashVerification = false;

        public FileTransferBase()
        {
            this.WebService.CookieContainer = new CookieContainer();
        }

        /// <summary>
        /// The signed-in user's name, as the sign-in stored it.
        /// </summary>
        protected string userName
        {
            get
            {
                UserSettings user = GlobalSettings.Instance.UserSettings;
                return user == null ? string.Empty : user.UserName;
            }
        }

        public void RunWorkerSync(DoWorkEventArgs e)
        {
            Exception error = null;
            try
            {
                this.OnDoWork(e);
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                error = ex;
            }
            this.OnRunWorkerCompleted(new RunWorkerCompletedEventArgs(error == null ? e.Result : null, error, e.Cancel));
        }

        /// <summary>
        /// With AutoSetChunkSize, doubles the chunk after a quick round trip and halves it after a slow one.
        /// </summary>
        protected void AdjustChunkSize(TimeSpan elapsed)
        {
            if (!this.AutoSetChunkSize)
                return;
            if (elapsed.TotalSeconds < 1 && this.ChunkSize < MaxChunkSize)
                this.ChunkSize *= 2;
            else if (elapsed.TotalSeconds > 4 && this.ChunkSize > MinChunkSize)
                this.ChunkSize /= 2;
        }

        /// <summary>
        /// True when the user or CancelAsync asked to stop; marks the work cancelled.
        /// </summary>
        protected bool CheckCancelled(DoWorkEventArgs e, bool isCancelledBySettings)
        {
            if (isCancelledBySettings || this.CancellationPending)
            {
                this.IsCancelled = true;
                e.Cancel = true;
            }
            return e.Cancel;
        }
    }
}
