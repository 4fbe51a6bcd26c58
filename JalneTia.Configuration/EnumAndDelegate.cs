namespace JalneTia.Configuration
{
    public enum OperationType
    {
        InteractiveBackup,
        ScheduledBackup,
        Restore,
        Delete,
        Sync,
    }

    #region JalneTia Event Handlers

    /// <summary>
    /// Handles the progress of the task.
    /// </summary>
    public delegate void JalneTiaEventHandler(string guid, int progressPercentage, string message);

    /// <summary>
    /// Handles the progress of the task.
    /// </summary>
    /// <param name="itemInProgress">Item In Progress</param>
    public delegate void JalneTiaTaskProgressHandler(string itemInProgress);

    /// <summary>
    /// Event is triggerd when Restore Operation is started
    /// </summary>
    /// <returns>bool</returns>
    public delegate bool JalneTiaRestoreOperationStartedEventHandler();

    /// <summary>
    /// Event is triggerd when Restore Operation is Completed.
    /// </summary>
    public delegate void JalneTiaRestoreOperationCompletedEventHandler();

    /// <summary>
    /// Event is triggerd when File Size Exceeds in case of Restore.
    /// </summary>
    /// <param name="remainingSpace">Remaining space</param>
    /// <returns>bool</returns>
    public delegate bool JalneTiaFileSizeExceededEventHandler(string remainingSpace);

    /// <summary>
    /// Event is triggerd when User used space needs to be figured out.
    /// </summary>
    /// <param name="locallyCalculatedUsedSpace">Used space calculated locally</param>
    /// <returns>Used Space returned back</returns>
    public delegate string JalneTiaUsedSpaceEventHandler(string locallyCalculatedUsedSpace);

    /// <summary>
    /// Occurs when schedule backup takes place
    /// </summary>
    /// <param name="scheduleName"></param>
    public delegate void JalneTiaScheduleHandler(string scheduleName);
    #endregion

    #region JalneTia Event Handlers for calling Services

    /// <summary>
    /// Event is triggerd when Last Backup file is updated successfully.
    /// </summary>
    /// <param name="lastBackupFile"></param>
    public delegate void JalneTiaLastBackupFileEventHandler(string lastBackupFile);

    #endregion

    #region JalneTia Related User Types
    public enum UserType : int
    {
        Normal = 0,
        Master = 1,
        Child  = 2,
    }
    #endregion

    #region OS

    /// <summary>
    /// Operating System Types Available
    /// </summary>
    public enum OS : int { MicrosoftWindows = 0, Linux = 1, Macintosh =2, Unknown = 3 };
    #endregion

    #region Encryption Type

    /// <summary>
    /// Encryption Types For UI display
    /// </summary>
    public enum EncryptionType : int {
        None = 0,
        System = 1,
        Custom = 2,
        Unknown = 3 };

    #endregion

    #region Mail Type

    /// <summary>
    /// Maile Type for sending Mail through C#
    /// </summary>
    public enum MailType : int { ScheduleBackupFailure = 0, GeneralNotification = 1, ContactAdministrator = 2, ScheduleBackupSuccess = 3, Backup = 4, Restore = 5 };

    #endregion

}
