/*
 * Tests the configuration layer end to end on real files. The catalog manager reads a file catalog
 * XML, builds a restore tree from it, numbers versions and deletes them. The tests also cover
 * backup list serialization, zip round trips, Cryptic file encoding and the program-to-extension
 * lookup. Every test gets a new instance, so each one works in its own temp folder, created in the
 * constructor and removed in Dispose. The constructor also sets the shared GlobalSettings
 * operating system to Linux, because every catalog path used here is slash-separated.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using JalneTia.Configuration;
using Xunit;

namespace JalneTia.Tests
{
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no hyphens) makes the folder unique per test
        /// instance, so runs never share catalog or tree files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "jt-conf-" + Guid.NewGuid().ToString("N"));
        private readonly LocalFileCatalogManager catalogManager = new LocalFileCatalogManager();

        public ConfigurationTests()
        {
            Directory.CreateDirectory(folder);
            // GlobalSettings.Instance is process-wide, so it is set again before every test rather
            // than once.
            GlobalSettings.Instance.OperatingSystem = OS.Linux;
        }

        public void Dispose()
        {
            // The recursive delete also removes the catalog, the tree and any zip or encoded
            // outputs a test left behind.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Takes alternating path and version arguments, so ("/a.txt","1","/a.txt","2") writes two
        /// File entries for one path, with versions 1 and 2. With no arguments it writes a bare
        /// FileServer root. An odd count fails at pathAndVersion[i + 1]. It always writes
        /// FileCatalog.XML in the test folder, replacing any earlier catalog.
        /// </summary>
        private string WriteCatalog(params string[] pathAndVersion)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("FileServer");
            doc.AppendChild(root);
            for (int i = 0; i < pathAndVersion.Length; i += 2)
            {
                string path = pathAndVersion[i];
                XmlElement file = doc.CreateElement("File");
                // Name and full path go through the manager's own encoders, so the catalog holds
                // them in the form the manager reads back. The type attribute keeps the leading
                // dot, as ".txt".
                file.SetAttribute("name", catalogManager.EncodeFile(Path.GetFileName(path)));
                file.SetAttribute("type", Path.GetExtension(path));
                file.SetAttribute("fullpath", catalogManager.EncodeFullFilePath(path, string.Empty));
                // Each entry gets a fresh GUID code name, so no two entries share one; size, date
                // and encoding flags are the same fixed values for every entry.
                foreach (string[] child in new[] { new[] { "CodeName", Guid.NewGuid() + ".zip" }, new[] { "Size", "10" },
                    new[] { "Version", pathAndVersion[i + 1] }, new[] { "LastModified", "01/02/2030" },
                    new[] { "IsEncoded", "False" }, new[] { "IsCustomKeyEncoded", "False" } })
                    file.AppendChild(doc.CreateElement(child[0])).InnerText = child[1];
                root.AppendChild(file);
            }
            string catalog = Path.Combine(folder, "FileCatalog.XML");
            doc.Save(catalog);
            return catalog;
        }

        [Fact]
        public void CatalogBuildsRestoreTreeNumbersAndDeletesVersions()
        {
            // Three entries: a.txt in docs at versions 1 and 2, and b.txt one folder up at version
            // 1.
            string catalog = WriteCatalog("/home/u/docs/a.txt", "1", "/home/u/docs/a.txt", "2", "/home/u/b.txt", "1");
            string tree = Path.Combine(folder, "RestoreTree.XML");
            catalogManager.BuildRestoreTree(catalog, tree);

            XmlDocument doc = new XmlDocument();
            doc.Load(tree);
            XmlNodeList files = doc.SelectNodes("//File");
            // Two catalog rows for a.txt must still give one tree node per file name.
            Assert.Equal(new[] { "a.txt", "b.txt" }, files.Cast<XmlElement>().Select(f => f.GetAttribute("name")).OrderBy(n => n).ToArray());
            XmlElement a = files.Cast<XmlElement>().Single(f => f.GetAttribute("name") == "a.txt");
            Assert.Equal("2", a.GetAttribute("version"));
            Assert.Equal("/home/u/docs/a.txt", a.GetAttribute("fullpath"));
            // The file's parent element is the "docs" folder node, so the tree nests files under
            // one element per path folder.
            Assert.Equal("docs", ((XmlElement)a.ParentNode).GetAttribute("name"));

            XmlDocument catalogDoc = new XmlDocument();
            catalogDoc.Load(catalog);
            // The next version is one above the highest stored: a.txt holds 1 and 2, so 3. A path
            // absent from the catalog starts at 1.
            Assert.Equal("3", catalogManager.GetFileVersion(catalogDoc, "/home/u/docs/a.txt"));
            Assert.Equal("1", catalogManager.GetFileVersion(catalogDoc, "/home/u/new.txt"));

            // Deleting version 1 leaves only 2. An empty version then removes every remaining
            // version of the path. A catalog file that does not exist gives false instead of an
            // exception.
            Assert.True(catalogManager.DeleteFileVersionFromFileCatalog(catalog, "/home/u/docs/a.txt", "1"));
            Assert.Equal(new[] { "2" }, catalogManager.GetFileVersionHistory(catalog, "/home/u/docs/a.txt").Select(f => f.Version).ToArray());
            Assert.True(catalogManager.DeleteFileVersionFromFileCatalog(catalog, "/home/u/docs/a.txt", string.Empty));
            Assert.Empty(catalogManager.GetFileVersionHistory(catalog, "/home/u/docs/a.txt"));
            Assert.False(catalogManager.DeleteFileVersionFromFileCatalog(Path.Combine(folder, "none.XML"), "/home/u/b.txt", "1"));
        }

        [Fact]
        public void EmptyOrMissingCatalogGivesEmptyRestoreTree()
        {
            string tree = Path.Combine(folder, "RestoreTree.XML");
            // A missing catalog must still yield a tree with an empty WebDrive root, and the Load
            // calls check that the written tree is well-formed XML.
            catalogManager.BuildRestoreTree(Path.Combine(folder, "missing.XML"), tree);
            Assert.Contains("<WebDrive></WebDrive>", File.ReadAllText(tree));
            new XmlDocument().Load(tree);
            // A catalog with a root but no File entries.
            catalogManager.BuildRestoreTree(WriteCatalog(), tree);
            Assert.Contains("<WebDrive></WebDrive>", File.ReadAllText(tree));
            new XmlDocument().Load(tree);
            // A zero-byte catalog is only checked to leave a loadable tree, not for its content.
            File.WriteAllText(Path.Combine(folder, "FileCatalog.XML"), string.Empty);
            catalogManager.BuildRestoreTree(Path.Combine(folder, "FileCatalog.XML"), tree);
            new XmlDocument().Load(tree);
        }

        [Fact]
        public void RestoreTreeListsEachFileOnceInItsFolderWithItsLatestVersion()
        {
            // The versions 9 and 10 check for a numeric comparison, since "9" sorts after "10" as
            // text. report.txt1 is a separate file that begins with report.txt. The file notes
            // sits in a folder also named notes, and /a.txt sits at the root.
            string catalog = WriteCatalog("/home/u/report.txt", "9", "/home/u/report.txt", "10", "/home/u/report.txt1", "1",
                "/home/u/notes/notes", "1", "/a.txt", "1");
            string tree = Path.Combine(folder, "RestoreTree.XML");
            catalogManager.BuildRestoreTree(catalog, tree);

            XmlDocument doc = new XmlDocument();
            doc.Load(tree);
            // An ordinal sort fixes the expected order whatever order the tree writes its nodes
            // in.
            Assert.Equal(new[] { "/a.txt", "/home/u/notes/notes", "/home/u/report.txt", "/home/u/report.txt1" },
                doc.SelectNodes("//File").Cast<XmlElement>().Select(f => f.GetAttribute("fullpath")).OrderBy(p => p, StringComparer.Ordinal).ToArray());
            Assert.Equal("10", ((XmlElement)doc.SelectSingleNode("//File[@name='report.txt']")).GetAttribute("version"));
            Assert.Equal("notes", ((XmlElement)doc.SelectSingleNode("//File[@name='notes']").ParentNode).GetAttribute("name"));

            XmlDocument catalogDoc = new XmlDocument();
            catalogDoc.Load(catalog);
            // With versions 9 and 10 stored, the second highest is 9.
            Assert.Equal("9", catalogManager.GetSecondMaxFileVersion(catalogDoc, "/home/u/report.txt"));
        }

        [Fact]
        public void BackupListSavesWhatIsAddedToTheListOfAMissingFile()
        {
            string path = Path.Combine(folder, "bkupList.lst");
            FileDetail file = new FileDetail();
            file.Fullpath = "/home/u/a.txt";
            // DeSerialize is handed a path with no file yet. The test expects the object it
            // returns to be the one that Serialize(path) then writes.
            BackupList.DeSerialize(path).FileList = new[] { file }.ToList();
            BackupList.Serialize(path);
            Assert.Equal("/home/u/a.txt", BackupList.DeSerialize(path).FileList.Single().Fullpath);
        }

        [Fact]
        public void CompressionRoundTripsWithAndWithoutPassword()
        {
            string source = Path.Combine(folder, "data.txt");
            // The text is "backup data " 500 times (6000 characters), repetitive enough that the
            // zip must come out smaller.
            File.WriteAllText(source, string.Concat(Enumerable.Repeat("backup data ", 500)));
            // An empty password and a real one are both tried with a 4096-byte buffer. The same
            // zip and output paths are reused, so the second round overwrites the first.
            foreach (string password in new[] { string.Empty, "secret" })
            {
                string zip = Path.Combine(folder, "data.zip"), back = Path.Combine(folder, "back.txt");
                Compression.Zip(source, zip, 4096, password);
                Assert.True(new FileInfo(zip).Length < new FileInfo(source).Length);
                Compression.UnZip(zip, back, 4096, password);
                Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(back));
            }
        }

        [Fact]
        public void CrypticEncodesAndDecodesWithDefaultAndCustomKey()
        {
            string source = Path.Combine(folder, "plain.bin");
            // 3000 bytes of i * 7 wrapped into a byte, e.g. i = 37 gives 259, stored as 3, so the
            // input is not one repeated value.
            byte[] data = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(source, data);
            foreach (string key in new[] { string.Empty, "my own key" })
            {
                string encoded = Path.Combine(folder, "enc.tve"), decoded = Path.Combine(folder, "dec.bin");
                // Only a file name is given for the output, and the test reads it from the test
                // folder, so it expects the output beside the source file.
                new Cryptic(key).EncodeFile(source, "enc.tve");
                Assert.NotEqual(data, File.ReadAllBytes(encoded));
                new Cryptic(key).DecodeFile(encoded, "dec.bin");
                Assert.Equal(data, File.ReadAllBytes(decoded));
            }
            string wrong = Path.Combine(folder, "enc2.tve");
            new Cryptic("my own key").EncodeFile(source, "enc2.tve");
            // Decoding a file encoded with one custom key using another key is expected to throw,
            // not to produce wrong bytes quietly.
            Assert.ThrowsAny<Exception>(() => new Cryptic("other key").DecodeFile(wrong, "bad.bin"));
        }

        [Fact]
        public void CrypticMadeByTheDesignerEncodesWithTheDefaultKey()
        {
            string source = Path.Combine(folder, "plain.bin");
            File.WriteAllBytes(source, new byte[] { 1, 2, 3, 4, 5 });
            // The IContainer constructor is the designer's. Its output decodes with an empty-key
            // instance, so the two must use the same key.
            new Cryptic(new System.ComponentModel.Container()).EncodeFile(source, "enc.tve");
            new Cryptic(string.Empty).DecodeFile(Path.Combine(folder, "enc.tve"), "dec.bin");
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(Path.Combine(folder, "dec.bin")));
        }

        [Fact]
        public void AutoSelectionGivesEachProgramItsOwnExtension()
        {
            AutoSelectionSettings settings = new AutoSelectionSettings();
            string[] programs = { "MicrosoftOutlook", "MyFavourites", "MicrosoftOutlookAddressBook", "IntuitTurboTax", "MicrosoftOutlookExpress", "MicrosoftMoney", "MicrosoftAccess", "MicrosoftWord" };
            // Program names and extensions are paired by position: the first name must give the
            // first extension, and so on.
            Assert.Equal(new[] { "pst", "fav", "wab", "tax", "dbx", "mny", "mdb", "doc" }, programs.Select(settings.GetFileExtension).ToArray());
        }
    }
}
