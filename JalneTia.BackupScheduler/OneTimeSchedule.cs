using System;

namespace JalneTia.BackupScheduler
{
	/// <summary>
	///  Schedules supporting one time backup interval
	/// </summary>
	public class OneTimeSchedule : Schedule
	{
		public OneTimeSchedule()
		{
		}

		/// <summary>
		/// Runs once. Afterwards CalculateNextInvokeTime moves the next time to DateTime.MaxValue,
		/// past any real time.
		/// </summary>
		public OneTimeSchedule(string name, DateTime startTime) : base(name, startTime, ScheduleType.ONETIME)
		{}
		
		/// <summary>
		/// Called to update the next time at which the
		/// backup job should be invoked
		/// </summary>
		internal override void CalculateNextInvokeTime()
		{
			// Since a one time only job, it cannot be invoked again.
			// Hence setting the next invoke time to be the last time
			m_nextTime = DateTime.MaxValue;
		}
	}
}
