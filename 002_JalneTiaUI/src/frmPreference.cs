using System;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Edits and saves the preferences.
    /// </summary>
    public partial class frmPreference : Form
    {

        public frmPreference()
        {
        }
    }
}
