/*
 * Builds each tree level from the local file system on every request, choosing the children by the
 * kind of parent. A null parent yields the two root items. The root named Standard Backup yields
 * those of its standard folders that exist. Any other root yields every logical drive. Any other
 * item is read as a directory through its ItemPath. Nothing is cached, so each call reads the disk
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using JalneTia.Configuration;
using JalneTia.Controls.Tree;

namespace JalneTia.UI
{
    /// <summary>
    /// The local disks for the backup tree: root 0 "Standard Backup" holds the folders the backup
    /// takes for it (documents, desktop, favourites, and on Vista/7 the library and public folders),
    /// root 1 "My Computer" the drives. A folder lists its folders, then its files.
    /// </summary>
    public class FolderBrowserModel : ITreeModel
    {
        public IEnumerable GetChildren(object parent)
        {
            List<BaseItem> items = new List<BaseItem>();
            if (parent == null)
            {
                string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                items.Add(new RootItem("Standard Backup", personal));
                // My Computer's ItemPath is the root of the documents path, e.g. C:\ for
                // C:\Users\me\Documents. Its children come from GetLogicalDrives, not from this
                // path.
                items.Add(new RootItem("My Computer", Path.GetPathRoot(personal)));
            }
            else if (((BaseItem)parent).Name == "Standard Backup" && parent is RootItem)
            {
                // The root is recognised by its name, so a change to the Standard Backup text
                // above must be matched in the test before this branch, or that root would list
                // drives instead.
                List<string> folders = new List<string>();
                folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.Favorites));
                if ((JalneTia.Configuration.CommonFunction.GetOSInfo().Equals("vista")) || (JalneTia.Configuration.CommonFunction.GetOSInfo().Equals("7")))
                {
                    // GetDirectoryName of the pictures folder gives its parent, the profile
                    // folder, e.g. C:\Users\me for C:\Users\me\Pictures. The library folders and
                    // Users\Public on that drive are built from it.
                    String userAccountFolderName = Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
                    folders.Add(Path.Combine(userAccountFolderName, "Pictures"));
                    folders.Add(Path.Combine(userAccountFolderName, "Music"));
                    folders.Add(Path.Combine(userAccountFolderName, "Videos"));
                    folders.Add(Path.Combine(Path.Combine(Path.GetPathRoot(userAccountFolderName), "Users"), "Public"));
                }
                foreach (string folder in folders)
                {
                    // Empty paths and folders absent on this machine are dropped without notice,
                    // so this root may show fewer folders than the candidates listed above.
                    if (!String.IsNullOrEmpty(folder) && Directory.Exists(folder))
                        items.Add(new FolderItem(new DirectoryInfo(folder)));
                }
            }
            else if (parent is RootItem)
            {
                foreach (string drive in Directory.GetLogicalDrives())
                {
                    // A drive root's DirectoryInfo keeps the root itself as Name, e.g. C:\.
                    items.Add(new FolderItem(new DirectoryInfo(drive)));
                }
            }
            else
            {
                DirectoryInfo dirInfo = new DirectoryInfo(((BaseItem)parent).ItemPath);
                try
                {
                    DirectoryInfo[] dirs = dirInfo.GetDirectories();
                    // Folders come first, then files, each sorted by name ignoring case, e.g.
                    // alpha, Beta, gamma.
                    Array.Sort(dirs, delegate(DirectoryInfo d1, DirectoryInfo d2) { return String.Compare(d1.Name, d2.Name, StringComparison.OrdinalIgnoreCase); });
                    foreach (DirectoryInfo dir in dirs)
                        items.Add(new FolderItem(dir));
                    FileInfo[] files = dirInfo.GetFiles();
                    Array.Sort(files, delegate(FileInfo f1, FileInfo f2) { return String.Compare(f1.Name, f2.Name, StringComparison.OrdinalIgnoreCase); });
                    foreach (FileInfo file in files)
                        items.Add(new FileItem(file));
                }
                catch (Exception ex)
                {
                    // A folder that cannot be read (access denied, drive not ready) shows empty.
                    ErrorLogger.Write(ex);
                }
            }
            return items;
        }

        /// <summary>
        /// Only files are leaves, so roots and folders stay expandable even when GetChildren
        /// returns no items for them.
        /// </summary>
        public bool IsLeaf(object item)
        {
            return item is FileItem;
        }
    }
}
