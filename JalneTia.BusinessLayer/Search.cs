/*
 * Looks up entries in the current user's FileCatalog.XML by search criteria and file type, and
 * deletes one version of a file, passing both jobs to service-layer classes.
 */
using System.Collections.Generic;
using System.IO;
using JalneTia.Configuration;
using JalneTia.ServiceLayer;

namespace JalneTia.BusinessLayer
{
    public class Search
    {
        public List<FileDetail> SearchFile(string searchCriteria, string fileType)
        {
            LocalFileCatalogManager localFileCatalogManager = new LocalFileCatalogManager();
            // The catalog path relies on CurrentUserFolderPath having been set, as
            // SaveUserInformation does.
            return localFileCatalogManager.SearchFileInFileCatalog(System.IO.Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "FileCatalog.XML"),searchCriteria, fileType);
        }

        public bool DeleteFile(string file, string fileVersion)
        {
            DeleteOperation deleteOperation = new DeleteOperation();
            return deleteOperation.DeleteFileVersion(file, fileVersion);
        }
    }
}
