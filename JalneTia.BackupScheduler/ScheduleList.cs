using System;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using JalneTia.Configuration;

namespace JalneTia.BackupScheduler
{   
    /// <summary>
	/// A Schedule list representing a list of Schedules
	/// Used in serialization and deserialization purposes
	/// </summary>
	public sealed class ScheduleList
	{
		/// <summary>
		/// Holds Schedule objects. SerializeToXML casts every element to Schedule, so anything else
		/// in the list throws while saving.
		/// </summary>
		private System.Collections.ArrayList m_schedulesList =  new System.Collections.ArrayList();

        public System.Collections.ArrayList ScheduleArrayList
		{
			get
			{
				return m_schedulesList;
			}
			set
			{
				m_schedulesList = value;
			}
        }

        /// <summary>
        /// Serialize the scheduler's schedule list into an XML file
        /// on the disk
        /// </summary>
        /// <param name="IsSchedulerWindowAction">Also write the temporary copy used by the scheduler window</param>
        public static void Serialize(bool IsSchedulerWindowAction)
        {
            ScheduleList scheduleList = new ScheduleList();
            // Get the list of schedules invoked by the scheduler
            scheduleList.ScheduleArrayList = Scheduler.GetScheduleList();

            // Without a user folder nothing is written, including the temporary copy.
            if (string.IsNullOrEmpty(GlobalSettings.Instance.CurrentUserFolderPath))
            {
                return;
            }

            // The file name is appended with no separator, so CurrentUserFolderPath must already
            // end with one.
            string strInvokerFilePath = GlobalSettings.Instance.CurrentUserFolderPath + "schedule.lst";
            SerializeToXML(scheduleList, strInvokerFilePath);

            if (IsSchedulerWindowAction)
            {
                // Same content as schedule.lst, written to a separate file for the scheduler
                // window.
                string strWindowFilePath = GlobalSettings.Instance.CurrentUserFolderPath + "scheduletmp.lst";
                SerializeToXML(scheduleList, strWindowFilePath);
            }
        }

		/// <summary>
		/// Deserialize the schedule list from an XML file
		/// on the disk and cache it in to the scheduler
		/// </summary>
		public static void DeSerialize()
		{
            // The scheduler is still given an empty list, so any list it held before is replaced.
            if (string.IsNullOrEmpty(GlobalSettings.Instance.CurrentUserFolderPath))
            {
                Scheduler.SetScheduleList(new ArrayList());
                return;
            }

			string strFilePath = GlobalSettings.Instance.CurrentUserFolderPath + "schedule.lst";	
			
			#region For XML Deserialization
			DeserializeFromXML(strFilePath);
			#endregion 
			
		}
		
		/// <summary>
		/// Serialize the given schedule list into an XML file
		/// on the disk
		/// </summary>
		/// <param name="scheduleList">ScheduleList to serialize</param>
        private static void SerializeToXML(ScheduleList scheduleList, String filePath)
        {
            String schName = String.Empty;
            String schType = String.Empty;
            String schActive = String.Empty;
            String schInterval = String.Empty;
            String schInvokeTime = String.Empty;
            String schStartTime = String.Empty;


            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

            // Because the old file is deleted first, an exception in Save leaves no schedule file
            // at this path.
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }

            System.Xml.XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "", "yes");
            System.Xml.XmlNode root, element;
            System.Xml.XmlElement child;
            System.Xml.XmlAttribute attr;

           root = doc.CreateElement("ScheduleList");
            doc.AppendChild(root);

