/*
 * Puts the clean slate delete behind a password check. Delete All first rejects an empty entry. It
 * then compares the ciphered form of the typed password with the stored one, and calls the
 * business-layer delete only on a match. The dialog returns OK only when that delete reports
 * success; a wrong password or a failed delete shows a message and leaves the dialog open. Cancel
 * and Esc close it with Cancel through the designer's CancelButton setting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Asks for the account password again before a clean slate delete. Only when it matches the
    /// signed-in user's is everything deleted from the web account, and the window closes with OK.
    /// </summary>
    public class frmVerifyAccount : Form
    {
        #region Private Objects
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label1;
        private Label label2;
        public TextBox txtPassword;
        private Panel panel3;
        public GlassButton btnVerify;
        public GlassButton btnCancel;
        #endregion
        #region Public Constructors
        public frmVerifyAccount()
        {
            InitializeComponent();
        }
        #endregion

        private void btnVerify_Click(object sender, EventArgs e)
        {
            // An empty box is rejected before any ciphering, so no comparison is made and the
            // delete cannot start.
            if (txtPassword.Text.Length == 0)
            {
                MessageBox.Show("Please enter your password.", "Password required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The signed-in user's password is kept ciphered, so the typed one is ciphered the
            // same way before they are compared.
            if (!CommonFunction.EncryptAccountInfo(txtPassword.Text).Equals(GlobalSettings.Instance.UserSettings.UserPassword))
            {
                MessageBox.Show("The password you entered is not correct.", "Wrong password", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The box is cleared so the next attempt starts from an empty entry.
                txtPassword.Clear();
                return;
            }
            // The delete runs on the UI thread, so the window does not respond until it returns;
            // the wait cursor covers that time.
            this.Cursor = Cursors.WaitCursor;
            bool isDeleted = BusinessLayer.CommonFunction.CleanSlateDelete();
            this.Cursor = Cursors.Default;
            if (!isDeleted)
            {
                MessageBox.Show("Unable to delete the files from your web account right now. Please try again later.", "Clean Slate Delete failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // On a form shown with ShowDialog, setting DialogResult closes it, so the caller sees
            // OK only after a successful delete.
            this.DialogResult = DialogResult.OK;
        }
        #region Cleaning Resources
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer Code
        /// <summary>
        /// Designer method
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnVerify = new GlassButton();
            this.btnCancel = new GlassButton();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::JalneTia.UI.Properties.Resources.Login_Pref_BG;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.txtPassword);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(420, 110);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(220, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please confirm your account password.";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label2.Location = new System.Drawing.Point(12, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(396, 30);
            this.label2.TabIndex = 1;
            this.label2.Text = "All your files will be deleted permanently from your web account. " +
                "Enter your password to go on.";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(15, 75);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(390, 20);
            this.txtPassword.TabIndex = 2;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::JalneTia.UI.Properties.Resources.Bottom_BG;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.btnVerify);
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 110);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(420, 42);
            this.panel3.TabIndex = 1;
            // 
            // btnVerify
            // 
            this.btnVerify.BackColor = System.Drawing.Color.Silver;
            this.btnVerify.CornerRadius = 3;
            this.btnVerify.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnVerify.ForeColor = System.Drawing.Color.Black;
            this.btnVerify.Location = new System.Drawing.Point(247, 8);
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnVerify.Size = new System.Drawing.Size(78, 24);
            this.btnVerify.TabIndex = 0;
            this.btnVerify.Text = "&Delete All";
            this.btnVerify.Click += new System.EventHandler(this.btnVerify_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Silver;
            this.btnCancel.CornerRadius = 3;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(331, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnCancel.Size = new System.Drawing.Size(78, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // frmVerifyAccount
            // 
            this.AcceptButton = this.btnVerify;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(420, 152);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmVerifyAccount";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Clean Slate Delete";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
