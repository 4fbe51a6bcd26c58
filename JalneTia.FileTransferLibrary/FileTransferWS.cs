/*
 * Wraps the backup SOAP service as typed, blocking methods: each one packs its arguments into an
 * object array and passes it to SoapHttpClientProtocol.Invoke, which posts a document/literal
 * request to Url and returns the response values. Element 0 of those values is cast or unboxed to
 * the method's declared type. The calls cover account and mail operations, catalog queries and
 * deletions, and chunked transfer. Uploads go out as AppendChunk pieces and are then filed by
 * CompleteUpload, while downloads pair GetFileSize with DownloadChunk. FileDetail is the shape in
 * which the service returns catalog entries.
 */
namespace JalneTia.FileTransferLibrary.FileTransferWS
{
using System;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

    /// <summary>
    /// Client of the backup web service (FileTransfer.asmx, SOAP 1.1 document/literal). Its address
    /// is the appSettings key FileTransferWSUrl of the running program's .config.
    /// </summary>
    [WebServiceBinding(Name = "FileTransferSoap", Namespace = "http://tempuri.org/")]
    public class FileTransfer : SoapHttpClientProtocol
    {
        /// <summary>
        /// Shared by the binding, every SOAPAction and the request and response elements; it has to
        /// match the namespace the service itself declares for requests to be routed and bound.
        /// </summary>
        private const string NS = "http://tempuri.org/";

        public FileTransfer()
        {
            // The address is read once per instance; if the key is absent, Url is null and calls
            // have no endpoint. A caller can still overwrite Url after construction.
            this.Url = ConfigurationManager.AppSettings["FileTransferWSUrl"];
        }

        /// <summary>
        /// Invoke finds this method's SOAP metadata by the name passed as its first argument, so
        /// that string must equal the C# method name, and the array must list the arguments in
        /// parameter order; the same holds for every method below.
        /// </summary>
        [SoapDocumentMethod(NS + "GetEncryptionType", RequestNamespace = NS, ResponseNamespace = NS)]
        public int GetEncryptionType(string passCode, string userName, string fileName, string fileVersion)
        {
            return (int)this.Invoke("GetEncryptionType", new object[] { passCode, userName, fileName, fileVersion })[0];
        }

        [SoapDocumentMethod(NS + "DeleteIncompleteBackup", RequestNamespace = NS, ResponseNamespace = NS)]
        public void DeleteIncompleteBackup(string passCode, string userName, bool isScheduledBackup, string scheduledBackupInfoFile)
        {
            // No value is read back, so a failure reaches the caller only as an exception thrown
            // by Invoke.
            this.Invoke("DeleteIncompleteBackup", new object[] { passCode, userName, isScheduledBackup, scheduledBackupInfoFile });
        }

        [SoapDocumentMethod(NS + "ResumeBackup", RequestNamespace = NS, ResponseNamespace = NS)]
        public FileDetail ResumeBackup(string passCode, string userName, bool isScheduledBackup)
        {
            return (FileDetail)this.Invoke("ResumeBackup", new object[] { passCode, userName, isScheduledBackup })[0];
        }

        [SoapDocumentMethod(NS + "GetScheduledBackupInfoFileName", RequestNamespace = NS, ResponseNamespace = NS)]
        public string GetScheduledBackupInfoFileName(string passCode, string userName)
        {
            return (string)this.Invoke("GetScheduledBackupInfoFileName", new object[] { passCode, userName })[0];
        }

        [SoapDocumentMethod(NS + "GetScheduledBackupInfoFileList", RequestNamespace = NS, ResponseNamespace = NS)]
        public FileDetail[] GetScheduledBackupInfoFileList(string passCode, string userName)
        {
            return (FileDetail[])this.Invoke("GetScheduledBackupInfoFileList", new object[] { passCode, userName })[0];
        }

        [SoapDocumentMethod(NS + "SyncDeleteFileFromFileCatalog", RequestNamespace = NS, ResponseNamespace = NS)]
        public bool SyncDeleteFileFromFileCatalog(string passCode, string userName, string fileName)
        {
            return (bool)this.Invoke("SyncDeleteFileFromFileCatalog", new object[] { passCode, userName, fileName })[0];
        }

        [SoapDocumentMethod(NS + "GetFileVersionHistory", RequestNamespace = NS, ResponseNamespace = NS)]
        public FileDetail[] GetFileVersionHistory(string passCode, string userName, string fileName)
        {
            return (FileDetail[])this.Invoke("GetFileVersionHistory", new object[] { passCode, userName, fileName })[0];
        }

        [SoapDocumentMethod(NS + "DeleteFileVersionFromFileCatalog", RequestNamespace = NS, ResponseNamespace = NS)]
        public bool DeleteFileVersionFromFileCatalog(string passCode, string fileName, string fileVersion, string userName)
        {
            // Unlike its neighbours, this call puts userName last, after fileName and fileVersion;
            // the array mirrors that order, so callers must pass arguments in it too.
            return (bool)this.Invoke("DeleteFileVersionFromFileCatalog", new object[] { passCode, fileName, fileVersion, userName })[0];
        }

        [SoapDocumentMethod(NS + "GetUsedSpaceFromFileCatalog", RequestNamespace = NS, ResponseNamespace = NS)]
        public string GetUsedSpaceFromFileCatalog(string passCode, string userName)
        {
            return (string)this.Invoke("GetUsedSpaceFromFileCatalog", new object[] { passCode, userName })[0];
        }