            foreach (Schedule sch in scheduleList.ScheduleArrayList)
            {
                schName = sch.Name;
                schType = sch.Type.ToString();
                schActive = sch.Active.ToString();
                schInterval = sch.Interval.ToString();
                // The 12-hour pattern with tt must be parsed back with the identical pattern. Both
                // calls use the invariant culture's separators and AM/PM designators, so a culture
                // with empty designators keeps the half day; e.g. 14:05:00 is written as 02:05:00 PM.
                schInvokeTime = sch.NextInvokeTime.ToString("MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
                // startTime is also written from NextInvokeTime. On load it becomes the start time
                // of the rebuilt schedule.
                schStartTime = sch.NextInvokeTime.ToString("MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);

                //"MM/dd/yyyy HH:mm:ss" Don't work because client PC may work in NON 24 hours format then saving would
                // provide error, if load PC worked in 24 hour format.

                child = doc.CreateElement("Schedule");

                attr = doc.CreateAttribute("name");
                attr.InnerText = schName;
                child.Attributes.Append(attr);

                attr = doc.CreateAttribute("type");
                attr.InnerText = schType;
                child.Attributes.Append(attr);

                attr = doc.CreateAttribute("active");
                attr.InnerText = schActive;
                child.Attributes.Append(attr);

                attr = doc.CreateAttribute("interval");
                attr.InnerText = schInterval;
                child.Attributes.Append(attr);

                attr = doc.CreateAttribute("nextInvokeTime");
                attr.InnerText = schInvokeTime;
                child.Attributes.Append(attr);

                attr = doc.CreateAttribute("startTime");
                attr.InnerText = schStartTime;
                child.Attributes.Append(attr);

                attr = doc.CreateAttribute("weekDays");
                // Empty for every type but DAILY and INTERVAL. Only their branches of
                // DeserializeFromXML read it.
                attr.InnerText = WeekDays(sch);
                child.Attributes.Append(attr);

                // The daily time range; only the INTERVAL branch of DeserializeFromXML reads it.
                attr = doc.CreateAttribute("fromTime");
                attr.InnerText = sch.FromTime.ToString();
                child.Attributes.Append(attr);

                attr = doc.CreateAttribute("toTime");
                attr.InnerText = sch.ToTime.ToString();
                child.Attributes.Append(attr);

                root.AppendChild(child);
            }
            doc.Save(filePath);
            doc = null;
        }

        /// <summary>
        /// Seven comma-separated values, Sunday first. The order must match the indexes read in
        /// SetScheduleWeekDays.
        /// </summary>
        private static String WeekDays(Schedule sc)
        {
            if(sc.Type == ScheduleType.DAILY || sc.Type == ScheduleType.INTERVAL)
            {
                String strSavedWeeks = String.Empty;
                strSavedWeeks +=  sc.WeekDayActive(DayOfWeek.Sunday) + ",";
                strSavedWeeks += sc.WeekDayActive(DayOfWeek.Monday) + ",";
                strSavedWeeks += sc.WeekDayActive(DayOfWeek.Tuesday) + ",";
                strSavedWeeks += sc.WeekDayActive(DayOfWeek.Wednesday) + ",";
                strSavedWeeks += sc.WeekDayActive(DayOfWeek.Thursday) + ",";
                strSavedWeeks += sc.WeekDayActive(DayOfWeek.Friday) + ",";
                strSavedWeeks += sc.WeekDayActive(DayOfWeek.Saturday);
                return strSavedWeeks;
            }
            return String.Empty;
        }

        /// <summary>
        /// Deserialize the schedule list from an XML file
        /// on the disk and cache it in to the scheduler
        /// </summary>
        /// <param name="filePath">XML file to read</param>
        private static void DeserializeFromXML(string filePath)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

            // A missing file loads as an empty list rather than an error.
            if (System.IO.File.Exists(filePath).Equals(false))
            {
                Scheduler.SetScheduleList(new ArrayList());
                return;
            }

            // A malformed file throws here, before SetScheduleList, so the scheduler keeps its
            // previous list.
            doc.Load(filePath);
            String strXPath = "ScheduleList/Schedule";
            // The path is relative to the document, so the root element must be ScheduleList, as
            // SerializeToXML writes it.
            System.Xml.XmlNodeList nodeListSchBackup = doc.SelectNodes(strXPath);
            System.Collections.ArrayList schList = new System.Collections.ArrayList();


            string schName = String.Empty;
            string schActive = String.Empty;
            string schInterval = String.Empty;
            string schInvokeTime = String.Empty;
            string schStartTime = String.Empty;
            string schWeekDays = String.Empty;
            Schedule sch;


            foreach (System.Xml.XmlNode node in nodeListSchBackup)
            {
                // Every attribute must exist. A missing one returns null and the InnerText call
                // throws, which aborts the whole load.
                schName = node.Attributes["name"].InnerText;
                schActive = node.Attributes["active"].InnerText;
                schInterval = node.Attributes["interval"].InnerText;
                schInvokeTime = node.Attributes["nextInvokeTime"].InnerText;
                schStartTime = node.Attributes["startTime"].InnerText;
                schWeekDays = node.Attributes["weekDays"].InnerText;

                sch = null;
                // Types without a case here leave sch null, and that null is still added to the
                // list below.
                switch (node.Attributes["type"].InnerText)
                {
                    case "ONETIME":
                        OneTimeSchedule otSch = new OneTimeSchedule(schName,
                                                                    ParseTime(schStartTime));
                        // Matched case-insensitively against TRUE. Any other text, including
                        // empty, gives an inactive schedule.
                        otSch.Active = (schActive.ToUpper()=="TRUE")? true : false ;
                        sch = otSch;
                        break;

                    case "DAILY":
                        DailySchedule dailySch = new DailySchedule(schName,
                                                                   ParseTime(schStartTime));
                        dailySch.Active = (schActive.ToUpper()=="TRUE")? true : false ;
                        sch = dailySch;
                        SetScheduleWeekDays(sch, schWeekDays);
                        break;

                    case "WEEKLY":
                        WeeklySchedule weeklySch = new WeeklySchedule(schName,
                                                                      ParseTime(schStartTime));
                        weeklySch.Active = (schActive.ToUpper()=="TRUE")? true : false ;
                        sch = weeklySch;
                        break;

                    case "MONTHLY":
                        MonthlySchedule monthlySch = new MonthlySchedule(schName,
                                                                           ParseTime(schStartTime));
                        monthlySch.Active = (schActive.ToUpper()=="TRUE")? true : false ;
                        sch = monthlySch;
                        break;

                    case "INTERVAL":
                        // One saved without its time range or week days keeps the whole day and
                        // every day.
                        IntervalSchedule intervalSch = new IntervalSchedule(schName, ParseTime(schStartTime), Int32.Parse(schInterval),
                            (node.Attributes["fromTime"] == null) ? TimeSpan.Zero : TimeSpan.Parse(node.Attributes["fromTime"].InnerText, CultureInfo.InvariantCulture),
                            (node.Attributes["toTime"] == null) ? TimeSpan.FromDays(1) : TimeSpan.Parse(node.Attributes["toTime"].InnerText, CultureInfo.InvariantCulture));
                        intervalSch.Active = (schActive.ToUpper()=="TRUE")? true : false ;
                        sch = intervalSch;
                        if (schWeekDays.Length > 0)
                            SetScheduleWeekDays(sch, schWeekDays);
                        break;
                }

                schList.Sort();
                schList.Add(sch);
            }

            Scheduler.SetScheduleList(schList);
        }

