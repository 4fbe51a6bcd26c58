/*
 * Integration tests that sign up fresh accounts and drive the business layer's backup, restore,
 * search, history, sync, auto-selection and space functions against one server shared by the test
 * class. Every test starts with SignIn, which resets the GlobalSettings singleton, points the
 * application, workspace and restore folders inside a per-test temporary root, and registers and
 * signs in a new account. Helpers write seeded random source files, back them up through
 * Backup.BackupFile with its events wired, and refresh the local catalog from the account. Backups
 * and deletions change only the account, so Synchronize has to run before version histories or
 * RestoreTree.XML are read. Dispose clears the singleton and deletes the root folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using JalneTia.BusinessLayer;
using JalneTia.Configuration;
using Xunit;
using CommonFunction = JalneTia.BusinessLayer.CommonFunction;

namespace JalneTia.Tests
{
    /// <summary>
    /// The jobs of the business layer (JalneTia.BusinessLayer), through its public classes as the programs call them,
    /// against the stand-in of the backup web service. Each test signs up and signs in its own account.
    /// </summary>
    public class BusinessLayerTests : IClassFixture<StandInServer>, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so the GUID-named root gives
        /// every test its own folder tree; the "N" format writes the GUID as 32 hex digits with no
        /// dashes.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "bl-" + Guid.NewGuid().ToString("N"));
        private readonly string source;
        private readonly string restoreFolder;

        /// <summary>
        /// The server fixture is created once and shared by all tests of this class; the
        /// constructor makes the per-test source and restore folders, and FullName stores their
        /// absolute paths.
        /// </summary>
        public BusinessLayerTests(StandInServer server)
        {
            this.source = Directory.CreateDirectory(Path.Combine(this.root, "src")).FullName;
            this.restoreFolder = Directory.CreateDirectory(Path.Combine(this.root, "restore")).FullName;
        }

        public void Dispose()
        {
            // Clearing the shared settings singleton keeps one test's account and preferences from
            // reaching the next; the recursive delete removes everything the test wrote under
            // root, including the app and workspace folders.
            GlobalSettings.Instance = null;
            Directory.Delete(this.root, true);
        }

        /// <summary>
        /// Signs up a new account and signs in as the login window does: user information, then
        /// the login preferences, with the workspace and restore folder of this test.
        /// </summary>
        private void SignIn()
        {
            // Assigning null drops any earlier settings, and the next read of Instance yields the
            // fresh object the rest of the sign-in fills in.
            GlobalSettings.Instance = null;
            GlobalSettings.Instance.OperatingSystem = Environment.OSVersion.Platform == PlatformID.Unix ? OS.Linux : OS.MicrosoftWindows;
            // The trailing separator matters: the user's folder is this path plus the account name
            // plus a separator, e.g. root/app/u1a2b3c4d/, as SignInSavesTheAccountInTheUsersFolder
            // checks.
            GlobalSettings.Instance.ApplicationPath = Path.Combine(this.root, "app") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(GlobalSettings.Instance.ApplicationPath);
            GlobalSettings.Instance.IsFirstTimeSync = true;

            // Eight GUID hex digits keep accounts apart on the shared server; the same string is
            // used as name and as the local part of the e-mail, and the password is always
            // "secret".
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            User user = new User();
            Assert.True(user.UserSignUp(name, name + "@example.com", "secret"));
            // The result of Authenticate is passed straight to SaveUserInformation without a
            // separate check.
            user.SaveUserInformation(user.Authenticate(name, "secret"));
            user.SaveLoginPreferences(false, true, false, name, CommonFunction.PublicWebsiteURL());

            // These values are set on the live settings object after sign-in, so each later call
            // in the test reads them: restores go to this test's folder without a prompt and
            // overwrite, and files in use during backup raise no prompt.
            PreferenceSettings preferences = GlobalSettings.Instance.PreferenceSettings;
            preferences.WorkSpaceFolder = Path.Combine(this.root, "workspace") + Path.DirectorySeparatorChar;
            preferences.IsPromptForRestoreDirectory = false;
            preferences.DefaultRestoreDirectory = this.restoreFolder;
            preferences.IsOverwriteExistingFileInRestore = true;
            preferences.IsPromptForFileInUseDuringBackup = false;
        }

        private string WriteSource(string name, int size)
        {
            // Seeding Random with the size makes the bytes repeatable: two files of the same size
            // get identical contents, as the two 500-byte files in the search test do, while
            // different sizes give different data.
            byte[] bytes = new byte[size];
            new Random(size).NextBytes(bytes);
            string path = Path.Combine(this.source, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        private static FileDetail Detail(string path)
        {
            // Size is the byte count as decimal text (a 3000-byte file gives "3000") and
            // LastModified the local last write time formatted by the current culture.
            FileDetail detail = new FileDetail();
            detail.Fullpath = path;
            detail.Size = new FileInfo(path).Length.ToString();
            detail.LastModified = File.GetLastWriteTime(path).ToString();
            return detail;
        }

        /// <summary>
        /// Backs the files up as the main window does; the handler answers a file over the free space.
        /// </summary>
        private static bool BackUp(Func<string, bool> skipFileOverFreeSpace, params string[] paths)
        {
            List<FileDetail> files = new List<FileDetail>();
            foreach (string path in paths)
                files.Add(Detail(path));
            Backup backup = new Backup();
            // Every event the main window handles gets a handler here: progress and last-file
            // notices are ignored, and UpdateUsedSpace returns its text unchanged.
            backup.WSProgress += delegate { };
            backup.UpdateUsedSpace += delegate(string usedSpace) { return usedSpace; };
            backup.LastBackupFile += delegate { };
            // The caller's bool goes back to Backup unchanged; in the free-space test an answer of
            // false ends the run at the file that does not fit.
            backup.FileSizeExceededAvailableSpace += delegate(string remaining) { return skipFileOverFreeSpace(remaining); };
            return backup.BackupFile(files, false, string.Empty);
        }

        private static bool BackUp(params string[] paths)
        {
            // The default handler answers true for every file over the free space.
            return BackUp(delegate { return true; }, paths);
        }

        /// <summary>
        /// Refreshes the local catalog from the web account, as the main window does after a change.
        /// </summary>
        private static void Synchronize()
        {
            // Clearing the synchronized flag first lets each call refresh again, since a test may
            // synchronize more than once after one sign-in; SynchronizeServer must report success.
            CommonFunction.SetIsServerSynchronized(false);
            Assert.True(CommonFunction.SynchronizeServer(false, true, false));
        }

        [Fact]
        public void BackupTwoFilesThenRestoreTreeListsThemAndRestoreWritesThemBack()
        {
            this.SignIn();
            string text = this.WriteSource("report.txt", 3000);
            string data = this.WriteSource("photo.bin", 70000);

            Assert.True(BackUp(text, data));
            Synchronize();

            // The restore tree file is read after Synchronize, so it reflects both uploads.
            string tree = File.ReadAllText(Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "RestoreTree.XML"));
            Assert.Contains("report.txt", tree);
            Assert.Contains("photo.bin", tree);

            List<FileDetail> files = new List<FileDetail>();
            // Element 0 of each version history carries the version the restore fetches; each file
            // has a single version here.
            files.Add(new FileHistory().LoadFileVersionHistory(text)[0]);
            files.Add(new FileHistory().LoadFileVersionHistory(data)[0]);
            Restore restore = new Restore();
            restore.WSProgress += delegate { };
            // A restore cancelled at its first file writes nothing, and the next one is not cancelled.
            GlobalSettings.Instance.IsRestoreCancelled = true;
            Assert.False(restore.RestoreFile(files));
            Assert.Empty(Directory.GetFiles(this.restoreFolder, "*", SearchOption.AllDirectories));
            // A file of the same name at the top of the restore folder is not the one restored.
            string unrelated = Path.Combine(this.restoreFolder, "report.txt");
            File.WriteAllText(unrelated, "other");
            // The test did not clear IsRestoreCancelled, so this success shows the cancelled call
            // reset the flag itself.
            Assert.True(restore.RestoreFile(files));
            Assert.Equal("other", File.ReadAllText(unrelated));

            foreach (string path in new string[] { text, data })
            {
                // Files are restored under their full source path with colons removed:
                // C:\Temp\bl-x\src\report.txt lands at restoreFolder\C\Temp\bl-x\src\report.txt,
                // while on Linux the leading separator of the source path yields a doubled
                // separator.
                string restored = this.restoreFolder + Path.DirectorySeparatorChar
                    + Path.GetDirectoryName(path).Replace(":", string.Empty) + Path.DirectorySeparatorChar + Path.GetFileName(path);
                Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(restored));
            }

            // The backup and the restore each leave an activity with their files in the log.
            XmlDocument log = new XmlDocument();
            // CurrentUserFolderPath ends with a separator, so plain concatenation gives the log
            // path.
            log.Load(GlobalSettings.Instance.CurrentUserFolderPath + "ActivityLog.xml");
            XmlNode backupActivity = log.SelectSingleNode("root/Activity[@OperationType='InteractiveBackup']");
            // The backup activity holds one InnerDetail per file, in the order given to BackUp, so
            // the first one names the text file.
            Assert.Equal(2, backupActivity.SelectNodes("InnerDetail").Count);
            Assert.Equal(text, backupActivity.SelectSingleNode("InnerDetail/FileName").InnerText);
            Assert.NotNull(log.SelectSingleNode("root/Activity[@OperationType='Restore']"));

            // With the restore folder gone, a single file is restored nowhere.
            GlobalSettings.Instance.PreferenceSettings.DefaultRestoreDirectory = Path.Combine(this.root, "gone");
            // This overload restores one file by path and version; with DefaultRestoreDirectory
            // missing it returns false.
            Assert.False(new Restore().RestoreFile(text, files[0].Version, false));
        }

        [Fact]
        public void SearchFindsBackedUpFileByPartOfItsName()
        {
            this.SignIn();
            Assert.True(BackUp(this.WriteSource("invoice-2024.pdf", 500), this.WriteSource("notes.txt", 500)));
            Synchronize();

            // "inv" is part of only one of the two names; the second argument is left empty.
            List<FileDetail> found = new Search().SearchFile("inv", string.Empty);

            Assert.Single(found);
            // Name holds only the file name, without its folder.
            Assert.Equal("invoice-2024.pdf", found[0].Name);
        }

        [Fact]
        public void SecondBackupAddsVersionAndDeleteFileRemovesOne()
        {
            this.SignIn();
            string path = this.WriteSource("plan.doc", 800);
            Assert.True(BackUp(path));
            // Appending changes both size and write time, so the second backup adds a second
            // version.
            File.AppendAllText(path, "changed");
            Assert.True(BackUp(path));
            Synchronize();

            FileHistory history = new FileHistory();
            List<FileDetail> versions = history.LoadFileVersionHistory(path);
            Assert.Equal(2, versions.Count);

            // The first listed version is deleted, and Synchronize runs again before the history
            // is reread so the catalog reflects the deletion on the account.
            Assert.True(history.DeleteFile(path, versions[0].Version));
            Synchronize();

            List<FileDetail> left = history.LoadFileVersionHistory(path);
            Assert.Single(left);
            // The version left is the one that was listed second.
            Assert.Equal(versions[1].Version, left[0].Version);
        }

        [Fact]
        public void SynchronizationRemovesFileFromWebAccount()
        {
            this.SignIn();
            string kept = this.WriteSource("kept.txt", 600);
            string gone = this.WriteSource("gone.txt", 600);
            Assert.True(BackUp(kept, gone));

            // gone.txt still exists on disk; handing its detail to PerformSynchronization removes
            // it from the account, and the refreshed catalog then shows no version of it.
            Assert.True(new Sync().PerformSynchronization(Detail(gone)));
            Synchronize();

            Assert.Empty(new FileHistory().LoadFileVersionHistory(gone));
            Assert.Single(new FileHistory().LoadFileVersionHistory(kept));
        }

        [Fact]
        public void SignInSavesTheAccountInTheUsersFolder()
        {
            this.SignIn();
            string name = GlobalSettings.Instance.UserSettings.UserName;

            // The user's folder is ApplicationPath plus the account name, with a trailing
            // separator.
            Assert.Equal(Path.Combine(this.root, "app", name) + Path.DirectorySeparatorChar, GlobalSettings.Instance.CurrentUserFolderPath);
            UserSettings saved = UserSettings.DeSerialize();
            Assert.Equal(name, saved.UserName);
            // A newly signed-up account is saved with 2 GB allocated.
            Assert.Equal("2", saved.AllocatedSpace);
            Assert.Equal("GB", saved.AllocatedUnit);
            Assert.False(saved.HasCustomKey);
            // The bare CommonFunction in this file is the business-layer one; the password is
            // stored encrypted and decrypted here with the Configuration class of that name.
            Assert.Equal("secret", JalneTia.Configuration.CommonFunction.DecryptAccountInfo(saved.UserPassword));
        }

        [Fact]
        public void FileOverFreeSpaceIsReportedAndStopsBackupWhenNotSkipped()
        {
            this.SignIn();
            // Four KB of allocated space is 4096 bytes, small enough that files of a few thousand
            // bytes reach the free-space check.
            GlobalSettings.Instance.UserSettings.AllocatedSpace = "4";
            GlobalSettings.Instance.UserSettings.AllocatedUnit = "KB";
            string small = this.WriteSource("small.txt", 1000);
            string big = this.WriteSource("big.bin", 5000);
            string after = this.WriteSource("after.txt", 1000);

            List<string> reported = new List<string>();
            // The handler records each report and answers false, which stops the run; BackUp still
            // returns true.
            Assert.True(BackUp(delegate(string remaining) { reported.Add(remaining); return false; }, small, big, after));

            // After small.txt (1000 bytes), 4096 - 1000 = 3096 bytes remain, about 3.0234 KB and
            // shown as "3.02 KB" when big.bin (5000 bytes) is checked; false stops the run there,
            // so after.txt is never sent and used space stays at 1000.
            Assert.Equal(new string[] { "3.02 KB" }, reported.ToArray());
            Assert.Equal(1000m, CommonFunction.GetUsedSpaceInBytes());

            // With a workspace folder that cannot be made, each upload fails after a message: a
            // failed file takes no space from the next one, and the run reports no backup.
            GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder = Path.Combine(small, "workspace") + Path.DirectorySeparatorChar;
            // The workspace path now lies under a file, so its folder cannot be created; large.bin
            // (3000 bytes) fits in the 3096 bytes left and is not reported.
            string large = this.WriteSource("large.bin", 3000);
            using (new DialogTests.Answerer())
                Assert.False(BackUp(delegate(string remaining) { reported.Add(remaining); return false; }, large, after));
            // Had the failed large.bin counted, 3096 - 3000 = 96 bytes would remain and after.txt
            // (1000 bytes) would be reported; a single report and unchanged used space show failed
            // uploads take no space.
            Assert.Single(reported);
            Assert.Equal(1000m, CommonFunction.GetUsedSpaceInBytes());
        }

        [Fact]
        public void AutoSelectionTakesOutlookFilesWhateverTheCaseOfTheirExtension()
        {
            this.SignIn();
            // Windows is forced so that the Outlook location under the local application data
            // folder is searched.
            GlobalSettings.Instance.OperatingSystem = OS.MicrosoftWindows;
            string outlook = Directory.CreateDirectory(Path.Combine(this.root, "Microsoft", "Outlook")).FullName;
            File.WriteAllText(Path.Combine(outlook, "archive.pst"), "a");
            File.WriteAllText(Path.Combine(outlook, "Mail.PST"), "b");
            File.WriteAllText(Path.Combine(outlook, "notes.txt"), "c");
            AutoSelectionSettings settings = new AutoSelectionSettings();
            settings.IsMicrosoftOutlookSelected = true;
            // The settings are saved with only Outlook selected.
            AutoSelectionSettings.Serialize(settings);

            // Mono reads the local application data folder from XDG_DATA_HOME.
            string before = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // Pointing it at root makes root/Microsoft/Outlook the Outlook folder that is
            // searched.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.root);
            try
            {
                AutoSelection selection = new AutoSelection();
                selection.TaskProgress += delegate { };
                List<string> found = selection.GetAutoSelectionFavouriteItems().ConvertAll(f => Path.GetFileName(f.Fullpath));
                // Ordinal sort puts "Mail.PST" before "archive.pst" since 'M' (77) precedes 'a'
                // (97); notes.txt is absent, so only .pst files of either case are taken.
                found.Sort(StringComparer.Ordinal);
                Assert.Equal(new string[] { "Mail.PST", "archive.pst" }, found.ToArray());
            }
            finally
            {
                // Restored in finally so a failed assertion does not leave the variable pointing
                // at the deleted root; a null value removes it.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", before);
            }
        }

        [Fact]
        public void CleanSlateDeleteEmptiesAccount()
        {
            this.SignIn();
            Assert.True(BackUp(this.WriteSource("a.txt", 700), this.WriteSource("b.txt", 900)));
            // Two files of 700 and 900 bytes make the used space non-zero.
            Assert.NotEqual(0m, CommonFunction.GetUsedSpaceInBytes());

            Assert.True(CommonFunction.CleanSlateDelete());

            // Used space reads 0 at once, before any Synchronize; after the refresh the restore
            // tree has no File element.
            Assert.Equal(0m, CommonFunction.GetUsedSpaceInBytes());
            Synchronize();
            Assert.DoesNotContain("<File", File.ReadAllText(Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "RestoreTree.XML")));
        }
    }
}
