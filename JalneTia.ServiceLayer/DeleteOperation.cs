using System;
using JalneTia.FileTransferLibrary;

namespace JalneTia.ServiceLayer
{
    /// <summary>
    /// Delete calls of the business layer, handed on to the file transfer library.
    /// </summary>
    public class DeleteOperation
    {
        private FileOperations fileOperations = new FileOperations();

        /// <summary>
        /// Deletes one version of the file from the web account.
        /// </summary>
        public bool DeleteFileVersion(string file, string fileVersion)
        {
            return this.fileOperations.DeleteFileVersionFromFileCatalog(file, fileVersion);
        }

        /// <summary>
        /// Deletes the file, all its versions, from the web account.
        /// </summary>
        public bool SyncDeleteFile(string file)
        {
            return this.fileOperations.SyncDeleteFileFromFileCatalog(file);
        }
    }
}
