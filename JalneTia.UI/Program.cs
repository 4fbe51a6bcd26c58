/*
 * Starts the application by recording the detected operating system and startup folder in
 * GlobalSettings, registering Explorer context-menu entries for files and folders, and then
 * showing the login form. On Windows it first enables visual styles and resolves duplicate running
 * copies by process name, and it opens the login form only if that check returns true. Registry
 * failures are ignored, and login-form exceptions are logged only on the Windows path.
 */
using System;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using JalneTia.Configuration;
using JalneTia.Controls;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;

namespace JalneTia.UI
{
    public static class Program
    {
        /// <summary>
        /// These are registry paths under HKEY_CLASSES_ROOT. The '*' keys add the verb for every
        /// file type and the 'Folder' keys add it for folders. Each verb key's default value is its
        /// menu text, and its command subkey's default value is the program to launch.
        /// </summary>
        private const string MenuName = "*\\shell\\NewMenuOption";
        public const string Command = "*\\shell\\NewMenuOption\\command";
        private const string MenuNameFolder = "Folder\\shell\\NewMenuOption";
        public const string CommandFolder = "Folder\\shell\\NewMenuOption\\command";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // This must be set before the branch below, which reads the stored value.
            GlobalSettings.Instance.OperatingSystem = GetOperatingSystemInfo();
            // The trailing separator lets other code append a file name directly to
            // ApplicationPath.
            GlobalSettings.Instance.ApplicationPath = Application.StartupPath + Path.DirectorySeparatorChar;

            // This runs on every start and on every platform; registry exceptions are swallowed
            // inside, so startup continues.
            AddExplorerMenu();
            if (GlobalSettings.Instance.OperatingSystem == OS.MicrosoftWindows)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // A false result means the user declined or the other copies could not be killed,
                // and Main then returns without showing the login form.
                if (true == HandlePreviousInstance())
                {
                    try
                    {
                        Application.Run(new frmLogin());
                    }
                    catch (Exception exc)
                    {
                        ErrorLogger.Write(exc);
                    }
                }
            }
            else
            {
                // On non-Windows platforms there is no duplicate check and no visual styles, and
                // exceptions from the form are not caught here.
                Application.Run(new frmLogin());
            }
        }

        private static void AddExplorerMenu()
        {
            RegistryKey regKey = null;
            RegistryKey regKeyCommand = null;
            try
            {
                // CreateSubKey opens the key if it already exists, so repeated starts rewrite the
                // same values instead of failing.
                regKey = Registry.ClassesRoot.CreateSubKey(MenuName);
                if (regKey != null)
                    regKey.SetValue("", "Backup with ICUbackup");

                regKeyCommand = Registry.ClassesRoot.CreateSubKey(Command);
                if (regKeyCommand != null)
                    regKeyCommand.SetValue("", Application.ExecutablePath);


                // The file-type keys are closed here, before regKey and regKeyCommand take the
                // folder keys, which the finally block closes.
                if (regKey != null)
                    regKey.Close();
                if (regKeyCommand != null)
                    regKeyCommand.Close();
                regKey = Registry.ClassesRoot.CreateSubKey(MenuNameFolder);
                if (regKey != null)
                    regKey.SetValue("", "Backup with ICUbackup");

                regKeyCommand = Registry.ClassesRoot.CreateSubKey(CommandFolder);
                if (regKeyCommand != null)
                    regKeyCommand.SetValue("", Application.ExecutablePath);
            }
            catch (Exception) { }
            finally
            {
                if (regKey != null)
                    regKey.Close();
                if (regKeyCommand != null)
                    regKeyCommand.Close();
            }

        }

        private static void RemoveExplorerMenu()
        {
            try
            {
                RegistryKey regKeyCommand = Registry.ClassesRoot.OpenSubKey(Command);
                if (regKeyCommand != null)
                {
                    regKeyCommand.Close();
                    // The command subkey is deleted before its parent because DeleteSubKey throws
                    // while a key still has subkeys. Only the '*' keys are handled here.
                    Registry.ClassesRoot.DeleteSubKey(Command);
                }

                RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(MenuName);
                if (regKey != null)
                {
                    regKey.Close();
                    Registry.ClassesRoot.DeleteSubKey(MenuName);
                }
            }
            catch (Exception) { }
            finally { }
        }

        private static bool HandlePreviousInstance()
        {
            // The same-name list includes the current process, so a count above one means another
            // copy is running.
            string ProcessName = Process.GetCurrentProcess().ProcessName;
            Process[] RunningProcesses = Process.GetProcessesByName(ProcessName);

            if (RunningProcesses.Length > 1)
            {
                if (DialogResult.Yes == MessageBox.Show("Application is already running. Do you wish to close the already running instance and start afresh?", "System Message", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                {
                    try
                    {
                        DateTime dt = DateTime.MinValue;
                        int i = 0;
                        int newest = 0;

                        // The loop keeps the latest-started process and kills every other one,
                        // including the current process if it is older. For example, with start
                        // times 1, 3 and 2: the first sets dt=1; the second is later, so index 0
                        // is killed and newest becomes 1; the third is earlier, so it is killed,
                        // and the process started at 3 survives.
                        foreach (Process p in RunningProcesses)
                        {
                            if (i == 0)
                            {
                                dt = p.StartTime;
                                i++;
                            }
                            else
                            {
                                if (dt < p.StartTime)
                                {
                                    // newest is the entry whose start time is held in dt.
                                    RunningProcesses[newest].Kill();
                                    dt = p.StartTime;
                                    newest = i;
                                }
                                else
                                {
                                    RunningProcesses[i].Kill();
                                }
                                i++;
                            }
                        }
                        // This is reached only when every StartTime read and Kill call succeeded;
                        // any failure goes to the catch below.
                        return true;
                    }
                    catch (Exception exc)
                    {
                        ErrorLogger.Write(exc);
                        MessageBox.Show("Could not close the already running instance of the application. Please try to close it by means of Windows Task Manager.", "System Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    // The user chose No. Returning false keeps Main from calling Application.Run.
                    Application.Exit();
                    Application.DoEvents();
                    return false;
                }
            }
            return true;
        }

        private static OS GetOperatingSystemInfo()
        {
            string s = Environment.OSVersion.Platform.ToString();

            // Only the first letter of the PlatformID name is checked. Win32NT, Win32Windows and
            // WinCE map to Windows, Unix maps to Linux and MacOSX maps to Macintosh; any other
            // letter gives Unknown.
            switch (s.Substring(0, 1).ToUpper())
            {
                case "W":
                    return OS.MicrosoftWindows;
                case "U":
                case "L":
                    return OS.Linux;
                case "M":
                    return OS.Macintosh;
                default:
                    return OS.Unknown;
            }
        }
    }
}
