/*
 * UI tests that start the client's login and main windows over a server owned by each test, with a
 * docs folder of a.txt, b.txt and sub/c.txt and a preferences file written before any window
 * opens. A Windows Forms timer polls every 50 ms for modal forms: message boxes get the current
 * reply and have their caption recorded, while other dialogs go to answerDialog. Helpers reach
 * private controls by reflection (Get, Click), pump the message loop until a condition holds
 * (Until), sign in through frmLogin and walk the backup tree by folder names. Tests check results
 * on the account by refreshing the catalog and reading version histories. Dispose stops the timer,
 * closes every form and the server, clears the settings and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using JalneTia.BusinessLayer;
using JalneTia.Configuration;
using JalneTia.Controls.Tree;
using JalneTia.Controls.Tree.NodeControls;
using JalneTia.UI;
using Xunit;

namespace JalneTia.Tests
{
    /// <summary>
    /// The backup client (JalneTia.UI) as a user drives it: the sign-in window, then the main window's
    /// backup and restore tabs, against the stand-in. Message boxes and the dialogs opened are
    /// answered from a timer.
    /// </summary>
    public class ClientTests : IDisposable
    {
        /// <summary>
        /// Each test builds its own server and disposes it, so accounts and uploads do not carry
        /// over; its UserName and Password are the account the tests sign in with.
        /// </summary>
        private readonly StandInServer server = new StandInServer();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ui-" + Guid.NewGuid().ToString("N"));
        private readonly string docs;
        private readonly string restoreFolder;
        /// <summary>
        /// Captions of answered message boxes, in the order they were shown.
        /// </summary>
        private readonly List<string> captions = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread whenever messages are pumped, including the
        /// loop a modal dialog runs, so it can answer a dialog that blocks the test's own call.
        /// </summary>
        private readonly System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer();
        /// <summary>
        /// The DialogResult given to every message box; Yes unless a test changes it.
        /// </summary>
        private DialogResult reply = DialogResult.Yes;
        /// <summary>
        /// Handler for modal dialogs other than message boxes; the default leaves them open.
        /// </summary>
        private Action<Form> answerDialog = delegate { };

        public ClientTests()
        {
            docs = Path.Combine(folder, "docs");
            restoreFolder = Path.Combine(folder, "restored");
            Directory.CreateDirectory(Path.Combine(docs, "sub"));
            Directory.CreateDirectory(restoreFolder);
            File.WriteAllText(Path.Combine(docs, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(docs, "b.txt"), "beta");
            File.WriteAllText(Path.Combine(docs, "sub", "c.txt"), "gamma");

            // As Program.Main starts it, with the user's preferences set as the Preferences window keeps them.
            GlobalSettings.Instance = null;
            GlobalSettings.Instance.ApplicationPath = folder + Path.DirectorySeparatorChar;
            GlobalSettings.Instance.OperatingSystem = OS.Linux;
            // The user's folder, ApplicationPath plus the account name, is made first so the
            // preferences file can be written inside it before sign-in.
            Directory.CreateDirectory(Path.Combine(folder, server.UserName));
            PreferenceSettings preferences = new PreferenceSettings();
            preferences.WorkSpaceFolder = Path.Combine(folder, "workspace") + Path.DirectorySeparatorChar;
            preferences.DefaultRestoreDirectory = restoreFolder;
            // Modified-files-only is off, so adding a folder lists all its files; the upload
            // packet size is fixed at 4096 KB with automatic sizing off.
            preferences.IsBackupModifiedFilesOnly = false;
            preferences.DataPacketSizeInKB = "4096";
            preferences.IsAutoDataPacketSize = false;
            PreferenceSettings.Serialize(preferences, Path.Combine(Path.Combine(folder, server.UserName), "prefset.config"));

            answerer.Interval = 50;
            answerer.Tick += delegate
            {
                // OpenForms is copied with ToList before the loop because closing a form changes
                // the collection; setting DialogResult on a modal form closes it and returns that
                // value to the caller.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Message boxes are recognized by the type name of their form.
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        captions.Add(form.Text);
                        form.DialogResult = reply;
                    }
                    else
                    {
                        answerDialog(form);
                    }
                }
            };
            answerer.Start();
        }

        public void Dispose()
        {
            // The timer is disposed first so no tick touches forms being disposed; the open forms
            // are copied before disposal for the same collection reason as in the tick handler.
            answerer.Dispose();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            server.Dispose();
            GlobalSettings.Instance = null;
            Directory.Delete(folder, true);
        }

        internal static T Get<T>(object form, string field)
        {
            // Reads an instance field, public or not, by name; a misspelled name makes GetField
            // return null and GetValue throw NullReferenceException, and a wrong T fails the cast.
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        internal static void Until(Func<bool> done)
        {
            // The condition is tested before each wait, so a true one returns at once; otherwise
            // messages are pumped every 20 ms, letting timers and queued work reach the UI thread,
            // and the test fails with "timed out" after 60 s.
            for (DateTime end = DateTime.Now.AddSeconds(60); !done(); Thread.Sleep(20))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
            }
        }

        private frmLogin ShowLogin()
        {
            frmLogin login = new frmLogin();
            login.Show();
            // One DoEvents lets the window finish showing before its fields are filled.
            Application.DoEvents();
            return login;
        }

        private static frmMain MainWindow()
        {
            // Returns null when no live main window exists, as after a refused sign-in.
            return Application.OpenForms.OfType<frmMain>().FirstOrDefault(f => !f.IsDisposed);
        }

        private frmMain SignIn(frmLogin login, string password)
        {
            Get<TextBox>(login, "txtUserName").Text = server.UserName;
            Get<TextBox>(login, "txtPassword").Text = password;
            // btnLogin is public; the text boxes are private and reached through Get.
            login.btnLogin.PerformClick();
            frmMain main = MainWindow();
            // When the main window opens it loads the account's data; the test waits until the
            // loading panel hides.
            if (main != null)
                Until(() => !Get<Panel>(main, "pnlLoadingData").Visible);
            return main;
        }

        internal static void Click(object form, string button)
        {
            // Menu items are ToolStripItems and the rest Buttons; any other control type fails the
            // Button cast.
            object control = Get<object>(form, button);
            if (control is ToolStripItem)
                ((ToolStripItem)control).PerformClick();
            else
                ((Button)control).PerformClick();
        }

        private static string[] Paths(ListView list)
        {
            // The first column holds each entry's full path.
            return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text).ToArray();
        }

        /// <summary>
        /// The backup tree's node of a local folder, opened from "My Computer" as a user does.
        /// </summary>
        private static TreeNodeAdv Folder(TreeViewAdv tree, string path)
        {
            // Root child 1 is "My Computer"; each node is expanded before its Children are
            // searched so that they are listed.
            TreeNodeAdv node = tree.Root.Children[1];
            node.IsExpanded = true;
            // The drive node is matched by its ItemPath, the path root ("/" on Linux), then one
            // level per folder name: /tmp/ui-x/docs walks tmp, ui-x, docs; First throws if a level
            // is missing.
            node = node.Children.First(n => ((BaseItem)n.Tag).ItemPath == Path.GetPathRoot(path));
            foreach (string part in path.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
            {
                node.IsExpanded = true;
                node = node.Children.First(n => ((BaseItem)n.Tag).Name == part);
            }
            return node;
        }

        private static IEnumerable<TreeNodeAdv> All(TreeNodeAdv node)
        {
            // Depth-first, each node before its children; the enumeration is lazy, so a waiting
            // condition that calls All sees the tree as it is at that moment.
            return node.Children.SelectMany(n => new[] { n }.Concat(All(n)));
        }

        /// <summary>
        /// Checks the docs folder (less its excluded sub folder) and adds it to the backup list.
        /// </summary>
        private void AddDocsToBackupList(frmMain main)
        {
            TreeViewAdv tree = Get<TreeViewAdv>(main, "treeView");
            NodeCheckBox checkBox = Get<NodeCheckBox>(main, "checkBox");
            // The first root node is toggled before docs is checked; the sub folder is then
            // selected and excluded through the menu before the list is built.
            checkBox.ToggleCheckState(tree.Root.Children[0]);
            checkBox.ToggleCheckState(Folder(tree, docs));
            tree.SelectedNode = Folder(tree, Path.Combine(docs, "sub"));
            Click(main, "excludeFromBackupToolStripMenuItem");
            Click(main, "btnAddToBackupList");
        }

        private void StartBackup(frmMain main)
        {
            Click(main, "btnStartBackup");
            // An empty list and a hidden Pause button mark the end of the run.
            Until(() => main.ListViewControl.Items.Count == 0 && !Get<Control>(main, "btnPause").Visible);
        }

        private bool IsOnAccount(string path)
        {
            // The flag is cleared so SynchronizeServer refreshes the catalog from the account
            // before the version history is read; a path with no versions is not on the account.
            GlobalSettings.Instance.IsServerSync = false;
            BusinessLayer.CommonFunction.SynchronizeServer(false, false, false);
            return new FileHistory().LoadFileVersionHistory(path).Count > 0;
        }

        [Fact]
        public void SignInRefusesAnEmptyFieldAndAWrongPasswordThenOpensTheMainWindowUntilLogOut()
        {
            frmLogin login = ShowLogin();
            // An empty password and a wrong one each leave no main window and raise one message
            // box, captioned in turn as asserted below.
            Assert.Null(SignIn(login, string.Empty));
            Assert.Null(SignIn(login, "wrong"));
            Assert.Equal(new[] { "Sign In", "Sign In Failed" }, captions);

            frmMain main = SignIn(login, server.Password);
            Assert.NotNull(main);
            Assert.False(login.Visible);
            // Sign-in writes login.config in the application folder, holding the account name.
            Assert.Contains(server.UserName, File.ReadAllText(Path.Combine(folder, "login.config")));

            frmPreference preference = new frmPreference();
            preference.Show();
            // Compression and encryption are switched on in a separate Preferences window and
            // saved; after logging out the login window's check box shows it, and the saved
            // preferences still hold it after signing in again.
            preference.chkCompressionAndEncryption.Checked = true;
            preference.btnSave.PerformClick();
            Click(main, "logOutToolStripMenuItem");
            Assert.True(main.IsDisposed);
            Assert.True(login.Visible);
            Assert.True(Get<CheckBox>(login, "chkCompressionAndEncryption").Checked);
            SignIn(login, server.Password);
            Assert.True(PreferenceSettings.DeSerialize().IsEnableFileCompressionAndEncryption);
        }

        private static void Drop(ListView list, params string[] paths)
        {
            // OnDragDrop is protected, so it is invoked by reflection with a FileDrop payload of
            // the given paths, as if they were dragged onto the list.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] {
                new DragEventArgs(new DataObject(DataFormats.FileDrop, paths), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
        }

        [Fact]
        public void BackupListTakesCheckedFoldersLessExcludedOnesDroppedFilesAndFoldersAndLosesDeletedOnes()
        {
            // A sibling whose name begins with the excluded folder's name is not excluded.
            string subway = Path.Combine(docs, "subway");
            // subway's name starts with "sub", the excluded folder's name, and it holds d.txt.
            Directory.CreateDirectory(subway);
            File.WriteAllText(Path.Combine(subway, "d.txt"), "delta");
            frmMain main = SignIn(ShowLogin(), server.Password);
            ListView list = main.ListViewControl;
            AddDocsToBackupList(main);
            Assert.Equal(new[] { Path.Combine(docs, "a.txt"), Path.Combine(docs, "b.txt"), Path.Combine(subway, "d.txt") }, Paths(list));

            string dropped = Path.Combine(docs, "sub", "c.txt");
            // c.txt lies in the excluded folder, yet a drop adds it, at the end of the list.
            Drop(list, dropped);
            Assert.Equal(dropped, Paths(list).Last());

            list.Items[0].Selected = true;
            // The protected OnKeyDown is called with the Delete key, removing the selected first
            // entry.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { new KeyEventArgs(Keys.Delete) });
            Assert.Equal(new[] { Path.Combine(docs, "b.txt"), Path.Combine(subway, "d.txt"), dropped }, Paths(list));

            Click(main, "btnClearBackupList");
            Assert.Empty(list.Items);

            // A dropped folder adds the files under it.
            Drop(list, subway, Path.Combine(docs, "a.txt"));
            // The list holds the file before the folder's content, although the folder was dropped
            // first.
            Assert.Equal(new[] { Path.Combine(docs, "a.txt"), Path.Combine(subway, "d.txt") }, Paths(list));
        }

        [Fact]
        public void StartBackupSendsTheListWithProgressAndUpdatesTheUsedSpaceThenOnlyModifiedFilesAreListed()
        {
            frmMain main = SignIn(ShowLogin(), server.Password);
            Label spaceUsed = Get<Label>(main, "lblSpaceUsed");
            // Used space starts with a zero count before any upload.
            Assert.StartsWith("0 ", spaceUsed.Text);
            List<string> progress = new List<string>();
            // Every text the status label takes during the run is recorded.
            Get<Label>(main, "lblOperationStatus").TextChanged += (s, e) => progress.Add(((Label)s).Text);

            AddDocsToBackupList(main);
            StartBackup(main);

            Assert.True(IsOnAccount(Path.Combine(docs, "a.txt")));
            Assert.True(IsOnAccount(Path.Combine(docs, "b.txt")));
            // c.txt was excluded, so only a.txt and b.txt reach the account.
            Assert.False(IsOnAccount(Path.Combine(docs, "sub", "c.txt")));
            Assert.Contains(progress, p => !string.IsNullOrEmpty(p));
            Assert.False(spaceUsed.Text.StartsWith("0 "));

            // With modified-only on, only b.txt, whose write time is moved a minute ahead, is
            // listed when the docs are added again.
            GlobalSettings.Instance.PreferenceSettings.IsBackupModifiedFilesOnly = true;
            File.SetLastWriteTime(Path.Combine(docs, "b.txt"), DateTime.Now.AddMinutes(1));
            Click(main, "btnAddToBackupList");
            Assert.Equal(new[] { Path.Combine(docs, "b.txt") }, Paths(main.ListViewControl));
            // The workspace folder is gone (a drive taken away): the list is built from the last
            // refresh's file list, without waiting for a refresh that cannot run.
            string gone = Path.Combine(folder, "gone");
            // gone is a file, so a workspace folder under it can never be created.
            File.WriteAllText(gone, string.Empty);
            GlobalSettings.Instance.PreferenceSettings.WorkSpaceFolder = Path.Combine(gone, "workspace") + Path.DirectorySeparatorChar;
            DateTime start = DateTime.Now;
            Click(main, "btnAddToBackupList");
            // Well under Until's 60-second limit, this bound shows the click does not wait out a
            // refresh.
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(30));
            Assert.Equal(new[] { Path.Combine(docs, "b.txt") }, Paths(main.ListViewControl));
        }

        private string DropBigFile(frmMain main, string name)
        {
            string path = Path.Combine(docs, name);
            // 2 MiB of zero bytes, that is 2,097,152.
            File.WriteAllBytes(path, new byte[2 * 1024 * 1024]);
            Drop(main.ListViewControl, path);
            return path;
        }

        [Fact]
        public void PauseHoldsTheBackupUntilResumedAndCancelStopsIt()
        {
            frmMain main = SignIn(ShowLogin(), server.Password);
            Button pause = Get<Button>(main, "btnPause");
            string first = DropBigFile(main, "first.bin");
            Click(main, "btnStartBackup");
            Assert.True(pause.Visible && Get<Button>(main, "btnCancel").Visible);
            pause.PerformClick();
            // The same button toggles: its text turns to Resume while paused.
            Assert.Equal("Resume", pause.Text);
            Until(() => GlobalSettings.Instance.IsBackupPaused);
            // One more second of pumped messages while paused leaves the file still listed.
            for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            Assert.Single(main.ListViewControl.Items);
            // The second click resumes, and the run finishes with first.bin on the account.
            pause.PerformClick();
            Until(() => main.ListViewControl.Items.Count == 0 && !pause.Visible);
            Assert.True(IsOnAccount(first));

            string second = DropBigFile(main, "second.bin");
            Click(main, "btnStartBackup");
            // Paused and then cancelled: the list is emptied and second.bin never reaches the
            // account.
            pause.PerformClick();
            Click(main, "btnCancel");
            Until(() => !pause.Visible);
            Assert.Empty(main.ListViewControl.Items);
            Assert.False(IsOnAccount(second));
        }

        [Fact]
        public void RestoreTabShowsTheBackedUpFilesRestoresAndDeletesTheCheckedOnes()
        {
            frmMain main = SignIn(ShowLogin(), server.Password);
            AddDocsToBackupList(main);
            StartBackup(main);

            TreeViewAdv tree = Get<TreeViewAdv>(main, "treeViewRestore");
            NodeCheckBox checkBox = Get<NodeCheckBox>(main, "restoreCheckBox");
            // Tab 1 is the restore tab; its tree is filled once Refresh is enabled again.
            Get<TabControl>(main, "tabBackupRestore").SelectedIndex = 1;
            Until(() => Get<ToolStripButton>(main, "tsbRefresh").Enabled && All(tree.Root).Any());
            // Finds the file node whose ItemPath is the docs path; it walks the tree anew at each
            // call, so it returns null once the node is removed.
            Func<string, TreeNodeAdv> file = name => All(tree.Root).FirstOrDefault(n => n.Tag is FileItem && ((BaseItem)n.Tag).ItemPath == Path.Combine(docs, name));
            Assert.NotNull(file("a.txt"));
            // A single backup gives version "1".
            Assert.Equal("1", ((BaseItem)file("b.txt").Tag).Version);

            checkBox.ToggleCheckState(file("a.txt"));
            Click(main, "btnRestore");
            // The restored a.txt sits in a nested folder under the restore folder, hence the
            // recursive search.
            Assert.Equal("alpha", File.ReadAllText(Directory.GetFiles(restoreFolder, "a.txt", SearchOption.AllDirectories).Single()));

            checkBox.ToggleCheckState(file("a.txt"));
            checkBox.ToggleCheckState(file("b.txt"));
            Click(main, "tsbDeleteFile");
            // Deleting b.txt rebuilds the tree; a.txt, unchecked again before the delete, stays.
            Until(() => Get<ToolStripButton>(main, "tsbRefresh").Enabled && file("b.txt") == null);
            Assert.NotNull(file("a.txt"));

            // A fresh refresh from the account still shows no b.txt.
            Click(main, "tsbRefresh");
            Until(() => Get<ToolStripButton>(main, "tsbRefresh").Enabled && file("a.txt") != null);
            Assert.Null(file("b.txt"));
            Assert.False(IsOnAccount(Path.Combine(docs, "b.txt")));

            // With the web account out of reach the delete fails: the file stays listed and in
            // the catalog, and the window does not stay waiting.
            server.Dispose();
            checkBox.ToggleCheckState(file("a.txt"));
            Click(main, "tsbDeleteFile");
            // No Until here: right after the click the loading panel is already hidden.
            Assert.False(Get<Panel>(main, "pnlLoadingData").Visible);
            Assert.NotNull(file("a.txt"));
            Assert.NotEmpty(new FileHistory().LoadFileVersionHistory(Path.Combine(docs, "a.txt")));
        }

        [Fact]
        public void StartBackupWithAnEmptyListBacksUpTheChosenFavouriteItems()
        {
            string desktop = Path.Combine(folder, "Desktop");
            Directory.CreateDirectory(desktop);
            string before = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            // The desktop folder is read from XDG_DESKTOP_DIR, pointed here at an empty folder
            // under the test folder.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            try
            {
                frmMain main = SignIn(ShowLogin(), server.Password);
                // The favourite items dialog is answered by the timer: activate the settings, pick
                // desktop items and save.
                answerDialog = delegate(Form form)
                {
                    Get<CheckBox>(form, "chkActivateSettings").Checked = true;
                    Get<CheckBox>(form, "chkDesktopItems").Checked = true;
                    ((frmAutoSelection)form).btnSave.PerformClick();
                };
                Click(main, "favouriteItemsToolStripMenuItem");
                Assert.True(AutoSelectionSettings.DeSerialize().IsDesktopItemsSelected);
                // The main window shows its notice that auto selection is on.
                Assert.True(Get<Label>(main, "lblAutoSelectionNotify").Visible);

                // Nothing on the desktop yet: nothing to back up, and the window is not left loading.
                StartBackup(main);
                Assert.False(Get<Panel>(main, "pnlLoadingData").Visible);

                File.WriteAllText(Path.Combine(desktop, "note.txt"), "on the desktop");
                // Once a file is on the desktop, the next run with an empty list uploads it.
                StartBackup(main);
                Assert.True(IsOnAccount(Path.Combine(desktop, "note.txt")));
            }
            finally
            {
                // Restored in finally; a null value removes the variable.
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", before);
            }
        }
    }
}
