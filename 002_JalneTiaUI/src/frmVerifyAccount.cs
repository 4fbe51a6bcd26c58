using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Asks for the account password again before a clean slate delete.
    /// </summary>
    public partial class frmVerifyAccount : Form
    {

        public frmVerifyAccount()
        {
        }
    }
}
