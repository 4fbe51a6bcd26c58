using System;
using System.Collections.Generic;
using System.IO;

using JalneTia.Configuration;
using JalneTia.ServiceLayer;

namespace JalneTia.BusinessLayer
{
   /// <summary>
   /// Reads and deletes stored versions of a backed-up file using the user's local catalog.
   /// </summary>
   public class FileHistory
   {
       /// <summary>
       /// This method when called reads the Version History of the File Passed as argument and 
       /// returns the list of all the version of the file passed as argument.
       /// </summary>
       /// <param name="file"></param>
       /// <returns></returns>
       public List<FileDetail> LoadFileVersionHistory(String file)
       {
           //Get the data from the XML file
           LocalFileCatalogManager fileList = new LocalFileCatalogManager();

           //Pass the catalog file path as first and the file as second argument.
           return fileList.GetFileVersionHistory(Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath , "FileCatalog.XML"), file);
       }


       /// <summary>
       /// This method is used for deleting a version of the file.
       /// </summary>
       /// <param name="file"></param>
       /// <param name="fileVersion"></param>
       /// <returns></returns>
       public Boolean DeleteFile(String file, String fileVersion)
       {
           // The result of the service layer is passed back unchanged; true means the version was
           // deleted.
           DeleteOperation deleteOperation = new DeleteOperation();
           return deleteOperation.DeleteFileVersion(file, fileVersion);
       }
   }
}
