using System;
using System.Collections;
using System.Xml;
using System.IO;
using JalneTia.Configuration;
using JalneTia.ServiceLayer;
using System.Xml.XPath;
using System.Media;
using System.Windows.Forms;

namespace JalneTia.BusinessLayer
{
    /// <summary>
    /// Business class for User
    /// </summary>
    public class User
    {
        /// <summary>
        /// Constructor for User
        /// </summary>
        public User()
        {

        }

        /// <summary>
        /// Method to perform authentication. 
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <returns>Userinformation from ICU backup server.</returns>
        public ArrayList Authenticate(string userName, string password)
        {
            return GetUserInformation(userName, password);
        }

        /// <summary>
        /// Method to register the user with inetrnet acces. 
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="email">The email.</param>
        /// <param name="password">The password.</param>
        /// <returns>Whether operation is success or not.</returns>
        public bool UserSignUp(string name, string email, string password)
        {
            CommonFileOperations commonFileOperation = new CommonFileOperations();
            return commonFileOperation.UserSignUp(name, email, password);
        }

        /// <summary>
        /// Method to get user information from garrelix server. 
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <returns>Returns a ArrayList which consists of user infomormation</returns>
        public ArrayList GetUserInformation(string userName, string password)
        {
            XmlDocument _XMLDOC = null;
            ArrayList _ArrayListUserInfo = null;
            System.Net.WebClient webClient = new System.Net.WebClient();
            StreamReader sr = null;

            try
            {
                string _ResponseStream = string.Empty;

                webClient.UseDefaultCredentials = true;

                string _uri = (System.Configuration.ConfigurationManager.AppSettings["UserInformationUrl"] ?? "https://garrelix.example/securepage.aspx") + "?uid=" + JalneTia.Configuration.CommonFunction.EncryptAccountInfo(userName) + "&pwd=" + JalneTia.Configuration.CommonFunction.EncryptAccountInfo(password);

                sr = new StreamReader(webClient.OpenRead(_uri));
                Application.DoEvents();

                _ResponseStream = sr.ReadToEnd();

                sr.Close();
                sr.Dispose();

                if (_ResponseStream == string.Empty || _ResponseStream =="<NewDataSet />")
                {
                    return _ArrayListUserInfo;
                }

                _XMLDOC = new XmlDocument();
                _XMLDOC.XmlResolver = null;
                _ArrayListUserInfo = new ArrayList();

                _XMLDOC.LoadXml(_ResponseStream);

                string _selectXpath = @"/NewDataSet/Table/child::*";

                XmlNodeList _NodeList = _XMLDOC.SelectNodes(_selectXpath);
                foreach (XmlNode _node in _NodeList)
                {
                    _ArrayListUserInfo.Add(_node.InnerText);
                }

                return _ArrayListUserInfo;
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                _ArrayListUserInfo = new ArrayList();
                _ArrayListUserInfo.Add("Exception");
                _ArrayListUserInfo.Add("Could not connect to your web account.\n\n--------- Error Details: ---------\n" + exception.Message.Replace("secureupload.garrelix.example","GarreLix Server") + "\n----------------------------------\n\nPlease try again later or contact administrator.");

                try
                {
                    webClient.Dispose();
                    if (sr != null)
                    {
                        sr.Close();
                        sr.Dispose();
                    }
                }
                catch (Exception exp)
                {
                    ErrorLogger.Write(exp);
                }

                return _ArrayListUserInfo;
            }
            finally
            {
                _XMLDOC = null;
                webClient.Dispose();
            }
        }

