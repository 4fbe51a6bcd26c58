/*
 * Tests scheduled backups across the schedule window, the tray program and ScheduleInstance, and
 * the incomplete uploads the tray offers to resume or discard. The window is driven through its
 * named controls: Click presses a button and closes and reports any modal box it raises. Schedules
 * are held both in the static Scheduler and in files in the current user folder. The constructor
 * and Dispose empty the Scheduler, and ScheduleList.Serialize and DeSerialize move schedules
 * between that memory and disk. The tray test copies the built programs into a separate folder,
 * starts the tray with mono, and waits for the result mail in the server's outbox.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using JalneTia.BusinessLayer;
using JalneTia.Configuration;
using JalneTia.FileTransferLibrary;
using Xunit;

namespace JalneTia.Tests
{
    /// <summary>
    /// The scheduled backup jobs: the schedule window, ScheduleInstance and the incomplete uploads
    /// the tray program resumes.
    /// </summary>
    public class SchedulerTests : IDisposable
    {
        /// <summary>
        /// The trailing separator is part of the value because NewFile and the tests build paths by
        /// plain concatenation.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jt-schedui-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public SchedulerTests()
        {
            Directory.CreateDirectory(folder);
            // Schedule lists and backup info are written under this folder.
            GlobalSettings.Instance.CurrentUserFolderPath = folder;
            // The Scheduler is static, so schedules left by another test would change the counts
            // asserted here.
            Scheduler.RemoveAllSchedules();
        }

        public void Dispose()
        {
            // Dispose clears the Scheduler, the settings and the folder again, so nothing carries
            // over to the next test.
            Scheduler.RemoveAllSchedules();
            GlobalSettings.Instance = null;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Signs in to the stand-in as the client's frmLogin does, the program folder being app.
        /// </summary>
        private static void SignIn(StandInServer server, string app)
        {
            // Starts from fresh settings so the sign-in writes into the given program folder
            // rather than a previous one.
            GlobalSettings.Instance = null;
            GlobalSettings.Instance.ApplicationPath = app;
            User user = new User();
            // The authenticated account is saved to settings, so later uploads and the spawned
            // programs run as this user.
            user.SaveUserInformation(user.Authenticate(server.UserName, server.Password));
            user.SaveLoginPreferences(false, false, true, server.UserName, JalneTia.BusinessLayer.CommonFunction.PublicWebsiteURL());
            GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder = app + "workspace" + Path.DirectorySeparatorChar;
        }

        private string NewFile(string name, int size)
        {
            byte[] bytes = new byte[size];
            new Random(size).NextBytes(bytes);
            // The seed is the size, so each size always produces the same bytes.
            File.WriteAllBytes(folder + name, bytes);
            return folder + name;
        }

        /// <summary>
        /// Returns true if any process's command line contains the app path. It reads /proc, so it
        /// only works on Linux; processes whose command line cannot be read are skipped.
        /// </summary>
        private static bool IsRunningFrom(string app)
        {
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    if (File.ReadAllText("/proc/" + process.Id + "/cmdline").Contains(app))
                        return true;
                }
                catch (IOException)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Searches nested controls too and takes the first match; a missing name throws instead of
        /// returning null.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Clicks the button and returns the caption of the message box it shows (closed at once),
        /// or null when it shows none.
        /// </summary>
        private static string Click(Form form, string button)
        {
            // Stays null when no modal form opens while the button click runs.
            string caption = null;
            // A WinForms timer ticks on the UI thread. A message box opened by the click runs its
            // own message loop, so the ticks fire while that box is open and can close it, which
            // lets PerformClick return.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    // The form under test is skipped, so only a dialog it opened is closed.
                    if (open != form && open.Modal)
                    {
                        caption = open.Text;
                        open.Close();
                        return;
                    }
                }
            };
            timer.Start();
            // Blocks until the click handler returns, including any modal box it opened.
            Find<Button>(form, button).PerformClick();
            timer.Stop();
            timer.Dispose();
            return caption;
        }

        [Fact]
        public void ScheduleWindowRefusesAnEmptyBackupListThenCreatesTheSchedule()
        {
            JalneTia.BackupScheduler.SchedulerUI ui = JalneTia.BackupScheduler.SchedulerUI.Instance;
            // The test expects Tag to read "0" before the window is shown and something else
            // afterwards.
            Assert.Equal("0", ui.Tag.ToString());
            List<string> created = new List<string>();
            int savedLists = 0;
            ui.OnScheduleCreated += delegate(string name) { created.Add(name); };
            ui.OnSavedBackupList += delegate { savedLists++; };
            ui.ReadOnly = false;
            // With this flag set, Create must refuse and add no schedule.
            ui.IsBackupListEmpty = true;
            ui.Show();
            try
            {
                Assert.NotEqual("0", ui.Tag.ToString());
                Find<TextBox>(ui, "txtName").Text = "Nightly";
                Assert.Equal("Backup list is empty", Click(ui, "btnCreate"));
                Assert.Equal(0, Scheduler.Count());

                // Hidden and shown again, as the client does once files are listed.
                ui.Hide();
                ui.Show();
                Find<TextBox>(ui, "txtName").Text = "Nightly";
                // Daily is chosen so that reloading from disk below can check the saved type.
                Find<ComboBox>(ui, "cboType").SelectedItem = ScheduleType.DAILY;
                Assert.Null(Click(ui, "btnCreate"));
                Assert.Equal(new[] { "Nightly" }, created.ToArray());
                Assert.Equal(1, savedLists);
                // A successful create writes both the schedule list file and a per-schedule list
                // file named after the schedule.
                Assert.True(File.Exists(folder + "scheduletmp.lst"));
                Assert.True(File.Exists(folder + "sdbs_Nightly.lst"));

                // What was written loads back as the one daily schedule; its name is now taken.
                ScheduleList.DeSerialize();
                Assert.Equal(1, Scheduler.Count());
                Assert.Equal(ScheduleType.DAILY, Scheduler.GetScheduleAt(0).Type);
                Find<TextBox>(ui, "txtName").Text = "nightly";
                // "nightly" differs from "Nightly" only in case yet is refused with the "Schedule
                // name" box, so names are compared without regard to case.
                Assert.Equal("Schedule name", Click(ui, "btnCreate"));
                Assert.Equal(1, Scheduler.Count());
            }
            finally
            {
                ui.Dispose();
            }
        }

        [Fact]
        public void DailyScheduleFirstRunsOnItsFirstTickedWeekDay()
        {
            JalneTia.BackupScheduler.SchedulerUI ui = JalneTia.BackupScheduler.SchedulerUI.Instance;
            ui.ReadOnly = false;
            ui.Show();
            try
            {
                // Both start on the coming Sunday at 09:00; "SunMon" has Sunday ticked, "MonOnly" not.
                DateTime sunday = DateTime.Today.AddDays(7 - (int)DateTime.Today.DayOfWeek).AddHours(9);
                // Only Sunday and Monday are ticked, and after the first create Sunday is cleared.
                foreach (CheckBox day in Find<Panel>(ui, "pnlWeekDays").Controls)
                    day.Checked = day.Name == "chkSunday" || day.Name == "chkMonday";
                // "SunMon" is saved with both days ticked; "MonOnly" is saved after Sunday has
                // been unticked.
                foreach (string name in new[] { "SunMon", "MonOnly" })
                {
                    Find<TextBox>(ui, "txtName").Text = name;
                    Find<DateTimePicker>(ui, "dtpStartDate").Value = sunday;
                    Find<DateTimePicker>(ui, "dtpStartTime").Value = sunday;
                    Assert.Null(Click(ui, "btnCreate"));
                    Find<CheckBox>(ui, "chkSunday").Checked = false;
                }

                ScheduleList.DeSerialize();
                Assert.Equal("SunMon", Scheduler.GetScheduleAt(0).Name);
                // Sunday is ticked, so the first run is the start time itself. For a Wednesday
                // today, DayOfWeek is 3, so 4 days are added; on a Sunday, 7 are added and it
                // lands a week ahead.
                Assert.Equal(sunday, Scheduler.GetScheduleAt(0).NextInvokeTime);
                // With only Monday ticked, the first run moves one day forward from the Sunday
                // start.
                Assert.Equal(sunday.AddDays(1), Scheduler.GetScheduleAt(1).NextInvokeTime);
            }
            finally
            {
                ui.Dispose();
            }
        }

        [Fact]
        public void TrayProgramRunsTheScheduleThatFellDueInTheClientThroughScheduleInstanceWhichBacksUpAndMails()
        {
            using (StandInServer server = new StandInServer())
            {
                // The programs run from a folder of their own, with the tests' settings.
                string app = folder + "app" + Path.DirectorySeparatorChar;
                // The copied programs read settings from this folder because SignIn below uses it
                // as ApplicationPath.
                Directory.CreateDirectory(app);
                // The programs and libraries are taken from the folder above the test's base
                // directory.
                string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
                foreach (string file in Directory.GetFiles(bin, "*.dll"))
                    File.Copy(file, app + Path.GetFileName(file));
                foreach (string program in new[] { "JalneTia.SchedulerUI.exe", "ScheduleInstance.exe" })
                {
                    File.Copy(Path.Combine(bin, program), app + program);
                    // Each program gets the test run's config file, so it talks to the same
                    // server.
                    File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, app + program + ".config");
                }

                SignIn(server, app);
                PreferenceSettings preferences = GlobalSettings.Instance.PreferenceSettings;
                // Mail on completion is turned on, and the mail file in the outbox is what the
                // test waits for.
                preferences.IsNotifyByMail = true;
                preferences.MailAddressList = new List<string> { "testuser@example.com" };
                PreferenceSettings.Serialize(preferences);
                GlobalSettings.Serialize();
                string original = NewFile("notes.dat", 5000);
                FileDetail listed = new FileDetail();
                listed.Fullpath = original;
                BackupList.Instance.FileList = new List<FileDetail> { listed };
                // The backup list is saved under the schedule's name, with the single file to back
                // up.
                BackupList.Serialize(GlobalSettings.Instance.CurrentUserFolderPath + "Nightly.sbl");
                // Due one second from now, so it passes its due time while the window is open
                // below.
                Scheduler.AddSchedule(new DailySchedule("Nightly", DateTime.Now.AddSeconds(1)));
                ScheduleList.Serialize(false);
                // It falls due while the client's schedule window has it loaded; a schedule for
                // tomorrow is then created there.
                JalneTia.BackupScheduler.SchedulerUI ui = JalneTia.BackupScheduler.SchedulerUI.Instance;
                // The window is open while Nightly falls due, and creating Later rewrites the
                // saved schedules from the window's state. The tray must still run Nightly
                // afterwards.
                ui.ReadOnly = false;
                ui.Show();
                Thread.Sleep(2500);
                Find<TextBox>(ui, "txtName").Text = "Later";
                Find<DateTimePicker>(ui, "dtpStartDate").Value = DateTime.Today.AddDays(1);
                Assert.Null(Click(ui, "btnCreate"));
                ui.Dispose();
                // Clears only the in-memory schedules; the tray reads the saved ones.
                Scheduler.RemoveAllSchedules();

                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + app + "JalneTia.SchedulerUI.exe\"");
                start.UseShellExecute = false;
                // The tray runs under mono as its own process, loading what was saved on disk.
                Process tray = Process.Start(start);
                string[] mails = new string[0];
                try
                {
                    // Checks the outbox every 250 ms, stopping at the first mail or after 90
                    // seconds.
                    for (DateTime until = DateTime.Now.AddSeconds(90); mails.Length == 0 && DateTime.Now < until; Thread.Sleep(250))
                    {
                        if (Directory.Exists(server.OutboxFolder))
                            mails = Directory.GetFiles(server.OutboxFolder);
                    }
                }
                finally
                {
                    // The tray is killed whether or not a mail came. The wait that follows lets
                    // any ScheduleInstance started from the app folder exit before Dispose deletes
                    // it.
                    tray.Kill();
                    tray.WaitForExit(5000);
                    // ScheduleInstance closes once it has mailed.
                    for (DateTime until = DateTime.Now.AddSeconds(20); IsRunningFrom(app) && DateTime.Now < until; )
                        Thread.Sleep(250);
                }

                // Exactly one mail with the success text and the schedule name in bold, and one
                // uploaded version of the file.
                Assert.Single(mails);
                string mail = File.ReadAllText(mails[0]);
                Assert.Contains("Scheduled Backup finished successfully", mail);
                Assert.Contains("<b>Nightly</b>", mail);
                Assert.Single(new FileOperations().GetFileVersionHistory(original));
            }
        }

        [Fact]
        public void TrayReloadsRunningAtOnceKeepEachScheduleOnce()
        {
            // A marker file that appears while a reload runs starts another one on a thread of its own.
            foreach (string name in new[] { "Nightly", "Weekly", "Monthly" })
                Scheduler.AddSchedule(new DailySchedule(name, DateTime.Today.AddDays(1)));
            // Saved so each reload below reads the same three schedules from disk.
            ScheduleList.Serialize(false);
            JalneTia.SchedulerUI.frmBase tray = new JalneTia.SchedulerUI.frmBase();
            // LoadSchedules is private, so it is called through reflection.
            MethodInfo load = typeof(JalneTia.SchedulerUI.frmBase).GetMethod("LoadSchedules", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                // Twenty rounds of three reloads running at once give overlapping runs many
                // chances to happen.
                for (int round = 0; round < 20; round++)
                {
                    Exception error = null;
                    Thread[] reloads = new Thread[3];
                    for (int i = 0; i < reloads.Length; i++)
                    {
                        // Any exception is kept for the assert after the join; if several threads
                        // fail, only the last one is kept.
                        reloads[i] = new Thread(delegate()
                        {
                            try { load.Invoke(tray, null); }
                            catch (Exception e) { error = e; }
                        });
                        // Background threads cannot keep the test host alive if a reload hangs.
                        // The 10-second join then fails the test.
                        reloads[i].IsBackground = true;
                        reloads[i].Start();
                    }
                    foreach (Thread reload in reloads)
                        Assert.True(reload.Join(10000));
                    Assert.Null(error);
                    // A reload that added schedules twice would push the count above three.
                    Assert.Equal(3, Scheduler.Count());
                }
                // Reading the saved list back must also give three, so no duplicates were written
                // to disk.
                ScheduleList.DeSerialize();
                Assert.Equal(3, Scheduler.Count());
            }
            finally
            {
                tray.Dispose();
            }
        }

        [Fact]
        public void IncompleteScheduledUploadIsListedAndResumed()
        {
            using (StandInServer server = new StandInServer())
            {
                // Leaves a partly uploaded file recorded in the scheduled backup info file.
                string original = CancelledScheduledUpload(server);
                JalneTia.SchedulerUI.frmIncompleteBackup form = new JalneTia.SchedulerUI.frmIncompleteBackup();
                form.ListOfIncompleteFiles = new Backup().GetScheduledBackupInfoFileList();
                form.Show();
                Assert.Equal(original, Find<ListView>(form, "lvFiles").Items[0].Text);
                // Resuming shows an "Incomplete Backup" box, and the form is hidden afterwards.
                Assert.Equal("Incomplete Backup", Click(form, "btnResume"));
                Assert.False(form.Visible);

                // Once resumed, the file no longer appears in the incomplete list, and downloading
                // it gives the original bytes.
                Assert.Empty(new Backup().GetScheduledBackupInfoFileList());
                string restoreFolder = folder + "restored";
                Directory.CreateDirectory(restoreFolder);
                FileOperations download = new FileOperations();
                download.WSProgress += delegate { };
                Assert.True(download.DownloadFile(original, string.Empty, restoreFolder, false));
                Assert.Equal(File.ReadAllBytes(original), File.ReadAllBytes(Path.Combine(restoreFolder, "big.dat")));
            }
        }

        [Fact]
        public void IncompleteScheduledUploadIsDiscarded()
        {
            using (StandInServer server = new StandInServer())
            {
                CancelledScheduledUpload(server);
                JalneTia.SchedulerUI.frmIncompleteBackup form = new JalneTia.SchedulerUI.frmIncompleteBackup();
                form.ListOfIncompleteFiles = new Backup().GetScheduledBackupInfoFileList();
                form.Show();
                // The caption of any box raised is ignored; only the emptied list is checked.
                Click(form, "btnDiscard");
                Assert.Empty(new Backup().GetScheduledBackupInfoFileList());
            }
        }

        private string CancelledScheduledUpload(StandInServer server)
        {
            // Signs in with the test folder as the program folder, so the upload writes its
            // records there.
            SignIn(server, folder);
            GlobalSettings.Instance.PreferenceSettings.IsAutoDataPacketSize = false;
            // 4 KB packets split the 60000 bytes into about fifteen chunks, so progress passes
            // between 0 and 100 and the handler can cancel partway.
            GlobalSettings.Instance.PreferenceSettings.DataPacketSizeInKB = "4";
            string original = NewFile("big.dat", 60000);
            FileOperations upload = new FileOperations();
            upload.WSProgress += delegate(string item, int percent, string message)
            {
                if (percent > 0 && percent < 100)
                    GlobalSettings.Instance.IsBackupCancelled = true;
            };
            // The true argument and the scheduled backup info file make the cancelled upload a
            // scheduled one that frmIncompleteBackup can list.
            Assert.False(upload.UploadFile(original, true, new Backup().GetScheduledBackupInfoFile()));
            // The flag is cleared so the resume or discard that follows is not cancelled too.
            GlobalSettings.Instance.IsBackupCancelled = false;
            return original;
        }
    }
}
