/*
 * Runs the main form only when command-line arguments are given, passing them to it as
 * '|'-separated segments; with none it exits without showing a window, and exceptions that reach
 * Main are shown in a message box.
 */
namespace JalneTia.ScheduleInstance
{
    using System;
    using System.Windows.Forms;

    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                Application.SetCompatibleTextRenderingDefault(false);
                MainForm objMain = new MainForm();
                if(args.Length > 0)
                               {                
                                    string strArgs = string.Empty;
                                    foreach (string arg in args)
                                            strArgs += arg + " ";
                                    // Args "a" and "b|c" join to "a b|c " and split into "a b" and
                                    // "c ", so the last segment keeps a trailing space.
                                    objMain.CommandLineArgs = strArgs.Split('|');
                                                   
                                     Application.Run(objMain);
                               }
                               else
                                    Application.Exit();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
