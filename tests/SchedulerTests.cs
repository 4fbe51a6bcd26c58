using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using JalneTia.Configuration;
using Xunit;

namespace JalneTia.Tests
{
    /// <summary>
    /// The scheduled backup jobs: the schedule window, ScheduleInstance and the incomplete uploads
    /// the tray program resumes.
    /// </summary>
    public class SchedulerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jt-schedui-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public SchedulerTests()
        {
            Directory.CreateDirectory(folder);
            GlobalSettings.Instance.CurrentUserFolderPath = folder;
            Scheduler.RemoveAllSchedules();
        }

        public void Dispose()
        {
            Scheduler.RemoveAllSchedules();
            Directory.Delete(folder, true);
        }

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
            string caption = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open != form && open.Modal)
                    {
                        caption = open.Text;
                        open.Close();
                        return;
                    }
                }
            };
            timer.Start();
            Find<Button>(form, button).PerformClick();
            timer.Stop();
            timer.Dispose();
            return caption;
        }

        [Fact]
        public void ScheduleWindowRefusesAnEmptyBackupListThenCreatesTheSchedule()
        {
            SchedulerUI ui = SchedulerUI.Instance;
            Assert.Equal("0", ui.Tag.ToString());
            List<string> created = new List<string>();
            int savedLists = 0;
            ui.OnScheduleCreated += delegate(string name) { created.Add(name); };
            ui.OnSavedBackupList += delegate { savedLists++; };
            ui.ReadOnly = false;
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
                Find<ComboBox>(ui, "cboType").SelectedItem = ScheduleType.DAILY;
                Assert.Null(Click(ui, "btnCreate"));
                Assert.Equal(new[] { "Nightly" }, created.ToArray());
                Assert.Equal(1, savedLists);
                Assert.True(File.Exists(folder + "scheduletmp.lst"));
                Assert.True(File.Exists(folder + "sdbs_Nightly.lst"));

                // What was written loads back as the one daily schedule; its name is now taken.
                ScheduleList.DeSerialize();
                Assert.Equal(1, Scheduler.Count());
                Assert.Equal(ScheduleType.DAILY, Scheduler.GetScheduleAt(0).Type);
                Find<TextBox>(ui, "txtName").Text = "nightly";
                Assert.Equal("Schedule name", Click(ui, "btnCreate"));
                Assert.Equal(1, Scheduler.Count());
            }
            finally
            {
                ui.Dispose();
            }
        }
    }
}
