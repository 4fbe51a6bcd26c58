/*
 * Holds a user's preferences (backup, restore, exclusion lists, alerts, mail notification, data
 * packet size) and persists them as a binary-serialized file. Serialize writes the whole object to
 * a given path, or to prefset.config in the current user folder, replacing any earlier file.
 * DeSerialize reads it back through a binder that accepts only the few types this class stores. A
 * missing file yields a new object with default values. A file that fails to deserialize is
 * logged, reported in a warning box, deleted and replaced by defaults. The parameterless overloads
 * need GlobalSettings.Instance.CurrentUserFolderPath to be set first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace JalneTia.Configuration
{
    /// <summary>
    /// BinaryFormatter writes every field, private ones included, so the field names and types make
    /// up the file format. Renaming, removing or retyping a field can make existing files fail to
    /// load, which sends DeSerializeObject into its delete-and-reset path.
    /// </summary>
    [Serializable()]
    public class PreferenceSettings
    {
        private bool _isReconnectAutomaticallyOnLogOn;
        private bool _isEnableFileCompressionAndEncryption;
        private bool _isRememberMyLoginInformation;
        private bool _isPromptForRestoreDirectory;
        private bool _IsOverwriteExistingFileInRestore;
        private bool _isAlertUponFailureOfScheduledBackup;
        private bool _isAutomaticShutDownAfterBackup;
        /// <summary>
        /// The four exclusion lists and the mail address list start as null, not empty, on a new
        /// instance. This includes the instance returned when no settings file exists.
        /// </summary>
        private List<NameValue> _fullPathBasedExcludedFolderList;
        private List<NameValue> _fullPathBasedExcludedFileList;
        private List<NameValue> _nameBasedExcludedFolderList;
        private List<NameValue> _nameBasedExcludedFileList;
        private bool _isPromptForResumeAfterIncompleteBackup;
        private bool _isPromptForFileInUseDuringBackup;
        private bool _isPromptForLogFileAfterBackupRestore;
        /// <summary>
        /// Nullable, so an unset state is kept apart from true and false. For this reason bool? is
        /// among the binder's allowed types.
        /// </summary>
        private bool? _isAutoDataPacketSize;
        private string _defaultRestoreDirectory = string.Empty;
        private string _scheduledBackupFailureAlertPeriod = string.Empty;
        /// <summary>
        /// Holds a number of kilobytes as text. It starts as an empty string because only the
        /// setter below applies the default.
        /// </summary>
        private string _DataPacketSizeInKB = string.Empty;
        private bool _isScheduledBackupTurnedOn;
        private bool? _isBackupModifiedFilesOnly;
        private string _encKey = string.Empty;
        private bool _isPlaySoundAfterSuccessfulFileUpload;
        private List<string> _mailAddressList;
        private bool _isNotifyByMail;
        private bool _isShowToolTip;
        private string _workSpaceFolder = string.Empty;

        #region Properies
        public bool IsReconnectAutomaticallyOnLogOn
        {
            get { return _isReconnectAutomaticallyOnLogOn; }
            set { _isReconnectAutomaticallyOnLogOn = value; }
        }

        public bool IsEnableFileCompressionAndEncryption
        {
            get { return _isEnableFileCompressionAndEncryption; }
            set { _isEnableFileCompressionAndEncryption = value; }
        }

        public bool IsRememberMyLoginInformation
        {
            get { return _isRememberMyLoginInformation; }
            set { _isRememberMyLoginInformation = value; }
        }

        public bool IsPromptForRestoreDirectory
        {
            get { return _isPromptForRestoreDirectory; }
            set { _isPromptForRestoreDirectory = value; }
        }

        public string DefaultRestoreDirectory
        {
            get { return _defaultRestoreDirectory; }
            set { _defaultRestoreDirectory = value; }
        }

        public bool IsPromptForLogFileAfterBackupRestore
        {
            get { return _isPromptForLogFileAfterBackupRestore; }
            set { _isPromptForLogFileAfterBackupRestore = value; }
        }

        public bool IsAlertUponFailureOfScheduledBackup
        {
            get { return _isAlertUponFailureOfScheduledBackup; }
            set { _isAlertUponFailureOfScheduledBackup = value; }
        }

        public string ScheduledBackupFailureAlertPeriod
        {
            get { return _scheduledBackupFailureAlertPeriod; }
            set { _scheduledBackupFailureAlertPeriod = value; }
        }

        public bool IsAutomaticShutDownAfterBackup
        {
            get { return _isAutomaticShutDownAfterBackup; }
            set { _isAutomaticShutDownAfterBackup = value; }
        }

        public List<NameValue> FullPathBasedExcludedFolderList
        {
            get { return _fullPathBasedExcludedFolderList; }
            set { _fullPathBasedExcludedFolderList = value; }
        }

        public List<NameValue> FullPathBasedExcludedFileList
        {
            get { return _fullPathBasedExcludedFileList; }
            set { _fullPathBasedExcludedFileList = value; }
        }

        public List<NameValue> NameBasedExcludedFolderList
        {
            get { return _nameBasedExcludedFolderList; }
            set { _nameBasedExcludedFolderList = value; }
        }

        public List<NameValue> NameBasedExcludedFileList
        {
            get { return _nameBasedExcludedFileList; }
            set { _nameBasedExcludedFileList = value; }
        }


        public bool IsPromptForResumeAfterIncompleteBackup
        {
            get { return _isPromptForResumeAfterIncompleteBackup; }
            set { _isPromptForResumeAfterIncompleteBackup = value; }
        }

        public bool IsOverwriteExistingFileInRestore
        {
            get { return _IsOverwriteExistingFileInRestore; }
            set { _IsOverwriteExistingFileInRestore = value; }
        }

        public bool IsPromptForFileInUseDuringBackup
        {
            get { return _isPromptForFileInUseDuringBackup; }
            set { _isPromptForFileInUseDuringBackup = value; }
        }

        public bool IsScheduledBackupTurnedOn
        {
            get { return _isScheduledBackupTurnedOn; }
            set { _isScheduledBackupTurnedOn = value; }
        }
        

        public bool? IsBackupModifiedFilesOnly
        {
            get { return _isBackupModifiedFilesOnly; }
            set { _isBackupModifiedFilesOnly = value; }
        }

        public string EncKey
        {
            get { return _encKey; }
            set { _encKey = value; }
        }

        public bool IsPlaySoundAfterSuccessfulFileUpload
        {
            get { return _isPlaySoundAfterSuccessfulFileUpload; }
            set { _isPlaySoundAfterSuccessfulFileUpload = value; }
        }

        public bool IsShowToolTip
        {
            get { return _isShowToolTip; }
            set { _isShowToolTip = value; }
        }

        public string DataPacketSizeInKB
        {
            get { return _DataPacketSizeInKB; }
            // Null, or any number below 5, is replaced by "16384"; other values are kept as given.
            // For example, "3" or "-1" becomes "16384", and "64" stays "64". An empty string or
            // non-numeric text such as "abc" makes Convert.ToInt32 throw FormatException, leaving
            // the stored value unchanged.
            set
            {
                if (value == null)
                {
                    _DataPacketSizeInKB = Convert.ToString(16384);
                    // Substitutes a parseable number so the check below runs without error. "0" is
                    // below 5, so the default is assigned again there.
                    value = "0";
                }

                if (Convert.ToInt32(value) < 5)
                {
                    _DataPacketSizeInKB = Convert.ToString(16384);
                }
                else
                {
                    _DataPacketSizeInKB = value;
                }
            }
        }

        public bool? IsAutoDataPacketSize
        {
            get { return _isAutoDataPacketSize; }
            set { _isAutoDataPacketSize = value; }
        }

        public List<string> MailAddressList
        {
            get { return _mailAddressList; }
            set { _mailAddressList = value; }
        }

        public bool IsNotifyByMail
        {
            get { return _isNotifyByMail; }
            set { _isNotifyByMail = value; }
        }

        public string WorkSpaceFolder
        {
            get { return _workSpaceFolder; }
            set { _workSpaceFolder = value; }
        }
        #endregion Properies

        #region Serialize/DeSerialize

        static public void Serialize(PreferenceSettings preferenceSettings, string filePath)
        {
            SerializeObject(preferenceSettings, filePath);
        }

        static public void Serialize(PreferenceSettings preferenceSettings)
        {
            // The default location is prefset.config inside the current user folder. Path.Combine
            // adds a separator if the folder path lacks one.
            string filePath = Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "prefset.config");
            SerializeObject(preferenceSettings, filePath);
        }

        static private void SerializeObject(PreferenceSettings preferenceSettings, string filePath)
        {
            // FileMode.Create empties an existing file before writing. The finally block closes
            // the stream even when serialization throws, and that exception still reaches the
            // caller.
            System.IO.Stream stream = System.IO.File.Open(filePath, FileMode.Create);
            BinaryFormatter bf = new BinaryFormatter();
            try
            {
                bf.Serialize(stream, preferenceSettings);
            }
            finally
            {
                stream.Close();
            }
            bf = null;
        }

        static public PreferenceSettings DeSerialize(string filePath)
        {
            return DeSerializeObject(filePath);
        }

        static public PreferenceSettings DeSerialize()
        {
            string filePath = Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "prefset.config");
            return DeSerializeObject(filePath);
        }


        static private PreferenceSettings DeSerializeObject(string filePath)
        {
            // With no saved file, a new object with default values is returned and nothing is
            // written.
            if (File.Exists(filePath).Equals(false))
            {
                return new PreferenceSettings();
            }

            System.IO.Stream stream = System.IO.File.Open(filePath, FileMode.Open);
            BinaryFormatter bf = new BinaryFormatter();
            // The binder is consulted for the types named in the stream, so a file naming any
            // other type fails with SerializationException and takes the catch path.
            bf.Binder = new PreferenceSettingsBinder();
            // Only a placeholder; the deserialized object replaces it on success.
            PreferenceSettings preferenceSettings = new PreferenceSettings();

            try
            {
                preferenceSettings = (PreferenceSettings)bf.Deserialize(stream);
            }
            catch (Exception ex)
            {
                // Any failure is logged, including a binder rejection or a truncated file. The
                // stream is closed before the file is deleted below, because deleting a file that
                // is still open would fail.
                ErrorLogger.Write(ex);
                try
                {
                    stream.Close();
                }
                catch (Exception exFile)
                {
                    ErrorLogger.Write(exFile);
                }

                // The box offers only an OK button, so dismissing it returns OK. The file is then
                // deleted, and a default object is returned in place of the unreadable one.
                if (MessageBox.Show("Preference Settings file in your user settings folder seems to have been tampered with.\nThe file must be deleted to ensure the safety of your Fernhill Cloud web account.\nYou will be prompted for the custom encryption key,if specified\n\nThe Location of file is:" + filePath, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    File.Delete(filePath);

                    return new PreferenceSettings();
                }
            }

            // Reached after successful deserialization, and closes the stream on that path.
            stream.Close();
            bf = null;

            return preferenceSettings;
        }

        /// <summary>
        /// Restricts deserialization to the types stored in the preference settings file.
        /// </summary>
        private sealed class PreferenceSettingsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false, Type.GetType returns null for names it cannot resolve.
                // Null matches none of the allowed types, so such names end in the exception. The
                // allowed set covers the class itself, NameValue in list and array form,
                // List<string> for the mail list, and bool? for the nullable flags. A new field of
                // any other non-primitive type must be added here, or every file holding it is
                // rejected and deleted.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == typeof(PreferenceSettings) || type == typeof(NameValue) || type == typeof(NameValue[])
                    || type == typeof(List<NameValue>) || type == typeof(List<string>) || type == typeof(bool?))
                {
                    return type;
                }

                throw new SerializationException("Unexpected type in preference settings: " + typeName);
            }
        }
        #endregion Serialize/DeSerialize
    }
}
