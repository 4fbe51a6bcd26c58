using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Shows the account name, plan and used space.
    /// </summary>
    public partial class frmInfo : Form
    {

        public frmInfo()
        {
        }
    }
}
