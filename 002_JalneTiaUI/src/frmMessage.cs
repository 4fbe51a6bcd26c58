using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Tells that a new version is out: Yes downloads it, No does not.
    /// </summary>
    public partial class frmMessage : Form
    {

        public frmMessage()
        {
        }
        public void SetVersion(string localVersion, string latestVersion)
        {
        }
    }
}
