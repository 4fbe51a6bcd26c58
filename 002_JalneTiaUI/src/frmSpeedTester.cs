using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Times a transfer with the web service and shows the speed.
    /// </summary>
    public partial class frmSpeedTester : Form
    {

        public frmSpeedTester()
        {
        }
    }
}
