using System;
using JalneTia.Configuration;
using JalneTia.FileTransferLibrary;

namespace JalneTia.ServiceLayer
{
    /// <summary>
    /// Restore calls of the business layer, handed on to the file transfer library.
    /// </summary>
    public class RestoreOperation
    {
        private FileOperations fileOperations = new FileOperations();

        /// <summary>
        /// The progress of the download, as FileOperations raises it.
        /// </summary>
        public event JalneTiaEventHandler WSProgress
        {
            add { this.fileOperations.WSProgress += value; }
            remove { this.fileOperations.WSProgress -= value; }
        }

        public bool RestoreFile(string fileToDownload, string fileVersion, string localSaveDirectory, bool IsSystemFile)
        {
            return this.fileOperations.DownloadFile(fileToDownload, fileVersion, localSaveDirectory, IsSystemFile);
        }

        public bool RestoreFile(string fileToDownload, string fileVersion, string localSaveDirectory, bool IsSystemFile, bool IsTestCustomEncKey)
        {
            return this.fileOperations.DownloadFile(fileToDownload, fileVersion, localSaveDirectory, IsSystemFile, IsTestCustomEncKey);
        }
    }
}
