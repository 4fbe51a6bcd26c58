using System;
using System.Collections;
using System.Threading;

namespace JalneTia.BackupScheduler
{
	/// <summary>
	/// Holds the schedules and runs them: while it holds any, a timer checks every second
	/// whether an active schedule is due, triggers it and moves it on
	/// </summary>
	public static class Scheduler
	{
		private static ArrayList m_schedules = new ArrayList();
		private static readonly object m_lock = new object();
		private static Timer m_timer;
		private static int m_checking;

		public static event SchedulerEventDelegate OnSchedulerEvent;

		public static ArrayList GetScheduleList()
		{
			return m_schedules;
		}

		public static void SetScheduleList(ArrayList schedules)
		{
			lock (m_lock)
			{
				m_schedules = schedules;
				UpdateTimer();
			}
		}

		public static void AddSchedule(Schedule schedule)
		{
			lock (m_lock)
			{
				m_schedules.Add(schedule);
				UpdateTimer();
			}
			RaiseEvent(SchedulerEventType.CreateSchedule, schedule.Name);
		}

		public static void RemoveSchedule(Schedule schedule)
		{
			lock (m_lock)
			{
				m_schedules.Remove(schedule);
				UpdateTimer();
			}
			RaiseEvent(SchedulerEventType.RemoveSchedule, schedule.Name);
		}

		public static void RemoveAllSchedules()
		{
			lock (m_lock)
			{
				m_schedules = new ArrayList();
				UpdateTimer();
			}
		}

		public static int Count()
		{
			return m_schedules.Count;
		}

		public static Schedule GetScheduleAt(int index)
		{
			return (Schedule)m_schedules[index];
		}

		/// <summary>
		/// Triggers each active schedule whose time has come, once, and moves it on past now;
		/// one that no handler runs (OnTrigger) stays due
		/// </summary>
		internal static void CheckSchedules()
		{
			// A check still running (a trigger handler may take a while) is not entered again
			if (Interlocked.Exchange(ref m_checking, 1) == 1)
				return;
			try
			{
				ArrayList due = new ArrayList();
				lock (m_lock)
				{
					foreach (Schedule schedule in m_schedules)
					{
						if (schedule == null || !schedule.Active || !schedule.HasTrigger || schedule.NextInvokeTime > DateTime.Now)
							continue;
						// Moved on before it is triggered, so what the handler saves is the next run
						while (schedule.NextInvokeTime <= DateTime.Now)
							schedule.CalculateNextInvokeTime();
						due.Add(schedule);
					}
				}
				foreach (Schedule schedule in due)
				{
					RaiseEvent(SchedulerEventType.TriggerSchedule, schedule.Name);
					schedule.Trigger();
				}
			}
			finally
			{
				m_checking = 0;
			}
		}

		private static void UpdateTimer()
		{
			if (m_schedules.Count > 0 && m_timer == null)
				m_timer = new Timer(delegate { CheckSchedules(); }, null, 1000, 1000);
			else if (m_schedules.Count == 0 && m_timer != null)
			{
				m_timer.Dispose();
				m_timer = null;
			}
		}

		private static void RaiseEvent(SchedulerEventType type, string scheduleName)
		{
			if (OnSchedulerEvent != null)
				OnSchedulerEvent(type, scheduleName);
		}
	}
}
