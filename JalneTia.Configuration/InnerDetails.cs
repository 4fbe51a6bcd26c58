/*
 * Holds the details of one file step inside a logged activity. Every value is a string that
 * ActivityLog writes to, and reads from, an XML element of the same name.
 */
namespace JalneTia.Configuration
{
    public class InnerDetails
    {
        /// <summary>
        /// Every field starts as an empty string, so an entry with unset values is saved with empty
        /// element text instead of missing text.
        /// </summary>
        private string _OperationType = string.Empty;
        private string _FileName = string.Empty;
        private string _FileSize = string.Empty;
        private string _FileVersion = string.Empty;
        private string _FileLastModified = string.Empty;
        private string _FileDestinationDirectory = string.Empty;
        private string _StartTime = string.Empty;
        private string _EndTime = string.Empty;

        #region Properties

        public string OperationType
        {
            get { return _OperationType; }
            set { _OperationType = value; }
        }

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        /// <summary>
        /// Kept as plain text with no unit or number format, so callers decide how size, version
        /// and times are written.
        /// </summary>
        public string FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }

        public string FileVersion
        {
            get { return _FileVersion; }
            set { _FileVersion = value; }
        }

        public string FileLastModified
        {
            get { return _FileLastModified; }
            set { _FileLastModified = value; }
        }

        public string FileDestinationDirectory
        {
            get { return _FileDestinationDirectory; }
            set { _FileDestinationDirectory = value; }
        }

        public string StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
            }
        }

        public string EndTime
        {
            get
            {
                return _EndTime;
            }
            set
            {
                _EndTime = value;
            }
        }

        #endregion
    }
}
