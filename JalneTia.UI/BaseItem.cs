using System;
using System.IO;
using System.Windows.Forms;

namespace JalneTia.UI
{
    /// <summary>
    /// An item of the backup or restore tree: what a node's Tag holds and its columns show.
    /// </summary>
    public abstract class BaseItem
    {
        private CheckState _checkState = CheckState.Unchecked;
        private string _itemPath = string.Empty;
        private string _name = string.Empty;
        private string _version = string.Empty;
        private string _type = string.Empty;
        private string _size = string.Empty;
        private string _date = string.Empty;

        public CheckState CheckState
        {
            get { return _checkState; }
            set { _checkState = value; }
        }

        public string ItemPath
        {
            get { return _itemPath; }
            set { _itemPath = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public string Date
        {
            get { return _date; }
            set { _date = value; }
        }
    }

    /// <summary>
    /// A top node of the backup tree ("Standard Backup", "My Computer").
    /// </summary>
    public class RootItem : BaseItem
    {
        public RootItem(string name, string itemPath)
        {
            Name = name;
            ItemPath = itemPath;
        }
    }

    public class FolderItem : BaseItem
    {
        public FolderItem()
        {
        }

        /// <summary>
        /// A local folder; its name is the last part of the path ("C:\" for a drive).
        /// </summary>
        public FolderItem(DirectoryInfo dirInfo)
        {
            ItemPath = dirInfo.FullName;
            Name = dirInfo.Name;
            try
            {
                Date = dirInfo.LastWriteTime.ToString();
            }
            catch
            {
            }
        }
    }

    public class FileItem : BaseItem
    {
        public FileItem()
        {
        }

        /// <summary>
        /// A local file with its size, last write time and extension, as the backup list shows them.
        /// </summary>
        public FileItem(FileInfo fileInfo)
        {
            ItemPath = fileInfo.FullName;
            Name = fileInfo.Name;
            Type = fileInfo.Extension;
            Size = JalneTia.BusinessLayer.CommonFunction.GetFileSizeInUnit(Convert.ToDecimal(fileInfo.Length));
            Date = fileInfo.LastWriteTime.ToString();
        }
    }
}
