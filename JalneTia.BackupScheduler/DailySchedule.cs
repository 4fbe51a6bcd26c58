using System;

namespace JalneTia.BackupScheduler
{
	/// <summary>
	/// Daily schedule that is invoked daily
	/// </summary>
	public class DailySchedule : Schedule
	{
		public DailySchedule()
		{}

		public DailySchedule(string name, DateTime startTime) : base(name, startTime, ScheduleType.DAILY)
		{}

		/// <summary>
		/// Always advances at least one day and keeps the time of day. It then steps a day at a
		/// time until CanInvokeOnNextWeekDay accepts the date.
		/// </summary>
		internal override void CalculateNextInvokeTime()
		{
			// Increment the next invoke time by date + 1
			m_nextTime = m_nextTime.AddDays(1);

			// Check if the next invoke date matches the week day
			while (!CanInvokeOnNextWeekDay())
				// Increment the next invoke time date by one day
				m_nextTime = m_nextTime.AddDays(1);
		}
	}
}
