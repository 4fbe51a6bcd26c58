using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;

namespace JalneTia.Configuration 
{
    [Serializable]
    public sealed class BackupList
    {
        #region - Singleton Implementation -

        private static BackupList _backupList;

        private BackupList()
        {
        }

        /// <summary>
        /// Lazily creates a single shared list; the setter lets deserialization replace it, so
        /// callers holding an earlier reference keep the old object.
        /// </summary>
        public static BackupList Instance
        {
            get
            {
                if (_backupList == null)
                {
                    _backupList = new BackupList();
                    return _backupList;
                }
                else
                {
                    return _backupList;
                }
            }

            set
            {
                _backupList = value;
            }
            
        }
        #endregion

        #region - Properties -
        /// <summary>
        /// Stays null until assigned, including on a freshly created or missing-file list, so
        /// callers must check before iterating.
        /// </summary>
        private List<FileDetail> _fileList;
        public List<FileDetail> FileList
        {
            get { return _fileList; }
            set { _fileList = value; }
        }
        #endregion

        #region - Serialize -
        public static void Serialize(string filePath)
        {
            SerializeObject(filePath);
        }

        public static void Serialize()
        {
            string path = Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "bkupList.lst");
            SerializeObject(path);
        }

        private static void SerializeObject(string filePath)
        {
            // Create truncates, so no bytes of a longer earlier list are left after the new data.
            Stream fStream = File.Open(filePath, FileMode.Create);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // Always writes the shared Instance, regardless of which list a caller built.
            try
            {
                bf.Serialize(fStream, BackupList.Instance);
            }
            finally
            {
                fStream.Close();
            }
            bf = null;
        }
        #endregion

        #region - DeSerialize -
        public static BackupList DeSerialize(string filePath)
        {
            return DeSerializeObject(filePath);
        }

        public static BackupList DeSerialize()
        {
            string path = Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "bkupList.lst");
            return DeSerializeObject(path);
        }

        /// <summary>
        /// Returns BackupList Object
        /// </summary>
        /// <param name="filePath"></param>
        private static BackupList DeSerializeObject(string filePath)
        {
            //Check if file exists
            if (File.Exists(filePath).Equals(false))
            {
                //Since file is missing, return a new BackupList Object - so that user can successfully add that into the list.
                // It becomes the shared Instance, as a loaded list does, so Serialize writes what the user added.
                BackupList.Instance = new BackupList();
                return BackupList.Instance;
            }

            // Only reached when the file exists.
            Stream fStream = File.Open(filePath, FileMode.Open);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // The binder limits which types the formatter will create while reading the file.
            bf.Binder = new BackupListBinder();
            // The loaded list replaces the shared Instance, so later Serialize calls write this
            // list back.
            try
            {
                BackupList.Instance = (BackupList)bf.Deserialize(fStream);
            }
            finally
            {
                fStream.Close();
            }
            bf = null;

            return BackupList.Instance;
        }
        #endregion

        #region - Binder -
        /// <summary>
        /// Restricts deserialization to the types stored in a backup list.
        /// </summary>
        private sealed class BackupListBinder : SerializationBinder
        {
            /// <summary>
            /// Resolving with throwOnError false gives null for unknown names, which then fails the
            /// whitelist check and throws.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);

                // Only the list, its entries and the two collection shapes used to hold them are
                // allowed; any other type aborts the load.
                if (type == typeof(BackupList) || type == typeof(FileDetail) || type == typeof(FileDetail[]) || type == typeof(List<FileDetail>))
                {
                    return type;
                }

                throw new SerializationException("Unexpected type in backup list: " + typeName);
            }
        }
        #endregion
    }
}
