using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Shows the activity log.
    /// </summary>
    public partial class frmActivityLog : Form
    {

        public frmActivityLog()
        {
        }
    }
}
