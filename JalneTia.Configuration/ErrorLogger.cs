/*
 * Appends one timestamped line per exception to Applog.txt in the application folder, optionally
 * tagged with a caller-supplied message. Any failure while building or writing the entry is
 * swallowed, so logging never throws to the caller.
 */
using System;
using System.IO;

namespace JalneTia.Configuration
{
    public static class ErrorLogger
    {
        #region - Write Methods -
        public static void Write(Exception exception)
        {
            WriteText(exception, null);
        }

        public static void Write(Exception exception, string customMessage)
        {
            WriteText(exception, customMessage);
        }

        #endregion


        internal static void  WriteText(Exception exception, string customMessage)
        {
            try
            {
                string logFilePath = GlobalSettings.Instance.ApplicationPath;

                string error = exception.Message.ToString();
                // TargetSite is null for an exception that was never thrown; this line then
                // throws, and the empty catch drops the entry.
                string location = exception.TargetSite.Name.ToString() + " of " + exception.TargetSite.DeclaringType.Name.ToString();

                string logMessage;
                if (string.IsNullOrEmpty(customMessage))
                {
                    logMessage = "Error `" + error + "` Occured at `" + location + "` On `" + DateTime.Now.ToString();
                }
                else
                {
                    logMessage = "Error `" + error + "` Occured at `" + location + "` On `" + DateTime.Now.ToString() + "` Assembly `" + customMessage;
                }

                System.IO.StreamWriter sw;

                // Both branches end the entry with a line break, so each error stays on its own
                // line whether the file is new or already exists.
                if (!System.IO.File.Exists(System.IO.Path.Combine(logFilePath, "Applog.txt")))
                {
                    sw = System.IO.File.CreateText(System.IO.Path.Combine(logFilePath, "Applog.txt"));
                    sw.WriteLine(logMessage);
                    sw.Close();
                }
                else
                {
                    System.IO.File.AppendAllText(System.IO.Path.Combine(logFilePath, "Applog.txt"), logMessage + "\r\n");
                }

            }
            catch 
            {
                //Do nothing
            }
        }
    }
}
