using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using JalneTia.Configuration;

namespace JalneTia.Stubs.BackupWebService
{
    /// <summary>
    /// The web methods JalneTia.FileTransferLibrary calls. Per user the data folder holds users/&lt;name&gt;/ with the
    /// stored files (by code name), FileCatalog.XML in the form LocalFileCatalogManager reads, and
    /// Incomplete.xml with the uploads not yet filed (their bytes in incomplete/).
    /// </summary>
    class FileTransferService
    {
        // The pass code the client (FileTransferBase.PASS_CODE) and the account-reset code send.
        private const string PassCode = "WS_PASS_CODE_PLACEHOLDER";
        private const string ResetCode = "RESET_PASSCODE_PLACEHOLDER";
        // The password FileOperations unzips the downloaded catalog with.
        private const string CatalogPassword = "CATALOG_ARCHIVE_PASSWORD";
        private const string RestoreTreeFile = "RestoreTree.XML";

        private readonly string dataFolder;
        private readonly Accounts accounts;
        private readonly LocalFileCatalogManager catalogManager = new LocalFileCatalogManager();

        public FileTransferService(string dataFolder)
        {
            this.dataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            // ErrorLogger of the catalog manager writes Applog.txt there.
            GlobalSettings.Instance.ApplicationPath = dataFolder;
            this.accounts = new Accounts(Path.Combine(dataFolder, "accounts.xml"));
        }

        public object Invoke(string method, SoapArguments a, string site)
        {
            if (method == "AccountReset")
                return this.AccountReset(a.String("resetCode"), a.String("userName"));

            if (a.String("passCode") != PassCode)
                throw new UnauthorizedAccessException("Invalid pass code.");

            switch (method)
            {
                case "PublicWebsiteAddress":
                    return new object[] { site, site + "support/" };
                case "UserSignUp":
                    return this.accounts.Add(a.String("name"), a.String("email"), a.String("password"));
                case "NotifyByMail":
                    return this.NotifyByMail(a.String("fromAddress"), a.String("toAddress"), a.String("ccAddress"),
                        a.String("bccAddress"), a.String("subject"), a.String("body"));
            }

            string user = a.String("userName");
            if (this.accounts.Find(user) == null)
                throw new ArgumentException("Unknown user " + user + ".");
            string userFolder = Path.Combine(Path.Combine(this.dataFolder, "users"), user);
            Directory.CreateDirectory(Path.Combine(userFolder, "incomplete"));
            string catalog = Path.Combine(userFolder, "FileCatalog.XML");

            switch (method)
            {
                case "MarkKeyFlag":
                    return this.accounts.SetCustomKey(user, a.Bool("hasCustomKey"));
                case "GetUsedSpaceFromFileCatalog":
                    return this.UsedSpace(catalog);
                case "GetFileVersionHistory":
                    return this.catalogManager.GetFileVersionHistory(catalog, a.String("fileName"));
                case "GetEncryptionType":
                    string fileName = a.String("fileName");
                    return this.catalogManager.GetEncryptionType(catalog, fileName, this.Version(catalog, fileName, a.String("fileVersion")));
                case "DeleteFileVersionFromFileCatalog":
                    return this.DeleteFromCatalog(userFolder, catalog, a.String("fileName"), a.String("fileVersion") ?? string.Empty);
                case "SyncDeleteFileFromFileCatalog":
                    return this.DeleteFromCatalog(userFolder, catalog, a.String("fileName"), string.Empty);
                case "GetFileSize":
                    return new FileInfo(this.StoredFile(userFolder, catalog, a.String("fileName"), a.String("fileVersion"), a.Bool("isSystemFile"), true)).Length;
                case "DownloadChunk":
                    return this.DownloadChunk(this.StoredFile(userFolder, catalog, a.String("fileName"), a.String("fileVersion"), a.Bool("isSystemFile"), false),
                        a.Long("offset"), a.Int("bufferSize"));
                case "AppendChunk":
                    return new Incomplete(userFolder).Append(a.String("fileName"), a.String("fullPath"), a.Bool("isEncoded"),
                        a.Bool("isCustomKeyEncoded"), a.Bool("isScheduledBackup"), a.String("scheduledBackupInfoFile"),
                        a.Bytes("buffer"), a.Long("offset"));
                case "CompleteUpload":
                    return this.CompleteUpload(userFolder, catalog, a);
                case "ResumeBackup":
                    return new Incomplete(userFolder).Resume(a.Bool("isScheduledBackup"));
                case "DeleteIncompleteBackup":
                    new Incomplete(userFolder).Delete(a.Bool("isScheduledBackup"), a.String("scheduledBackupInfoFile"));
                    return null;
                case "GetScheduledBackupInfoFileName":
                    return "ScheduledBackup-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".info";
                case "GetScheduledBackupInfoFileList":
                    return new Incomplete(userFolder).List(true);
            }
            throw new NotSupportedException("The stand-in has no web method " + method + ".");
        }

