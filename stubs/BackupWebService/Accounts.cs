using System;
using System.IO;
using System.Xml;

namespace JalneTia.Stubs.BackupWebService
{
    /// <summary>
    /// The free accounts, in accounts.xml of the data folder. Without that file the stand-in
    /// starts with one test account (testuser / testpass).
    /// </summary>
    class Accounts
    {
        private readonly string file;
        private readonly XmlDocument doc = new XmlDocument();

        public Accounts(string file)
        {
            this.file = file;
            if (File.Exists(file))
            {
                this.doc.Load(file);
            }
            else
            {
                this.doc.AppendChild(this.doc.CreateElement("Accounts"));
                this.Add("testuser", "testuser@example.com", "testpass");
            }
        }

        public XmlElement Find(string userName)
        {
            foreach (XmlElement account in this.doc.DocumentElement.SelectNodes("Account"))
            {
                if (account.GetAttribute("UserName") == userName)
                    return account;
            }
            return null;
        }

        public bool Add(string userName, string email, string password)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password) || this.Find(userName) != null)
                return false;
            XmlElement account = this.doc.CreateElement("Account");
            account.SetAttribute("UserId", (this.doc.DocumentElement.ChildNodes.Count + 1).ToString());
            account.SetAttribute("UserName", userName);
            account.SetAttribute("Password", password);
            account.SetAttribute("Email", email ?? string.Empty);
            account.SetAttribute("HasCustomKey", "False");
            account.SetAttribute("CreatedOn", DateTime.Now.ToString("yyyy-MM-dd"));
            this.doc.DocumentElement.AppendChild(account);
            this.doc.Save(this.file);
            return true;
        }

        public bool SetCustomKey(string userName, bool hasCustomKey)
        {
            this.Find(userName).SetAttribute("HasCustomKey", hasCustomKey.ToString());
            this.doc.Save(this.file);
            return true;
        }
    }
}
