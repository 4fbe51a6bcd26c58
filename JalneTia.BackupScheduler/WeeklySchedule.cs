using System;

namespace JalneTia.BackupScheduler
{
	/// <summary>
	/// Schedule supports the weekly backup  
	/// </summary>
	public class WeeklySchedule : Schedule
	{
		public WeeklySchedule()
		{}

		public WeeklySchedule(string name, DateTime startTime) : base(name, startTime, ScheduleType.WEEKLY)
		{}
        
		/// <summary>
		/// Ignores the weekday settings. The day of week and time of day stay those of the previous
		/// next time.
		/// </summary>
		internal override void CalculateNextInvokeTime()
		{
			// Since the backup job is performed weekly, increment the 7 days
			m_nextTime = m_nextTime.AddDays(7);
		}

    }
}
