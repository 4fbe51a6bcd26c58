using System;

namespace JalneTia.BackupScheduler
{
	/// <summary>
	/// Kinds of schedule; the names are written to and read from schedule.lst
	/// </summary>
	public enum ScheduleType
	{
		ONETIME,
		DAILY,
		WEEKLY,
		MONTHLY,
		INTERVAL,
		WhenSystemMemoryFreeAvailable
	}

	/// <summary>
	/// What the scheduler tells its listeners about
	/// </summary>
	public enum SchedulerEventType
	{
		CreateSchedule,
		RemoveSchedule,
		TriggerSchedule
	}

	public delegate void SchedulerEventDelegate(SchedulerEventType type, string scheduleName);

	public delegate void Invoke(string scheduleName);

	public delegate void BackupSetSaved();

	/// <summary>
	/// Base of every schedule: when it runs next, whether it is active, and on which
	/// week days and in which daily time range it may run
	/// </summary>
	public abstract class Schedule : IComparable
	{
		private string m_name;
		private ScheduleType m_type;
		private DateTime m_startTime;
		private bool m_active = true;
		private int m_interval;
		// Sunday first, as DayOfWeek counts; every day is active until told otherwise
		private bool[] m_weekDays = new bool[] { true, true, true, true, true, true, true };

		protected DateTime m_nextTime;
		// The daily time range; by default the whole day
		protected TimeSpan m_fromTime = TimeSpan.Zero;
		protected TimeSpan m_toTime = TimeSpan.FromDays(1);

		/// <summary>
		/// Raised with the schedule's name when it is due
		/// </summary>
		public event Invoke OnTrigger;

		protected Schedule()
		{}

		protected Schedule(string name, DateTime startTime, ScheduleType type)
		{
			m_name = name;
			m_startTime = startTime;
			m_nextTime = startTime;
			m_type = type;
		}

		/// <summary>
		/// Moves NextInvokeTime on to the next time the schedule runs
		/// </summary>
		internal abstract void CalculateNextInvokeTime();

		public string Name
		{
			get { return m_name; }
		}

		public ScheduleType Type
		{
			get { return m_type; }
		}

		public DateTime StartTime
		{
			get { return m_startTime; }
		}

		public DateTime NextInvokeTime
		{
			get { return m_nextTime; }
		}

		public bool Active
		{
			get { return m_active; }
			set { m_active = value; }
		}

		/// <summary>
		/// Whether a handler runs the schedule when it is due
		/// </summary>
		internal bool HasTrigger
		{
			get { return OnTrigger != null; }
		}

		public int Interval
		{
			get { return m_interval; }
			set { m_interval = value; }
		}

		/// <summary>
		/// Start and end of the daily time range; written to schedule.lst
		/// </summary>
		internal TimeSpan FromTime
		{
			get { return m_fromTime; }
		}

		internal TimeSpan ToTime
		{
			get { return m_toTime; }
		}

		public bool IsInvokeTimeInTimeRange()
		{
			return m_nextTime.TimeOfDay >= m_fromTime && m_nextTime.TimeOfDay <= m_toTime;
		}

		public bool CanInvokeOnNextWeekDay()
		{
			return WeekDayActive(m_nextTime.DayOfWeek);
		}

		public bool WeekDayActive(DayOfWeek day)
		{
			return m_weekDays[(int)day];
		}

		public void SetWeekDay(DayOfWeek day, bool active)
		{
			m_weekDays[(int)day] = active;
		}

		/// <summary>
		/// Raises OnTrigger; the scheduler calls it when the schedule is due
		/// </summary>
		internal void Trigger()
		{
			if (OnTrigger != null)
				OnTrigger(m_name);
		}

		/// <summary>
		/// Orders schedules by the time they run next
		/// </summary>
		public int CompareTo(object obj)
		{
			return m_nextTime.CompareTo(((Schedule)obj).m_nextTime);
		}
	}
}