        /// <summary>
        /// Method to store user credentials in global setting file. 
        /// </summary>
        /// <param name="arrayListUserInfo">The user details.</param>
        public void SaveUserInformation(ArrayList arrayListUserInfo)
        {
            try
            {
                UserSettings _userSettings = new UserSettings();
                _userSettings.UserId = arrayListUserInfo[0].ToString();
                _userSettings.UserName = arrayListUserInfo[1].ToString();
                _userSettings.AccountType = arrayListUserInfo[2].ToString();
                _userSettings.AllocatedSpace = arrayListUserInfo[3].ToString();
                _userSettings.AllocatedUnit = arrayListUserInfo[4].ToString();
                _userSettings.AccountTypeID = arrayListUserInfo[10].ToString();
                _userSettings.HasCustomKey = Convert.ToBoolean(arrayListUserInfo[11].ToString());
                _userSettings.OccupiedSpace = "Unknown";
                _userSettings.UserPassword = JalneTia.Configuration.CommonFunction.EncryptAccountInfo(arrayListUserInfo[12].ToString());
                _userSettings.AppVersionOnLiveServer = arrayListUserInfo[13].ToString();
                _userSettings.SMTPCredential = arrayListUserInfo[14].ToString();

                //Set User Setting static instance
                GlobalSettings.Instance.UserSettings = _userSettings;

                GlobalSettings.Instance.CurrentUserFolderPath = GlobalSettings.Instance.ApplicationPath + _userSettings.UserName + Path.DirectorySeparatorChar;
                if (!Directory.Exists(GlobalSettings.Instance.CurrentUserFolderPath))
                {
                    Directory.CreateDirectory(GlobalSettings.Instance.CurrentUserFolderPath);
                }

                UserSettings.Serialize(_userSettings);
                GlobalSettings.Serialize();
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// Splits the user information based on ','. 
        /// </summary>
        /// <param name="childUsers">The user details.</param>
        /// <returns>An arraylist containing user infomormation</returns>
        private ArrayList GetChildUsers(string childUsers)
        {
            try
            {
                string[] mSplit = childUsers.Split(',');

                ArrayList mArrayList = new ArrayList();
                try
                {
                    if (mSplit.Length <= 0)
                    {
                        return mArrayList;
                    }
                }
                catch
                { }

                for (int i = 0; i < mSplit.Length; i++)
                {
                    if (!string.IsNullOrEmpty(mSplit[i]))
                    {
                        mArrayList.Add(mSplit[i]);
                    }
                }

                return mArrayList;
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
            }

            return null;
        }

        /// <summary>
        /// Saves the login preferences. 
        /// </summary>
        /// <param name="isReconnectAutomaticallyOnLogOn">If set to <c>true</c> [is reconnect automatically on log on].</param>
        /// <param name="isEnableFileCompressionAndEncryption">if set to <c>true</c> [is enable file compression and encryption].</param>
        /// <param name="isRememberMyLoginInformation">if set to <c>true</c> [is remember my login information].</param>
        /// <param name="userName">The user name.</param>
        /// <param name="publicWebsiteURL">The public website URL.</param>
        public void SaveLoginPreferences(bool isReconnectAutomaticallyOnLogOn, bool isEnableFileCompressionAndEncryption, bool isRememberMyLoginInformation, string userName, ArrayList publicWebsiteURL)
        {
            PreferenceSettings preferenceSettings = PreferenceSettings.DeSerialize();
            preferenceSettings.IsReconnectAutomaticallyOnLogOn = isReconnectAutomaticallyOnLogOn;
            preferenceSettings.IsEnableFileCompressionAndEncryption = isEnableFileCompressionAndEncryption;
            preferenceSettings.IsRememberMyLoginInformation = isRememberMyLoginInformation;

            //set the default values if not there in preference setting file
            if (string.IsNullOrEmpty(preferenceSettings.DataPacketSizeInKB))
            {
                preferenceSettings.DataPacketSizeInKB = Convert.ToString(10240);
                preferenceSettings.IsPromptForFileInUseDuringBackup = true;
                preferenceSettings.IsPromptForRestoreDirectory = true;
                preferenceSettings.IsPromptForResumeAfterIncompleteBackup = true;
            }


            PreferenceSettings.Serialize(preferenceSettings);

            //set the static preference values
            GlobalSettings.Instance.PreferenceSettings = preferenceSettings;
            GlobalSettings.Instance.PublicWebsiteURL = publicWebsiteURL[0].ToString();
            GlobalSettings.Instance.SupportWebsiteURL = publicWebsiteURL[1].ToString();

            //serialize the objects.
            GlobalSettings.Serialize();


            //Save UserName in Login.config
            XmlDocument XMLDOC = new XmlDocument();
            XmlNode userNode = XMLDOC.CreateElement("User");
            XMLDOC.AppendChild(userNode);
            XmlAttribute attribute = XMLDOC.CreateAttribute("name");
            attribute.InnerText = userName;
            userNode.Attributes.Append(attribute);

            XMLDOC.Save(GlobalSettings.Instance.ApplicationPath + "login.config");
        }

        /// <summary>
        /// Method to load all the preference sttings from configurations. 
        /// </summary>
        /// <returns>The values of the preference settings</returns>
        public bool[] LoadLoginPreferences()
        {
            PreferenceSettings preferenceSettings = PreferenceSettings.DeSerialize();

            bool[] preferenceValues = new bool[3];
            preferenceValues[0] = preferenceSettings.IsReconnectAutomaticallyOnLogOn;
            preferenceValues[1] = preferenceSettings.IsEnableFileCompressionAndEncryption;
            preferenceValues[2] = preferenceSettings.IsRememberMyLoginInformation;
            return preferenceValues;
        }

    }
}
