using System;

namespace JalneTia.BackupScheduler
{
	/// <summary>
	/// Schedule that is invoked repeatedly at a fixed interval within a daily time range
	/// </summary>
	public class IntervalSchedule : Schedule 
	{
		public IntervalSchedule()
		{}

		public IntervalSchedule(string name, DateTime startTime, int secs, TimeSpan fromTime, 
            TimeSpan toTime) : base(name, startTime, ScheduleType.INTERVAL)
		{
			m_fromTime = fromTime;
			m_toTime = toTime;
			// Interval is in seconds and is added to the next time on every run.
			Interval = secs;
		}

		internal override void CalculateNextInvokeTime()
		{
			// Update the next invoke time with the required duration 
			// to next invoke
			m_nextTime = m_nextTime.AddSeconds(Interval);	
			// Example with a window of 08:00 to 18:00: 07:30 is moved forward 1800 s to 08:00.
			// 18:30 is moved 19800 + 28800 s to 08:00 the next day.
			if(!IsInvokeTimeInTimeRange())
            {
               // If the next invoke time does not fall into the time range
               // the next invoke time should be modified accordingly
                if(m_nextTime.TimeOfDay < m_fromTime)
                    m_nextTime = m_nextTime.AddSeconds(m_fromTime.TotalSeconds - m_nextTime.TimeOfDay.TotalSeconds);
                else
                    m_nextTime = m_nextTime.AddSeconds((86400 - m_nextTime.TimeOfDay.TotalSeconds) + m_fromTime.TotalSeconds);
            }

			// Check if the next invoke date matches the week day
			while (!CanInvokeOnNextWeekDay())
				// Increment the next invoke time date by one day 
				// Note: Interval time will not be affected since 
				// the time part of the next invoke time will be untouched
				m_nextTime = m_nextTime.AddDays(1);
		}
	}
}
