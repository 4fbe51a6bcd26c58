using System;

namespace JalneTia.SchedulerUI
{
    /// <summary>
    /// The tray icon's chart. frmBase only constructs it: nothing is drawn on the icon.
    /// </summary>
    public class NotifyIconChart
    {
        public NotifyIconChart()
        {
        }
    }
}
