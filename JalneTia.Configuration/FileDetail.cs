/*
 * Holds the details of one file or folder in a backup list as a serializable record, with plain
 * get/set properties over private fields. Strings start as empty rather than null and flags start
 * as false. A new instance can therefore be read before any property is set without null checks.
 */
using System;

namespace JalneTia.Configuration
{
    /// <summary>
    /// Saved through BinaryFormatter inside BackupList, which writes these private fields by name.
    /// Renaming or removing one breaks reading lists saved earlier, and a new field without
    /// OptionalField makes old files fail to load.
    /// </summary>
    [Serializable]
    public class FileDetail
    {
        #region - Fields -
        /// <summary>
        /// Provides a unique Name for this backup
        /// </summary>
        private string _name = string.Empty;

        /// <summary>
        /// Provides the exact path of the file.
        /// </summary>
        private string _fullpath = string.Empty;

        private string _type = string.Empty;

        private string _codeName = string.Empty;

        /// <summary>
        /// Size, version, last-modified time and the two IsEncoded values are kept as strings, so
        /// parsing and formatting are left to the code that sets and reads them.
        /// </summary>
        private string _size = string.Empty;

        private string _version = string.Empty;

        private string _lastModified = string.Empty;

        private string _isEncoded = string.Empty;

        private string _isCustomKeyEncoded = string.Empty;

        private bool _isParentFolderBackup = false;

        /// <summary>
        /// Not marked NonSerialized, so a selection is saved with the list and comes back when it
        /// is reloaded.
        /// </summary>
        private bool _isSelected = false;

        #endregion

        #region -Properties -
        /// <summary>
        /// Gets or sets a unique Name for this backup
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the exact path of the file.
        /// </summary>
        public string Fullpath
        {
            get { return _fullpath; }
            set { _fullpath = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string CodeName
        {
            get { return _codeName; }
            set { _codeName = value; }
        }
        #endregion

        #region -Properties -
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string LastModified
        {
            get { return _lastModified; }
            set { _lastModified = value; }
        }

        public string IsEncoded
        {
            get { return _isEncoded; }
            set { _isEncoded = value; }
        }

        public string IsCustomKeyEncoded
        {
            get { return _isCustomKeyEncoded; }
            set { _isCustomKeyEncoded = value; }
        }

        public bool IsParentFolderBackup
        {
            get { return _isParentFolderBackup; }
            set { _isParentFolderBackup = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        #endregion
    }
}