        /// <summary>
        /// The sign-in page: one NewDataSet/Table row in the order User.SaveUserInformation reads it,
        /// or an empty NewDataSet for a wrong name or password. Both come ciphered.
        /// </summary>
        public string UserInformation(string cipheredUser, string cipheredPassword)
        {
            XmlElement account = null;
            try
            {
                account = this.accounts.Find(CommonFunction.DecryptAccountInfo(cipheredUser));
                if (account != null && account.GetAttribute("Password") != CommonFunction.DecryptAccountInfo(cipheredPassword))
                    account = null;
            }
            catch (FormatException)
            {
            }
            if (account == null)
                return "<NewDataSet />";

            string[,] row = {
                { "UserId", account.GetAttribute("UserId") },
                { "UserName", account.GetAttribute("UserName") },
                { "AccountType", "Free" },
                { "AllocatedSpace", ConfigurationManager.AppSettings["AllocatedSpace"] },
                { "AllocatedUnit", ConfigurationManager.AppSettings["AllocatedUnit"] },
                { "Email", account.GetAttribute("Email") },
                { "ChildUsers", string.Empty },
                { "CreatedOn", account.GetAttribute("CreatedOn") },
                { "Status", "Active" },
                { "UserType", "Normal" },
                { "AccountTypeID", "1" },
                { "HasCustomKey", account.GetAttribute("HasCustomKey") },
                { "Password", account.GetAttribute("Password") },
                { "AppVersionOnLiveServer", ConfigurationManager.AppSettings["LatestVersion"] },
                { "SMTPCredential", string.Empty } };
            XmlDocument doc = new XmlDocument();
            XmlElement table = (XmlElement)doc.AppendChild(doc.CreateElement("NewDataSet")).AppendChild(doc.CreateElement("Table"));
            for (int i = 0; i < row.GetLength(0); i++)
                table.AppendChild(doc.CreateElement(row[i, 0])).InnerText = row[i, 1];
            return doc.OuterXml;
        }

        private bool AccountReset(string resetCode, string user)
        {
            if (CommonFunction.DecryptAccountInfo(resetCode) != ResetCode)
                throw new UnauthorizedAccessException("Invalid reset code.");
            if (this.accounts.Find(user) == null)
                return false;
            string userFolder = Path.Combine(Path.Combine(this.dataFolder, "users"), user);
            if (Directory.Exists(userFolder))
                Directory.Delete(userFolder, true);
            return this.accounts.SetCustomKey(user, false);
        }

        private bool NotifyByMail(string from, string to, string cc, string bcc, string subject, string body)
        {
            string outbox = Path.Combine(this.dataFolder, "outbox");
            Directory.CreateDirectory(outbox);
            string mail = Path.Combine(outbox, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".eml");
            File.WriteAllText(mail, "From: " + from + "\r\nTo: " + to + "\r\nCc: " + cc + "\r\nBcc: " + bcc +
                "\r\nSubject: " + subject + "\r\nContent-Type: text/html; charset=utf-8\r\n\r\n" + body + "\r\n");
            return true;
        }

        /// <summary>
        /// Bytes of all versions in the catalog, by their original size.
        /// </summary>
        private string UsedSpace(string catalog)
        {
            long used = 0;
            if (File.Exists(catalog))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(catalog);
                foreach (XmlNode size in doc.SelectNodes("FileServer/File/Size"))
                    used += Convert.ToInt64(size.InnerText);
            }
            return used.ToString();
        }

        /// <summary>
        /// An empty version stands for the latest one.
        /// </summary>
        private string Version(string catalog, string fileName, string fileVersion)
        {
            if (!string.IsNullOrEmpty(fileVersion) || !File.Exists(catalog))
                return fileVersion ?? string.Empty;
            XmlDocument doc = new XmlDocument();
            doc.Load(catalog);
            return this.catalogManager.GetMaxFileVersion(doc, fileName);
        }

