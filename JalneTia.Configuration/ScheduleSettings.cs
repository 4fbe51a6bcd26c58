using System;

namespace JalneTia.Configuration
{
    /// <summary>
    /// Class that holds the schedule settings
    /// </summary>
    [Serializable]
    public sealed class ScheduleSettings
    {
        #region Variables

        /// <summary>
        /// Instance of Schedule Settings
        /// </summary>
        private static ScheduleSettings _scheduleSettings;

        /// <summary>
        /// Path of the File
        /// </summary>
        private string _infoFile = string.Empty;

        /// <summary>
        /// Status of whether the schedule should run on Windows Startup or not
        /// </summary>
        private bool _isLaunchedOnWindowsStartup;

        #endregion

        #region Constructor

        /// <summary>
        /// Private so that other code gets the shared object through Instance instead of creating
        /// separate copies.
        /// </summary>
        private ScheduleSettings()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Instance of Schedule Settings
        /// </summary>
        public static ScheduleSettings Instance
        {
            get
            {
                // Created on first read, so reading Instance never returns null.
                if (_scheduleSettings == null)
                {
                    _scheduleSettings = new ScheduleSettings();
                    return _scheduleSettings;

                }
                return _scheduleSettings;
            }
            set
            {
                // Replaces the shared instance for every caller. Assigning null makes the next
                // read create a fresh instance with default values: an empty InfoFile and startup
                // launch off.
                _scheduleSettings = value;
            }
        }


        /// <summary>
        /// Path of info File
        /// </summary>
        public string InfoFile
        {
            get
            {
                return _infoFile;
            }
            set
            {
                // Stored without checks, so null or an empty path is kept as is.
                _infoFile = value;
            }
        }

        /// <summary>
        /// Status of whether program should run on Windows startup or not
        /// </summary>
        public bool IsLaunchedOnWindowsStartup
        {
            get
            {
                return _isLaunchedOnWindowsStartup;
            }
            set
            {
                _isLaunchedOnWindowsStartup = value;
            }
        }

        #endregion
    }
}
