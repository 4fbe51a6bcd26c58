/*
 * Keeps a backup scheduler running in the system tray. Main starts the form, and its Load handler
 * reads the logged-in user from login.config, checks for files left by unfinished backups, reloads
 * the schedules and starts a five-second timer. Each tick looks for a scheduletmp.lst marker in
 * the user's folder and, if it finds one, reloads the schedules on a new thread. When a schedule
 * fires, its details are joined into a pipe-separated argument string and passed to a separate
 * ScheduleInstance.exe process, which Exit can later end. Reloads, time-change reloads and
 * triggers all share scheduleLock. The form itself is a small about panel that is hidden to the
 * tray and toggled from the tray icon.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using System.Threading;
using JalneTia.Configuration;
using JalneTia.BusinessLayer;
using System.Xml;
using Microsoft.Win32;
using JalneTia.SchedulerUI.Properties;
using System.Diagnostics;

namespace JalneTia.SchedulerUI
{
    public partial class frmBase : Form
    {
        public frmBase()
        {
            InitializeComponent();
        }

        NotifyIconChart notifyChart = new NotifyIconChart();

        private void frmBase_Load(object sender, EventArgs e)
        {
            bool isLoggedIn = LoadLoginPreferences();
            // When no login is found, Exit is only requested: execution still continues past this
            // if/else, so the window is minimized and MonitorSchedule runs in both cases.
            if (!isLoggedIn)//Not Logged In
            {
                try
                {
                    Application.Exit();
                }
                catch { }
            }
            else
            {
                VerifyPreviousBackupSession();
                LoadSchedules();
            }
            // Together with IsFirstTimeShown in frmBase_Resize, this minimize keeps the panel out
            // of view during startup.
            this.WindowState = FormWindowState.Minimized;  
            MonitorSchedule();
        }
              

        /// <summary>
        /// The Forms timer is held only in a local and ticks on the UI thread every 5000 ms. Each
        /// call adds another timer, and Load calls this once.
        /// </summary>
        public void MonitorSchedule()
        {
            System.Windows.Forms.Timer timer= new System.Windows.Forms.Timer();
            timer.Interval = 5000;
            timer.Tick+=new EventHandler(timer_Tick);
            timer.Enabled=true;
            Application.DoEvents();
        }

         //Sync Schedule, Load Syncronised Schedule
        private void timer_Tick(object sender, EventArgs e)
        {
            // The marker file is deleted before the reload starts, so each appearance of the file
            // causes one reload. The reload runs on its own thread so the UI thread does not wait
            // on scheduleLock or on deserialization.
            if (System.IO.File.Exists(GlobalSettings.Instance.CurrentUserFolderPath + "scheduletmp.lst"))
            {
                System.IO.File.Delete(GlobalSettings.Instance.CurrentUserFolderPath + "scheduletmp.lst");
                ThreadStart threadStart = new ThreadStart(LoadSchedules);
                Thread thread = new Thread(threadStart);
                thread.Start();
            }
        }

        /// <summary>
        /// Backup supplies the list of files from earlier sessions. When that list is not empty,
        /// the modal dialog blocks frmBase_Load until it is closed, so LoadSchedules and the timer
        /// start only afterwards.
        /// </summary>
        private void VerifyPreviousBackupSession()
        {
            Backup backup = new Backup();


            notifyIcon.Text = "ICU Backup Scheduler";
            List<FileDetail> incompleteFileList = backup.GetScheduledBackupInfoFileList();
            if (incompleteFileList.Count > 0)
            {
                this.notifyIcon.ShowBalloonTip(10, "Incomplete Backup detected", "Loading Files that could not be fully backed up for some unknown reason during Previous Backup sessions since last system startup.", ToolTipIcon.Info);
                frmIncompleteBackup frmIncompleteBackup = new frmIncompleteBackup();
                frmIncompleteBackup.ListOfIncompleteFiles = incompleteFileList;
                frmIncompleteBackup.ShowDialog();
            }
        }

        private void backup_WSProgress(string guid, int progressPercentage, string message)
        {
        }
        
        // LoadSchedules runs on the reload thread and the UI thread, schedule_OnTrigger on the scheduler's.
        private static readonly object scheduleLock = new object();

        /// <summary>
        /// ScheduleList.DeSerialize is relied on to fill the list that GetScheduleList returns.
        /// That list is taken aside, the scheduler gets a fresh empty ArrayList, and each schedule
        /// is added back with schedule_OnTrigger attached. For example, with 3 saved schedules the
        /// scheduler is emptied and then receives 3 AddSchedule calls. A null or empty list returns
        /// before the event hookup and before Serialize, leaving the scheduler empty.
        /// </summary>
        private void LoadSchedules()
        {
            // One reload or trigger at a time: each empties, rebuilds or saves the scheduler's list.
            lock (scheduleLock)
            {
                this.notifyIcon.ShowBalloonTip(5, "Synchronizing Backup Schedules...", "Refreshing backup schedules", ToolTipIcon.Info);
                Scheduler.RemoveAllSchedules(); //virtual cleanup
                ScheduleList.DeSerialize();
                System.Collections.ArrayList scheduleList = Scheduler.GetScheduleList();
                if (scheduleList == null) return;
                if (scheduleList.Count < 1) return;
                Scheduler.SetScheduleList(new ArrayList());
                // Removing the handler before adding it keeps exactly one subscription on the
                // static event, however many reloads run. Without the removal, each reload would
                // add another call.
                Scheduler.OnSchedulerEvent -= new SchedulerEventDelegate(Scheduler_OnSchedulerEvent);
                Scheduler.OnSchedulerEvent += new SchedulerEventDelegate(Scheduler_OnSchedulerEvent);

                 for (int i = 0; i < scheduleList.Count; i++)
                 {
                     Schedule schedule = (Schedule)scheduleList[i];
                     schedule.OnTrigger += new Invoke(schedule_OnTrigger);
                     Scheduler.AddSchedule(schedule);
                 }
                //backup previous records
                ScheduleList.Serialize(false);
            }
        }

        private void Scheduler_OnSchedulerEvent(SchedulerEventType type, string scheduleName)
        {
            switch (type)
            {
                case SchedulerEventType.CreateSchedule:
                    
                    break;

                case SchedulerEventType.RemoveSchedule:
                    
                    break;

                case SchedulerEventType.TriggerSchedule:
                    
                    break;
            }
        }

        /// <summary>
        /// Runs on the scheduler's thread. It does a linear search by name, acts on the first match
        /// only and returns; a name with no match does nothing.
        /// </summary>
        void schedule_OnTrigger(string scheduleName)
        {
            lock (scheduleLock)
            {
                for (int i = 0; i < Scheduler.Count(); i++)
                {
                    if (Scheduler.GetScheduleAt(i).Name.Equals(scheduleName))
                    {
                        Schedule schedule = Scheduler.GetScheduleAt(i);
                        // Gives, for example, "u1|Nightly|" followed by the type, start time and
                        // next invoke time, each formatted by its own ToString.
                        // ScheduleInstance.exe receives this as its command line.
                        string cmdArgs = GlobalSettings.Instance.UserSettings.UserName + "|" + schedule.Name + "|" + schedule.Type + "|" + schedule.StartTime + "|" + schedule.NextInvokeTime;

                        // Schedules of this type are removed before the list is saved, so the
                        // saved list no longer contains them and they fire once.
                        if (schedule.Type == ScheduleType.WhenSystemMemoryFreeAvailable)
                        {
                            Scheduler.RemoveSchedule(schedule);
                        }                  
                        //Sync Schedule, Nofify Scheduled Instances - To sync when user add/configure/update schedule
                        ScheduleList.Serialize(false);
                        // The one-second pause falls between saving the list and starting the
                        // instance, while the lock is still held, so any reload waiting on
                        // scheduleLock waits for it as well.
                        Thread.Sleep(1000);
                        StartScheduleInstance(cmdArgs);                   
                        return;
                    }
                }
            }
        }

        

        /// <summary>
        /// A failed launch is logged and not rethrown, so the trigger handler still returns
        /// normally. Process.Start can return null; that entry is still added, and the Exit
        /// handler's filter skips nulls.
        /// </summary>
        void StartScheduleInstance(string cmdArgs)
        {
            try
            {
                scheduleInstances.Add(Process.Start(GlobalSettings.Instance.ApplicationPath + System.IO.Path.DirectorySeparatorChar + "ScheduleInstance.exe", cmdArgs));
            }
            catch (System.Exception exc)
            {
                ErrorLogger.Write(exc);
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            // Starting with no arguments sets IsLaunchedOnWindowsStartup. Any argument, whatever
            // its value, leaves the flag unset.
            if (args.Length <= 0)
            {
                JalneTia.Configuration.ScheduleSettings.Instance.IsLaunchedOnWindowsStartup = true;
            }
            Application.Run(new frmBase());
        }
        #region logged in Validation
        //Check Login Status and Perform Pre Steps
        public bool LoadLoginPreferences()
        {
            // ApplicationPath ends in a separator so that file names such as login.config can be
            // appended directly.
            GlobalSettings.Instance.ApplicationPath = Application.StartupPath + System.IO.Path.DirectorySeparatorChar;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            String xmlPath = GlobalSettings.Instance.ApplicationPath + "login.config";
            string userID = string.Empty;
            if(System.IO.File.Exists(xmlPath))
            {
              xmlDoc.Load(xmlPath);
              // Only the text of the root User element's first attribute is read, whatever that
              // attribute is named.
              userID=xmlDoc.SelectSingleNode("User").Attributes[0].InnerText;
            }
            else
            {
                MessageBox.Show("Backup Scheduler cannot run in System tray as you have never logged in your web account so far.\nPlease Log in your web account from Main application first.", "Unknown User", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return false;
            }
                // An empty user id skips setting the folder path and loading the settings, yet the
                // method still returns true.
                if (!String.IsNullOrEmpty(userID))
            {
                // For user id u1 this becomes the startup folder followed by u1 and a trailing
                // separator. Both scheduletmp.lst and gblset.config are looked up there.
                GlobalSettings.Instance.CurrentUserFolderPath = System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar + userID + System.IO.Path.DirectorySeparatorChar;
                try
                {
                    // If subscribing fails, the error is ignored: login goes ahead, but without
                    // reloads on time changes.
                    SystemEvents.TimeChanged += new EventHandler(SystemEvents_TimeChanged);
                }
                catch
                {
                }
                User user = new User();
                user.LoadLoginPreferences();
                user = null;
                UserSettings userSettings = UserSettings.DeSerialize();
                JalneTia.Configuration.GlobalSettings.Instance.UserSettings = userSettings;
                // The folder path is read from the current instance before the instance is
                // replaced. After this line, every GlobalSettings value comes from gblset.config,
                // and the UserSettings assigned on the line above belongs to the replaced object.
                JalneTia.Configuration.GlobalSettings.Instance = JalneTia.Configuration.GlobalSettings.DeSerialize(JalneTia.Configuration.GlobalSettings.Instance.CurrentUserFolderPath + "gblset.config");
            }
                this.Text = "About";         
                // The displayed name comes from a separate parameterless DeSerialize, not from the
                // instance loaded above.
                lblUser.Text = "Current User: " + JalneTia.Configuration.GlobalSettings.DeSerialize().UserSettings.UserName;
            return true;
        }
        //Refresh Schedules When System time changes
        void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            // Goes through the same scheduleLock as the timer reload and the trigger handler.
            LoadSchedules();
        }
        #endregion logged in Validation

        
        private void frmBase_Shown(object sender, EventArgs e)
        {
            // Hides the panel straight after its first showing. DoEvents handles the pending
            // messages so the hide takes effect before the balloon appears.
            this.Visible = false;
            Application.DoEvents();
            this.notifyIcon.ShowBalloonTip(5, "ICUBackup Scheduler", "ICUBackup Scheduler is running in System Tray.\nYou can click here for details.", ToolTipIcon.Info);
            Application.DoEvents();
        }

        private void frmBase_Resize(object sender, EventArgs e)
        {
            // The first resize, caused by the startup minimize, only clears the flag. After that,
            // a user minimizing the window lands in the last branch, which sets Normal. That
            // raises Resize again, and the Normal branch then hides the window to the tray with a
            // balloon.
            if (IsFirstTimeShown)
            {
                this.WindowState = FormWindowState.Minimized;
                IsFirstTimeShown = false;
            }
            else if (WindowState == FormWindowState.Normal)
            {
                this.Visible = false;
                this.notifyIcon.ShowBalloonTip(5, "ICUBackup Scheduler", "ICUBackup Scheduler is still running in System Tray.\nClick here for details.", ToolTipIcon.Info);
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
            }
            Application.DoEvents();
        }

        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button toggles the panel; the right button is left to the context
            // menu.
            if (e.Button == MouseButtons.Left)
            {
                this.Visible = !Visible;
                if (Visible)
                {
                    this.WindowState = FormWindowState.Normal;
                    this.Focus();
                }
                Application.DoEvents();
            }
        }

        private bool IsFormClosing = false;
        private List<Process> scheduleInstances = new List<Process>();
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // If any process is found, the user is asked first. Answering No returns and leaves
            // every instance running.
            Process[] processes = Process.GetProcessesByName("ScheduleInstance");
            // Under Mono a ScheduleInstance runs as a mono process and is not found by its name:
            // the ones this program started are taken instead.
            if (processes.Length == 0)
                processes = scheduleInstances.FindAll(delegate(Process p) { return p != null && !p.HasExited; }).ToArray();
            // A single running instance is enough to show the warning.
            if (processes.Length >= 1)
            {
                if (MessageBox.Show("Backup Schedules seem to be in progress at the moment. Quiting ICUBackupScheduler now will also close all running backup schedules.\n\nAre you sure you want to exit?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    return;
            }
            foreach (Process p in processes)
            {
                // One that cannot be ended (already exited, no right to) does not keep the rest
                // running.
                try
                {
                    p.Kill();
                }
                catch (System.Exception exc)
                {
                    ErrorLogger.Write(exc);
                }
            }
            IsFormClosing = true;
            Close();
            Application.Exit();
        }

        /// <summary>
        /// Opens the about panel the same way a left click on the tray icon does.
        /// </summary>
        private void cmnuAbout_Click(object sender, EventArgs e)
        {
            this.Visible = true;
            this.WindowState = FormWindowState.Normal;
            this.Focus();
            Application.DoEvents();
        }

        private bool IsFirstTimeShown = true;

        //To launch scheduler manager
        private void scheduleManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The creation handler is attached only when the shared manager's Tag text is "0".
            // Otherwise the manager is shown without it. In both cases it is opened read-only and
            // topmost.
            if (JalneTia.BackupScheduler.SchedulerUI.Instance.Tag.ToString() == "0")
            {
                JalneTia.BackupScheduler.SchedulerUI.Instance.OnScheduleCreated += new JalneTiaScheduleHandler(Instance_OnScheduleCreated);
            }
            JalneTia.BackupScheduler.SchedulerUI.Instance.ReadOnly = true;
            JalneTia.BackupScheduler.SchedulerUI.Instance.Show();
            JalneTia.BackupScheduler.SchedulerUI.Instance.BringToFront();
            JalneTia.BackupScheduler.SchedulerUI.Instance.TopMost = true;
            JalneTia.BackupScheduler.SchedulerUI.Instance.Focus();           
        }

        private void Instance_OnScheduleCreated(string scheduleName)
        {

        }

        private void upgradeAccountToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The URL is built from PublicWebsiteURL, the login page, the user id (freshly
                // deserialized, then encrypted) and a page parameter. Process.Start hands it to
                // the system's default handler. Any failure is logged and reported to the user in
                // a message box.
                string launchUrl = GlobalSettings.Instance.PublicWebsiteURL + "UserLogin.aspx?invoke=" + JalneTia.Configuration.CommonFunction.EncryptAccountInfo(GlobalSettings.DeSerialize().UserSettings.UserId) + "&pg=upgrade";
                Process.Start(launchUrl);
            }
            catch(Exception exc)           
            {
                ErrorLogger.Write(exc);
                MessageBox.Show("Unable to connect you to control panel rightnow, Please try again later");

            }
        }

        #region "Minimise Button custom event handler"
        /// <summary>
        /// Takes the panel off the taskbar and hides it; the tray icon stays available for
        /// reopening it.
        /// </summary>
        private void btnHide_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;
            this.Hide();

        }
        #endregion

        #region "Dispose Overridden functions"

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The tray icon is disposed directly, and errors are ignored, so that the rest of
                // the disposal below still runs.
                notifyIcon.Dispose();
            }
            catch { }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
