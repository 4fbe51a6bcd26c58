namespace JalneTia.SchedulerUI
{
    partial class frmIncompleteBackup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.lvFiles = new System.Windows.Forms.ListView();
            this.colFile = new System.Windows.Forms.ColumnHeader();
            this.colUploaded = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.btnResume = new JalneTia.BackupScheduler.GlassButton();
            this.btnDiscard = new JalneTia.BackupScheduler.GlassButton();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(456, 30);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "These files could not be fully backed up by an earlier scheduled backup. Resume their backup, or discard what was uploaded?";
            // 
            // lvFiles
            // 
            this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFile,
            this.colUploaded,
            this.colStatus});
            this.lvFiles.FullRowSelect = true;
            this.lvFiles.Location = new System.Drawing.Point(12, 42);
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.Size = new System.Drawing.Size(456, 150);
            this.lvFiles.TabIndex = 1;
            this.lvFiles.View = System.Windows.Forms.View.Details;
            // 
            // colFile
            // 
            this.colFile.Text = "File";
            this.colFile.Width = 280;
            // 
            // colUploaded
            // 
            this.colUploaded.Text = "Uploaded (bytes)";
            this.colUploaded.Width = 95;
            // 
            // colStatus
            // 
            this.colStatus.Text = "Status";
            this.colStatus.Width = 75;
            // 
            // btnResume
            // 
            this.btnResume.CornerRadius = 3;
            this.btnResume.Location = new System.Drawing.Point(312, 200);
            this.btnResume.Name = "btnResume";
            this.btnResume.OuterBorderColor = System.Drawing.Color.Black;
            this.btnResume.Size = new System.Drawing.Size(75, 23);
            this.btnResume.TabIndex = 2;
            this.btnResume.Text = "Resume";
            this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
            // 
            // btnDiscard
            // 
            this.btnDiscard.CornerRadius = 3;
            this.btnDiscard.Location = new System.Drawing.Point(393, 200);
            this.btnDiscard.Name = "btnDiscard";
            this.btnDiscard.OuterBorderColor = System.Drawing.Color.Black;
            this.btnDiscard.Size = new System.Drawing.Size(75, 23);
            this.btnDiscard.TabIndex = 3;
            this.btnDiscard.Text = "Discard";
            this.btnDiscard.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // frmIncompleteBackup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 233);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lvFiles);
            this.Controls.Add(this.btnResume);
            this.Controls.Add(this.btnDiscard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIncompleteBackup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Incomplete Backup";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.ListView lvFiles;
        private System.Windows.Forms.ColumnHeader colFile;
        private System.Windows.Forms.ColumnHeader colUploaded;
        private System.Windows.Forms.ColumnHeader colStatus;
        private JalneTia.BackupScheduler.GlassButton btnResume;
        private JalneTia.BackupScheduler.GlassButton btnDiscard;
    }
}
