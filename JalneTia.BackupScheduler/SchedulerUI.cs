using System;
using System.IO;
using System.Windows.Forms;
using JalneTia.Configuration;

namespace JalneTia.BackupScheduler
{
    /// <summary>
    /// The schedule window shared by the backup client and the tray scheduler: lists the user's
    /// schedules, creates and deletes them.
    /// </summary>
    public partial class SchedulerUI : Form
    {
        private static SchedulerUI _instance;

        /// <summary>
        /// One window per process; made again once it has been disposed. Its Tag stays "0" until it
        /// is first shown, by when the first caller has attached its handlers.
        /// </summary>
        public static SchedulerUI Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                    _instance = new SchedulerUI();
                return _instance;
            }
        }

        /// <summary>
        /// Raised with the name of a new schedule, so the caller saves the backup list it backs up.
        /// </summary>
        public event JalneTiaScheduleHandler OnScheduleCreated;

        /// <summary>
        /// Raised once the new schedule's list is recorded as a saved backup list.
        /// </summary>
        public event BackupSetSaved OnSavedBackupList;

        private bool m_readOnly;
        private bool m_isBackupListEmpty;

        public SchedulerUI()
        {
            InitializeComponent();
            this.Tag = "0";
            cboType.Items.AddRange(new object[] { ScheduleType.ONETIME, ScheduleType.DAILY, ScheduleType.WEEKLY, ScheduleType.MONTHLY });
            cboType.SelectedIndex = 1;
        }

        /// <summary>
        /// Looks only: no schedule is created or deleted.
        /// </summary>
        public bool ReadOnly
        {
            set
            {
                m_readOnly = value;
                grpNewSchedule.Enabled = !value;
                btnDelete.Enabled = !value;
            }
        }

        /// <summary>
        /// Set by the caller before each Show while its backup list is empty; a schedule would back
        /// up nothing, so none is created. Cleared when the window is hidden.
        /// </summary>
        public bool IsBackupListEmpty
        {
            set { m_isBackupListEmpty = value; }
        }

        private void SchedulerUI_Load(object sender, EventArgs e)
        {
            this.Tag = "1";
        }

        private void SchedulerUI_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                dtpStartDate.Value = DateTime.Now;
                dtpStartTime.Value = DateTime.Now;
                LoadScheduleList();
            }
            else
                m_isBackupListEmpty = false;
        }

        /// <summary>
        /// The tray program lists the schedules it runs; the client reads them from schedule.lst.
        /// </summary>
        private void LoadScheduleList()
        {
            try
            {
                if (!m_readOnly)
                    ScheduleList.DeSerialize();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            lvSchedules.Items.Clear();
            for (int i = 0; i < Scheduler.Count(); i++)
            {
                Schedule s = Scheduler.GetScheduleAt(i);
                ListViewItem item = new ListViewItem(s.Name);
                item.SubItems.Add(s.Type.ToString());
                item.SubItems.Add(s.NextInvokeTime.ToString());
                item.SubItems.Add(s.Active ? "Yes" : "No");
                lvSchedules.Items.Add(item);
            }
        }

        private Schedule FindSchedule(string name)
        {
            for (int i = 0; i < Scheduler.Count(); i++)
            {
                if (Scheduler.GetScheduleAt(i).Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    return Scheduler.GetScheduleAt(i);
            }
            return null;
        }

        private void cboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            pnlWeekDays.Enabled = (ScheduleType)cboType.SelectedItem == ScheduleType.DAILY;
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            if (m_isBackupListEmpty)
            {
                MessageBox.Show("Your backup list is empty. Please add the files to back up to the backup list first, then create the schedule.", "Backup list is empty", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (name.Length == 0)
            {
                MessageBox.Show("Please enter a name for the schedule.", "Schedule name", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (FindSchedule(name) != null)
            {
                MessageBox.Show("A schedule named \"" + name + "\" already exists. Please enter another name.", "Schedule name", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            DateTime startTime = dtpStartDate.Value.Date + dtpStartTime.Value.TimeOfDay;
            Schedule schedule;
            switch ((ScheduleType)cboType.SelectedItem)
            {
                case ScheduleType.ONETIME:
                    schedule = new OneTimeSchedule(name, startTime);
                    break;
                case ScheduleType.WEEKLY:
                    schedule = new WeeklySchedule(name, startTime);
                    break;
                case ScheduleType.MONTHLY:
                    schedule = new MonthlySchedule(name, startTime);
                    break;
                default:
                    schedule = new DailySchedule(name, startTime);
                    CheckBox[] weekDays = { chkSunday, chkMonday, chkTuesday, chkWednesday, chkThursday, chkFriday, chkSaturday };
                    for (int i = 0; i < weekDays.Length; i++)
                        schedule.SetWeekDay((DayOfWeek)i, weekDays[i].Checked);
                    // With no week day the next time of a daily schedule is never found.
                    if (!Array.Exists(weekDays, delegate(CheckBox day) { return day.Checked; }))
                    {
                        MessageBox.Show("Please choose at least one week day.", "Week days", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    if (!schedule.CanInvokeOnNextWeekDay())
                        schedule.CalculateNextInvokeTime();
                    break;
            }

            try
            {
                Scheduler.AddSchedule(schedule);
                ScheduleList.Serialize(true);
                if (OnScheduleCreated != null)
                    OnScheduleCreated(name);

                // The client lists the files named sdbs_<name> of the user folder as saved backup
                // lists and loads <name>.sbl for each.
                File.WriteAllText(GlobalSettings.Instance.CurrentUserFolderPath + "sdbs_" + name + ".lst", name);
                if (OnSavedBackupList != null)
                    OnSavedBackupList();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                MessageBox.Show("The schedule could not be saved:\n\n" + ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            txtName.Text = string.Empty;
            LoadScheduleList();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lvSchedules.SelectedItems.Count == 0)
                return;
            Schedule schedule = FindSchedule(lvSchedules.SelectedItems[0].Text);
            if (schedule == null)
                return;
            if (MessageBox.Show("Delete the schedule \"" + schedule.Name + "\"?", "Delete Schedule", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            try
            {
                Scheduler.RemoveSchedule(schedule);
                ScheduleList.Serialize(true);
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            LoadScheduleList();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void SchedulerUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window is shared; closing it by the user only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
