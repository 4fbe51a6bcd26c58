using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Lists the versions of the file in Tag, or with "Sync" in Tag the backed-up files gone from this computer.
    /// </summary>
    public partial class frmVersionHistory : Form
    {
        public event JalneTiaUsedSpaceEventHandler UpdateUsedSpace;
        public event JalneTiaRestoreOperationStartedEventHandler RestoreOperationStarted;
        public event JalneTiaRestoreOperationCompletedEventHandler RestoreOperationCompleted;
        public event JalneTiaEventHandler WSProgress;

        public frmVersionHistory()
        {
        }
    }
}
