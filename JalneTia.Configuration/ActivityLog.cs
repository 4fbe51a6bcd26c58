/*
 * Records user activities as Activity elements in an XML file in the current user's folder, and
 * reads them back. Each ActivityLog holds one activity's operation type, user name, and start and
 * end times, plus a list of InnerDetails entries. Save loads the existing file or starts a new
 * root, appends one Activity element carrying those values, then rewrites the whole file. Read
 * turns every root/Activity element in that file into a new ActivityLog. The four-argument
 * constructor saves at once, so each such construction adds one entry. The file path and user name
 * both come from GlobalSettings.Instance, which must be set up before either constructor runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace JalneTia.Configuration
{
    public class ActivityLog
    {
        #region Type : BL-Content class , LL-Data Access class

        /// <summary>
        /// The file name is joined to CurrentUserFolderPath by plain string concatenation. That
        /// folder path must therefore end in a separator for the file to land inside the folder.
        /// </summary>
        static string LogFile = "ActivityLog.xml";
        string _UserName;
        string _OperationType = string.Empty;
        string _StartTime = string.Empty;
        string _EndTime = string.Empty;

        /// <summary>
        /// Starts empty for each instance. Read fills it from an Activity element's children, and
        /// the four-argument constructor adds exactly one entry.
        /// </summary>
        List<InnerDetails> _innerDetails = new List<InnerDetails>();

        #endregion

        #region Constructors

        /// <summary>
        /// Read calls this for every parsed activity. The user name it takes from the current
        /// settings is then overwritten with the stored value.
        /// </summary>
        public ActivityLog()
        {
            UserName = GlobalSettings.Instance.UserSettings.UserName.ToString();
        }

        /// <summary>
        /// Builds an activity with a single InnerDetails entry and appends it to the log file
        /// through Save, so callers need no separate Save call.
        /// </summary>
        public ActivityLog(string operationType, string startTime, string endTime, InnerDetails innerDetails)
        {
            OperationType = operationType;
            UserName = GlobalSettings.Instance.UserSettings.UserName.ToString();
            StartTime = startTime;
            EndTime = endTime;
            InnerDetails.Add(innerDetails);

            Save();
        }

        #endregion

        #region Properties

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        public string OperationType
        {
            get { return _OperationType; }
            set { _OperationType = value; }
        }

        public string StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        public string EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }

        public List<InnerDetails> InnerDetails
        {
            get { return _innerDetails; }
            set { _innerDetails = value; }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// The whole document is loaded, extended by one Activity element and written back, so
        /// earlier entries are kept in the file.
        /// </summary>
        public void Save()
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops loading from fetching external resources such as DTDs.
            doc.XmlResolver = null;
            XmlNode rootNode;
            string logFileName = GlobalSettings.Instance.CurrentUserFolderPath + LogFile;



            // An existing log is expected to have a top-level element named root, which is where
            // new activities are added.
            if (File.Exists(logFileName))
            {
                doc.Load(logFileName);
                rootNode = doc.SelectSingleNode("root");
            }
            else
            {
                doc.CreateXmlDeclaration("1.0", "", "yes");
                // A fresh document gets a single root element, which later saves find again with
                // SelectSingleNode.
                rootNode = doc.CreateElement("root");
                doc.AppendChild(rootNode);
            }

            XmlNode activityNode = doc.CreateElement("Activity");
            rootNode.AppendChild(activityNode);

            // Activity-level values are stored as attributes, and Read looks them up by these
            // exact names. Renaming one here needs the same change there.
            XmlAttribute att = doc.CreateAttribute("OperationType");
            att.InnerText = this.OperationType;
            activityNode.Attributes.Append(att);

            att = doc.CreateAttribute("UserName");
            att.InnerText = UserName;
            activityNode.Attributes.Append(att);

            att = doc.CreateAttribute("StartTime");
            att.InnerText = StartTime;
            activityNode.Attributes.Append(att);

            att = doc.CreateAttribute("EndTime");
            att.InnerText = EndTime;
            activityNode.Attributes.Append(att);

            rootNode.AppendChild(activityNode);

            if (this.InnerDetails.Count > 0)
            {
                XmlNode innerDetailNode, child, childValue;
                // Each entry becomes an InnerDetail element with eight child elements holding its
                // string values. For example, an entry with FileName "a.txt" produces
                // <InnerDetail>…<FileName>a.txt</FileName>…</InnerDetail>. Read depends on these
                // element names.
                foreach (InnerDetails innerDetail in this.InnerDetails)
                {
                    innerDetailNode = doc.CreateElement("InnerDetail");
                    activityNode.AppendChild(innerDetailNode);

                    child = doc.CreateElement("OperationType");
                    childValue = doc.CreateTextNode(innerDetail.OperationType);
                    child.AppendChild(childValue);
                    innerDetailNode.AppendChild(child);

                    child = doc.CreateElement("FileName");
                    childValue = doc.CreateTextNode(innerDetail.FileName);
                    child.AppendChild(childValue);
                    innerDetailNode.AppendChild(child);

                    child = doc.CreateElement("FileSize");
                    childValue = doc.CreateTextNode(innerDetail.FileSize);
                    child.AppendChild(childValue);
                    innerDetailNode.AppendChild(child);

                    child = doc.CreateElement("FileVersion");
                    childValue = doc.CreateTextNode(innerDetail.FileVersion);
                    child.AppendChild(childValue);
                    innerDetailNode.AppendChild(child);



                    child = doc.CreateElement("FileLastModified");
                    childValue = doc.CreateTextNode(innerDetail.FileLastModified);
                    child.AppendChild(childValue);
                    innerDetailNode.AppendChild(child);



                    child = doc.CreateElement("FileDestinationDirectory");
                    childValue = doc.CreateTextNode(innerDetail.FileDestinationDirectory);
                    child.AppendChild(childValue);
                    innerDetailNode.AppendChild(child);

                    child = doc.CreateElement("StartTime");
                    childValue = doc.CreateTextNode(innerDetail.StartTime);
                    child.AppendChild(childValue);
                    innerDetailNode.AppendChild(child);

                    child = doc.CreateElement("EndTime");
                    childValue = doc.CreateTextNode(innerDetail.EndTime);
                    child.AppendChild(childValue);
                    innerDetailNode.AppendChild(child);
                }
            }

            // The full document, old entries plus the new one, replaces the file at the same path.
            doc.Save(logFileName);

        }

        /// <summary>
        /// Returns null, not an empty list, when the log file does not exist, so callers must check
        /// for null. An existing file with no Activity elements gives an empty list.
        /// </summary>
        public List<ActivityLog> Read()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            List<ActivityLog> activityLogCollection = null;
            string logFileName = GlobalSettings.Instance.CurrentUserFolderPath + LogFile;

            if (File.Exists(logFileName))
            {
                doc.Load(logFileName);
                activityLogCollection = new List<ActivityLog>();


                XmlNodeList activityNodes = doc.SelectNodes("root/Activity");
                foreach (XmlNode activityNode in activityNodes)
                {
                    ActivityLog activityLog = new ActivityLog();
                    // Attributes are indexed by name. If an Activity element lacks one of these
                    // four, the indexer returns null and the InnerText access throws.
                    activityLog.OperationType = activityNode.Attributes["OperationType"].InnerText;
                    activityLog.StartTime = activityNode.Attributes["StartTime"].InnerText;
                    activityLog.EndTime = activityNode.Attributes["EndTime"].InnerText;
                    activityLog.UserName = activityNode.Attributes["UserName"].InnerText;
                    // Every child node of an Activity is read as an InnerDetail. A child missing
                    // any of the eight expected elements makes SelectSingleNode return null, and
                    // the read throws.
                    XmlNodeList innerDetailNodes = activityNode.ChildNodes;
                    if (innerDetailNodes != null)
                    {
                        foreach (XmlNode detailNode in innerDetailNodes)
                        {
                            InnerDetails innerDetail = new InnerDetails();
                            innerDetail.OperationType = detailNode.SelectSingleNode("OperationType").InnerText;
                            innerDetail.FileName = detailNode.SelectSingleNode("FileName").InnerText;
                            innerDetail.FileSize = detailNode.SelectSingleNode("FileSize").InnerText;
                            innerDetail.FileVersion = detailNode.SelectSingleNode("FileVersion").InnerText;
                            innerDetail.FileLastModified = detailNode.SelectSingleNode("FileLastModified").InnerText;
                        
                            innerDetail.FileDestinationDirectory = detailNode.SelectSingleNode("FileDestinationDirectory").InnerText;
                            innerDetail.StartTime = detailNode.SelectSingleNode("StartTime").InnerText;
                            innerDetail.EndTime = detailNode.SelectSingleNode("EndTime").InnerText;
                            activityLog.InnerDetails.Add(innerDetail);
                        }
                    }

                    activityLogCollection.Add(activityLog);
                }
            }

            return activityLogCollection;
        }
        #endregion
    }
}
