/*
 * Dialog shown when a backup runs out of account space. The caller sets the reason with Message
 * and shows the form modally. Search and Delete opens frmSearch as a child dialog and passes its
 * four events up through this window's matching events, so code outside only ever subscribes here.
 * Continue raises BackupResumedAfterSearchAndDelete and then closes with OK. Stop, also bound to
 * Escape, closes with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Shown when the next file of a backup does not fit in the web account. The user can free
    /// space by searching and deleting backed-up files; Continue goes on with the backup (OK),
    /// Stop ends it (Cancel).
    /// </summary>
    public class frmMessageWindow : Form
    {
        #region Events
        /// <summary>
        /// Relays frmSearch's used-space update; with no subscriber, the relay returns the text it
        /// was given unchanged.
        /// </summary>
        public event JalneTiaUsedSpaceEventHandler UpdateUsedSpace;
        /// <summary>
        /// With no subscriber, the relay returns true to frmSearch.
        /// </summary>
        public event JalneTiaRestoreOperationStartedEventHandler RestoreOperationStarted;
        public event JalneTiaRestoreOperationCompletedEventHandler RestoreOperationCompleted;
        public event JalneTiaEventHandler WSProgress;
        /// <summary>
        /// Raised by Continue just before the form closes with OK; its return value is ignored.
        /// </summary>
        public event JalneTiaRestoreOperationStartedEventHandler BackupResumedAfterSearchAndDelete;
        #endregion
        #region Private Objects
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private Panel panel3;
        public GlassButton btnContinue;
        public GlassButton btnStop;
        public GlassButton btnSearchAndDelete;
        #endregion
        #region Public Constructors
        public frmMessageWindow()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Shows the text that tells why the backup stopped.
        /// </summary>
        public void Message(string message)
        {
            label2.Text = message;
        }

        /// <summary>
        /// Opens the search window; its restores and space updates go through this window's
        /// events to the caller.
        /// </summary>
        private void btnSearchAndDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The search reads the local catalog, so it is synced first, as the main
                // window's Find does.
                BusinessLayer.CommonFunction.SynchronizeServer(false, false, false);
                // A new search form is built on each click, so the handlers attached below belong
                // only to this instance.
                frmSearch frm = new frmSearch();
                // Each relay checks the outer event for null when it is called, not when it is
                // attached, so handlers added later still receive relayed calls.
                frm.UpdateUsedSpace += delegate(string usedSpace) { return UpdateUsedSpace != null ? UpdateUsedSpace(usedSpace) : usedSpace; };
                frm.RestoreOperationStarted += delegate() { return RestoreOperationStarted == null || RestoreOperationStarted(); };
                frm.RestoreOperationCompleted += delegate() { if (RestoreOperationCompleted != null) RestoreOperationCompleted(); };
                frm.WSProgress += delegate(string guid, int progressPercentage, string message) { if (WSProgress != null) WSProgress(guid, progressPercentage, message); };
                // Opens modally with this window as owner, so Continue and Stop cannot be pressed
                // until the search window closes.
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                // Failures in syncing or searching are only logged; this window stays open so the
                // user can still choose Continue or Stop.
                ErrorLogger.Write(ex);
            }
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            if (BackupResumedAfterSearchAndDelete != null) BackupResumedAfterSearchAndDelete();
            // btnContinue has no DialogResult of its own, so this assignment is what closes the
            // modal form.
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
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnContinue = new GlassButton();
            this.btnStop = new GlassButton();
            this.btnSearchAndDelete = new GlassButton();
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
            this.panel1.Size = new System.Drawing.Size(420, 130);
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
            this.label1.Text = "Backup limit reached";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label2.Location = new System.Drawing.Point(12, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(396, 85);
            this.label2.TabIndex = 1;
            this.label2.Text = string.Empty;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::JalneTia.UI.Properties.Resources.Bottom_BG;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.btnSearchAndDelete);
            this.panel3.Controls.Add(this.btnContinue);
            this.panel3.Controls.Add(this.btnStop);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 130);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(420, 42);
            this.panel3.TabIndex = 1;
            // 
            // btnContinue
            // 
            this.btnContinue.BackColor = System.Drawing.Color.Silver;
            this.btnContinue.CornerRadius = 3;
            this.btnContinue.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnContinue.ForeColor = System.Drawing.Color.Black;
            this.btnContinue.Location = new System.Drawing.Point(247, 8);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnContinue.Size = new System.Drawing.Size(78, 24);
            this.btnContinue.TabIndex = 0;
            this.btnContinue.Text = "C&ontinue";
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // btnSearchAndDelete
            // 
            this.btnSearchAndDelete.BackColor = System.Drawing.Color.Silver;
            this.btnSearchAndDelete.CornerRadius = 3;
            this.btnSearchAndDelete.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnSearchAndDelete.ForeColor = System.Drawing.Color.Black;
            this.btnSearchAndDelete.Location = new System.Drawing.Point(133, 8);
            this.btnSearchAndDelete.Name = "btnSearchAndDelete";
            this.btnSearchAndDelete.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnSearchAndDelete.Size = new System.Drawing.Size(108, 24);
            this.btnSearchAndDelete.TabIndex = 2;
            this.btnSearchAndDelete.Text = "Search && &Delete";
            this.btnSearchAndDelete.Click += new System.EventHandler(this.btnSearchAndDelete_Click);
            // 
            // btnStop
            // 
            this.btnStop.BackColor = System.Drawing.Color.Silver;
            this.btnStop.CornerRadius = 3;
            this.btnStop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnStop.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnStop.ForeColor = System.Drawing.Color.Black;
            this.btnStop.Location = new System.Drawing.Point(331, 8);
            this.btnStop.Name = "btnStop";
            this.btnStop.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnStop.Size = new System.Drawing.Size(78, 24);
            this.btnStop.TabIndex = 1;
            this.btnStop.Text = "&Stop";
            // 
            // frmMessageWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnStop;
            this.ClientSize = new System.Drawing.Size(420, 172);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMessageWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Backup limit reached!";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
