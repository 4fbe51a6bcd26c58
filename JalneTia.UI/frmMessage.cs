/*
 * Shows a fixed-size dialog saying a newer version exists. The caller fills in the installed and
 * latest versions with SetVersion before showing it. Yes and No close the form through their
 * DialogResult values, so the caller reads Yes or No from ShowDialog. Enter presses Yes and Escape
 * presses No.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalneTia.BackupScheduler;

namespace JalneTia.UI
{
    /// <summary>
    /// Tells that a newer version is out. Yes downloads it, No does not.
    /// </summary>
    public class frmMessage : Form
    {
        #region Private Objects
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private Panel panel3;
        public GlassButton btnYes;
        public GlassButton btnNo;
        #endregion
        #region Public Constructors
        public frmMessage()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Shows the installed and the latest version.
        /// </summary>
        public void SetVersion(string localVersion, string latestVersion)
        {
            // Call this before showing the form, because label2 starts empty. The \n breaks put
            // each version on its own line and leave a blank line before the question.
            label2.Text = "Installed version: " + localVersion + "\nLatest version: " + latestVersion +
                "\n\nDo you want to download the new version now?";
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
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnYes = new GlassButton();
            this.btnNo = new GlassButton();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::JalneTia.UI.Properties.Resources.Login_Pref_BG;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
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
            this.label1.Text = "A new version of GarreLix is available.";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label2.Location = new System.Drawing.Point(12, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(396, 60);
            this.label2.TabIndex = 1;
            this.label2.Text = string.Empty;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::JalneTia.UI.Properties.Resources.Bottom_BG;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.btnYes);
            this.panel3.Controls.Add(this.btnNo);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 110);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(420, 42);
            this.panel3.TabIndex = 1;
            // 
            // btnYes
            // 
            this.btnYes.BackColor = System.Drawing.Color.Silver;
            this.btnYes.CornerRadius = 3;
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnYes.ForeColor = System.Drawing.Color.Black;
            this.btnYes.Location = new System.Drawing.Point(247, 8);
            this.btnYes.Name = "btnYes";
            this.btnYes.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnYes.Size = new System.Drawing.Size(78, 24);
            this.btnYes.TabIndex = 0;
            this.btnYes.Text = "&Yes";
            // 
            // btnNo
            // 
            this.btnNo.BackColor = System.Drawing.Color.Silver;
            this.btnNo.CornerRadius = 3;
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnNo.ForeColor = System.Drawing.Color.Black;
            this.btnNo.Location = new System.Drawing.Point(331, 8);
            this.btnNo.Name = "btnNo";
            this.btnNo.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnNo.Size = new System.Drawing.Size(78, 24);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = "&No";
            // 
            // frmMessage
            // 
            this.AcceptButton = this.btnYes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnNo;
            this.ClientSize = new System.Drawing.Size(420, 152);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMessage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Version Available";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
