using System;
using System.Windows.Forms;

namespace JalneTia.Configuration
{
    /// <summary>
    /// Asks the user for the custom encryption key. OK puts the key in Tag; an empty key is refused.
    /// </summary>
    public partial class frmEncryption : Form
    {
        public frmEncryption()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the title and the text of the message above the key box.
        /// </summary>
        public void customMessage(string title, string text)
        {
            lblTitle.Text = title;
            lblMessage.Text = text;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtKey.Text))
            {
                MessageBox.Show("Please enter your custom encryption key.", "Custom encryption key",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtKey.Focus();
                return;
            }

            this.Tag = txtKey.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
