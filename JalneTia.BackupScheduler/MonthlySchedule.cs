using System;

namespace JalneTia.BackupScheduler
{
	/// <summary>
	/// Monthly schedule supports the backup monthly basis
	/// </summary>
	public class MonthlySchedule : Schedule
	{
		public MonthlySchedule()
		{}

		/// <summary>
		/// AddMonths clamps to the month's last day. The 31st becomes the 30th in a 30-day month,
		/// and later months keep the 30th.
		/// </summary>
		public MonthlySchedule(string name, DateTime startTime) : base(name, startTime, ScheduleType.MONTHLY)
		{}

		/// <summary>
		/// Called to update the next time at which the
		/// backup job should be invoked
		/// </summary>
		internal override void CalculateNextInvokeTime()
		{
			// Increment backup month count 
			// to next invoke
			m_nextTime = m_nextTime.AddMonths(1);
		}
	}
}
