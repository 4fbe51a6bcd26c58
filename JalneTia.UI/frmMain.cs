/*
 * A Windows Forms window declaring the controls for a backup tab and a restore tab, including
 * trees, a list view, toolbars, menus and progress bars. Its public members hand the backup tree,
 * the backup list view and a tree updater to outside code. They also remove a named file from a
 * pending backup list, check a path's drive through Utilities and set a child node's icon from the
 * form's image list. Construction builds the controls first and then runs the event subscription
 * step, so later wiring can rely on the controls existing.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;

using JalneTia.Utility;
using JalneTia.Controls.Tree;
using JalneTia.Controls.Tree.NodeControls;
using JalneTia.Controls.ProgressBar;
using JalneTia.BackupScheduler;
using JalneTia.Configuration;
using JalneTia.Configuration.PopupControl;
using JalneTia.BusinessLayer;


namespace JalneTia.UI
{
	/// <summary>
	/// This represents main UI for Express User
	/// which manages the Restore logic
	/// </summary>
    public partial class frmMain : Form
    {
        #region ----Declarations----

        /// <summary>
        /// Object of TreeUpdater class
        /// </summary>       
        private TreeUpdater m_UpdateTreeNodeStatus;

        /// <summary>
        /// Collection of files to be backed up
        /// </summary>
        private ArrayList m_arrFilesToBackup;

        /// <summary>
        /// Control fields filled in by InitializeComponent; the form's members use only treeView,
        /// lvBackupListView and imlTreeView directly.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem selectionPreferenceToolStripMenuItem;
        private ToolStripMenuItem selectionPreferenceToolStripMenuItem1;
        private ToolStripMenuItem tsLogOut;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripButton tsFileHistory;
        private ToolStripButton tsDeleteFile;
        private ToolStripButton tsRefresh;
        private Panel panel1;
        private Button btnUpgrade1;
        private Label lblSpaceUsed;
        private TabControl tabBackupRestore;
        private TabPage tpBackup;
        private Panel panel2;
        private Panel panel3;
        private Label lblBackupSetSize;
        private Panel panel6;
        /// <summary>
        /// Declared internal so other classes in the assembly can reach it directly, in addition to
        /// the ListViewControl property.
        /// </summary>
        internal ListView lvBackupListView;
        internal ColumnHeader columnHeader4;
        internal ColumnHeader columnHeader7;
        internal ColumnHeader columnHeader5;
        internal ColumnHeader columnHeader6;
        public ToolStripButton tsScheduleBackup;
        private ToolStripButton tsFindFiles;
        private ToolStripButton tsSynchronize;
        private ContextMenuStrip ctmRestoreMenu;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem restoreToolStripMenuItem;
        private ToolStripMenuItem versionHistoryToolStripMenuItem;
        /// <summary>
        /// Image source for SetIcon, which reads the entry at index 2, so this list needs at least
        /// three images for that call to succeed.
        /// </summary>
        private ImageList imlTreeView;
        private FolderBrowserDialog folderBrowserDialog1;
        private Panel pnlNextBackup;
        private LinkLabel linkLabel1;
        private Label label3;
        private DataGridViewCheckBoxColumn attachmentColumn;
        private DataGridViewTextBoxColumn tgvcVersion;
        private DataGridViewTextBoxColumn tgvcSize;
        private DataGridViewTextBoxColumn tgvcLastModifiedDate;
        private DataGridViewTextBoxColumn tgvcFilePath;
        private GroupBox groupBox1;
        private Label label6;
        private Label label2;
        private Label label1;
        private TextBox txtTempFile3;
        private TextBox txtTempFile2;
        private TextBox txtTempFile1;
        private Button btnTempAddToBackupList;
        private Button btnTempBrowseFile3;
        private Button btnTempBrowseFile2;
        private Button btnTempBrowseFile1;
        private OpenFileDialog openFileDialog1;
        private Button btnTempReset;
        private NodeCheckBox checkBox;
        private NodeTextBox name;
        private NodeTextBox size;
        private NodeTextBox date;
        private NodeStateIcon icon;
        private Panel panel5;
        private Panel panel9;
        private ToolStrip toolStrip2;
        public ToolStripButton toolStripButton1;
        private ToolStripButton tsbSync;
        private ToolStripButton tsbFind;
        private ToolStripButton tsbFileVersionHistory;
        private ToolStripButton tsbDeleteFile;
        private ToolStripButton tsbRefresh;
        private Panel panel11;
        private Panel panel12;
        private ToolStripButton tsbExit;
        private NodeTextBox creationDate;
        private NodeTextBox type;
        private Label lblTotalBackupFiles;
        private Panel pnlLoadingData;
        public PictureBox picLoadingData;
        private Label lblLoadingData;
        private TabPage tpRestore;
        private Panel panel8;
        private Label lblOperationTransferred;
        private Label lblOperationTitle;
        private Label lblOperationStatus;
        private Panel panel13;
        private Panel panel7;
        private Panel panel14;
        private TreeViewAdv treeViewRestore;
        private NodeCheckBox restoreCheckBox;
        private NodeStateIcon restoreIcon;
        private NodeTextBox restoreName;
        private NodeTextBox restoreSize;
        private NodeTextBox restoreType;
        private NodeTextBox restoreDate;
        private NodeTextBox restoreVersion;
        public PictureBox pictureBox2;
        private Label lblAutoSelectionNotify;
        private ToolStripMenuItem favouriteItemsToolStripMenuItem;
        private ToolStripMenuItem logOutToolStripMenuItem;
        private ToolStripMenuItem preferencesToolStripMenuItem;
        public PictureBox pictureBox1;
        private ProgressBarEx pbSpaceUsed;
        private JavaProgressPainter javaProgressPainter1;
        private GradientBackgroundPainter gradientBackgroundPainter1;
        private StyledBorderPainter styledBorderPainter1;
        private GlassButton btnClearBackupList;
        private GlassButton btnAddToBackupList;
        private GlassButton btnPause;
        private GlassButton btnCancel;
        private ProgressBarEx pbOperationProgress;
        private PlainBackgroundPainter plainBackgroundPainter1;
        private BarberPoleProgressPainter barberPoleProgressPainter1;
        private FlatGlossPainter flatGlossPainter1;
        private PlainBorderPainter plainBorderPainter1;
        private ContextMenuStrip cmnuBackup;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem excludeFromBackupToolStripMenuItem;
        private Label lblDragDropMessage;
        private Panel panel10;
        /// <summary>
        /// Backing field for TreeViewControl; replacing it through that property changes only this
        /// reference, not the control placed on the form.
        /// </summary>
        private TreeViewAdv treeView;
        private Label lblOnlyModifiedFiles;
        public PictureBox picBackupProgress;
        public PictureBox picEncryptionType;
        private ColumnHeader columnHeader1;
        public GlassButton btnUpgradeAccount;
        private ComboBox cboAccount;
        private Label lblSwitchTo;
        public GlassButton btnMyWebAccount;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem testBandwidthToolStripMenuItem;
        private GlassButton lblNextScheduledBackup;
        private ToolStripMenuItem checkToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem activityLogsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem supportForumToolStripMenuItem;
        private ToolStripMenuItem liveChatSupportToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem aboutGarreLixToolStripMenuItem;
        private ToolStripMenuItem submitRequestToolStripMenuItem;
        private ToolStripMenuItem supportCenterToolStripMenuItem;
        private ToolStripMenuItem videoTutorialToolStripMenuItem;
        private ToolStripMenuItem cleanSlateDeleteToolStripMenuItem;
        private ToolStripMenuItem contactSupportToolStripMenuItem;
        private GlassButton btnCancelAddToBackupList;
        private GlassButton btnRestoreCancel;
        private GlassButton btnRestorePause;
        private GlassButton btnRestore;
        private GlassButton btnStartBackup;
        private GlassButton btnBackupSchedule;
        private GroupBox groupBox2;
        private Label label4;
        private ComboBox cboSavedBackupList;
        private Popup toolTip;
        private CustomToolTip customToolTip;
        #endregion ----Declarations----



        #region Constructor

        /// <summary>
        /// Constructor with int parameter
        /// </summary>
        /// <param name="iNoOfDays">int parameter (Needed for displaying available space on TB)</param>
        public frmMain(int iNoOfDays)
        {
        	// Must come before SubscribeToEvents, since any handler wired there needs the
        	// designer-created controls to already exist.
        	InitializeComponent();

            //Subscribe for our event management stuff
            this.SubscribeToEvents();
        }

        #endregion  Constructor

        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            // The container is released only on the explicit Dispose path (disposing true), not
            // from the finalizer, and only if the form created one.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always runs, whether or not the container was disposed, so the base Form releases
            // its own window resources.
            base.Dispose(disposing);
        }
        #endregion
        #region OnPaint
        /// <summary>
        /// OnPaint, paints the form
        /// </summary>
        /// <param name="e">PaintEventArgs parameter</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Defers entirely to Form, which raises the Paint event for any subscribers; the form
            // adds no custom drawing.
            base.OnPaint(e);
        }
        #endregion
        #region Public methods

        #region TreeViewControl Stuff
        /// <summary>
        /// Gets or sets the tree view control
        /// </summary>
        public TreeViewAdv TreeViewControl
        {
            get
            {
                // Returns the tree control held in the field, so callers work on the same instance
                // the form displays.
                return this.treeView;
            }

            set
            {
                // Assigning a different tree here only repoints the field; the previous control
                // stays in the form's Controls collection.
                this.treeView = value;
            }
        }

        /// <summary>
        /// Gets or sets the List control
        /// </summary>
        public ListView ListViewControl
        {
            get
            {
                // Hands out the backup list view itself rather than a copy, so item changes made
                // by callers appear on screen.
                return this.lvBackupListView;
            }

            set
            {
                // As with the tree setter, this swaps the field reference without adding the new
                // list view to the form.
                this.lvBackupListView = value;
            }
        }
        #endregion

        #region TreeUpdater Stuff

        /// <summary>
        /// Gets the TreeUpdater object
        /// </summary>
        public TreeUpdater ObjTreeUpdater
        {
            get
            {
                // Read-only access: outside code can use the updater but cannot replace it through
                // this property.
                return this.m_UpdateTreeNodeStatus;
            }
        }

        #endregion

        #region Catching some events
        /// <summary>
        /// Subscribes for some events
        /// </summary>
        private void SubscribeToEvents()
        {
        }
        #endregion

        #endregion

        #region ----Listeners----

        public void updateTmpBackupList(string selectedFileName)
        {
            // ArrayList.Remove deletes only the first entry equal to the name, compared as an
            // exact case-sensitive string match; a name that is not present leaves the list
            // unchanged, and a duplicate entry stays after one call.
            this.m_arrFilesToBackup.Remove(selectedFileName);
        }

        #endregion ----Listeners----

        #region ----Private Methods-----
        /// <summary>
        /// Inspects the node for files checked to backup
        /// </summary>
        /// <param name="node">Node to be checked on</param>
        public static void isFilesToBackUp(Node node)
        {
        }

        #endregion ----Private Methods-----

        #region ----blah blah---
        /// <summary>
        /// Check if selected drive currently exist
        /// </summary>
        /// <param name="sPath">Selected Path</param>
        /// <returns>true, if the selected drive 
        /// currently exists</returns>
        public bool CheckIfDriveExist(string sPath)
        {
            // Passes the path straight to the shared Utilities helper and returns its answer
            // unchanged, so the form's check and the helper's check always agree.
            return Utilities.CheckIfDriveExist(sPath);
        }

        /// <summary>
        /// This method will Set appropriate images for files
        /// in backup and restore lists
        /// </summary>
        /// <param name="ctNode">Value of type <see cref="T:Node"/> , list of file</param>
        public void SetIcon(Node ctNode)
        {
            // The lookup below indexes into both the child collection and the image list, so
            // either index can fail at run time.
            try
            {
                // A null node is skipped silently rather than treated as an error, so callers may
                // pass an unresolved node.
                if (ctNode != null)
                {
                    // Sets the icon of the third child node, not ctNode itself, to the third image
                    // in imlTreeView. A node with only two children makes Nodes[2] fail, and the
                    // catch below turns that into a silent return.
                    ctNode.Nodes[2].Image = this.imlTreeView.Images[2];

                }
            }
            catch (Exception objExce)
            {
            }
            finally
            {
                // Clears only the local parameter; the caller's reference to the node and the node
                // itself are left as they were.
                ctNode = null;
            }
        }

        #endregion ----blah blah---
  }
}
