using System;

namespace JalneTia.Configuration
{
    /// <summary>
    /// Provides a name/value pair.
    /// </summary>
    [Serializable]
    public class NameValue
    {
        #region - Fields -
        /// <summary>
        /// Provides a name to bind to a value.
        /// </summary>
        private string _name = string.Empty;
        /// <summary>
        /// Provides a value to bind to a name.
        /// </summary>
        private string _value = string.Empty;
        #endregion

        #region - Properties -
        /// <summary>
        /// Gets or sets name to bind to a value.
        /// </summary>
        public string Name
        {
            get { return _name; }
            // Null is accepted as is, so Name is only empty by default, not guaranteed non-null.
            set { _name = value; }
        }
        /// <summary>
        /// Gets or sets value to bind to a name.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                // No validation; the value is stored exactly as given, including null.
                _value = value;
            }
        }
        #endregion
    }
}
