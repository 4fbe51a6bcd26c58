using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Raised when the backup limit is reached: free space by search and delete, then continue or stop.
    /// </summary>
    public partial class frmMessageWindow : Form
    {
        public event JalneTiaUsedSpaceEventHandler UpdateUsedSpace;
        public event JalneTiaRestoreOperationStartedEventHandler RestoreOperationStarted;
        public event JalneTiaRestoreOperationCompletedEventHandler RestoreOperationCompleted;
        public event JalneTiaEventHandler WSProgress;
        public event JalneTiaRestoreOperationStartedEventHandler BackupResumedAfterSearchAndDelete;

        public frmMessageWindow()
        {
        }
        public void Message(string message)
        {
        }
    }
}
