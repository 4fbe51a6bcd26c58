namespace JalneTia.SchedulerUI
{
    partial class frmBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBase));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.cmnuScheduledBackup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.scheduleManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upgradeAccountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.btnHide = new JalneTia.BackupScheduler.GlassButton();
            this.cmnuScheduledBackup.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.cmnuScheduledBackup;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // cmnuScheduledBackup
            // 
            this.cmnuScheduledBackup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuAbout,
            this.scheduleManagerToolStripMenuItem,
            this.upgradeAccountToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.cmnuScheduledBackup.Name = "contextMenuStrip1";
            this.cmnuScheduledBackup.Size = new System.Drawing.Size(174, 92);
            // 
            // cmnuAbout
            // 
            this.cmnuAbout.Name = "cmnuAbout";
            this.cmnuAbout.Size = new System.Drawing.Size(173, 22);
            this.cmnuAbout.Text = "About";
            this.cmnuAbout.Click += new System.EventHandler(this.cmnuAbout_Click);
            // 
            // scheduleManagerToolStripMenuItem
            // 
            this.scheduleManagerToolStripMenuItem.Name = "scheduleManagerToolStripMenuItem";
            this.scheduleManagerToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.scheduleManagerToolStripMenuItem.Text = "Schedule Manager";
            this.scheduleManagerToolStripMenuItem.Click += new System.EventHandler(this.scheduleManagerToolStripMenuItem_Click);
            // 
            // upgradeAccountToolStripMenuItem
            // 
            this.upgradeAccountToolStripMenuItem.Name = "upgradeAccountToolStripMenuItem";
            this.upgradeAccountToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.upgradeAccountToolStripMenuItem.Text = "Upgrade Account";
            this.upgradeAccountToolStripMenuItem.Click += new System.EventHandler(this.upgradeAccountToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.label1.Location = new System.Drawing.Point(1, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(301, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "ICUBackup Scheduler";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label2.Location = new System.Drawing.Point(1, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(301, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Copyright © Northwind Labs 2009";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUser
            // 
            this.lblUser.BackColor = System.Drawing.Color.Transparent;
            this.lblUser.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(1, 71);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(298, 13);
            this.lblUser.TabIndex = 3;
            this.lblUser.Text = "Current User:";
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnHide
            // 
            this.btnHide.CornerRadius = 3;
            this.btnHide.Location = new System.Drawing.Point(266, 20);
            this.btnHide.Name = "btnHide";
            this.btnHide.OuterBorderColor = System.Drawing.Color.Black;
            this.btnHide.Size = new System.Drawing.Size(47, 23);
            this.btnHide.TabIndex = 4;
            this.btnHide.Text = "Hide";
            this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // frmBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::JalneTia.SchedulerUI.Properties.Resources.Bottom_BG;
            this.ClientSize = new System.Drawing.Size(316, 101);
            this.ControlBox = false;
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.btnHide);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ICU Backup Scheduler";
            this.Resize += new System.EventHandler(this.frmBase_Resize);
            this.Shown += new System.EventHandler(this.frmBase_Shown);
            this.Load += new System.EventHandler(this.frmBase_Load);
            this.cmnuScheduledBackup.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip cmnuScheduledBackup;
        private System.Windows.Forms.ToolStripMenuItem cmnuAbout;
        private System.Windows.Forms.ToolStripMenuItem scheduleManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem upgradeAccountToolStripMenuItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Label lblUser;
        private JalneTia.BackupScheduler.GlassButton btnHide;
    }
}
