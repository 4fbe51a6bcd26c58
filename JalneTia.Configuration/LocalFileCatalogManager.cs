/*
 * Builds a restore tree file from an XML catalog of backed-up file versions, and answers version,
 * code-name, encryption, search and delete queries on that catalog. Entries are read as
 * FileServer/File elements whose name and fullpath attributes go through DecodeFile and
 * DecodeFullFilePath, which reverse the Base64-with-'-' scheme of EncodeFile and
 * EncodeFullFilePath. Lookups compare fullpath with the caller's path passed through
 * EncodeFullFilePath. BuildRestoreTree decodes and sorts every entry and keeps the last entry for
 * each path in restoreFileList. It then derives restoreFolderNameList from that list and writes
 * nested Folder and File elements by recursing through AddFolder, GetFolders and GetFiles, which
 * take their tree data from those two fields. The query methods either load the catalog path they
 * are given or work on an XmlDocument the caller has already loaded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Security.Permissions;

namespace JalneTia.Configuration
{
    public class LocalFileCatalogManager
    {
        /// <summary>
        /// One FileDetail per distinct decoded path: the entry that sorted last for that path,
        /// which is its highest version. BuildRestoreTree replaces it, and
        /// FillRestoreFolderNameList and GetFiles read it.
        /// </summary>
        List<FileDetail> restoreFileList = new List<FileDetail>();
        /// <summary>
        /// Sorted folder paths that FillRestoreFolderNameList derives from restoreFileList and that
        /// GetFolders scans for child folders. It is only ever added to, so folders added by an
        /// earlier BuildRestoreTree call on the same instance stay in it.
        /// </summary>
        List<string> restoreFolderNameList = new List<string>();

        /// <summary>
        /// Writes RestoreTreeFile in every case. A missing catalog, a catalog that fails to load,
        /// or one with no FileServer/File entries each produce just an XML declaration and an empty
        /// WebDrive element. A writer failure in the missing-catalog and no-entries cases is not
        /// caught and escapes to the caller.
        /// </summary>
        public void BuildRestoreTree(string fileCatalog, string RestoreTreeFile)
        {
            XmlDocument xmlDocument = new XmlDocument();

            if (File.Exists(fileCatalog) == true)
            {
                try
                {
                    xmlDocument.Load(fileCatalog);
                }
                catch (Exception ex)
                {
                    ErrorLogger.Write(ex);
                    try
                    {
                        // After a load failure the empty tree is written as a best effort, and any
                        // error while writing it is ignored.
                        StreamWriter xmlStreamWriter = new StreamWriter(RestoreTreeFile);
                        xmlStreamWriter.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
                        xmlStreamWriter.Write("<WebDrive></WebDrive>");
                        xmlStreamWriter.Close();
                        xmlStreamWriter.Dispose();
                    }
                    catch
                    {
                    }
                    return;
                }
            }
            else
            {
                StreamWriter xmlStreamWriter = new StreamWriter(RestoreTreeFile);
                xmlStreamWriter.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
                xmlStreamWriter.Write("<WebDrive></WebDrive>");
                xmlStreamWriter.Close();
                xmlStreamWriter.Dispose();

                return;
            }

            // The path is relative to the document node, so FileServer has to be the root element
            // for anything to match.
            string xPathExpression = @"FileServer/File";

            XmlNodeList xmlNodeList = xmlDocument.SelectNodes(xPathExpression);

            if (xmlNodeList.Count <= 0)
            {
                StreamWriter xmlStreamWriter = new StreamWriter(RestoreTreeFile);
                xmlStreamWriter.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
                xmlStreamWriter.Write("<WebDrive></WebDrive>");
                xmlStreamWriter.Close();
                xmlStreamWriter.Dispose();

                return;
            }
            List<FileDetail> tmpFileDetailList = new List<FileDetail>();

            FileDetail fileDetail;
            string path;


            foreach (XmlNode xmlNode in xmlNodeList)
            {
                fileDetail = new FileDetail();

                // Each entry needs name, type and fullpath attributes and CodeName, Size, Version
                // and LastModified child elements. A missing one throws a NullReferenceException
                // that nothing here catches. The still-encoded name is passed to
                // DecodeFullFilePath, which decodes it itself.
                fileDetail.Name = DecodeFile(xmlNode.Attributes["name"].InnerText);
                fileDetail.Type = xmlNode.Attributes["type"].InnerText;
                path = DecodeFullFilePath(xmlNode.Attributes["fullpath"].InnerText, xmlNode.Attributes["name"].InnerText);
                // A path that begins with a backslash has its first two characters cut off and
                // gets the fixed prefix instead. For example, \\srv\share\a.txt becomes
                // ~`-NDF-`~1\srv\share\a.txt. A failed decode returns an empty string, which takes
                // the else branch.
                if (path.StartsWith("\\"))
                {
                    path = path.Substring(2);
                    fileDetail.Fullpath = @"~`-NDF-`~1\" + path;
                }
                else
                {
                    // Repeats the decode from above with the same arguments, so the stored value
                    // equals path.
                    fileDetail.Fullpath = DecodeFullFilePath(xmlNode.Attributes["fullpath"].InnerText, xmlNode.Attributes["name"].InnerText);
                }

                fileDetail.CodeName = xmlNode.SelectSingleNode("CodeName").InnerText;
                fileDetail.Size = xmlNode.SelectSingleNode("Size").InnerText;
                fileDetail.Version = xmlNode.SelectSingleNode("Version").InnerText;
                fileDetail.LastModified = xmlNode.SelectSingleNode("LastModified").InnerText;

                tmpFileDetailList.Add(fileDetail);
            }

            // Sorted by path, then by version as a number, so all versions of one path end up next
            // to each other with the highest last.
            tmpFileDetailList.Sort(
                    delegate(FileDetail fileDetail1, FileDetail fileDetail2)
                    {
                        // Comparer<string>.Default compares using the current culture, so this
                        // ordering is not a plain ordinal one.
                        int pathOrder = Comparer<string>.Default.Compare(fileDetail1.Fullpath, fileDetail2.Fullpath);
                        if (pathOrder != 0)
                            return pathOrder;
                        // Convert.ToInt32 turns a null version into 0 and throws FormatException
                        // on non-numeric text. List.Sort reports that as an
                        // InvalidOperationException, which leaves BuildRestoreTree.
                        return Convert.ToInt32(fileDetail1.Version).CompareTo(Convert.ToInt32(fileDetail2.Version));
                    });

            FileDetail previousFileDetail = null;
            List<FileDetail> fullPathFileDetailList = new List<FileDetail>();
            string previousLogicalDrive = string.Empty;
            string currentLogicalDrive;
            List<string> logicalDriveList = new List<string>();

            // An entry is kept only when the next entry's path differs, so each group of equal
            // paths keeps its last, highest version. For example, a.txt v1, a.txt v2, b.txt v1
            // keeps a.txt v2 when b.txt arrives, and keeps b.txt v1 after the loop. A root is
            // recorded each time it differs from the previous entry's root, so it appears once per
            // contiguous run.
            foreach (FileDetail fileDetailTmp in tmpFileDetailList)
            {
                if (previousFileDetail == null)
                {
                    previousFileDetail = fileDetailTmp;
                    previousLogicalDrive = GetRootDrive(fileDetailTmp.Fullpath);
                    logicalDriveList.Add(previousLogicalDrive);
                }
                else
                {
                    currentLogicalDrive = GetRootDrive(fileDetailTmp.Fullpath);

                    if (previousFileDetail.Fullpath.Equals(fileDetailTmp.Fullpath) == false)
                    {
                        fullPathFileDetailList.Add(previousFileDetail);
                    }

                    if (previousLogicalDrive != currentLogicalDrive)
                    {
                        logicalDriveList.Add(currentLogicalDrive);
                    }

                    previousFileDetail = fileDetailTmp;
                    previousLogicalDrive = currentLogicalDrive;
                }
            }

            // The list had at least one entry, so previousFileDetail is set here and the final
            // path group is added.
            fullPathFileDetailList.Add(previousFileDetail);
            restoreFileList = fullPathFileDetailList;
            // The order matters: the folder list is built from the restoreFileList just assigned,
            // and it has to be filled before generation, because GetFolders reads it while the
            // tree is written.
            FillRestoreFolderNameList();
            GenerateXMLFileForRestoreTree(RestoreTreeFile, logicalDriveList);

        }

        /// <summary>
        /// Examples: //host/dir/f gives //host, C:\Docs\a.txt gives C:, /home/u/a gives /, and a
        /// name with no separator is returned whole. A path already given the ~`-NDF-`~1\ prefix by
        /// BuildRestoreTree takes the general branch and yields the prefix without its backslash.
        /// </summary>
        private string GetRootDrive(string fileName)
        {
            if (fileName.StartsWith("//"))
            {
                // Replace removes every // in the string, not only the leading one, before the
                // host segment is taken.
                string tmp = fileName.Replace("//", string.Empty);
                tmp = tmp.Split('/')[0];
                return "//" + tmp;
            }

            if (fileName.StartsWith(@"\"))
            {
                // Drops the first two characters, such as the leading \\ of a UNC path, and keeps
                // the segment after them.
                string tmp = fileName.Substring(2);
                tmp = tmp.Split('\\')[0];
                return @"~`-NDF-`~1\" + tmp;
            }
            // The separator is the backslash if the path has one anywhere, otherwise the slash. A
            // leading slash leaves an empty first segment, which is turned into the root /.
            string pathSep = GetPathSepChar(fileName);
            string rootDrive = fileName;
            rootDrive = rootDrive.Split(Convert.ToChar(pathSep))[0];
            if (rootDrive == string.Empty)
            {
                rootDrive = @"/";
            }
            return rootDrive;
        }

        /// <summary>
        /// Derives each file's folder by removing its name from the full path. For example,
        /// "C:\Docs\a.txt" becomes "C:\Docs\", and GetDirectoryName turns that into "C:\Docs".
        /// Results that end in a backslash are skipped, and so is a file directly under a root,
        /// which has no folder. Any exception stops the scan, and the list is sorted only if no
        /// exception occurred.
        /// </summary>
        private void FillRestoreFolderNameList()
        {
            try
            {
                string parent;
                foreach (FileDetail file in restoreFileList)
                {
                    parent = file.Name;
                    string tmppath = file.Fullpath;
                    // This assumes Fullpath ends with Name. If Name is longer than Fullpath,
                    // Substring throws, and the catch below ends the whole scan.
                    parent = tmppath.Substring(0, tmppath.Length - parent.Length);
                    parent = Path.GetDirectoryName(parent);
                    if (parent != null && restoreFolderNameList.Contains(parent) == false && parent.EndsWith(@"\") == false)
                        restoreFolderNameList.Add(parent);
                }
                restoreFolderNameList.Sort();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Emits one top-level Folder for each logical drive in the order they were collected, all
        /// inside a single WebDrive element. Unlike the empty-tree case, no XML declaration is
        /// written.
        /// </summary>
        private void GenerateXMLFileForRestoreTree(string RestoreTreeFile, List<string> logicalDriveList)
        {
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("<WebDrive>");

            foreach (string logicalDrive in logicalDriveList)
            {
                AddFolder(strBuilder, logicalDrive);
            }

            strBuilder.Append("</WebDrive>");

            // Any existing file is removed first, and the StreamWriter then creates it anew.
            if (File.Exists(RestoreTreeFile))
                File.Delete(RestoreTreeFile);

            StreamWriter xmlStreamWriter = new StreamWriter(RestoreTreeFile);
            xmlStreamWriter.Write(strBuilder.ToString());
            xmlStreamWriter.Close();
            xmlStreamWriter.Dispose();
        }

        /// <summary>
        /// Recursive: it writes a Folder element named after the last segment of parentFolder, then
        /// all child folders found by GetFolders, then a File element for each file that GetFiles
        /// places directly in this folder. Only the name and fullpath values go through
        /// SecurityElement.Escape.
        /// </summary>
        private void AddFolder(StringBuilder sb, string parentFolder)
        {
            try
            {
                // A trailing backslash is dropped so C:\ becomes C: and its name comes out as the
                // drive rather than an empty string.
                if (parentFolder.EndsWith(@"\"))
                {
                    parentFolder = parentFolder.Substring(0, parentFolder.Length - 1);
                }
                string parentFolderName = GetParentFolderName(parentFolder);
                sb.Append("<Folder name=\"" + System.Security.SecurityElement.Escape(parentFolderName) + "\">");
                List<string> subFolders = GetFolders(parentFolder);
                foreach (string subFolder in subFolders)
                {
                    AddFolder(sb, subFolder);
                }
                List<FileDetail> files = GetFiles(parentFolder);
                foreach (FileDetail file in files)
                {
                    sb.Append("<File name=\"" + System.Security.SecurityElement.Escape(file.Name) + "\" type=\"" + file.Type + "\" version=\""
                        + file.Version + "\" size=\"" + file.Size + "\" lastmodified=\"" + file.LastModified + "\" fullpath=\"" + System.Security.SecurityElement.Escape(file.Fullpath) + "\" />");
                }
                sb.Append("</Folder>");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A backslash anywhere wins over a slash, and a name with neither, such as C:, counts as a
        /// backslash path.
        /// </summary>
        private string GetPathSepChar(string ItemName)
        {
            if (ItemName.Contains(@"\"))
            {
                return @"\";
            }
            else if (ItemName.Contains(@"/"))
            {
                return "/";
            }
            else
            {
                return @"\";
            }
        }

        /// <summary>
        /// Returns the immediate children of parentFolder among restoreFolderNameList, in list
        /// order and without duplicates. A folder only counts if it uses the same separator kind
        /// and contains parentFolder as a substring anywhere, not necessarily as a prefix. Errors
        /// show a message box, and the children found so far are still returned.
        /// </summary>
        private List<string> GetFolders(string parentFolder)
        {
            List<string> subFolderList = new List<string>();
            try
            {
                string uniqueFolder = string.Empty;
                foreach (string folder in restoreFolderNameList)
                {
                    string pathSep = GetPathSepChar(folder);
                    if (pathSep == GetPathSepChar(parentFolder) && folder.Contains(parentFolder))
                    {
                        if (parentFolder.StartsWith("/"))
                        {
                            if (folder.Equals(parentFolder))
                                continue;
                            // The parent is exactly /, so the child is the first segment. For
                            // example, /home/u gives /home.
                            if (parentFolder.Length == 1)
                            {
                                string firstDir = folder;
                                firstDir = firstDir.Split('/')[1];
                                uniqueFolder = parentFolder + firstDir;
                            }
                            else
                            {
                                string tempFolder = folder;
                                // Every occurrence of the parent plus separator is removed, not
                                // only the leading one. For example, parent /home with folder
                                // /home/u/x leaves u/x, and the result is /home/u.
                                tempFolder = tempFolder.Replace(parentFolder + pathSep, string.Empty);
                                if (tempFolder.Contains(pathSep))
                                {
                                    tempFolder = tempFolder.Substring(0, tempFolder.IndexOf(pathSep));
                                }
                                uniqueFolder = parentFolder + pathSep + tempFolder;
                            }
                        }
                        else // Windows OS
                        {
                            // The trimmed value is stored back into the parameter, so later
                            // iterations and the returned paths use the parent without its
                            // trailing separator.
                            if (parentFolder.Substring(parentFolder.Length - 1) == pathSep)
                            {
                                parentFolder = parentFolder.Substring(0, parentFolder.Length - 1);
                            }

                            if (folder.Equals(parentFolder))
                                continue;

                            string tempFolderName = folder;
                            tempFolderName = tempFolderName.Replace(parentFolder, string.Empty);

                            // This rejects sibling names that merely share a prefix. For example,
                            // parent C:\Docs with folder C:\Docs2 leaves 2, which is skipped,
                            // while C:\Docs\Sub\X leaves \Sub\X and yields C:\Docs\Sub.
                            if (tempFolderName.StartsWith(pathSep) == false)
                                continue;

                            string tempFolder = folder.Replace(parentFolder + pathSep, string.Empty);
                            if (tempFolder.Equals(parentFolder))
                                continue;

                            if (tempFolder.Contains(pathSep))
                            {
                                tempFolder = tempFolder.Substring(0, tempFolder.IndexOf(pathSep));
                            }
                            uniqueFolder = parentFolder + pathSep + tempFolder;
                        }

                        // Several deep folders can share one immediate child, so a linear scan
                        // keeps each child only once.
                        bool isAlreadyPresent = false;
                        foreach (string subFolder in subFolderList)
                        {
                            if (uniqueFolder.Equals(subFolder))
                            {
                                isAlreadyPresent = true;
                                break;
                            }
                        }
                        if (!isAlreadyPresent)
                        {
                            subFolderList.Add(uniqueFolder);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString() + "GetFolders");
            }

            return subFolderList;
        }

        /// <summary>
        /// Returns the files of restoreFileList that lie directly in parentFolder. Errors are
        /// swallowed, and the files found so far are returned.
        /// </summary>
        private List<FileDetail> GetFiles(string parentFolder)
        {
            List<FileDetail> files = new List<FileDetail>();
            try
            {
                string pathSep;
                string uniqueFilePath;
                foreach (FileDetail file in restoreFileList)
                {
                    uniqueFilePath = file.Fullpath;
                    pathSep = GetPathSepChar(uniqueFilePath);
                    // For the root /, a file qualifies when splitting on / gives exactly an empty
                    // part and a non-empty name, as with /a.txt.
                    if (parentFolder == "/")
                    {
                        if (parentFolder.Length == 1)
                        {
                            string firstDir = file.Fullpath;
                            if (firstDir.Split('/').Length == 2)
                            {
                                firstDir = firstDir.Split('/')[1];
                                if (!string.IsNullOrEmpty(firstDir))
                                {
                                    files.Add(file);
                                }
                            }
                        }
                    }
                    else if (pathSep == GetPathSepChar(parentFolder))
                    {
                        // A separator is appended to the parameter itself, so it stays appended
                        // for every later file in the loop.
                        if (parentFolder.Substring(parentFolder.Length - 1) != pathSep)
                        {
                            parentFolder = parentFolder + pathSep;
                        }
                        // After every occurrence of the parent is removed, a direct child has no
                        // separator left. For example, parent C:\Docs turns C:\Docs\a.txt into
                        // a.txt, which is kept, and C:\Docs\Sub\b.txt into Sub\b.txt, which is
                        // not.
                        uniqueFilePath = uniqueFilePath.Replace(parentFolder, string.Empty);
                        if (uniqueFilePath.Contains(pathSep) == false)
                        {
                            files.Add(file);
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return files;
        }

        /// <summary>
        /// Returns the text after the last separator, checking backslashes before slashes. For
        /// example, C:\Docs gives Docs and //host gives host. If the path ends in a separator, as /
        /// does, or has no separator, as C: does, the whole string is returned.
        /// </summary>
        private string GetParentFolderName(string parentFolder)
        {
            try
            {
                string tmpParentFolderName = string.Empty;
                if (parentFolder.Contains(@"\"))
                {
                    tmpParentFolderName = parentFolder.Substring(parentFolder.LastIndexOf('\\') + 1);
                    if (tmpParentFolderName.Equals(string.Empty))
                        tmpParentFolderName = parentFolder;
                    return tmpParentFolderName;
                }
                else if (parentFolder.Contains(@"/"))
                {
                    tmpParentFolderName = parentFolder.Substring(parentFolder.LastIndexOf('/') + 1);
                    if (tmpParentFolderName.Equals(string.Empty))
                        tmpParentFolderName = parentFolder;
                    return tmpParentFolderName;
                }

            }
            catch (Exception)
            {

            }
            return parentFolder;
        }

        /// <summary>
        /// Replaces the last path segment with the Base64 of the UTF-8 bytes of fileName, or of
        /// that segment when fileName is empty. Base64's / becomes - so the encoded name can never
        /// add a path level. For example, C:\Docs\a.txt becomes C:\Docs\ followed by the encoded
        /// a.txt. Any exception yields an empty string.
        /// </summary>
        public string EncodeFullFilePath(string fileFullPath, string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileFullPath))
                    return string.Empty;

                string filePath;
                filePath = Path.GetFileName(fileFullPath);
                // Only the trailing name is cut off; the same text may also occur in a folder name.
                string dirName = fileFullPath.Substring(0, fileFullPath.Length - filePath.Length);

                if (string.IsNullOrEmpty(fileName))
                {
                    filePath = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(filePath)).Replace('/', '-');
                    return Path.Combine(dirName, filePath);
                }
               
                fileName = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(fileName)).Replace('/', '-');
                return Path.Combine(dirName, fileName);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reverses EncodeFullFilePath by mapping - back to /, decoding the Base64 as UTF-8 and
        /// stripping invalid characters. Invalid Base64 or any other exception yields an empty
        /// string, which callers store as the path.
        /// </summary>
        public string DecodeFullFilePath(string fileFullPath, string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileFullPath))
                    return string.Empty;
                
                string filePath = string.Empty;

                string dirName = string.Empty;
                // When the global setting is Linux, the fileName argument is ignored and the last
                // segment of fileFullPath itself is decoded. If the path has no separator, pos is
                // -1, so the whole string is decoded and the directory part is empty.
                if (GlobalSettings.Instance.OperatingSystem == OS.Linux)
                {
                    string pathSep = GetPathSepChar(fileFullPath);
                    int pos = fileFullPath.LastIndexOf(pathSep);
                    try
                    {
                        filePath = fileFullPath.Substring(pos + 1);
                    }
                    catch
                    {
                        filePath = fileFullPath.Substring(pos);
                    }
                    dirName = fileFullPath.Substring(0, pos + 1);

                    filePath = filePath.Replace('-', '/');
                    filePath = RemoveIllegalCharacters(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(filePath)));

                    return Path.Combine(dirName, filePath);
                }

                filePath = Path.GetFileName(fileFullPath);

                dirName = fileFullPath.Substring(0, fileFullPath.Length - filePath.Length);

                // With a name given, the trailing segment of the path is replaced by the decoded
                // name rather than decoded itself.
                if (string.IsNullOrEmpty(fileName))
                {
                    filePath = filePath.Replace('-', '/');
                    filePath = RemoveIllegalCharacters(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(filePath)));
                    return Path.Combine(dirName, filePath);
                }
                
                fileName = fileName.Replace('-', '/');
                fileName = RemoveIllegalCharacters(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(fileName)));
                return Path.Combine(dirName, fileName);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes every character that Path reports as invalid in file names or paths. That set
        /// includes the path separators, so a decoded name can never carry a folder level. The
        /// pattern is rebuilt on every call.
        /// </summary>
        private string RemoveIllegalCharacters(string value)
        {
            string unsafeFileNameChars = string.Format("{0}{1}", new string(System.IO.Path.GetInvalidFileNameChars()),
                                                                                             new string(System.IO.Path.GetInvalidPathChars()));
            Regex r = new Regex(string.Format("[{0}]", Regex.Escape(unsafeFileNameChars)));
            value = r.Replace(value, "");
            return value;
        }

        /// <summary>
        /// XPath 1.0 string literals cannot escape quotes, so the quote style is chosen to fit the
        /// value. When both kinds occur, the double quotes are spliced in through concat. For
        /// example, a"b'c becomes concat("a", '"', "b'c").
        /// </summary>
        private string ToXPathLiteral(string value)
        {
            if (value.Contains("\"") == false)
                return "\"" + value + "\"";
            if (value.Contains("'") == false)
                return "'" + value + "'";
            return "concat(\"" + value.Replace("\"", "\", '\"', \"") + "\")";
        }

        /// <summary>
        /// Encodes a bare name the same way EncodeFullFilePath encodes the last segment. An empty
        /// input or any exception yields an empty string.
        /// </summary>
        public string EncodeFile(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return string.Empty;
                }

                fileName = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(fileName)).Replace('/', '-');

                return fileName;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reverses EncodeFile and strips invalid characters. Invalid Base64 yields an empty string
        /// instead of throwing.
        /// </summary>
        public string DecodeFile(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return string.Empty;
                }

                fileName = fileName.Replace('-', '/');
                fileName = RemoveIllegalCharacters(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(fileName)));

                return fileName;
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns every catalog entry whose fullpath exactly equals the encoded form of file, in
        /// document order. It returns null when the catalog is missing, and an empty list after
        /// logging any load or parse error, including a missing attribute or child element.
        /// </summary>
        public List<FileDetail> GetFileVersionHistory(string CatalogFile, string file)
        {
            List<FileDetail> FileVersionHistoryList = null;
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                if (File.Exists(CatalogFile).Equals(false))
                {
                    return FileVersionHistoryList;
                }
                xmlDocument.Load(CatalogFile);
                file = EncodeFullFilePath(file, string.Empty);
                string xPathExpression = @"FileServer/File[@fullpath=" + ToXPathLiteral(file) + @"]";

                FileVersionHistoryList = new List<FileDetail>();

                XmlNodeList fileNodes = xmlDocument.SelectNodes(xPathExpression);
                foreach (XmlNode fileNode in fileNodes)
                {
                    FileDetail fileDetail = new FileDetail();

                    fileDetail.Name = DecodeFile(fileNode.Attributes["name"].InnerText);
                    fileDetail.Type = fileNode.Attributes["type"].InnerText;
                    fileDetail.Fullpath = DecodeFullFilePath(fileNode.Attributes["fullpath"].InnerText, fileNode.Attributes["name"].InnerText);
                    fileDetail.CodeName = fileNode.SelectSingleNode("CodeName").InnerText;
                    fileDetail.Size = fileNode.SelectSingleNode("Size").InnerText;
                    fileDetail.Version = fileNode.SelectSingleNode("Version").InnerText;
                    fileDetail.LastModified = fileNode.SelectSingleNode("LastModified").InnerText;
                    
                    FileVersionHistoryList.Add(fileDetail);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return new List<FileDetail>();
            }
            finally
            {
                // Only the local reference is cleared; the list has already been chosen as the
                // result.
                xmlDocument = null;
            }
            return FileVersionHistoryList;
        }

        /// <summary>
        /// Filters on the decoded name, compared after lowercasing both sides. An empty fileType accepts every type. It returns null if the catalog is missing
        /// and an empty list on error. CodeName is not filled here, and LastModified is filled only
        /// when fileType is empty.
        /// </summary>
        public List<FileDetail> SearchFileInFileCatalog(string CatalogFile, string searchCriteria, string fileType)
        {
            List<FileDetail> searchFileList = null;
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                if (File.Exists(CatalogFile).Equals(false))
                {
                    return searchFileList;
                }
                xmlDocument.Load(CatalogFile);
                // The names are stored Base64-encoded, so they are decoded before the search term
                // is looked for in them.
                string xPathExpression = @"FileServer/File";

                searchFileList = new List<FileDetail>();

                XmlNodeList fileNodes = xmlDocument.SelectNodes(xPathExpression);
                foreach (XmlNode fileNode in fileNodes)
                {
                    // A null searchCriteria throws here, and the outer catch turns that into an
                    // empty list. A name that fails to decode becomes empty, so it only matches an
                    // empty search term.
                    if (!DecodeFile(fileNode.Attributes["name"].InnerText).ToLower().Contains(searchCriteria.ToLower()))
                        continue;
                    if (fileType == string.Empty)
                    {
                        FileDetail fileDetail = new FileDetail();

                        fileDetail.Name = DecodeFile(fileNode.Attributes["name"].InnerText);
                        fileDetail.Type = fileNode.Attributes["type"].InnerText;
                        fileDetail.Fullpath = DecodeFullFilePath(fileNode.Attributes["fullpath"].InnerText, fileNode.Attributes["name"].InnerText);
                        fileDetail.Size = fileNode.SelectSingleNode("Size").InnerText;
                        fileDetail.Version = fileNode.SelectSingleNode("Version").InnerText;
                        fileDetail.LastModified = fileNode.SelectSingleNode("LastModified").InnerText;
                        try
                        {
                            // Entries without IsEncoded or IsCustomKeyEncoded are still added. The
                            // error is logged, and whichever field was not reached keeps its
                            // default.
                            fileDetail.IsEncoded = fileNode.SelectSingleNode("IsEncoded").InnerText;
                            fileDetail.IsCustomKeyEncoded = fileNode.SelectSingleNode("IsCustomKeyEncoded").InnerText;
                        }
                        catch (Exception ex)
                        {
                            ErrorLogger.Write(ex);
                        }

                        searchFileList.Add(fileDetail);
                    }
                    else if (fileType == fileNode.Attributes["type"].InnerText)
                    {
                        FileDetail fileDetail = new FileDetail();

                        fileDetail.Name = DecodeFile(fileNode.Attributes["name"].InnerText);
                        fileDetail.Type = fileNode.Attributes["type"].InnerText;
                        fileDetail.Fullpath = DecodeFullFilePath(fileNode.Attributes["fullpath"].InnerText, fileNode.Attributes["name"].InnerText);
                        fileDetail.Size = fileNode.SelectSingleNode("Size").InnerText;
                        fileDetail.Version = fileNode.SelectSingleNode("Version").InnerText;
                        try
                        {
                            fileDetail.IsEncoded = fileNode.SelectSingleNode("IsEncoded").InnerText;
                            fileDetail.IsCustomKeyEncoded = fileNode.SelectSingleNode("IsCustomKeyEncoded").InnerText;
                        }
                        catch (Exception ex)
                        {
                            ErrorLogger.Write(ex);
                        }

                        searchFileList.Add(fileDetail);
                    }
                }
                return searchFileList;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return new List<FileDetail>();
            }
            finally
            {
                // The return value was already taken before finally runs, so nulling
                // searchFileList does not affect what the caller receives.
                searchFileList = null;
                xmlDocument = null;
            }
        }

        /// <summary>
        /// Returns the CodeName of the entry for fileName whose Version text equals fileVersion. A
        /// load failure throws to the caller. If no version matches, the CodeName of the new
        /// FileDetail is returned unchanged. Because GetFileInfo sets CodeName before the
        /// encryption fields, a missing IsEncoded element still leaves the CodeName filled.
        /// </summary>
        public string GetFileCodeName(string CatalogFile, string fileName, string fileVersion)
        {
            if (File.Exists(CatalogFile))
            {
                XmlDocument xmlDocument = new XmlDocument();

                xmlDocument.Load(CatalogFile);

                fileName = EncodeFullFilePath(fileName, string.Empty);
                string xPathExpression = @"FileServer/File[@fullpath=" + ToXPathLiteral(fileName) + @"]";

                FileDetail fileDetail = new FileDetail();
                fileDetail = GetFileInfo(xmlDocument, xPathExpression, fileVersion, fileDetail);

                return fileDetail.CodeName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the next version number for file, one above the highest stored version. For
        /// example, versions 1 and 3 give "4", and no entries give "1". Int32.Parse throws on a
        /// non-numeric version, and this method does not catch it.
        /// </summary>
        public string GetFileVersion(XmlDocument xmlDocument, string file)
        {
            string xPathExpression = string.Empty;

            int maxFileVersion = 0;

            file = EncodeFullFilePath(file, string.Empty);

            xPathExpression = @"FileServer/File[@fullpath=" + ToXPathLiteral(file) + @"]";

            XmlNodeList fileNodeList = xmlDocument.SelectNodes(xPathExpression);

            foreach (XmlNode fileNode in fileNodeList)
            {
                if (maxFileVersion < Int32.Parse(fileNode.SelectSingleNode("Version").InnerText))
                {
                    maxFileVersion = Int32.Parse(fileNode.SelectSingleNode("Version").InnerText);
                }
            }

            maxFileVersion = maxFileVersion + 1;

            return maxFileVersion.ToString();
        }

        /// <summary>
        /// Returns the highest stored version of file, or "1" when no entry matches or every
        /// version is 0 or below. For example, versions 2 and 5 give "5".
        /// </summary>
        public string GetMaxFileVersion(XmlDocument xmlDocument, string file)
        {
            string xPathExpression = string.Empty;

            int maxFileVersion = 0;

            file = EncodeFullFilePath(file, string.Empty);
            xPathExpression = @"FileServer/File[@fullpath=" + ToXPathLiteral(file) + @"]";

            XmlNodeList fileNodeList = xmlDocument.SelectNodes(xPathExpression);

            foreach (XmlNode fileNode in fileNodeList)
            {
                if (maxFileVersion < Int32.Parse(fileNode.SelectSingleNode("Version").InnerText))
                {
                    maxFileVersion = Int32.Parse(fileNode.SelectSingleNode("Version").InnerText);
                }
            }

            if (maxFileVersion == 0)
            {
                maxFileVersion = 1;
            }

            return maxFileVersion.ToString();
        }

        /// <summary>
        /// Versions are sorted as numbers and then reversed, so index 1 is the second-highest
        /// version. For example, 1, 2, 3 gives "2". It returns "0" when fewer than two entries match.
        /// </summary>
        public string GetSecondMaxFileVersion(XmlDocument xmlDocument, string file)
        {
            string xPathExpression = string.Empty;

            int index = 0;
            file = EncodeFullFilePath(file, string.Empty);

            xPathExpression = @"FileServer/File[@fullpath=" + ToXPathLiteral(file) + @"]";

            XmlNodeList fileNodeList = xmlDocument.SelectNodes(xPathExpression);

            string[] fileVersionString = new string[fileNodeList.Count];

            // Equal versions count separately, so 2, 2, 1 returns "2". A single entry falls
            // through to "0", just as no entries do.
            if (fileNodeList.Count > 0)
            {
                foreach (XmlNode fileNode in fileNodeList)
                {
                    fileVersionString[index] = fileNode.SelectSingleNode("Version").InnerText;
                    index = index + 1;
                }
                Array.Sort(fileVersionString, delegate(string version1, string version2)
                    {
                        return Convert.ToInt32(version1).CompareTo(Convert.ToInt32(version2));
                    });
                Array.Reverse(fileVersionString);
                if (fileVersionString.Length >= 2)
                    return fileVersionString[1];
                else
                    return "0";
            }
            return "0";
        }

        /// <summary>
        /// Fills the given fileDetail from the first entry whose Version text equals fileVersion
        /// exactly, so "01" does not match "1", and then stops. With no match the object comes back
        /// unchanged. If a field is missing, the fields set before it are kept and the error is
        /// logged. A missing Version element throws outside the try.
        /// </summary>
        private FileDetail GetFileInfo(XmlDocument xmlDocument, string xPathExpression, string fileVersion, FileDetail fileDetail)
        {
            XmlNodeList fileNodeList = xmlDocument.SelectNodes(xPathExpression);
            foreach (XmlNode fileNode in fileNodeList)
            {
                if (fileNode != null)
                {
                    if (fileVersion == fileNode.SelectSingleNode("Version").InnerText)
                    {
                        try
                        {
                            fileDetail.Name = DecodeFile(fileNode.Attributes["name"].InnerText);
                            fileDetail.Type = fileNode.Attributes["type"].InnerText;
                            fileDetail.Fullpath = DecodeFullFilePath(fileNode.Attributes["fullpath"].InnerText, fileNode.Attributes["name"].InnerText);
                            fileDetail.CodeName = fileNode.SelectSingleNode("CodeName").InnerText;
                            fileDetail.Size = fileNode.SelectSingleNode("Size").InnerText;
                            fileDetail.Version = fileNode.SelectSingleNode("Version").InnerText;
                            fileDetail.LastModified = fileNode.SelectSingleNode("LastModified").InnerText;
                            fileDetail.IsEncoded = fileNode.SelectSingleNode("IsEncoded").InnerText;
                            fileDetail.IsCustomKeyEncoded = fileNode.SelectSingleNode("IsCustomKeyEncoded").InnerText;
                            break;
                        }
                        catch (Exception ex)
                        {
                            ErrorLogger.Write(ex);
                            break;
                        }
                    }
                }
            }

            return fileDetail;
        }

        /// <summary>
        /// Returns the encryption type of the required file
        /// </summary>
        /// <param name="catalogFile"></param>
        /// <param name="fileName"></param>
        /// <param name="fileVersion"></param>
        /// <returns> 2 if encrypted with a custom key 
        ///              1 if encrypted without a custom key 
        ///         0 if the file is un-encrypted </returns>
        public int GetEncryptionType(string catalogFile, string fileName, string fileVersion)
        {
            if (File.Exists(catalogFile))
            {
                XmlDocument xmlDocument = new XmlDocument();

                xmlDocument.Load(catalogFile);

                fileName = EncodeFullFilePath(fileName, string.Empty);
                string xPathExpression = @"FileServer/File[@fullpath=" + ToXPathLiteral(fileName) + @"]";

                FileDetail fileDetail = new FileDetail();
                fileDetail = GetFileInfo(xmlDocument, xPathExpression, fileVersion, fileDetail);

                // An empty Fullpath means either no entry had this version or its path failed to
                // decode, and both are reported as un-encrypted.
                if (string.IsNullOrEmpty(fileDetail.Fullpath))
                {
                    return 0;
                }

                try
                {
                    // Convert.ToBoolean accepts True or False in any letter case and turns null
                    // into false. Any other text throws FormatException, which ends up as 0.
                    // Encrypted false with custom key true matches none of the cases below and
                    // also gives 0.
                    bool encrypted = Convert.ToBoolean(fileDetail.IsEncoded);

                    bool encryptedWithCustomKey = Convert.ToBoolean(fileDetail.IsCustomKeyEncoded);

                    int returnValue = 0;

                    if (encrypted == false && encryptedWithCustomKey == false)
                        returnValue = 0; // un-encrypted

                    if (encrypted && encryptedWithCustomKey == false)
                        returnValue = 1; // encrypted without a custom key

                    if (encrypted && encryptedWithCustomKey)
                        returnValue = 2; // encrypted with a custom key

                    return returnValue;
                }
                catch (Exception ex)
                {
                    ErrorLogger.Write(ex);

                    return 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// An empty fileVersion removes every version of the file. The catalog is saved back, and
        /// true is returned whenever it exists, even if nothing matched. Load and save errors throw
        /// to the caller.
        /// </summary>
        public bool DeleteFileVersionFromFileCatalog(string CatalogFile, string fileName, string fileVersion)
        {
            if (File.Exists(CatalogFile))
            {
                XmlDocument xmlDocument = new XmlDocument();

                xmlDocument.Load(CatalogFile);
                fileName = EncodeFullFilePath(fileName, string.Empty);
                string xPathExpression = @"FileServer/File[@fullpath=" + ToXPathLiteral(fileName) + @"]";

                DeleteFile(xmlDocument, xPathExpression, fileVersion);
                xmlDocument.Save(CatalogFile);

                return true;
            }

            return false;
        }

        private XmlDocument DeleteFile(XmlDocument xmlDocument, string xPathExpression, string fileVersion)
        {
            XmlNodeList fileNodeList = xmlDocument.SelectNodes(xPathExpression);
            foreach (XmlNode fileNode in fileNodeList)
            {
                if (fileNode != null)
                {
                    if (fileVersion == string.Empty)//Delete all versions for a file
                    {
                        fileNode.ParentNode.RemoveChild(fileNode);
                    }
                    else if (fileVersion == fileNode.SelectSingleNode("Version").InnerText)
                    {
                        // The requested version is compared with GetMaxFileVersion for this node's
                        // stored fullpath attribute. If they differ, the node is removed and the
                        // method returns at once. Otherwise the node is removed and the scan goes
                        // on through the remaining entries.
                        if (Convert.ToInt32(GetMaxFileVersion(xmlDocument, fileNode.Attributes["fullpath"].InnerText))
                        != Convert.ToInt32(fileVersion))
                        {
                            fileNode.ParentNode.RemoveChild(fileNode);
                            return xmlDocument;
                        }
                        else
                        {
                            fileNode.ParentNode.RemoveChild(fileNode);
                        }
                    }
                }
            }

            return xmlDocument;
        }
    }
}
