using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using JalneTia.Configuration;

namespace JalneTia.Stubs.BackupWebService
{
    /// <summary>
    /// A user's uploads not yet filed: their bytes in incomplete/&lt;code name&gt;, their original
    /// path, encryption flags and scheduled run in Incomplete.xml.
    /// </summary>
    class Incomplete
    {
        private readonly string folder;
        private readonly string file;
        private readonly XmlDocument doc = new XmlDocument();

        public Incomplete(string userFolder)
        {
            this.folder = Path.Combine(userFolder, "incomplete");
            this.file = Path.Combine(userFolder, "Incomplete.xml");
            if (File.Exists(this.file))
                this.doc.Load(this.file);
            else
                this.doc.AppendChild(this.doc.CreateElement("Incomplete"));
        }

        /// <summary>
        /// Writes buffer at offset (at most the bytes received so far); returns the bytes received.
        /// </summary>
        public long Append(string codeName, string fullPath, bool isEncoded, bool isCustomKeyEncoded,
            bool isScheduled, string infoFile, byte[] buffer, long offset)
        {
            codeName = Path.GetFileName(codeName);
            long length;
            using (FileStream fs = new FileStream(Path.Combine(this.folder, codeName), FileMode.OpenOrCreate, FileAccess.Write))
            {
                if (offset > fs.Length)
                    throw new ArgumentException("Offset " + offset + " is beyond the " + fs.Length + " bytes received of " + codeName + ".");
                fs.SetLength(offset);
                fs.Seek(offset, SeekOrigin.Begin);
                fs.Write(buffer, 0, buffer.Length);
                length = fs.Length;
            }

            XmlElement entry = this.Find(codeName);
            if (entry == null)
            {
                entry = (XmlElement)this.doc.DocumentElement.AppendChild(this.doc.CreateElement("File"));
                entry.SetAttribute("CodeName", codeName);
            }
            entry.SetAttribute("Fullpath", fullPath);
            entry.SetAttribute("IsEncoded", isEncoded.ToString());
            entry.SetAttribute("IsCustomKeyEncoded", isCustomKeyEncoded.ToString());
            entry.SetAttribute("Scheduled", isScheduled.ToString());
            entry.SetAttribute("InfoFile", infoFile ?? string.Empty);
            this.doc.Save(this.file);
            return length;
        }

        /// <summary>
        /// Moves the received bytes to stored and forgets the upload.
        /// </summary>
        public void Finish(string codeName, string stored)
        {
            string received = Path.Combine(this.folder, Path.GetFileName(codeName));
            if (File.Exists(stored))
                File.Delete(stored);
            File.Move(received, stored);
            XmlElement entry = this.Find(Path.GetFileName(codeName));
            if (entry != null)
            {
                entry.ParentNode.RemoveChild(entry);
                this.doc.Save(this.file);
            }
        }

        /// <summary>
        /// The latest interactive (or scheduled) upload left incomplete, as Type "NO" with the
        /// bytes received as Size; Type "YES" when there is none.
        /// </summary>
        public FileDetail Resume(bool isScheduled)
        {
            List<FileDetail> files = this.List(isScheduled);
            if (files.Count > 0)
                return files[files.Count - 1];
            FileDetail complete = new FileDetail();
            complete.Type = "YES";
            return complete;
        }

        public List<FileDetail> List(bool isScheduled)
        {
            List<FileDetail> files = new List<FileDetail>();
            foreach (XmlElement entry in this.doc.DocumentElement.SelectNodes("File"))
            {
                if (Convert.ToBoolean(entry.GetAttribute("Scheduled")) != isScheduled)
                    continue;
                FileDetail file = new FileDetail();
                file.Type = "NO";
                // A scheduled upload is named by its run's info file, which resuming and discarding pass back
                file.Name = isScheduled ? entry.GetAttribute("InfoFile") : Path.GetFileName(entry.GetAttribute("Fullpath"));
                file.Fullpath = entry.GetAttribute("Fullpath");
                file.CodeName = entry.GetAttribute("CodeName");
                file.Size = new FileInfo(Path.Combine(this.folder, file.CodeName)).Length.ToString();
                file.IsEncoded = entry.GetAttribute("IsEncoded");
                file.IsCustomKeyEncoded = entry.GetAttribute("IsCustomKeyEncoded");
                files.Add(file);
            }
            return files;
        }

        /// <summary>
        /// Drops the interactive uploads, or those of the scheduled run infoFile.
        /// </summary>
        public void Delete(bool isScheduled, string infoFile)
        {
            foreach (XmlElement entry in this.doc.DocumentElement.SelectNodes("File"))
            {
                if (Convert.ToBoolean(entry.GetAttribute("Scheduled")) != isScheduled
                    || (isScheduled && entry.GetAttribute("InfoFile") != (infoFile ?? string.Empty)))
                    continue;
                File.Delete(Path.Combine(this.folder, entry.GetAttribute("CodeName")));
                entry.ParentNode.RemoveChild(entry);
            }
            this.doc.Save(this.file);
        }

        private XmlElement Find(string codeName)
        {
            foreach (XmlElement entry in this.doc.DocumentElement.SelectNodes("File"))
            {
                if (entry.GetAttribute("CodeName") == codeName)
                    return entry;
            }
            return null;
        }
    }
}
