using System;
using System.IO;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace JalneTia.Configuration
{
    /// <summary>
    /// This class holds the global settings of the application.
    /// </summary>
    [Serializable]
    public sealed class GlobalSettings
    {
        /// <summary>
        /// It should have only One instance, it cannot be duplicated.
        /// </summary>
        private static GlobalSettings _globalSettings;

        /// <summary>
        /// Constructor is private so no object can be created.
        /// </summary>
        private GlobalSettings()
        {
        }

        /// <summary>
        /// Gets or sets the single instance of the global settings.
        /// </summary>
        public static GlobalSettings Instance
        {
            get
            {
                if (_globalSettings == null)// Instance is static property
                    // can be accessed anytime
                {                     // called at first time to create instance
                    _globalSettings = new GlobalSettings();
                    return _globalSettings;
                }                    //and created for next time
                return _globalSettings;  // Return a particular instance
            }
            set                          // To initilise from any sources
            {
                _globalSettings = value;
            }
        }
        
        private AutoSelectionSettings _autoSelectionSettings;
        /// <summary>
        /// set / get Auto selction settings which related to file selection.
        /// </summary>
        public AutoSelectionSettings AutoSelectionSettings
        {
            get { return this._autoSelectionSettings; }
            set { this._autoSelectionSettings = value; }
        }

        private PreferenceSettings _preferenceSettings;
        /// <summary>
        /// set / get preference settings.
        /// </summary>
        public PreferenceSettings PreferenceSettings
        {
            get { return this._preferenceSettings; }
            set { this._preferenceSettings = value; }
        }

        private ScheduleSettings _scheduleSettings;
        /// <summary>
        /// set / get schedule settings.
        /// </summary>
        public ScheduleSettings ScheduleSettings
        {
            get { return this._scheduleSettings; }
            set { this._scheduleSettings = value; }
        }

        private UserSettings _userSettings;
        /// <summary>
        /// set / get User settings which related to user account create or update.
        /// </summary>
        public UserSettings UserSettings
        {
            get { return this._userSettings; }
            set { this._userSettings = value; }
        }

        private List<FileDetail> _fileList = new List<FileDetail>();
        /// <summary>
        /// This property is used to read or update the list of files.
        /// </summary>
        public List<FileDetail> FileList
        {
            get { return this._fileList; }
            set { this._fileList = value; }
        }

        private FileDetail _fileDetail;
        /// <summary>
        /// This property is used to read or update a selected file properties.
        /// </summary>
        public FileDetail FileDetail
        {
            get { return this._fileDetail; }
            set { this._fileDetail = value; }
        }

        private string _applicationPath=string.Empty;
        /// <summary>
        /// Keep the application Path in Property From application starts this field use by rest of application.
        /// </summary>
        public string ApplicationPath
        {
            get { return this._applicationPath; }
            set { this._applicationPath = value; }
        }

        private string _currentUserFolderPath=string.Empty;
        /// <summary>
        /// Keep the folder path of the current user.
        /// </summary>
        public string CurrentUserFolderPath
        {
            get { return this._currentUserFolderPath; }
            set { this._currentUserFolderPath = value; }
        }

        private OS _operatingSystem;

        public OS OperatingSystem
        {
            get { return this._operatingSystem; }
            set { this._operatingSystem = value; }
        }

        private string _publicWebsiteURL=string.Empty;

        public string PublicWebsiteURL
        {
            get { return this._publicWebsiteURL; }
            set { this._publicWebsiteURL = value; }
        }

        private string _supportWebsiteURL=string.Empty;

        public string SupportWebsiteURL
        {
            get { return this._supportWebsiteURL; }
            set { this._supportWebsiteURL = value; }
        }

        public string TestKeyFile
        {
            get
            {
                return this.CurrentUserFolderPath + "ICU-SAMPLE-TEST-KEY";
            }
        }

        private string _testKeyFile=string.Empty;

        private bool _isServerSync;

        public bool IsServerSync
        {
            get { return this._isServerSync; }
            set { this._isServerSync = value; }
        }

        private bool _isFirstTimeSync;

        public bool IsFirstTimeSync
        {
            get { return this._isFirstTimeSync; }
            set { this._isFirstTimeSync = value; }
        }

        private bool _isBackupPaused;

        public bool IsBackupPaused
        {
            get { return this._isBackupPaused; }
            set { this._isBackupPaused = value; }
        }

        private bool _isBackupCancelled;

        public bool IsBackupCancelled
        {
            get { return this._isBackupCancelled; }
            set { this._isBackupCancelled = value; }
        }

        private bool _isRestorePaused;

        public bool IsRestorePaused
        {
            get { return this._isRestorePaused; }
            set { this._isRestorePaused = value; }
        }

        private bool _isRestoreCancelled;

        public bool IsRestoreCancelled
        {
            get { return this._isRestoreCancelled; }
            set { this._isRestoreCancelled = value; }
        }

        /// <summary>
        /// This Serialize method just calls SerializeObject method with the given file path.
        /// </summary>
        /// <param name="filePath"></param>
        public static void Serialize(string filePath)
        {
            SerializeObject(filePath);
        }
        /// <summary>
        /// This Serialize method just calls SerializeObject method and pass file path under the current user folder.
        /// </summary>
        public static void Serialize()
        {
            if (string.IsNullOrEmpty(GlobalSettings.Instance.CurrentUserFolderPath))
                return;
            string filePath = Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "gblset.config");
            SerializeObject(filePath);
        }
        /// <summary>
        /// This method writes the global settings instance to the given file.
        /// </summary>
        /// <param name="filePath"></param>
        private static void SerializeObject(string filePath)
        {
            Stream stream = File.Open(filePath, FileMode.Create);
            DataContractSerializer serializer = new DataContractSerializer(typeof(GlobalSettings));
            try
            {
                serializer.WriteObject(stream, Instance);
            }
            finally
            {
                stream.Close();
            }
            serializer = null;
        }
        /// <summary>
        /// This Deserialize method just calls DeSerializeObject method with the given file path.
        /// </summary>
        /// <returns>GlobalSettings</returns>
        public static GlobalSettings DeSerialize(string filePath)
        {
            return DeSerializeObject(filePath);
        }

        /// <summary>
        /// This Deserialize method just calls DeSerializeObject method and pass file path under the current user folder.
        /// </summary>
        /// <returns>GlobalSettings</returns>
        public static GlobalSettings DeSerialize()
        {
            if (string.IsNullOrEmpty(GlobalSettings.Instance.CurrentUserFolderPath))
                return new GlobalSettings();
             string filePath = Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "gblset.config");
            return DeSerializeObject(filePath);
        }

        /// <summary>
        /// This DeSerialize method reads the global settings from the given file and sets them as the instance.
        /// </summary>
        /// <returns>GlobalSettings</returns>
        private static GlobalSettings DeSerializeObject(string filePath)
        {
            Stream stream = File.Open(filePath, FileMode.Open);
            DataContractSerializer serializer = new DataContractSerializer(typeof(GlobalSettings));
            try
            {
                Instance = (GlobalSettings)serializer.ReadObject(stream);
            }
            finally
            {
                stream.Close();
            }
            serializer = null;
            return Instance;
        }
    }
}
