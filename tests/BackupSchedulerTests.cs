/*
 * Tests the static Scheduler and ScheduleList in three ways: saving and reloading schedules, the
 * next run times each schedule type works out, and the scheduler firing due schedules by itself.
 * Each test points GlobalSettings at a fresh temporary folder and starts with no schedules, and
 * Dispose undoes both, because scheduler state is static and shared between tests. Next run times
 * are stepped by calling the non-public CalculateNextInvokeTime through reflection. Most dates are
 * fixed in 2030. The one-time case and the firing test work from the current clock, and the firing
 * test waits in real time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using JalneTia.BackupScheduler;
using JalneTia.Configuration;
using Xunit;

namespace JalneTia.Tests
{
    public class BackupSchedulerTests : IDisposable
    {
        /// <summary>
        /// Ends in a directory separator because the first test checks folder + "scheduletmp.lst"
        /// by plain concatenation. The GUID gives each test instance its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jt-sched-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with the user folder on
        /// its own empty folder and nothing left in the static Scheduler.
        /// </summary>
        public BackupSchedulerTests()
        {
            Directory.CreateDirectory(folder);
            GlobalSettings.Instance.CurrentUserFolderPath = folder;
            Scheduler.RemoveAllSchedules();
        }

        /// <summary>
        /// Empties the static Scheduler again so no schedule from this test can fire during a later
        /// one, then removes the folder with every file the test wrote.
        /// </summary>
        public void Dispose()
        {
            Scheduler.RemoveAllSchedules();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The asserts rely on each call stepping on from the time the previous call left. If the
        /// method is renamed, GetMethod returns null and the Invoke call throws
        /// NullReferenceException.
        /// </summary>
        private static DateTime Next(Schedule schedule)
        {
            typeof(Schedule).GetMethod("CalculateNextInvokeTime", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(schedule, null);
            return schedule.NextInvokeTime;
        }

        [Fact]
        public void ScheduleListSavesAndLoadsEachType()
        {
            DateTime start = new DateTime(2030, 5, 31, 14, 5, 0);
            DailySchedule daily = new DailySchedule("daily", start);
            daily.SetWeekDay(DayOfWeek.Monday, false);
            OneTimeSchedule once = new OneTimeSchedule("once", start);
            once.Active = false;
            // Added in this order, which the type check after reloading expects back, so save and
            // load must keep insertion order.
            Scheduler.AddSchedule(once);
            Scheduler.AddSchedule(daily);
            Scheduler.AddSchedule(new WeeklySchedule("weekly", start));
            Scheduler.AddSchedule(new MonthlySchedule("monthly", start));
            IntervalSchedule interval = new IntervalSchedule("interval", start, 3600, new TimeSpan(8, 0, 0), new TimeSpan(18, 0, 0));
            interval.SetWeekDay(DayOfWeek.Saturday, false);
            Scheduler.AddSchedule(interval);
            ScheduleList.Serialize(true);
            Assert.True(File.Exists(folder + "scheduletmp.lst"));

            // Emptying the scheduler first means every schedule checked below comes from the file,
            // not from memory.
            Scheduler.RemoveAllSchedules();
            ScheduleList.DeSerialize();

            Assert.Equal(5, Scheduler.Count());
            Assert.Equal(new[] { ScheduleType.ONETIME, ScheduleType.DAILY, ScheduleType.WEEKLY, ScheduleType.MONTHLY, ScheduleType.INTERVAL },
                new[] { 0, 1, 2, 3, 4 }.Select(i => Scheduler.GetScheduleAt(i).Type).ToArray());
            Assert.False(Scheduler.GetScheduleAt(0).Active);
            Schedule loaded = Scheduler.GetScheduleAt(1);
            Assert.Equal("daily", loaded.Name);
            // The saved start is expected back as is, so loading must not move a schedule on by
            // itself.
            Assert.Equal(start, loaded.NextInvokeTime);
            Assert.True(loaded.Active);
            Assert.False(loaded.WeekDayActive(DayOfWeek.Monday));
            Assert.True(loaded.WeekDayActive(DayOfWeek.Sunday));
            // 2030-05-31 is a Friday: 18:05 is past the interval schedule's range and Saturday is off
            loaded = Scheduler.GetScheduleAt(4);
            // These two steps give 15:05 and 16:05, so the third step reaches 17:05, the last
            // hourly time before 18:00.
            Next(loaded);
            Next(loaded);
            Assert.Equal(new DateTime(2030, 5, 31, 17, 5, 0), Next(loaded));
            Assert.Equal(new DateTime(2030, 6, 2, 8, 0, 0), Next(loaded));
        }

        [Fact]
        public void ScheduleListKeepsTheHalfDayInACultureWithoutAmPm()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            CultureInfo noAmPm = (CultureInfo)new CultureInfo("de-DE").Clone();
            // With both designators blank, a time written in this culture carries no AM/PM mark.
            // Both 09:30 and 14:05 must still come back unchanged, so 14:05 must not read back as
            // 02:05.
            noAmPm.DateTimeFormat.AMDesignator = noAmPm.DateTimeFormat.PMDesignator = "";
            Thread.CurrentThread.CurrentCulture = noAmPm;
            try
            {
                DateTime morning = new DateTime(2030, 5, 31, 9, 30, 0), afternoon = new DateTime(2030, 5, 31, 14, 5, 0);
                Scheduler.AddSchedule(new OneTimeSchedule("morning", morning));
                Scheduler.AddSchedule(new OneTimeSchedule("afternoon", afternoon));
                ScheduleList.Serialize(false);
                Scheduler.RemoveAllSchedules();
                ScheduleList.DeSerialize();
                Assert.Equal(new[] { morning, afternoon }, new[] { 0, 1 }.Select(i => Scheduler.GetScheduleAt(i).NextInvokeTime).ToArray());
            }
            finally
            {
                // Restored in finally so a failed assert does not leave the altered culture on the
                // thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void NextInvokeTimeRules()
        {
            // 2030-06-01 is a Saturday: the daily schedule skips the inactive Sunday and Monday
            DailySchedule daily = new DailySchedule("d", new DateTime(2030, 6, 1, 9, 30, 0));
            daily.SetWeekDay(DayOfWeek.Sunday, false);
            daily.SetWeekDay(DayOfWeek.Monday, false);
            Assert.Equal(new DateTime(2030, 6, 4, 9, 30, 0), Next(daily));

            // Outside 08:00-18:00 the interval schedule moves to the start of the range
            IntervalSchedule interval = new IntervalSchedule("i", new DateTime(2030, 6, 3, 17, 30, 0), 3600,
                new TimeSpan(8, 0, 0), new TimeSpan(18, 0, 0));
            // From 17:30 on Monday the next hourly step would pass 18:00, so the run moves to
            // 08:00 on Tuesday, and the one after it follows an hour later.
            Assert.Equal(new DateTime(2030, 6, 4, 8, 0, 0), Next(interval));
            Assert.Equal(new DateTime(2030, 6, 4, 9, 0, 0), Next(interval));
            IntervalSchedule early = new IntervalSchedule("e", new DateTime(2030, 6, 3, 6, 30, 0), 3600,
                new TimeSpan(8, 0, 0), new TimeSpan(18, 0, 0));
            // 06:30 is before the range on the same Monday, so the expected time is 08:00 that
            // day, not 07:30.
            Assert.Equal(new DateTime(2030, 6, 3, 8, 0, 0), Next(early));

            // The 31st becomes the 30th in June and stays there
            MonthlySchedule monthly = new MonthlySchedule("m", new DateTime(2030, 5, 31, 10, 0, 0));
            Assert.Equal(new DateTime(2030, 6, 30, 10, 0, 0), Next(monthly));
            Assert.Equal(new DateTime(2030, 7, 30, 10, 0, 0), Next(monthly));

            // A one-time schedule has no later run, so its next time is expected to be
            // DateTime.MaxValue, the value the firing test also checks after the schedule has
            // fired.
            Assert.Equal(DateTime.MaxValue, Next(new OneTimeSchedule("o", DateTime.Now)));
        }

        [Fact]
        public void SchedulerFiresDueScheduleOnceAndMovesItOn()
        {
            int fired = 0, triggerEvents = 0;
            string firedName = null;
            // Counts only TriggerSchedule events, one per fired schedule. It is unhooked in
            // finally because the event is static and would otherwise keep counting in later
            // tests.
            SchedulerEventDelegate listener = (type, name) => { if (type == SchedulerEventType.TriggerSchedule) triggerEvents++; };
            Scheduler.OnSchedulerEvent += listener;
            try
            {
                OneTimeSchedule due = new OneTimeSchedule("due", DateTime.Now.AddSeconds(-5));
                // OnTrigger runs while this thread sleeps, so it runs on another thread, and
                // Interlocked keeps the count exact. The inactive schedule's handler would push
                // the count above two if it fired.
                due.OnTrigger += name => { firedName = name; Interlocked.Increment(ref fired); };
                OneTimeSchedule inactive = new OneTimeSchedule("inactive", DateTime.Now.AddSeconds(-5));
                inactive.Active = false;
                inactive.OnTrigger += name => Interlocked.Increment(ref fired);
                DailySchedule later = new DailySchedule("later", DateTime.Now.AddDays(-3));
                later.OnTrigger += name => Interlocked.Increment(ref fired);
                Scheduler.AddSchedule(due);
                Scheduler.AddSchedule(inactive);
                Scheduler.AddSchedule(later);

                // Nothing here calls the scheduler, so the asserts rely on its own checks finding
                // the due schedules within these 3.5 seconds.
                Thread.Sleep(3500);

                // "later" was three days late: it fires once and moves to its next day ahead
                Assert.Equal(2, fired);
                Assert.Equal(2, triggerEvents);
                Assert.Equal(DateTime.MaxValue, due.NextInvokeTime);
                Assert.True(later.NextInvokeTime > DateTime.Now && later.NextInvokeTime < DateTime.Now.AddDays(1));
            }
            finally
            {
                Scheduler.OnSchedulerEvent -= listener;
            }
        }
    }
}
