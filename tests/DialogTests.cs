/*
 * Runs the client's dialogs against a StandInServer the way a user would. Each test clears
 * GlobalSettings, signs in with a temp application folder, backs files up through BackupOperation,
 * opens forms and clicks their buttons. A button that opens a modal window blocks PerformClick
 * until that window closes, so Answerer's UI-thread timer answers such windows from inside their
 * message loop. It records captions and closed form names for the asserts. Dispose disposes the
 * Answerer first, which closes any open forms, then stops the server and clears the shared
 * settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JalneTia.BusinessLayer;
using JalneTia.Configuration;
using JalneTia.FileTransferLibrary;
using JalneTia.ServiceLayer;
using JalneTia.UI;
using Xunit;

namespace JalneTia.Tests
{
    /// <summary>
    /// The backup client's dialogs (JalneTia.UI), signed in to the stand-in and driven through their
    /// buttons. Message boxes and the key window they open are answered by an Answerer.
    /// </summary>
    public class DialogTests : IDisposable
    {
        private readonly StandInServer server = new StandInServer();
        /// <summary>
        /// The trailing separator matches how ApplicationPath and the workspace folder below are
        /// given.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dlg-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly string restoreFolder;
        private readonly Answerer answerer = new Answerer();

        public DialogTests()
        {
            restoreFolder = Path.Combine(folder, "restored");
            Directory.CreateDirectory(restoreFolder);
            // Signed in as frmLogin does it.
            GlobalSettings.Instance = null;
            GlobalSettings.Instance.ApplicationPath = folder;
            User user = new User();
            // Authenticate's result is handed straight to SaveUserInformation, and login
            // preferences are then saved, the same order frmLogin uses.
            user.SaveUserInformation(user.Authenticate(server.UserName, server.Password));
            user.SaveLoginPreferences(false, false, false, server.UserName, BusinessLayer.CommonFunction.PublicWebsiteURL());
            GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder = Path.Combine(folder, "workspace") + Path.DirectorySeparatorChar;
            GlobalSettings.Instance.PreferenceSettings.DefaultRestoreDirectory = restoreFolder;
            // Restores go to restoreFolder by default and replace any file already there.
            GlobalSettings.Instance.PreferenceSettings.IsOverwriteExistingFileInRestore = true;
        }

        public void Dispose()
        {
            answerer.Dispose();
            server.Dispose();
            GlobalSettings.Instance = null;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes the text to a file in the test folder and backs it up. It then syncs, so
        /// catalog-based lookups see the new version. Calling it twice with one name gives versions
        /// 1 and 2 of the same path.
        /// </summary>
        private string BackUp(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            BackupOperation backup = new BackupOperation();
            // An empty handler is attached to WSProgress before the backup runs.
            backup.WSProgress += delegate { };
            Assert.True(backup.BackupFile(path, false, string.Empty));
            // The catalog is fetched again, as a refresh of the restore tree does.
            GlobalSettings.Instance.IsServerSync = false;
            BusinessLayer.CommonFunction.SynchronizeServer(false, false, false);
            return path;
        }

        /// <summary>
        /// Shows the form without blocking. DoEvents then handles queued messages before the test
        /// reads or clicks the form's controls.
        /// </summary>
        private static T Open<T>(T form) where T : Form
        {
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Searches subfolders as well, and Single fails if the restore left no copy or more than
        /// one.
        /// </summary>
        private static string Restored(string restoreFolder, string name)
        {
            return File.ReadAllText(Directory.GetFiles(restoreFolder, name, SearchOption.AllDirectories).Single());
        }

        /// <summary>
        /// Syncs with the server first, so the answer reflects deletions just made rather than an
        /// older catalog.
        /// </summary>
        private static bool IsOnAccount(string path)
        {
            GlobalSettings.Instance.IsServerSync = false;
            BusinessLayer.CommonFunction.SynchronizeServer(false, false, false);
            return new FileHistory().LoadFileVersionHistory(path).Count > 0;
        }

        /// <summary>
        /// A fresh account asks for the restore folder; with asking turned off the default one is used.
        /// </summary>
        [Fact]
        public void FindRestoresAndDeletesAFileByPartOfItsName()
        {
            // A second file is backed up so the delete can be shown to remove only the file that
            // matched the search.
            string path = BackUp("quarterly-report.txt", "figures");
            string chosen = Path.Combine(folder, "chosen");
            BackUp("notes.txt", "other");
            int restores = 0;
            frmSearch search = Open(new frmSearch());
            // Counts each restore start; the handler returns true.
            search.RestoreOperationStarted += delegate { restores++; return true; };

            search.btnSearch.PerformClick();
            // Searching with an empty box must show a message box captioned "Nothing to search".
            Assert.Equal("Nothing to search", answerer.Captions.Last());

            // "REPORT" in upper case must still find quarterly-report.txt, so the match ignores
            // case.
            search.txtSearch.Text = "REPORT";
            search.btnSearch.PerformClick();
            // The second column of a result row holds the full local path.
            Assert.Equal(new[] { path }, search.lvSearchResult.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

            search.lvSearchResult.Items[0].Checked = true;
            // Prompting is on at first, so the folder browser opens and is answered with the
            // chosen folder.
            answerer.Folder = chosen;
            search.btnRestore.PerformClick();
            Assert.Equal("figures", Restored(chosen, "quarterly-report.txt"));
            frmPreference preference = Open(new frmPreference());
            Assert.True(preference.chkPromptForRestoreDirectory.Checked);
            Assert.StartsWith("Ask for a folder", preference.chkPromptForRestoreDirectory.Text);
            preference.chkPromptForRestoreDirectory.Checked = false;
            preference.btnSave.PerformClick();
            // With prompting now off, the second restore goes to the default folder without a
            // browser, and two restore starts have been counted.
            search.btnRestore.PerformClick();
            Assert.Equal(2, restores);
            Assert.Equal("figures", Restored(restoreFolder, "quarterly-report.txt"));

            // Answerer's default Yes confirms any question the delete asks.
            search.btnDelete.PerformClick();
            Assert.Equal(DialogResult.OK, search.DialogResult);
            Assert.False(IsOnAccount(path));
            Assert.True(IsOnAccount(Path.Combine(folder, "notes.txt")));
        }

        [Fact]
        public void VersionHistoryRestoresAnOlderVersionAndDeletesOne()
        {
            BackUp("plan.txt", "first");
            string path = BackUp("plan.txt", "second");
            frmVersionHistory history = new frmVersionHistory();
            history.Tag = path;
            Open(history);
            // The third column holds the version. The versions are sorted before comparing because
            // the list's order is not checked.
            Assert.Equal(new[] { "1", "2" }, history.lvFiles.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).OrderBy(v => v));

            ListViewItem first = history.lvFiles.Items.Cast<ListViewItem>().First(i => i.SubItems[2].Text == "1");
            first.Selected = true;
            // A fresh account has no default restore folder: the one asked for is used.
            GlobalSettings.Instance.PreferenceSettings.DefaultRestoreDirectory = string.Empty;
            answerer.Folder = restoreFolder;
            // The selected version 1 is restored into the folder the browser was answered with.
            history.btnRestore.PerformClick();
            Assert.Equal("first", Restored(restoreFolder, "plan.txt"));

            // The version still selected (1) is deleted, leaving only 2 on the account.
            history.btnDelete.PerformClick();
            Assert.Equal(DialogResult.OK, history.DialogResult);
            Assert.Equal(new[] { "2" }, new FileHistory().LoadFileVersionHistory(path).Select(f => f.Version));
        }

        /// <summary>
        /// The main window's Sync lists what the restore-tree refresh finds, on every try.
        /// </summary>
        [Fact]
        public void SynchronizeRemovesTheCheckedFilesGoneFromThisComputer()
        {
            string gone = BackUp("gone.txt", "old");
            string kept = BackUp("kept.txt", "new");
            // gone.txt is removed locally while both files stay backed up.
            File.Delete(gone);
            frmMain main = Open(new frmMain());
            // Sync is clicked only after the main window's loading panel is hidden.
            ClientTests.Until(() => !ClientTests.Get<Panel>(main, "pnlLoadingData").Visible);
            List<string> offered = new List<string>();
            // Collects the second-column path of every row the version history window offers.
            answerer.Seen = form => offered.AddRange(((frmVersionHistory)form).lvFiles.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
            // The first three windows are cancelled, so nothing is removed while the offers are
            // counted.
            answerer.Close["frmVersionHistory"] = DialogResult.Cancel;
            for (int i = 0; i < 3; i++)
            {
                // As while the refresh rewrites it: the list must wait for the refresh.
                File.Delete(GlobalSettings.Instance.CurrentUserFolderPath + "RestoreTree.XML");
                ClientTests.Click(main, "tsbSync");
            }
            // Each of the three tries must offer the deleted file once and never the kept one.
            Assert.Equal(new[] { gone, gone, gone }, offered);

            // This time the first row is checked and Synchronize is clicked before the window
            // closes with OK.
            answerer.Seen = delegate(Form form)
            {
                ((frmVersionHistory)form).lvFiles.Items[0].Checked = true;
                ((frmVersionHistory)form).btnSynchronize.PerformClick();
            };
            answerer.Close["frmVersionHistory"] = DialogResult.OK;
            ClientTests.Click(main, "tsbSync");
            Assert.False(IsOnAccount(gone));
            Assert.True(IsOnAccount(kept));
        }

        [Fact]
        public void BackupLimitWindowSearchesThenContinues()
        {
            int resumed = 0;
            frmMessageWindow window = Open(new frmMessageWindow());
            // Counts each resume; the handler returns true.
            window.BackupResumedAfterSearchAndDelete += delegate { resumed++; return true; };
            window.Message("The next file in Backup Queue is larger than the available disk space.");
            // The search window opened by Search and Delete is cancelled at once.
            answerer.Close["frmSearch"] = DialogResult.Cancel;

            window.btnSearchAndDelete.PerformClick();
            // Closed only gains a name when the form was shown modally and answered, so this
            // proves the search window opened.
            Assert.Contains("frmSearch", answerer.Closed);
            window.btnContinue.PerformClick();

            // Continue must resume exactly once and close the window with OK.
            Assert.Equal(1, resumed);
            Assert.Equal(DialogResult.OK, window.DialogResult);
        }

        [Fact]
        public void PreferencesAreSavedAndTheRestoreFolderIsUsed()
        {
            // The file is backed up before the preferences change, so the restore below uses the
            // new folder.
            string path = BackUp("letter.txt", "dear");
            string otherFolder = Path.Combine(folder, "elsewhere");
            Directory.CreateDirectory(otherFolder);
            frmPreference preference = Open(new frmPreference());
            preference.txtDefaultRestoreDirectory.Text = otherFolder;
            preference.chkCompressionAndEncryption.Checked = true;
            // The excluded folder is added checked, and is expected to be saved as a NameValue
            // with Value "True".
            preference.clbExcludedFolders.Items.Add(Path.Combine(folder, "cache"), true);
            // Prompting is off so the restore below uses the saved folder without a folder
            // browser.
            preference.chkPromptForRestoreDirectory.Checked = false;
            preference.btnSave.PerformClick();
            Assert.Equal(DialogResult.OK, preference.DialogResult);

            // Reads the preferences back from disk to prove Save wrote them, not just the
            // in-memory copy.
            PreferenceSettings saved = PreferenceSettings.DeSerialize();
            Assert.True(saved.IsEnableFileCompressionAndEncryption);
            NameValue excluded = saved.FullPathBasedExcludedFolderList.Single();
            Assert.Equal(Path.Combine(folder, "cache"), excluded.Name);
            Assert.Equal("True", excluded.Value);
            // RestoreFile with version "1" must put the file into the folder chosen in the dialog.
            Assert.True(new Restore().RestoreFile(path, "1", false));
            Assert.Equal("dear", File.ReadAllText(Path.Combine(otherFolder, "letter.txt")));
        }

        [Fact]
        public void CustomKeyIsStoredAndMarkedOnTheAccount()
        {
            // Answerer types this key into the key window and clicks its OK.
            answerer.Key = "s3cret";
            frmPreference preference = Open(new frmPreference());
            // The custom key button is clicked with the second tab selected.
            preference.tabPreference.SelectedIndex = 1;
            preference.btnCustomKey.PerformClick();

            Assert.Equal("Custom key set", answerer.Captions.Last());
            // The button is disabled once a key has been set.
            Assert.False(preference.btnCustomKey.Enabled);
            // The saved preferences hold the key encrypted, and decrypting it must give back the
            // key typed.
            Assert.Equal("s3cret", Configuration.CommonFunction.DecryptAccountInfo(PreferenceSettings.DeSerialize().EncKey));
            ArrayList info = new User().Authenticate(server.UserName, server.Password);
            // After a fresh Authenticate, element 11 of the returned list must read "True",
            // marking the account as using a custom key.
            Assert.Equal("True", info[11].ToString());
        }

        [Fact]
        public void ActivityLogListsActivitiesAndTheirFiles()
        {
            // Saves one Restore activity holding one file entry, which the log window must then
            // list.
            ActivityLog log = new ActivityLog();
            log.OperationType = OperationType.Restore.ToString();
            log.StartTime = log.EndTime = DateTime.Now.ToString();
            log.InnerDetails.Add(new InnerDetails { FileName = "/home/a.txt", FileSize = "3", FileVersion = "1", FileLastModified = "x", FileDestinationDirectory = "/tmp", OperationType = "Restore" });
            log.Save();
            frmActivityLog window = Open(new frmActivityLog());

            Assert.Equal("Restore", window.lvActivities.Items[0].Text);
            window.lvActivities.Items[0].Selected = true;
            Assert.Equal("/home/a.txt", window.lvFiles.Items[0].Text);
        }

        [Fact]
        public void CleanSlateDeleteNeedsTheAccountPasswordAndLetsANewCustomKeyBeSet()
        {
            // A custom key is set first, so the test can show the reset re-enables its button.
            answerer.Key = "s3cret";
            frmPreference preference = Open(new frmPreference());
            preference.tabPreference.SelectedIndex = 1;
            preference.btnCustomKey.PerformClick();
            string path = BackUp("all.txt", "gone soon");
            frmVerifyAccount verify = Open(new frmVerifyAccount());

            // A wrong password must only show "Wrong password" and leave the backup on the
            // account.
            verify.txtPassword.Text = "wrong";
            verify.btnVerify.PerformClick();
            Assert.Equal("Wrong password", answerer.Captions.Last());
            Assert.True(IsOnAccount(path));

            // The right password deletes every backup on the account and closes the window with
            // OK.
            verify.txtPassword.Text = server.Password;
            verify.btnVerify.PerformClick();
            Assert.Equal(DialogResult.OK, verify.DialogResult);
            Assert.False(IsOnAccount(path));

            // The next sign-in.
            User user = new User();
            user.SaveUserInformation(user.Authenticate(server.UserName, server.Password));
            frmMain main = Open(new frmMain());
            ClientTests.Until(() => !ClientTests.Get<Panel>(main, "pnlLoadingData").Visible);
            Assert.Contains("Account Reset", answerer.Captions);
            Assert.True(Open(new frmPreference()).btnCustomKey.Enabled);
        }

        [Fact]
        public void ContactSupportMailReachesTheSmtpServer()
        {
            // A log file is written into the application folder before the message is sent.
            File.WriteAllText(Path.Combine(folder, "Applog.txt"), "log line");
            // The port comes from the SmtpPort app setting, so the client and the server started
            // below use the same one.
            int port = Convert.ToInt32(ConfigurationManager.AppSettings["SmtpPort"]);
            // Python's smtpd DebuggingServer prints every message it receives to standard output.
            // The -u flag turns off output buffering, so the printed text is not lost when the
            // process is killed.
            ProcessStartInfo start = new ProcessStartInfo("python3", "-u -m smtpd -n -c DebuggingServer 127.0.0.1:" + port);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process smtp = Process.Start(start))
            {
                try
                {
                    // The form is opened only once the server accepts connections, because the
                    // process needs time to start listening.
                    WaitForPort(port);
                    frmSupport support = Open(new frmSupport());
                    support.txtName.Text = "Ann Smith";
                    support.txtEmail.Text = "ann@example.com";
                    support.txtMessage.Text = "The backup stops.";
                    support.btnSend.PerformClick();
                    Assert.Equal("Message sent", answerer.Captions.Last());
                }
                finally
                {
                    // Kill runs in finally, so the SMTP process ends even when an assert fails.
                    // WaitForExit caps the wait at 5000 ms.
                    smtp.Kill();
                    smtp.WaitForExit(5000);
                }
                // Read after the process has exited, so ReadToEnd returns everything the server
                // printed.
                string received = smtp.StandardOutput.ReadToEnd();
                Assert.Contains("Subject: GarreLix Support Request from Ann Smith", received);
                Assert.Contains("The backup stops.", received);
            }
        }

        [Fact]
        public void BandwidthTestTimesAnUploadOfAKnownSizeAndLeavesTheAccountAsItWas()
        {
            // The stored file must still be there after the test.
            string path = BackUp("data.bin", "stored");
            FileOperations account = new FileOperations();
            // Used space is noted first, so the test can show the upload leaves nothing behind.
            string used = account.GetUsedSpace();
            frmSpeedTester tester = Open(new frmSpeedTester());
            tester.btnTest.PerformClick();
            // The label must give a speed whose whole part is non-zero, with one decimal, for
            // 524288 bytes (512 KB).
            Assert.Matches(@"^Upload speed: [1-9][0-9]*\.[0-9] KB/s \(524288 bytes in ", tester.Controls.Find("label2", true)[0].Text);
            // Same used space, no scheduled backup files and the earlier file still present mean
            // the test upload was removed again.
            Assert.Equal(used, account.GetUsedSpace());
            Assert.Empty(account.GetScheduledBackupInfoFileList());
            Assert.True(IsOnAccount(path));
        }

        [Fact]
        public void InterruptedBackupIsResumedAtTheNextSignIn()
        {
            // A fixed 4 KB packet splits the 60000-byte file into about 15 packets, so progress
            // between 0 and 100 is reported.
            GlobalSettings.Instance.PreferenceSettings.IsAutoDataPacketSize = false;
            GlobalSettings.Instance.PreferenceSettings.DataPacketSizeInKB = "4";
            string path = Path.Combine(folder, "big.dat");
            byte[] bytes = new byte[60000];
            // Seed 1 makes the random content the same on every run.
            new Random(1).NextBytes(bytes);
            File.WriteAllBytes(path, bytes);
            // The backup list as frmMain saves it, then the upload stopped part way.
            BackupList.Instance.FileList = new List<FileDetail> { new FileDetail { Fullpath = path, Type = "dat" } };
            BackupList.Serialize();
            FileOperations upload = new FileOperations();
            // Cancels the upload at the first progress report between 0 and 100.
            upload.WSProgress += delegate(string item, int percent, string message)
            {
                if (percent > 0 && percent < 100)
                    GlobalSettings.Instance.IsBackupCancelled = true;
            };
            // The cancelled upload returns false. The flag is cleared before anything else runs,
            // and the file must not yet be on the account.
            Assert.False(upload.UploadFile(path, false, string.Empty));
            GlobalSettings.Instance.IsBackupCancelled = false;
            Assert.False(IsOnAccount(path));

            // The resume window frmMain shows at startup is answered OK.
            answerer.Close["frmResumeBackup"] = DialogResult.OK;
            frmMain main = Open(new frmMain());
            // Waits for all three: the resume window answered, loading finished and the pause
            // button hidden.
            ClientTests.Until(() => answerer.Closed.Contains("frmResumeBackup") && !ClientTests.Get<Panel>(main, "pnlLoadingData").Visible && !ClientTests.Get<Button>(main, "btnPause").Visible);

            Assert.True(IsOnAccount(path));
            answerer.Folder = restoreFolder;
            // Restoring version 1 must give back the exact bytes that were uploaded.
            Assert.True(new Restore().RestoreFile(path, "1", false));
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(restoreFolder, "big.dat")));
        }

        [Fact]
        public void CheckForUpdatesTellsOfTheSameVersionAndOffersANewerOne()
        {
            // The offer of a newer version will be declined with No.
            answerer.Close["frmMessage"] = DialogResult.No;
            frmMain main = Open(new frmMain());
            // With the same version on the server, only a "No new updates" box appears and no
            // frmMessage opens.
            ClientTests.Click(main, "checkToolStripMenuItem");
            Assert.Equal(new[] { "No new updates" }, answerer.Captions);
            Assert.Empty(answerer.Closed);

            // The first server is disposed and replaced by one reporting a higher version; the
            // using block disposes it after the click.
            server.Dispose();
            using (new StandInServer("9.9.9.9"))
                ClientTests.Click(main, "checkToolStripMenuItem");
            // The update offer appears once with no new message box, and declining it leaves the
            // main window open.
            Assert.Equal(new[] { "frmMessage" }, answerer.Closed);
            Assert.Single(answerer.Captions);
            Assert.False(main.IsDisposed);
        }

        [Fact]
        public void AboutShowsTheProgramNameAndVersion()
        {
            frmAbout about = Open(new frmAbout());
            Assert.Equal("GarreLix", ClientTests.Get<Label>(about, "label1").Text);
            // The expected version is read from the assembly that holds frmMain.
            Assert.Equal("Version " + typeof(frmMain).Assembly.GetName().Version, ClientTests.Get<Label>(about, "label2").Text);
        }

        /// <summary>
        /// Tries to connect every 100 ms. A successful connection is closed at once and the method
        /// returns. After 15 seconds the last SocketException is rethrown.
        /// </summary>
        private static void WaitForPort(int port)
        {
            for (DateTime until = DateTime.Now.AddSeconds(15); ; Thread.Sleep(100))
            {
                try
                {
                    using (TcpClient client = new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    if (DateTime.Now > until) throw;
                }
            }
        }

        /// <summary>
        /// Answers, from a timer on the UI thread, the modal windows the dialogs open: message boxes
        /// (with Reply, their captions kept), the custom key window (with Key), the folder browser
        /// (with Folder) and the forms named in Close (shown to Seen first).
        /// </summary>
        internal sealed class Answerer : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread through whatever message loop is
            /// running, including that of a modal window.
            /// </summary>
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            /// <summary>
            /// Message box captions in the order they were answered.
            /// </summary>
            public readonly List<string> Captions = new List<string>();
            /// <summary>
            /// Names of the forms closed through the Close map, in order.
            /// </summary>
            public readonly List<string> Closed = new List<string>();
            public readonly Dictionary<string, DialogResult> Close = new Dictionary<string, DialogResult>();
            /// <summary>
            /// The result given to every message box; Yes by default.
            /// </summary>
            public DialogResult Reply = DialogResult.Yes;
            public string Key;
            public string Folder;
            /// <summary>
            /// Does nothing unless a test replaces it.
            /// </summary>
            public Action<Form> Seen = delegate { };

            public Answerer()
            {
                // Checks the open forms every 50 ms.
                timer.Interval = 50;
                timer.Tick += delegate { Answer(); };
                timer.Start();
            }

            private void Answer()
            {
                // The open forms are copied to a list first, because answering one can close it or
                // open another while the loop runs.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Forms shown with Open are not modal and are skipped, so only blocking
                    // windows get answered.
                    if (!form.Modal) continue;
                    // Message boxes are recognised by their runtime type name; the caption is
                    // recorded before the reply closes the box.
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        Captions.Add(form.Text);
                        form.DialogResult = Reply;
                    }
                    else if (form is frmEncryption)
                    {
                        form.Controls.Find("txtKey", true)[0].Text = Key;
                        ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                    }
                    else if (form.GetType().Name == "DialogForm")
                    {
                        // Mono's folder browser, its dialog being the form's owner.
                        ((FolderBrowserDialog)form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).SelectedPath = Folder;
                        // Setting DialogResult on a modal form closes it, which ends the
                        // ShowDialog call blocking the test.
                        form.DialogResult = DialogResult.OK;
                    }
                    else if (Close.ContainsKey(form.Name))
                    {
                        // Seen runs before the form closes, so it can read rows or click buttons
                        // on the still-open window.
                        Seen(form);
                        Closed.Add(form.Name);
                        form.DialogResult = Close[form.Name];
                    }
                }
            }

            public void Dispose()
            {
                // The timer is disposed first so no more answers fire. Every form still open is
                // then disposed so none carries into the next test.
                timer.Dispose();
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    form.Dispose();
            }
        }
    }
}
