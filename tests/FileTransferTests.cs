/*
 * Tests the file transfer library end to end. Each test starts a StandInServer, points the shared
 * GlobalSettings.Instance at that account and a new temporary folder, then drives FileOperations
 * to upload, cancel, resume, download, list and delete versions, and handle custom keys. The
 * constructor builds the shared settings and Dispose clears them and deletes the folder, so no
 * settings or files carry over from one test to the next. Downloads are compared byte for byte
 * with the file that was uploaded. Cancellation is driven by setting the IsBackupCancelled and
 * IsRestoreCancelled flags on GlobalSettings.Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JalneTia.Configuration;
using JalneTia.FileTransferLibrary;
using Xunit;

namespace JalneTia.Tests
{
    /// <summary>
    /// JalneTia.FileTransferLibrary through FileOperations against the stand-in of the backup web service.
    /// </summary>
    public class FileTransferTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so every test gets its own server and
        /// Dispose stops it.
        /// </summary>
        private readonly StandInServer server = new StandInServer();
        /// <summary>
        /// A GUID in the name keeps each test's folder separate, so concurrent or leftover runs do
        /// not share files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ft-" + Guid.NewGuid().ToString("N"));

        public FileTransferTests()
        {
            // The user and workspace folders below are built inside this folder, so it has to
            // exist first.
            Directory.CreateDirectory(folder);
            // Signed in as the stand-in's test account, the way User.SaveUserInformation leaves it.
            GlobalSettings.Instance = null;
            // This line only works if reading Instance after null was assigned yields a new
            // settings object; the tests rely on that to drop settings left by an earlier test.
            GlobalSettings.Instance.ApplicationPath = folder;
            // The trailing separator matters because other code may build paths by appending file
            // names to this value.
            GlobalSettings.Instance.CurrentUserFolderPath = Path.Combine(folder, "user") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(GlobalSettings.Instance.CurrentUserFolderPath);
            UserSettings user = new UserSettings();
            // The user name must match the server's account, or the server would not recognise the
            // uploads as belonging to it.
            user.UserName = server.UserName;
            GlobalSettings.Instance.UserSettings = user;
            PreferenceSettings preferences = new PreferenceSettings();
            preferences.WorkSpaceFolder = Path.Combine(folder, "workspace");
            GlobalSettings.Instance.PreferenceSettings = preferences;
        }

        /// <summary>
        /// Stop the server before deleting the folder, and clear the global settings so the next
        /// test starts signed out.
        /// </summary>
        public void Dispose()
        {
            server.Dispose();
            GlobalSettings.Instance = null;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Every operation made here has a progress handler that does nothing, so the event always
        /// has a subscriber; the cancel tests attach their own handler instead.
        /// </summary>
        private static FileOperations Operations()
        {
            FileOperations operations = new FileOperations();
            operations.WSProgress += delegate { };
            return operations;
        }

        /// <summary>
        /// Seeding Random with the size gives the same bytes for the same size on every run, so
        /// failures can be reproduced.
        /// </summary>
        private string NewFile(string name, int size)
        {
            byte[] bytes = new byte[size];
            new Random(size).NextBytes(bytes);
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UploadedFileDownloadsByteIdentical(bool compressAndEncrypt)
        {
            // Runs once with compression and encryption off and once with them on, so both upload
            // paths must round-trip the same bytes.
            GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption = compressAndEncrypt;
            string original = NewFile("report.dat", 100000);
            string restoreFolder = Path.Combine(folder, "restored");
            Directory.CreateDirectory(restoreFolder);

            Assert.True(Operations().UploadFile(original, false, string.Empty));
            // A download cancelled at its first chunk fails and leaves nothing in the target.
            GlobalSettings.Instance.IsRestoreCancelled = true;
            // The cancel flag is set before the call, so the download stops before writing any
            // data.
            Assert.False(Operations().DownloadFile(original, string.Empty, restoreFolder, false));
            // Clear the flag before retrying, or the next download would also be cancelled.
            GlobalSettings.Instance.IsRestoreCancelled = false;
            Assert.False(File.Exists(Path.Combine(restoreFolder, "report.dat")));
            Assert.True(Operations().DownloadFile(original, string.Empty, restoreFolder, false));

            Assert.Equal(File.ReadAllBytes(original), File.ReadAllBytes(Path.Combine(restoreFolder, "report.dat")));
        }
    
        [Fact]
        public void CancelledUploadIsReportedAndResumesFromItsOffset()
        {
            // Fixed rather than automatic packet size, so the upload goes in chunks and the
            // progress handler sees values between 0 and 100.
            PreferenceSettings preferences = GlobalSettings.Instance.PreferenceSettings;
            preferences.IsEnableFileCompressionAndEncryption = true;
            preferences.IsAutoDataPacketSize = false;
            preferences.DataPacketSizeInKB = "4096";
            string original = NewFile("big.dat", 60000);
            FileOperations upload = new FileOperations();
            // The first progress report strictly between 0 and 100 sets the cancel flag, so the
            // upload stops partway and returns false.
            upload.WSProgress += delegate(string item, int percent, string message)
            {
                if (percent > 0 && percent < 100)
                    GlobalSettings.Instance.IsBackupCancelled = true;
            };

            Assert.False(upload.UploadFile(original, false, string.Empty));

            GlobalSettings.Instance.IsBackupCancelled = false;
            // With an upload left incomplete, the resume record is expected to have Type "NO", the
            // file's path, and the byte count received as Size.
            FileDetail incomplete = Operations().IsResumeTransfer(false);
            Assert.Equal("NO", incomplete.Type);
            Assert.Equal(original, incomplete.Fullpath);
            long received = Convert.ToInt64(incomplete.Size);
            // 1 to 59999 means some but not all of the 60000 bytes arrived.
            Assert.InRange(received, 1, 59999);
            // The resumed copy is zipped and encrypted again, later than the first one.
            Thread.Sleep(2100);

            // Resumes from the received offset, using the code name without its extension and the
            // encryption type recorded for the incomplete transfer.
            Assert.True(Operations().UploadFile(original, received, Path.GetFileNameWithoutExtension(incomplete.CodeName),
                false, string.Empty, CommonFunction.getEncryptionType(incomplete)));

            // After a resume completes, the record reports "YES", meaning nothing is left to
            // resume.
            Assert.Equal("YES", Operations().IsResumeTransfer(false).Type);
            string restoreFolder = Path.Combine(folder, "restored");
            Directory.CreateDirectory(restoreFolder);
            Assert.True(Operations().DownloadFile(original, string.Empty, restoreFolder, false));
            Assert.Equal(File.ReadAllBytes(original), File.ReadAllBytes(Path.Combine(restoreFolder, "big.dat")));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UploadOfAFileThatCannotBeReadFailsAndTheNextDownloadStillWorks(bool compressAndEncrypt)
        {
            // Both settings are tested, so a failed read must not break the next download in
            // either upload path.
            GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption = compressAndEncrypt;
            string original = NewFile("kept.dat", 3000);
            Assert.True(Operations().UploadFile(original, false, string.Empty));
            string restoreFolder = Path.Combine(folder, "restored");
            Directory.CreateDirectory(restoreFolder);

            FileOperations operations = Operations();
            // "gone.dat" is never created, so the upload cannot read it; the same operations
            // object is reused for the download to show it still works.
            Assert.False(operations.UploadFile(Path.Combine(folder, "gone.dat"), false, string.Empty));
            Assert.True(operations.DownloadFile(original, string.Empty, restoreFolder, false));
            Assert.Equal(File.ReadAllBytes(original), File.ReadAllBytes(Path.Combine(restoreFolder, "kept.dat")));
        }

        [Fact]
        public void CustomKeyFileIsNotRestoredOnAnAccountWithoutTheCustomKeyFlag()
        {
            GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption = true;
            // The key is stored encrypted, the same way preferences keep it.
            GlobalSettings.Instance.PreferenceSettings.EncKey = CommonFunction.EncryptAccountInfo("s3cret");
            GlobalSettings.Instance.UserSettings.HasCustomKey = true;
            string original = NewFile("secret.dat", 3000);
            Assert.True(Operations().UploadFile(original, false, string.Empty));
            string restoreFolder = Path.Combine(folder, "restored");
            Directory.CreateDirectory(restoreFolder);

            // Clearing the flag simulates an account without a custom key trying to restore a file
            // uploaded with one.
            GlobalSettings.Instance.UserSettings.HasCustomKey = false;
            using (DialogTests.Answerer answerer = new DialogTests.Answerer())
            {
                Assert.False(Operations().DownloadFile(original, string.Empty, restoreFolder, false));
                // The answerer records the captions of the dialogs shown: first the missing-key
                // message, then an error.
                Assert.Equal(new[] { "Custom Key is missing", "Error" }, answerer.Captions);
            }
            Assert.False(File.Exists(Path.Combine(restoreFolder, "secret.dat")));
        }

        [Fact]
        public void CustomKeyIsNotMarkedWhenItsTestFileIsNotUploaded()
        {
            // A workspace folder that cannot be made: a file is where it should be.
            GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder = Path.Combine(NewFile("taken", 10), "workspace");
            // With the workspace blocked, the key test file cannot be prepared, so MarkKeyFlag
            // fails before the account is marked.
            GlobalSettings.Instance.PreferenceSettings.EncKey = CommonFunction.EncryptAccountInfo("s3cret");
            GlobalSettings.Instance.UserSettings.HasCustomKey = true;

            using (DialogTests.Answerer answerer = new DialogTests.Answerer())
            {
                Assert.False(Operations().MarkKeyFlag());
                Assert.Equal(new[] { "Workspace dirctory unspecified!" }, answerer.Captions);
            }
            // The account row read back from the server still has "False" at index 11, so the flag
            // was not set there.
            Assert.Equal("False", new JalneTia.BusinessLayer.User().GetUserInformation(server.UserName, server.Password)[11]);
        }

        [Fact]
        public void VersionsAreListedDeletedAndInTheDownloadedCatalog()
        {
            // Compression is left at its default here, so only the version handling is tested.
            string original = NewFile("notes.txt", 3000);
            Assert.True(Operations().UploadFile(original, false, string.Empty));
            File.WriteAllText(original, "second version");
            Assert.True(Operations().UploadFile(original, false, string.Empty));

            List<FileDetail> history = Operations().GetFileVersionHistory(original);
            Assert.Equal(new[] { "1", "2" }, history.ConvertAll(f => f.Version).ToArray());
            // 3014 is the 3000 random bytes of version 1 plus the 14 characters of "second
            // version".
            Assert.Equal("3014", Operations().GetUsedSpace());

            Assert.True(Operations().DeleteFileVersionFromFileCatalog(original, "1"));
            Assert.Equal(new[] { "2" }, Operations().GetFileVersionHistory(original).ConvertAll(f => f.Version).ToArray());
            string restoreFolder = Path.Combine(folder, "restored");
            Directory.CreateDirectory(restoreFolder);
            // Version 1 was deleted from the catalog, so asking for it by number fails. An empty
            // version string fetches the remaining latest version.
            Assert.False(Operations().DownloadFile(original, "1", restoreFolder, false));
            Assert.True(Operations().DownloadFile(original, string.Empty, restoreFolder, false));
            Assert.Equal("second version", File.ReadAllText(Path.Combine(restoreFolder, "notes.txt")));

            string userFolder = GlobalSettings.Instance.CurrentUserFolderPath;
            // The last argument true downloads the catalog into the user folder. The local catalog
            // read next from FileCatalog.XML must list only version 2 for this file.
            Assert.True(Operations().DownloadFile(Path.Combine(userFolder, "RestoreTree.XML"), string.Empty, userFolder, true));
            List<FileDetail> catalog = new LocalFileCatalogManager().GetFileVersionHistory(Path.Combine(userFolder, "FileCatalog.XML"), original);
            Assert.Equal("2", Assert.Single(catalog).Version);
        }
    
        [Fact]
        public void CustomKeyEnteredAgainIsCheckedAgainstTheUploadedTestKeyFile()
        {
            // Set as the Preferences window sets it.
            GlobalSettings.Instance.PreferenceSettings.EncKey = CommonFunction.EncryptAccountInfo("s3cret");
            // MarkKeyFlag must succeed first, so a test key file exists on the server for
            // ProcessCustomKey to check against.
            GlobalSettings.Instance.UserSettings.HasCustomKey = true;
            Assert.True(Operations().MarkKeyFlag());

            using (DialogTests.Answerer answerer = new DialogTests.Answerer())
            {
                answerer.Key = "s3cret";
                // A matching key is returned and also saved, so preferences read back from disk
                // decrypt to it.
                Assert.Equal("s3cret", Operations().ProcessCustomKey());
                Assert.Equal("s3cret", CommonFunction.DecryptAccountInfo(PreferenceSettings.DeSerialize().EncKey));
                answerer.Key = "wrong";
                // A wrong key returns an empty string and clears the saved key, rather than
                // keeping the old one.
                Assert.Equal(string.Empty, Operations().ProcessCustomKey());
                Assert.Equal(string.Empty, PreferenceSettings.DeSerialize().EncKey);
            }
        }

        [Fact]
        public void SignInPageAnswersTheAccountAndRefusesAWrongPassword()
        {
            JalneTia.BusinessLayer.User user = new JalneTia.BusinessLayer.User();

            // Same password gives a 15-field account row with the user name at index 1 and the
            // password at index 12.
            System.Collections.ArrayList row = user.GetUserInformation(server.UserName, server.Password);
            Assert.Equal(15, row.Count);
            Assert.Equal(server.UserName, row[1]);
            Assert.Equal(server.Password, row[12]);

            // A wrong password gives null rather than an empty row.
            Assert.Null(user.GetUserInformation(server.UserName, server.Password + "x"));
        }
    }
}
