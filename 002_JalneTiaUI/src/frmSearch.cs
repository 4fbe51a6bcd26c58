using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Finds backed-up files in the synced catalog, restores or deletes the checked ones.
    /// </summary>
    public partial class frmSearch : Form
    {
        public event JalneTiaUsedSpaceEventHandler UpdateUsedSpace;
        public event JalneTiaRestoreOperationStartedEventHandler RestoreOperationStarted;
        public event JalneTiaRestoreOperationCompletedEventHandler RestoreOperationCompleted;
        public event JalneTiaEventHandler WSProgress;

        public frmSearch()
        {
        }
    }
}
