using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Sends a message to support with the application log.
    /// </summary>
    public partial class frmSupport : Form
    {

        public frmSupport()
        {
        }
    }
}
