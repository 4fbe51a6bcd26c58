/*
 * Holds the signed-in user's account details and stores them as a binary-serialized user.config
 * file in the current user folder. These details are identifiers, credentials, space allocation,
 * account and user type, child users and a few server-supplied values. Serialize and DeSerialize
 * take an explicit path or build it from GlobalSettings.Instance.CurrentUserFolderPath. When that
 * folder path is empty, the parameterless Serialize writes nothing and the parameterless
 * DeSerialize returns a new object. Reading goes through a binder limited to the types this class
 * stores. Unlike PreferenceSettings, any read failure reaches the caller after the stream is
 * closed.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace JalneTia.Configuration
{
    /// <summary>
    /// BinaryFormatter writes every field of the object to the file, the password string included.
    /// Renaming, removing or retyping a field changes the stored format.
    /// </summary>
    [Serializable()]
    public class UserSettings
    {
        private string _userId;
        private string _userName;
        private string _userPassword;
        private string _accountType;
        private string _allocatedSpace;
        private string _allocatedUnit;
        private string _occupiedSpace;
        private bool _hasCustomKey;
        private string _accountTypeID;
        private UserType _userType;
        /// <summary>
        /// An untyped list whose elements are serialized with it. The binder admits only ArrayList
        /// itself among collections, so elements of any non-primitive type not listed there are
        /// rejected when reading.
        /// </summary>
        private ArrayList _childUsers;
        private string _appVersionOnLiveServer;
        private string _SMTPCredential;
        #region Properties
        public string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        public string UserPassword
        {
            get { return _userPassword; }
            set { _userPassword = value; }
        }

        public string AccountType
        {
            get { return _accountType; }
            set { _accountType = value; }
        }

        public string AccountTypeID
        {
            get { return _accountTypeID; }
            set { _accountTypeID = value; }
        }

        public string AllocatedSpace
        {
            get { return _allocatedSpace; }
            set { _allocatedSpace = value; }
        }

        public string AllocatedUnit
        {
            get { return _allocatedUnit; }
            set { _allocatedUnit = value; }
        }

        public string OccupiedSpace
        {
            get { return _occupiedSpace; }
            set { _occupiedSpace = value; }
        }

        public bool HasCustomKey
        {
            get { return _hasCustomKey; }
            set { _hasCustomKey = value; }
        }

        public UserType UserType
        {
            get { return _userType; }
            set { _userType = value; }
        }

        public ArrayList ChildUsers
        {
            get { return _childUsers; }
            set { _childUsers = value; }
        }

        public string AppVersionOnLiveServer 
        {
            get
            {
                return _appVersionOnLiveServer;
            }
            set
            {
                _appVersionOnLiveServer = value;
            }
        }

        public string SMTPCredential
        {
            get
            {
                return _SMTPCredential;
            }
            set
            {
                _SMTPCredential = value;
            }
        }
        #endregion

        #region Serialize/DeSerialize

        static public void Serialize(UserSettings userSettings, string filePath)
        {
            SerializeObject(userSettings, filePath);
        }

        static public void Serialize(UserSettings userSettings)
        {
            // Skips saving when no user folder is known, rather than building a path from an empty
            // folder.
            if (string.IsNullOrEmpty(GlobalSettings.Instance.CurrentUserFolderPath))
            {
                return;
            }

            string filePath = Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "user.config");
            SerializeObject(userSettings, filePath);
        }

        static private void SerializeObject(UserSettings userSettings, string filePath)
        {
            // FileMode.Create empties an existing file before writing. The finally block closes
            // the stream whether or not serialization succeeds.
            System.IO.Stream stream = System.IO.File.Open(filePath, FileMode.Create);
            BinaryFormatter bf = new BinaryFormatter();
            try
            {
                bf.Serialize(stream, userSettings);
            }
            finally
            {
                stream.Close();
            }
            bf = null;
        }

        static public UserSettings DeSerialize(string filePath)
        {
            return DeSerializeObject(filePath);
        }

        static public UserSettings DeSerialize()
        {
            // Returns an empty object when no user folder is known, matching the skipped save in
            // Serialize.
            if (string.IsNullOrEmpty(GlobalSettings.Instance.CurrentUserFolderPath))
            {
                return new UserSettings();
            }

            string filePath = Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "user.config");
            return DeSerializeObject(filePath);
        }

        static private UserSettings DeSerializeObject(string filePath)
        {
            // With no saved file, a new object with all fields at their defaults (nulls, false) is
            // returned.
            if (File.Exists(filePath).Equals(false))
            {
                return new UserSettings();
            }

            System.IO.Stream stream = System.IO.File.Open(filePath, FileMode.Open);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new UserSettingsBinder();
            UserSettings userSettings;
            // The finally block closes the stream on both outcomes. A binder rejection or a
            // corrupt file surfaces to the caller as an exception, with no logging, deletion or
            // reset here.
            try
            {
                userSettings = (UserSettings)bf.Deserialize(stream);
            }
            finally
            {
                stream.Close();
            }
            bf = null;

            return userSettings;
        }

        /// <summary>
        /// Restricts deserialization to the types stored in the user settings file.
        /// </summary>
        private sealed class UserSettingsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false, unresolved names give null, which matches none of the
                // allowed types and so ends in the exception. A new field of any other
                // non-primitive type must be added to this check before such files can be read.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == typeof(UserSettings) || type == typeof(UserType) || type == typeof(ArrayList))
                {
                    return type;
                }

                throw new SerializationException("Unexpected type in user settings: " + typeName);
            }
        }
        #endregion Serialize/DeSerialize
    }
}
