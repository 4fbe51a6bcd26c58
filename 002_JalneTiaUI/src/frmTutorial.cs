using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Opens the tutorial page.
    /// </summary>
    public partial class frmTutorial : Form
    {

        public frmTutorial()
        {
        }
    }
}
