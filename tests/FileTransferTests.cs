using System;
using System.IO;
using JalneTia.Configuration;
using JalneTia.FileTransferLibrary;
using Xunit;

namespace JalneTia.Tests
{
    /// <summary>
    /// 007 through FileOperations against the stand-in of the backup web service.
    /// </summary>
    public class FileTransferTests : IDisposable
    {
        private readonly StandInServer server = new StandInServer();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ft-" + Guid.NewGuid().ToString("N"));

        public FileTransferTests()
        {
            Directory.CreateDirectory(folder);
            // Signed in as the stand-in's test account, the way User.SaveUserInformation leaves it.
            GlobalSettings.Instance = null;
            GlobalSettings.Instance.ApplicationPath = folder;
            GlobalSettings.Instance.CurrentUserFolderPath = Path.Combine(folder, "user") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(GlobalSettings.Instance.CurrentUserFolderPath);
            UserSettings user = new UserSettings();
            user.UserName = server.UserName;
            GlobalSettings.Instance.UserSettings = user;
            PreferenceSettings preferences = new PreferenceSettings();
            preferences.WorkSpaceFolder = Path.Combine(folder, "workspace");
            GlobalSettings.Instance.PreferenceSettings = preferences;
        }

        public void Dispose()
        {
            server.Dispose();
            GlobalSettings.Instance = null;
            Directory.Delete(folder, true);
        }

        private static FileOperations Operations()
        {
            FileOperations operations = new FileOperations();
            operations.WSProgress += delegate { };
            return operations;
        }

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
            GlobalSettings.Instance.PreferenceSettings.IsEnableFileCompressionAndEncryption = compressAndEncrypt;
            string original = NewFile("report.dat", 100000);
            string restoreFolder = Path.Combine(folder, "restored");
            Directory.CreateDirectory(restoreFolder);

            Assert.True(Operations().UploadFile(original, false, string.Empty));
            Assert.True(Operations().DownloadFile(original, string.Empty, restoreFolder, false));

            Assert.Equal(File.ReadAllBytes(original), File.ReadAllBytes(Path.Combine(restoreFolder, "report.dat")));
        }
    }
}
