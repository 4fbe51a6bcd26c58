/*
 * Loads the restore XML once in the constructor and then hands out tree items level by level. Each
 * GetChildren call turns the child elements of one XML node into items and records which element
 * each item came from. A later call with that item as parent uses this record to find its
 * children. The document element is the top level, and only Folder and File elements become items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using JalneTia.Configuration;
using JalneTia.Controls.Tree;

namespace JalneTia.UI
{
    /// <summary>
    /// The restore tree: RestoreTree.XML (WebDrive, Folder name, File name/type/version/size/
    /// lastmodified/fullpath) as FolderItems and FileItems. A missing or unreadable file gives an
    /// empty tree.
    /// </summary>
    public class RestoreTreeModel : ITreeModel
    {
        /// <summary>
        /// Keys are item references, since BaseItem does not override equality. Entries are added
        /// on every GetChildren call and never removed, so listing the same parent twice adds a
        /// second set of items.
        /// </summary>
        private readonly Dictionary<BaseItem, XmlNode> _nodes = new Dictionary<BaseItem, XmlNode>();
        private readonly XmlNode _webDrive;

        public RestoreTreeModel(string restoreTreeFile)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver set, external DTDs and entities are not fetched while the file
                // loads.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(restoreTreeFile);
                _webDrive = xmlDoc.DocumentElement;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
        }

        public IEnumerable GetChildren(object parent)
        {
            List<BaseItem> items = new List<BaseItem>();
            // The parent must be an item this model returned. Any other object is not a key here,
            // and the lookup throws KeyNotFoundException.
            XmlNode xmlNode = (parent == null) ? _webDrive : _nodes[(BaseItem)parent];
            // _webDrive stays null when loading failed, so the top level comes back empty.
            if (xmlNode == null)
                return items;
            foreach (XmlNode child in xmlNode.ChildNodes)
            {
                BaseItem item;
                if (child.Name == "Folder")
                {
                    item = new FolderItem();
                }
                else if (child.Name == "File")
                {
                    item = new FileItem();
                    item.ItemPath = Attribute(child, "fullpath");
                    item.Type = Attribute(child, "type");
                    item.Version = Attribute(child, "version");
                    item.Size = Attribute(child, "size");
                    item.Date = Attribute(child, "lastmodified");
                }
                else
                {
                    continue;
                }
                item.Name = Attribute(child, "name");
                _nodes[item] = child;
                items.Add(item);
            }
            return items;
        }

        public bool IsLeaf(object item)
        {
            return item is FileItem;
        }

        /// <summary>
        /// A missing attribute reads as an empty string, so a File element without size shows a
        /// blank Size.
        /// </summary>
        private static string Attribute(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes[name];
            return (attribute == null) ? string.Empty : attribute.Value;
        }
    }
}
