/*
 * Drives one scheduled backup from launch to exit. On first show it loads the named user's
 * settings and the schedule's .sbl backup list, then hands the list to a BackgroundWorker that
 * runs Backup.BackupFile off the UI thread. Progress events are relayed through ReportProgress to
 * the bar and label, while the space and failed-file events record a failureReason. Finish shows
 * the outcome, sends the mail and closes, whether reached on an early failure or after the worker
 * completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using JalneTia.BusinessLayer;
using JalneTia.Configuration;

namespace JalneTia.ScheduleInstance
{
    /// <summary>
    /// Runs one due scheduled backup: loads the user, backs up the schedule's saved backup list,
    /// mails the result and closes.
    /// </summary>
    public partial class MainForm : Form
    {
        // User name, schedule name, type, start time and next time, as the tray program passes them.
        private string[] _commandLineArgs = new string[0];
        private string scheduleName = string.Empty;
        /// <summary>
        /// Empty means no failure so far; any text here makes the run count as failed and is sent
        /// in the mail.
        /// </summary>
        private string failureReason = string.Empty;

        public MainForm()
        {
            InitializeComponent();
        }

        public string[] CommandLineArgs
        {
            set { _commandLineArgs = value; }
        }

        private string Argument(int index)
        {
            return index < _commandLineArgs.Length ? _commandLineArgs[index].Trim() : string.Empty;
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            scheduleName = Argument(1);
            lblTitle.Text = "Scheduled Backup: " + scheduleName;
            List<FileDetail> fileList = null;
            try
            {
                LoadUser(Argument(0));
                fileList = BackupList.DeSerialize(GlobalSettings.Instance.CurrentUserFolderPath + scheduleName + ".sbl").FileList;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                failureReason = ex.Message;
            }
            // A null list means loading threw and failureReason already holds the message; an
            // empty list means there is nothing to back up. In either case the worker is never
            // started.
            if (fileList == null || fileList.Count == 0)
            {
                if (failureReason.Length == 0)
                    failureReason = "The backup list of this schedule is empty.";
                Finish(false);
                return;
            }
            bwBackup.RunWorkerAsync(fileList);
        }

        /// <summary>
        /// Loads the user's folder, user, global and preference settings, as the tray program does.
        /// </summary>
        private void LoadUser(string userName)
        {
            // UserSettings.DeSerialize takes no path, so both paths are set on the current
            // Instance first. Instance is then replaced by the one read from the user's
            // gblset.config, and the user settings read earlier are attached to it.
            GlobalSettings.Instance.ApplicationPath = Application.StartupPath + Path.DirectorySeparatorChar;
            GlobalSettings.Instance.CurrentUserFolderPath = Application.StartupPath + Path.DirectorySeparatorChar + userName + Path.DirectorySeparatorChar;
            UserSettings userSettings = UserSettings.DeSerialize();
            GlobalSettings.Instance = GlobalSettings.DeSerialize(GlobalSettings.Instance.CurrentUserFolderPath + "gblset.config");
            GlobalSettings.Instance.UserSettings = userSettings;
            GlobalSettings.Instance.PreferenceSettings = PreferenceSettings.DeSerialize();
        }

        private void bwBackup_DoWork(object sender, DoWorkEventArgs e)
        {
            Backup backup = new Backup();
            backup.WSProgress += new JalneTiaEventHandler(backup_WSProgress);
            backup.UpdateUsedSpace += new JalneTiaUsedSpaceEventHandler(backup_UpdateUsedSpace);
            backup.FileSizeExceededAvailableSpace += new JalneTiaFileSizeExceededEventHandler(backup_FileSizeExceededAvailableSpace);
            backup.LastBackupFile += new JalneTiaLastBackupFileEventHandler(backup_LastBackupFile);
            // The handlers above run on the worker thread. Passing true marks the upload as
            // scheduled, and whatever BackupFile returns becomes e.Result.
            e.Result = backup.BackupFile((List<FileDetail>)e.Argument, true, backup.GetScheduledBackupInfoFile());
        }

        private void backup_WSProgress(string guid, int progressPercentage, string message)
        {
            // ProgressBar.Value throws outside 0 to 100, so the value is clamped, e.g. 105 becomes
            // 100 and -3 becomes 0.
            bwBackup.ReportProgress(Math.Max(0, Math.Min(100, progressPercentage)), Path.GetFileName(guid) + "  " + message);
        }

        private void bwBackup_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbProgress.Value = e.ProgressPercentage;
            lblStatus.Text = Convert.ToString(e.UserState);
        }

        private string backup_UpdateUsedSpace(string locallyCalculatedUsedSpace)
        {
            return string.Empty;
        }

        // Nobody is there to ask: a file larger than the space left is skipped.
        private bool backup_FileSizeExceededAvailableSpace(string remainingSpace)
        {
            // Recording a reason marks the whole run failed even if BackupFile still returns true.
            failureReason = "Not enough space left in your account (" + remainingSpace + " free); some files were skipped.";
            return true;
        }

        private void backup_LastBackupFile(string lastBackupFile)
        {
            failureReason = "The file " + lastBackupFile + " could not be backed up.";
        }

        private void bwBackup_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ErrorLogger.Write(e.Error);
                failureReason = e.Error.Message;
            }
            // RunWorkerCompletedEventArgs.Result throws when Error is set, so the Error test must
            // come first. Success needs no error, a true result and no reason recorded by the
            // handlers.
            Finish(e.Error == null && (bool)e.Result && failureReason.Length == 0);
        }

        /// <summary>
        /// Mails the result (when the user asked for mail) and closes.
        /// </summary>
        private void Finish(bool isSuccessful)
        {
            lblStatus.Text = isSuccessful ? "Backup completed." : "Backup failed: " + failureReason;
            Application.DoEvents();
            try
            {
                // A mail error is only logged, so Close still runs; failureReason is empty on
                // success.
                JalneTia.BusinessLayer.CommonFunction.NotifyByMail(string.Empty, string.Empty,
                    isSuccessful ? MailType.ScheduleBackupSuccess : MailType.ScheduleBackupFailure,
                    new string[] { scheduleName, Argument(2), Argument(3), Argument(4), failureReason });
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            Close();
        }
    }
}
