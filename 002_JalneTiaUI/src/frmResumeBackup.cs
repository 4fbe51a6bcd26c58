using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Tells that the last backup did not finish: OK resumes it, Cancel discards it.
    /// </summary>
    public partial class frmResumeBackup : Form
    {

        public frmResumeBackup()
        {
        }
    }
}
