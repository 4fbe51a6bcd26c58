/*
 * Runs the sign-in window. Each time it becomes visible it reads the last user's name from
 * login.config and his saved preferences into the fields. Once shown, it can sign that user in
 * with his stored password. SignIn checks the entered details against the account and, on success,
 * saves the account data and preferences, hides this window and opens frmMain. The shared
 * lastUserName field links these steps: VisibleChanged fills it, Shown needs it, and SignIn
 * updates it so the next showing prefills the name.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using JalneTia.BackupScheduler;
using JalneTia.BusinessLayer;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Sign-in window: authenticates the user against the web account, keeps the login preferences
    /// and opens the main window. It stays hidden while the main window is open and comes back on
    /// log out.
    /// </summary>
    public class frmLogin : Form
    {
        #region Private Objects
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label1;
        private Panel panel2;
        private Label lblUserName;
        private TextBox txtUserName;
        private Label lblPassword;
        private TextBox txtPassword;
        private CheckBox chkReconnectAutomatically;
        private CheckBox chkCompressionAndEncryption;
        private CheckBox chkRememberLogin;
        private Panel panel3;
        public GlassButton btnLogin;
        public GlassButton btnClose;
        /// <summary>
        /// Empty until login.config names a user or a sign-in succeeds; while empty, automatic
        /// reconnect is skipped.
        /// </summary>
        private string lastUserName = string.Empty;
        #endregion

        #region Public Constructors
        public frmLogin()
        {
            InitializeComponent();
        }
        #endregion

        #region Cleaning Resources
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Form Events

        /// <summary>
        /// Each time the window is shown (at start and on log out) the last user is read from
        /// login.config; his folder holds the login preferences shown.
        /// </summary>
        private void frmLogin_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the window also raises VisibleChanged; only becoming visible should reload
            // the fields.
            if (!this.Visible)
                return;
            try
            {
                string xmlPath = GlobalSettings.Instance.ApplicationPath + "login.config";
                if (File.Exists(xmlPath))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, no external resources the file refers to are fetched
                    // during Load.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(xmlPath);
                    // The root element must be User with a name attribute; if either is missing,
                    // this throws, the catch below logs it, and the checkboxes keep their current
                    // states.
                    lastUserName = xmlDoc.SelectSingleNode("User").Attributes["name"].InnerText;
                    // For a user named demo, the folder becomes ApplicationPath + "demo" + the
                    // directory separator.
                    GlobalSettings.Instance.CurrentUserFolderPath = GlobalSettings.Instance.ApplicationPath + lastUserName + Path.DirectorySeparatorChar;
                }

                // The flags come in a fixed order: 0 reconnect, 1 compression and encryption, 2
                // remember login. This matches the argument order of SaveLoginPreferences in
                // SignIn.
                bool[] loginPreferences = new User().LoadLoginPreferences();
                chkReconnectAutomatically.Checked = loginPreferences[0];
                chkCompressionAndEncryption.Checked = loginPreferences[1];
                chkRememberLogin.Checked = loginPreferences[2];
                // When remember is off the name box is left as is; SignIn already emptied it in
                // that case.
                if (chkRememberLogin.Checked)
                    txtUserName.Text = lastUserName;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        /// <summary>
        /// Reconnect automatically signs the last user in with the password kept for him.
        /// </summary>
        private void frmLogin_Shown(object sender, EventArgs e)
        {
            try
            {
                // Shown is raised only the first time the form is displayed, so this automatic
                // sign-in cannot repeat after a log out brings the window back.
                if (chkReconnectAutomatically.Checked && !String.IsNullOrEmpty(lastUserName))
                {
                    UserSettings userSettings = UserSettings.DeSerialize();
                    if (!String.IsNullOrEmpty(userSettings.UserPassword))
                    {
                        txtUserName.Text = lastUserName;
                        txtPassword.Text = JalneTia.Configuration.CommonFunction.DecryptAccountInfo(userSettings.UserPassword);
                        // Lets the filled-in fields paint before the sign-in call blocks the UI
                        // thread.
                        Application.DoEvents();
                        SignIn();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            SignIn();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Sign In

        private void SignIn()
        {
            string userName = txtUserName.Text.Trim();
            // Only the name is trimmed; a password of spaces passes this check.
            if (String.IsNullOrEmpty(userName) || String.IsNullOrEmpty(txtPassword.Text))
            {
                MessageBox.Show("Please enter your user name and password.", "Sign In", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            btnLogin.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                User user = new User();
                // A null or empty result means the details were rejected; a first item of
                // "Exception" means the second item holds the message to show.
                ArrayList userInfo = user.Authenticate(userName, txtPassword.Text);
                if (userInfo == null || userInfo.Count == 0)
                {
                    MessageBox.Show("The user name or password is incorrect.", "Sign In Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (userInfo[0].ToString() == "Exception")
                {
                    MessageBox.Show(userInfo[1].ToString(), "Sign In Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Account data and preferences are written only after a successful check.
                user.SaveUserInformation(userInfo);
                user.SaveLoginPreferences(chkReconnectAutomatically.Checked, chkCompressionAndEncryption.Checked,
                    chkRememberLogin.Checked, userName, JalneTia.BusinessLayer.CommonFunction.PublicWebsiteURL());
                // The password is cleared so it is not still shown when log out reveals this
                // window again.
                txtPassword.Text = string.Empty;
                if (!chkRememberLogin.Checked)
                    txtUserName.Text = string.Empty;
                lastUserName = userName;

                // Hiding rather than closing keeps this form alive so it can be shown again.
                this.Hide();
                frmMain mainForm = new frmMain();
                mainForm.Show();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                MessageBox.Show(ex.Message, "Sign In Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after the early returns too, so the button and cursor always come back.
                this.Cursor = Cursors.Default;
                btnLogin.Enabled = true;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkReconnectAutomatically = new System.Windows.Forms.CheckBox();
            this.chkCompressionAndEncryption = new System.Windows.Forms.CheckBox();
            this.chkRememberLogin = new System.Windows.Forms.CheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnLogin = new JalneTia.BackupScheduler.GlassButton();
            this.btnClose = new JalneTia.BackupScheduler.GlassButton();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::JalneTia.UI.Properties.Resources.logo_BG;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(380, 50);
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(350, 20);
            this.label1.Text = "Sign in to your web account";
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = global::JalneTia.UI.Properties.Resources.Login_Pref_BG;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Controls.Add(this.lblUserName);
            this.panel2.Controls.Add(this.txtUserName);
            this.panel2.Controls.Add(this.lblPassword);
            this.panel2.Controls.Add(this.txtPassword);
            this.panel2.Controls.Add(this.chkReconnectAutomatically);
            this.panel2.Controls.Add(this.chkCompressionAndEncryption);
            this.panel2.Controls.Add(this.chkRememberLogin);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Name = "panel2";
            this.lblUserName.AutoSize = true;
            this.lblUserName.BackColor = System.Drawing.Color.Transparent;
            this.lblUserName.Location = new System.Drawing.Point(12, 18);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Text = "User name:";
            this.txtUserName.Location = new System.Drawing.Point(100, 15);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(260, 20);
            this.txtUserName.TabIndex = 0;
            this.lblPassword.AutoSize = true;
            this.lblPassword.BackColor = System.Drawing.Color.Transparent;
            this.lblPassword.Location = new System.Drawing.Point(12, 48);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Text = "Password:";
            this.txtPassword.Location = new System.Drawing.Point(100, 45);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(260, 20);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;
            this.chkReconnectAutomatically.AutoSize = true;
            this.chkReconnectAutomatically.BackColor = System.Drawing.Color.Transparent;
            this.chkReconnectAutomatically.Location = new System.Drawing.Point(100, 78);
            this.chkReconnectAutomatically.Name = "chkReconnectAutomatically";
            this.chkReconnectAutomatically.TabIndex = 2;
            this.chkReconnectAutomatically.Text = "Reconnect automatically";
            this.chkCompressionAndEncryption.AutoSize = true;
            this.chkCompressionAndEncryption.BackColor = System.Drawing.Color.Transparent;
            this.chkCompressionAndEncryption.Location = new System.Drawing.Point(100, 100);
            this.chkCompressionAndEncryption.Name = "chkCompressionAndEncryption";
            this.chkCompressionAndEncryption.TabIndex = 3;
            this.chkCompressionAndEncryption.Text = "Enable file compression and encryption";
            this.chkRememberLogin.AutoSize = true;
            this.chkRememberLogin.BackColor = System.Drawing.Color.Transparent;
            this.chkRememberLogin.Location = new System.Drawing.Point(100, 122);
            this.chkRememberLogin.Name = "chkRememberLogin";
            this.chkRememberLogin.TabIndex = 4;
            this.chkRememberLogin.Text = "Remember my login information";
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::JalneTia.UI.Properties.Resources.Bottom_BG;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Controls.Add(this.btnLogin);
            this.panel3.Controls.Add(this.btnClose);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(380, 48);
            this.btnLogin.CornerRadius = 3;
            this.btnLogin.Location = new System.Drawing.Point(198, 12);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(78, 24);
            this.btnLogin.TabIndex = 5;
            this.btnLogin.Text = "&Sign In";
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            this.btnClose.CornerRadius = 3;
            this.btnClose.Location = new System.Drawing.Point(282, 12);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(78, 24);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "&Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmLogin
            // 
            this.AcceptButton = this.btnLogin;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 250);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ICU Backup - Sign In";
            this.VisibleChanged += new System.EventHandler(this.frmLogin_VisibleChanged);
            this.Shown += new System.EventHandler(this.frmLogin_Shown);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