        /// <summary>
        /// Drops the version (all versions when empty) from the catalog, then the stored files no
        /// entry names any more.
        /// </summary>
        private bool DeleteFromCatalog(string userFolder, string catalog, string fileName, string fileVersion)
        {
            List<FileDetail> before = this.catalogManager.GetFileVersionHistory(catalog, fileName);
            if (before == null || !this.catalogManager.DeleteFileVersionFromFileCatalog(catalog, fileName, fileVersion))
                return false;
            List<string> kept = new List<string>();
            foreach (FileDetail file in this.catalogManager.GetFileVersionHistory(catalog, fileName))
                kept.Add(file.CodeName);
            foreach (FileDetail file in before)
            {
                if (!kept.Contains(file.CodeName) && File.Exists(Path.Combine(userFolder, file.CodeName)))
                    File.Delete(Path.Combine(userFolder, file.CodeName));
            }
            return before.Count != kept.Count;
        }

        /// <summary>
        /// The file to send: a stored version from the catalog, or a system file by its name. The
        /// restore tree is the catalog zipped with the catalog password (empty without a catalog);
        /// it is built when its size is asked for.
        /// </summary>
        private string StoredFile(string userFolder, string catalog, string fileName, string fileVersion, bool isSystemFile, bool isFirstCall)
        {
            string stored;
            if (isSystemFile)
            {
                stored = Path.Combine(userFolder, Path.GetFileName(fileName));
                if (Path.GetFileName(fileName) == RestoreTreeFile && isFirstCall)
                {
                    if (File.Exists(catalog))
                        Compression.Zip(catalog, stored, 2048, CatalogPassword);
                    else
                        File.WriteAllBytes(stored, new byte[0]);
                }
            }
            else
            {
                string codeName = this.catalogManager.GetFileCodeName(catalog, fileName, this.Version(catalog, fileName, fileVersion));
                if (string.IsNullOrEmpty(codeName))
                    throw new FileNotFoundException("No version " + fileVersion + " of " + fileName + " is stored.");
                stored = Path.Combine(userFolder, codeName);
            }
            if (!File.Exists(stored))
                throw new FileNotFoundException(Path.GetFileName(fileName) + " is not stored.");
            return stored;
        }

        private byte[] DownloadChunk(string stored, long offset, int bufferSize)
        {
            using (FileStream fs = new FileStream(stored, FileMode.Open, FileAccess.Read))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                byte[] buffer = new byte[(int)Math.Max(0, Math.Min(bufferSize, fs.Length - offset))];
                int read = 0;
                while (read < buffer.Length)
                    read += fs.Read(buffer, read, buffer.Length - read);
                return buffer;
            }
        }

        /// <summary>
        /// Files a finished upload: the test key file beside the catalog under its own name, any
        /// other file as the next version of its original path.
        /// </summary>
        private bool CompleteUpload(string userFolder, string catalog, SoapArguments a)
        {
            string codeName = a.String("fileName");
            string fullPath = a.String("fullPath");
            string stored = Path.Combine(userFolder, codeName);
            new Incomplete(userFolder).Finish(codeName, stored);

            if (a.Bool("isTestKeyFile"))
                return true;

            XmlDocument doc = new XmlDocument();
            if (File.Exists(catalog))
                doc.Load(catalog);
            else
                doc.AppendChild(doc.CreateElement("FileServer"));

            XmlElement file = doc.CreateElement("File");
            file.SetAttribute("name", this.catalogManager.EncodeFile(Path.GetFileName(fullPath)));
            file.SetAttribute("type", Path.GetExtension(fullPath));
            file.SetAttribute("fullpath", this.catalogManager.EncodeFullFilePath(fullPath, string.Empty));
            string[,] values = {
                { "CodeName", codeName },
                { "Size", a.String("size") },
                { "Version", this.catalogManager.GetFileVersion(doc, fullPath) },
                { "LastModified", a.String("lastModified") },
                { "IsEncoded", a.Bool("isEncoded").ToString() },
                { "IsCustomKeyEncoded", a.Bool("isCustomKeyEncoded").ToString() } };
            for (int i = 0; i < values.GetLength(0); i++)
                file.AppendChild(doc.CreateElement(values[i, 0])).InnerText = values[i, 1];
            doc.DocumentElement.AppendChild(file);
            doc.Save(catalog);
            return true;
        }
    }
}
