using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Shows the program name and version.
    /// </summary>
    public partial class frmAbout : Form
    {

        public frmAbout()
        {
        }
    }
}
