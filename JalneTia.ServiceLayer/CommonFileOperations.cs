/*
 * Passes each account call unchanged to the FileOperations instance this object holds and returns
 * that instance's result as is. No checks, caching or state of its own sit between the caller and
 * that instance.
 */
using System;
using System.Collections;
using JalneTia.Configuration;
using JalneTia.FileTransferLibrary;

namespace JalneTia.ServiceLayer
{
    /// <summary>
    /// Account calls of the business layer, handed on to the file transfer library.
    /// </summary>
    public class CommonFileOperations
    {
        /// <summary>
        /// Created with each CommonFileOperations object, so all calls through one object reach the
        /// same FileOperations instance, while separate objects each get their own.
        /// </summary>
        private FileOperations fileOperations = new FileOperations();

        public ArrayList PublicWebsiteURL()
        {
            return this.fileOperations.PublicWebsiteURL();
        }

        public bool MarkKeyFlag()
        {
            return this.fileOperations.MarkKeyFlag();
        }

        /// <summary>
        /// The arguments go through in the same order without any checks, so empty or null
        /// addresses reach FileOperations exactly as given.
        /// </summary>
        public bool NotifyByMail(string fromAddress, string toAddress,
            string CCAddress, string BccAddress, string subjectMatter, string bodyMatter)
        {
            return this.fileOperations.NotifyByMail(fromAddress, toAddress, CCAddress, BccAddress, subjectMatter, bodyMatter);
        }

        /// <summary>
        /// The space used in the web account, in bytes.
        /// </summary>
        public string GetUsedSpace()
        {
            return this.fileOperations.GetUsedSpace();
        }

        public FileDetail IsResumeTransfer(bool IsScheduledBackup)
        {
            return this.fileOperations.IsResumeTransfer(IsScheduledBackup);
        }

        public bool CleanSlateDelete()
        {
            return this.fileOperations.CleanSlateDelete();
        }

        public bool UserSignUp(string name, string email, string password)
        {
            return this.fileOperations.UserSignUp(name, email, password);
        }
    }
}