        /// <summary>
        /// Reads a time as SerializeToXML writes it. One written in the current culture's form,
        /// as schedule files were before, is read in that form.
        /// </summary>
        private static DateTime ParseTime(String time)
        {
            DateTime parsed;
            if (DateTime.TryParseExact(time, "MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
                return parsed;
            return DateTime.ParseExact(time, "MM/dd/yyyy hh:mm:ss tt", null);
        }

        private static void SetScheduleWeekDays(Schedule sc, String WeekDays)
        {
            // WeekDays must hold at least seven comma-separated entries, or indexing throws. Each
            // day is enabled only if its entry reads TRUE, ignoring case.
            sc.SetWeekDay(DayOfWeek.Sunday, (WeekDays.Split(',')[0].ToUpper() == "TRUE") ? true : false);
            sc.SetWeekDay(DayOfWeek.Monday, (WeekDays.Split(',')[1].ToUpper() == "TRUE") ? true : false);
            sc.SetWeekDay(DayOfWeek.Tuesday, (WeekDays.Split(',')[2].ToUpper() == "TRUE") ? true : false);
            sc.SetWeekDay(DayOfWeek.Wednesday, (WeekDays.Split(',')[3].ToUpper() == "TRUE") ? true : false);
            sc.SetWeekDay(DayOfWeek.Thursday, (WeekDays.Split(',')[4].ToUpper() == "TRUE") ? true : false);
            sc.SetWeekDay(DayOfWeek.Friday, (WeekDays.Split(',')[5].ToUpper() == "TRUE") ? true : false);
            sc.SetWeekDay(DayOfWeek.Saturday, (WeekDays.Split(',')[6].ToUpper() == "TRUE") ? true : false);
        }
    }
}
