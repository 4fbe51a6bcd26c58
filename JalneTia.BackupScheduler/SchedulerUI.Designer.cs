namespace JalneTia.BackupScheduler
{
    partial class SchedulerUI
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
            this.lvSchedules = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colNextTime = new System.Windows.Forms.ColumnHeader();
            this.colActive = new System.Windows.Forms.ColumnHeader();
            this.btnDelete = new JalneTia.BackupScheduler.GlassButton();
            this.grpNewSchedule = new System.Windows.Forms.GroupBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblType = new System.Windows.Forms.Label();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.lblStart = new System.Windows.Forms.Label();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.lblWeekDays = new System.Windows.Forms.Label();
            this.pnlWeekDays = new System.Windows.Forms.Panel();
            this.chkSunday = new System.Windows.Forms.CheckBox();
            this.chkMonday = new System.Windows.Forms.CheckBox();
            this.chkTuesday = new System.Windows.Forms.CheckBox();
            this.chkWednesday = new System.Windows.Forms.CheckBox();
            this.chkThursday = new System.Windows.Forms.CheckBox();
            this.chkFriday = new System.Windows.Forms.CheckBox();
            this.chkSaturday = new System.Windows.Forms.CheckBox();
            this.btnCreate = new JalneTia.BackupScheduler.GlassButton();
            this.btnClose = new JalneTia.BackupScheduler.GlassButton();
            this.grpNewSchedule.SuspendLayout();
            this.pnlWeekDays.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvSchedules
            // 
            this.lvSchedules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colType,
            this.colNextTime,
            this.colActive});
            this.lvSchedules.FullRowSelect = true;
            this.lvSchedules.HideSelection = false;
            this.lvSchedules.Location = new System.Drawing.Point(12, 12);
            this.lvSchedules.MultiSelect = false;
            this.lvSchedules.Name = "lvSchedules";
            this.lvSchedules.Size = new System.Drawing.Size(456, 160);
            this.lvSchedules.TabIndex = 0;
            this.lvSchedules.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 140;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 80;
            // 
            // colNextTime
            // 
            this.colNextTime.Text = "Next Time";
            this.colNextTime.Width = 160;
            // 
            // colActive
            // 
            this.colActive.Text = "Active";
            this.colActive.Width = 50;
            // 
            // btnDelete
            // 
            this.btnDelete.CornerRadius = 3;
            this.btnDelete.Location = new System.Drawing.Point(393, 178);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.OuterBorderColor = System.Drawing.Color.Black;
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // grpNewSchedule
            // 
            this.grpNewSchedule.Controls.Add(this.lblName);
            this.grpNewSchedule.Controls.Add(this.txtName);
            this.grpNewSchedule.Controls.Add(this.lblType);
            this.grpNewSchedule.Controls.Add(this.cboType);
            this.grpNewSchedule.Controls.Add(this.lblStart);
            this.grpNewSchedule.Controls.Add(this.dtpStartDate);
            this.grpNewSchedule.Controls.Add(this.dtpStartTime);
            this.grpNewSchedule.Controls.Add(this.lblWeekDays);
            this.grpNewSchedule.Controls.Add(this.pnlWeekDays);
            this.grpNewSchedule.Controls.Add(this.btnCreate);
            this.grpNewSchedule.Location = new System.Drawing.Point(12, 207);
            this.grpNewSchedule.Name = "grpNewSchedule";
            this.grpNewSchedule.Size = new System.Drawing.Size(456, 150);
            this.grpNewSchedule.TabIndex = 2;
            this.grpNewSchedule.TabStop = false;
            this.grpNewSchedule.Text = "New Schedule";
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(10, 24);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(70, 20);
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(80, 21);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(150, 20);
            this.txtName.TabIndex = 0;
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(250, 24);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(45, 20);
            this.lblType.Text = "Type:";
            // 
            // cboType
            // 
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.Location = new System.Drawing.Point(300, 21);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(140, 21);
            this.cboType.TabIndex = 1;
            this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
            // 
            // lblStart
            // 
            this.lblStart.Location = new System.Drawing.Point(10, 56);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(70, 20);
            this.lblStart.Text = "Start:";
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStartDate.Location = new System.Drawing.Point(80, 53);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(110, 20);
            this.dtpStartDate.TabIndex = 2;
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartTime.Location = new System.Drawing.Point(200, 53);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Size = new System.Drawing.Size(110, 20);
            this.dtpStartTime.TabIndex = 3;
            // 
            // lblWeekDays
            // 
            this.lblWeekDays.Location = new System.Drawing.Point(10, 88);
            this.lblWeekDays.Name = "lblWeekDays";
            this.lblWeekDays.Size = new System.Drawing.Size(70, 20);
            this.lblWeekDays.Text = "Week days:";
            // 
            // pnlWeekDays
            // 
            this.pnlWeekDays.Controls.Add(this.chkSunday);
            this.pnlWeekDays.Controls.Add(this.chkMonday);
            this.pnlWeekDays.Controls.Add(this.chkTuesday);
            this.pnlWeekDays.Controls.Add(this.chkWednesday);
            this.pnlWeekDays.Controls.Add(this.chkThursday);
            this.pnlWeekDays.Controls.Add(this.chkFriday);
            this.pnlWeekDays.Controls.Add(this.chkSaturday);
            this.pnlWeekDays.Location = new System.Drawing.Point(80, 85);
            this.pnlWeekDays.Name = "pnlWeekDays";
            this.pnlWeekDays.Size = new System.Drawing.Size(366, 22);
            this.pnlWeekDays.TabIndex = 4;
            // 
            // chkSunday
            // 
            this.chkSunday.Checked = true;
            this.chkSunday.Location = new System.Drawing.Point(0, 0);
            this.chkSunday.Name = "chkSunday";
            this.chkSunday.Size = new System.Drawing.Size(50, 20);
            this.chkSunday.TabIndex = 0;
            this.chkSunday.Text = "Sun";
            // 
            // chkMonday
            // 
            this.chkMonday.Checked = true;
            this.chkMonday.Location = new System.Drawing.Point(52, 0);
            this.chkMonday.Name = "chkMonday";
            this.chkMonday.Size = new System.Drawing.Size(50, 20);
            this.chkMonday.TabIndex = 1;
            this.chkMonday.Text = "Mon";
            // 
            // chkTuesday
            // 
            this.chkTuesday.Checked = true;
            this.chkTuesday.Location = new System.Drawing.Point(104, 0);
            this.chkTuesday.Name = "chkTuesday";
            this.chkTuesday.Size = new System.Drawing.Size(50, 20);
            this.chkTuesday.TabIndex = 2;
            this.chkTuesday.Text = "Tue";
            // 
            // chkWednesday
            // 
            this.chkWednesday.Checked = true;
            this.chkWednesday.Location = new System.Drawing.Point(156, 0);
            this.chkWednesday.Name = "chkWednesday";
            this.chkWednesday.Size = new System.Drawing.Size(50, 20);
            this.chkWednesday.TabIndex = 3;
            this.chkWednesday.Text = "Wed";
            // 
            // chkThursday
            // 
            this.chkThursday.Checked = true;
            this.chkThursday.Location = new System.Drawing.Point(208, 0);
            this.chkThursday.Name = "chkThursday";
            this.chkThursday.Size = new System.Drawing.Size(50, 20);
            this.chkThursday.TabIndex = 4;
            this.chkThursday.Text = "Thu";
            // 
            // chkFriday
            // 
            this.chkFriday.Checked = true;
            this.chkFriday.Location = new System.Drawing.Point(260, 0);
            this.chkFriday.Name = "chkFriday";
            this.chkFriday.Size = new System.Drawing.Size(50, 20);
            this.chkFriday.TabIndex = 5;
            this.chkFriday.Text = "Fri";
            // 
            // chkSaturday
            // 
            this.chkSaturday.Checked = true;
            this.chkSaturday.Location = new System.Drawing.Point(312, 0);
            this.chkSaturday.Name = "chkSaturday";
            this.chkSaturday.Size = new System.Drawing.Size(50, 20);
            this.chkSaturday.TabIndex = 6;
            this.chkSaturday.Text = "Sat";
            // 
            // btnCreate
            // 
            this.btnCreate.CornerRadius = 3;
            this.btnCreate.Location = new System.Drawing.Point(365, 117);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.OuterBorderColor = System.Drawing.Color.Black;
            this.btnCreate.Size = new System.Drawing.Size(75, 23);
            this.btnCreate.TabIndex = 5;
            this.btnCreate.Text = "Create";
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnClose
            // 
            this.btnClose.CornerRadius = 3;
            this.btnClose.Location = new System.Drawing.Point(393, 365);
            this.btnClose.Name = "btnClose";
            this.btnClose.OuterBorderColor = System.Drawing.Color.Black;
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // SchedulerUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 398);
            this.Controls.Add(this.lvSchedules);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.grpNewSchedule);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SchedulerUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Backup Schedules";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SchedulerUI_FormClosing);
            this.Load += new System.EventHandler(this.SchedulerUI_Load);
            this.VisibleChanged += new System.EventHandler(this.SchedulerUI_VisibleChanged);
            this.grpNewSchedule.ResumeLayout(false);
            this.grpNewSchedule.PerformLayout();
            this.pnlWeekDays.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvSchedules;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colNextTime;
        private System.Windows.Forms.ColumnHeader colActive;
        private JalneTia.BackupScheduler.GlassButton btnDelete;
        private System.Windows.Forms.GroupBox grpNewSchedule;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.DateTimePicker dtpStartDate;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.Label lblWeekDays;
        private System.Windows.Forms.Panel pnlWeekDays;
        private System.Windows.Forms.CheckBox chkSunday;
        private System.Windows.Forms.CheckBox chkMonday;
        private System.Windows.Forms.CheckBox chkTuesday;
        private System.Windows.Forms.CheckBox chkWednesday;
        private System.Windows.Forms.CheckBox chkThursday;
        private System.Windows.Forms.CheckBox chkFriday;
        private System.Windows.Forms.CheckBox chkSaturday;
        private JalneTia.BackupScheduler.GlassButton btnCreate;
        private JalneTia.BackupScheduler.GlassButton btnClose;
    }
}
