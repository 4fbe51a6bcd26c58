using System;
using JalneTia.Configuration;
using JalneTia.ServiceLayer;

namespace JalneTia.BusinessLayer
{
    /// <summary>
    /// Business class for Sync
    /// </summary>
    public class Sync
    {
        /// <summary>
        /// Method to perfom the sync operation based on the file detail object. 
        /// </summary>
        /// <param name="fileDetail">The file detail.</param>
        /// <returns>whether the file has been synced or not.</returns>
        public bool PerformSynchronization(FileDetail fileDetail)
        {
            bool status = false;

            // Any exception, including a null fileDetail or Fullpath, is logged and reported as
            // false rather than reaching the caller.
            try
            {
                DeleteOperation deleteOperation = new DeleteOperation();
                // The result comes only from SyncDeleteFile on the file's full path.
                status = deleteOperation.SyncDeleteFile(fileDetail.Fullpath.ToString());
                return status;
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                status = false;
            }
            return status;
        }
    }
}
