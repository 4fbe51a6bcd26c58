/*
 * Fills the upper list from ActivityLog.Read when the form loads, keeping each ActivityLog in its
 * row's Tag. The lower list is refilled from that object's InnerDetails whenever the selection
 * changes. A failure while loading is logged, and the list keeps the rows added so far. The close
 * button closes the form through its click handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Shows the activity log: each backup, restore or deletion with its user and times, and
    /// below it the files of the selected one.
    /// </summary>
    public class frmActivityLog : Form
    {
        #region Private Objects
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private Panel panel3;
        public ListView lvActivities;
        private ColumnHeader colOperation;
        private ColumnHeader colUser;
        private ColumnHeader colStartTime;
        private ColumnHeader colEndTime;
        public ListView lvFiles;
        private ColumnHeader colFileName;
        private ColumnHeader colFileSize;
        private ColumnHeader colFileVersion;
        private ColumnHeader colFileStartTime;
        private ColumnHeader colFileEndTime;
        public GlassButton btnClose;
        #endregion
        #region Public Constructors
        public frmActivityLog()
        {
            InitializeComponent();
        }
        #endregion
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

        private void frmActivityLog_Load(object sender, EventArgs e)
        {
            try
            {
                // Read returns null when nothing has been logged yet; the list then stays empty.
                List<ActivityLog> activities = new ActivityLog().Read();
                if (activities == null) return;
                foreach (ActivityLog activity in activities)
                {
                    // The order of values must match the columns added in InitializeComponent:
                    // Operation, User, Start Time, End Time.
                    ListViewItem item = new ListViewItem(new string[] { activity.OperationType, activity.UserName, activity.StartTime, activity.EndTime });
                    // The Tag keeps the whole ActivityLog, so the selection handler can read its
                    // file details without reading the log again.
                    item.Tag = activity;
                    lvActivities.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        private void lvActivities_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list is cleared first, so files of two activities never mix when the selection
            // changes.
            lvFiles.Items.Clear();
            // SelectedIndexChanged also fires when a row is deselected, e.g. just before another
            // row is selected. With nothing selected, the file list stays empty.
            if (lvActivities.SelectedItems.Count == 0) return;
            // MultiSelect is off, so item 0 is the only selected row, and its Tag was set when the
            // form loaded.
            foreach (InnerDetails detail in ((ActivityLog)lvActivities.SelectedItems[0].Tag).InnerDetails)
            {
                // Values fill File, Size, Version, Start Time and End Time in that order.
                lvFiles.Items.Add(new ListViewItem(new string[] { detail.FileName, detail.FileSize, detail.FileVersion, detail.StartTime, detail.EndTime }));
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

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
            this.lvActivities = new System.Windows.Forms.ListView();
            this.colOperation = new System.Windows.Forms.ColumnHeader();
            this.colUser = new System.Windows.Forms.ColumnHeader();
            this.colStartTime = new System.Windows.Forms.ColumnHeader();
            this.colEndTime = new System.Windows.Forms.ColumnHeader();
            this.lvFiles = new System.Windows.Forms.ListView();
            this.colFileName = new System.Windows.Forms.ColumnHeader();
            this.colFileSize = new System.Windows.Forms.ColumnHeader();
            this.colFileVersion = new System.Windows.Forms.ColumnHeader();
            this.colFileStartTime = new System.Windows.Forms.ColumnHeader();
            this.colFileEndTime = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new GlassButton();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::JalneTia.UI.Properties.Resources.logo_BG;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(662, 57);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(148, 13);
            this.label1.Text = "Activity Log";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(12, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(600, 20);
            this.label2.Text = "Select an activity to see its files.";
            // 
            // lvActivities
            // 
            this.lvActivities.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colOperation,
            this.colUser,
            this.colStartTime,
            this.colEndTime});
            this.lvActivities.FullRowSelect = true;
            this.lvActivities.HideSelection = false;
            this.lvActivities.Location = new System.Drawing.Point(6, 63);
            this.lvActivities.MultiSelect = false;
            this.lvActivities.Name = "lvActivities";
            this.lvActivities.Size = new System.Drawing.Size(650, 150);
            this.lvActivities.TabIndex = 1;
            this.lvActivities.View = System.Windows.Forms.View.Details;
            this.lvActivities.SelectedIndexChanged += new System.EventHandler(this.lvActivities_SelectedIndexChanged);
            // 
            // colOperation
            // 
            this.colOperation.Text = "Operation";
            this.colOperation.Width = 160;
            // 
            // colUser
            // 
            this.colUser.Text = "User";
            this.colUser.Width = 120;
            // 
            // colStartTime
            // 
            this.colStartTime.Text = "Start Time";
            this.colStartTime.Width = 180;
            // 
            // colEndTime
            // 
            this.colEndTime.Text = "End Time";
            this.colEndTime.Width = 180;
            // 
            // lvFiles
            // 
            this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFileName,
            this.colFileSize,
            this.colFileVersion,
            this.colFileStartTime,
            this.colFileEndTime});
            this.lvFiles.FullRowSelect = true;
            this.lvFiles.Location = new System.Drawing.Point(6, 219);
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.Size = new System.Drawing.Size(650, 150);
            this.lvFiles.TabIndex = 2;
            this.lvFiles.View = System.Windows.Forms.View.Details;
            // 
            // colFileName
            // 
            this.colFileName.Text = "File";
            this.colFileName.Width = 250;
            // 
            // colFileSize
            // 
            this.colFileSize.Text = "Size";
            this.colFileSize.Width = 70;
            // 
            // colFileVersion
            // 
            this.colFileVersion.Text = "Version";
            this.colFileVersion.Width = 50;
            // 
            // colFileStartTime
            // 
            this.colFileStartTime.Text = "Start Time";
            this.colFileStartTime.Width = 130;
            // 
            // colFileEndTime
            // 
            this.colFileEndTime.Text = "End Time";
            this.colFileEndTime.Width = 130;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::JalneTia.UI.Properties.Resources.Bottom_BG;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.btnClose);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 375);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(662, 42);
            this.panel3.TabIndex = 3;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Silver;
            this.btnClose.CornerRadius = 3;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnClose.ForeColor = System.Drawing.Color.Black;
            this.btnClose.Location = new System.Drawing.Point(577, 8);
            this.btnClose.Name = "btnClose";
            this.btnClose.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnClose.Size = new System.Drawing.Size(78, 24);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "&Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmActivityLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(662, 417);
            this.Controls.Add(this.lvFiles);
            this.Controls.Add(this.lvActivities);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmActivityLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Activity Log";
            this.Load += new System.EventHandler(this.frmActivityLog_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