        [SoapDocumentMethod(NS + "Userinfo", RequestNamespace = NS, ResponseNamespace = NS)]
        public string Userinfo(string passCode, string userName, string password)
        {
            return (string)this.Invoke("Userinfo", new object[] { passCode, userName, password })[0];
        }

        [SoapDocumentMethod(NS + "PublicWebsiteAddress", RequestNamespace = NS, ResponseNamespace = NS)]
        public object[] PublicWebsiteAddress(string passCode)
        {
            return (object[])this.Invoke("PublicWebsiteAddress", new object[] { passCode })[0];
        }

        [SoapDocumentMethod(NS + "MarkKeyFlag", RequestNamespace = NS, ResponseNamespace = NS)]
        public bool MarkKeyFlag(string passCode, string userName, bool hasCustomKey)
        {
            return (bool)this.Invoke("MarkKeyFlag", new object[] { passCode, userName, hasCustomKey })[0];
        }

        [SoapDocumentMethod(NS + "NotifyByMail", RequestNamespace = NS, ResponseNamespace = NS)]
        public bool NotifyByMail(string passCode, string fromAddress, string toAddress, string ccAddress, string bccAddress, string subject, string body)
        {
            return (bool)this.Invoke("NotifyByMail", new object[] { passCode, fromAddress, toAddress, ccAddress, bccAddress, subject, body })[0];
        }

        [SoapDocumentMethod(NS + "UserSignUp", RequestNamespace = NS, ResponseNamespace = NS)]
        public bool UserSignUp(string passCode, string name, string email, string password)
        {
            return (bool)this.Invoke("UserSignUp", new object[] { passCode, name, email, password })[0];
        }

        [SoapDocumentMethod(NS + "AccountReset", RequestNamespace = NS, ResponseNamespace = NS)]
        public bool AccountReset(string resetCode, string userName, int resetType)
        {
            return (bool)this.Invoke("AccountReset", new object[] { resetCode, userName, resetType })[0];
        }

        /// <summary>Size in bytes of the stored file (a system file: the catalog zip or the test key file).</summary>
        [SoapDocumentMethod(NS + "GetFileSize", RequestNamespace = NS, ResponseNamespace = NS)]
        public long GetFileSize(string passCode, string userName, string fileName, string fileVersion, bool isSystemFile)
        {
            // Returned as long, so sizes past int.MaxValue (2,147,483,647 bytes) still fit;
            // DownloadChunk's offset keeps the same range.
            return (long)this.Invoke("GetFileSize", new object[] { passCode, userName, fileName, fileVersion, isSystemFile })[0];
        }

        /// <summary>
        /// The attribute on the return value makes the serializer read the response element as
        /// base64 and decode it straight into the byte array.
        /// </summary>
        [SoapDocumentMethod(NS + "DownloadChunk", RequestNamespace = NS, ResponseNamespace = NS)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] DownloadChunk(string passCode, string userName, string fileName, string fileVersion, bool isSystemFile, long offset, int bufferSize)
        {
            // The long offset and the int bufferSize pick the piece of the stored version to
            // fetch, and isSystemFile chooses the file as it does in GetFileSize.
            return (byte[])this.Invoke("DownloadChunk", new object[] { passCode, userName, fileName, fileVersion, isSystemFile, offset, bufferSize })[0];
        }

        /// <summary>Writes buffer at offset into the user's incomplete upload fileName; returns its new length.</summary>
        [SoapDocumentMethod(NS + "AppendChunk", RequestNamespace = NS, ResponseNamespace = NS)]
        public long AppendChunk(string passCode, string userName, string fileName, string fullPath, bool isEncoded, bool isCustomKeyEncoded,
            bool isScheduledBackup, string scheduledBackupInfoFile, [XmlElement(DataType = "base64Binary")] byte[] buffer, long offset)
        {
            // buffer travels base64 encoded, which grows it by a third: a 65,536-byte chunk
            // becomes 87,384 characters (21,846 groups of 4) in the request. The returned length
            // lets a caller confirm that the server's file reached offset plus buffer.Length, e.g.
            // 65,536 after a first chunk at offset 0.
            return (long)this.Invoke("AppendChunk", new object[] { passCode, userName, fileName, fullPath, isEncoded, isCustomKeyEncoded,
                isScheduledBackup, scheduledBackupInfoFile, buffer, offset })[0];
        }

        /// <summary>Files the completed upload fileName in the user's catalog (the test key file beside it).</summary>
        [SoapDocumentMethod(NS + "CompleteUpload", RequestNamespace = NS, ResponseNamespace = NS)]
        public bool CompleteUpload(string passCode, string userName, string fileName, string fullPath, string size, string lastModified,
            bool isEncoded, bool isCustomKeyEncoded, bool isTestKeyFile, bool isScheduledBackup, string scheduledBackupInfoFile)
        {
            // size and lastModified travel as strings, so their format is whatever the caller
            // writes into them.
            return (bool)this.Invoke("CompleteUpload", new object[] { passCode, userName, fileName, fullPath, size, lastModified,
                isEncoded, isCustomKeyEncoded, isTestKeyFile, isScheduledBackup, scheduledBackupInfoFile })[0];
        }
    }

    /// <summary>
    /// XmlSerializer maps each public field to a child element of the same name in the service
    /// namespace; an element missing from the response leaves its field null.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class FileDetail
    {
        public string Name;
        public string Type;
        public string Fullpath;
        public string CodeName;
        /// <summary>
        /// Sizes, versions, dates and the two Is flags are all strings, so a reader has to convert
        /// them and handle empty or null values before converting.
        /// </summary>
        public string Size;
        public string Version;
        public string LastModified;
        public string IsEncoded;
        public string IsCustomKeyEncoded;
    }
}
