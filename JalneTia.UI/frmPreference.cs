/*
 * Dialog that loads the PreferenceSettings held by GlobalSettings into its controls on Load. On
 * Save it copies the controls back into that object, writes it with PreferenceSettings.Serialize
 * and GlobalSettings.Serialize, and closes with OK. Cancel closes without writing, but the
 * custom-key button persists its own changes immediately, outside Save. BrowseFolder serves all
 * three folder buttons and returns null on cancel, so callers keep the current text. Excluded
 * folders are held as name/value pairs whose value is the string "True" or "False", mirroring the
 * check state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalneTia.BackupScheduler;
using JalneTia.Configuration;

namespace JalneTia.UI
{
    /// <summary>
    /// Edits the preferences the program reads. Save writes them (prefset.config and the global
    /// settings) and closes with OK; Cancel leaves them as they were. The custom encryption key is
    /// set at once, since the web account is marked when it is.
    /// </summary>
    public class frmPreference : Form
    {
        #region Private Objects
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private Panel panel3;
        public TabControl tabPreference;
        private TabPage tabGeneral;
        private TabPage tabBackup;
        private TabPage tabAdvanced;
        private Label label3;
        public TextBox txtWorkSpaceFolder;
        public GlassButton btnBrowseWorkSpace;
        private Label label4;
        public TextBox txtDefaultRestoreDirectory;
        public GlassButton btnBrowseRestoreDirectory;
        public CheckBox chkPromptForRestoreDirectory;
        public CheckBox chkOverwriteExistingFile;
        public CheckBox chkShowToolTip;
        public CheckBox chkPlaySound;
        public CheckBox chkBackupModifiedFilesOnly;
        public CheckBox chkCompressionAndEncryption;
        public CheckBox chkPromptForFileInUse;
        public CheckBox chkPromptForResume;
        public CheckBox chkPromptForLogFile;
        public CheckBox chkScheduledBackup;
        public GlassButton btnCustomKey;
        private Label label5;
        public CheckedListBox clbExcludedFolders;
        public GlassButton btnAddExcludedFolder;
        public GlassButton btnRemoveExcludedFolder;
        public CheckBox chkNotifyByMail;
        private Label label6;
        public TextBox txtMailAddresses;
        public RadioButton rdoAutoPacketSize;
        public RadioButton rdoCustomPacketSize;
        public NumericUpDown numPacketSize;
        public GlassButton btnSave;
        public GlassButton btnCancel;
        #endregion
        #region Public Constructors
        public frmPreference()
        {
            InitializeComponent();
        }
        #endregion
        #region Cleaning Resources
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void frmPreference_Load(object sender, EventArgs e)
        {
            // Load only reads from pref, so opening and cancelling leaves the settings unchanged.
            PreferenceSettings pref = GlobalSettings.Instance.PreferenceSettings;
            txtWorkSpaceFolder.Text = pref.WorkSpaceFolder;
            txtDefaultRestoreDirectory.Text = pref.DefaultRestoreDirectory;
            chkPromptForRestoreDirectory.Checked = pref.IsPromptForRestoreDirectory;
            chkOverwriteExistingFile.Checked = pref.IsOverwriteExistingFileInRestore;
            chkShowToolTip.Checked = pref.IsShowToolTip;
            chkPlaySound.Checked = pref.IsPlaySoundAfterSuccessfulFileUpload;
            // IsBackupModifiedFilesOnly is nullable and a missing value shows as unchecked; Save
            // always stores an explicit true or false.
            chkBackupModifiedFilesOnly.Checked = pref.IsBackupModifiedFilesOnly.HasValue && pref.IsBackupModifiedFilesOnly.Value;
            chkCompressionAndEncryption.Checked = pref.IsEnableFileCompressionAndEncryption;
            chkPromptForFileInUse.Checked = pref.IsPromptForFileInUseDuringBackup;
            chkPromptForResume.Checked = pref.IsPromptForResumeAfterIncompleteBackup;
            chkPromptForLogFile.Checked = pref.IsPromptForLogFileAfterBackupRestore;
            chkScheduledBackup.Checked = pref.IsScheduledBackupTurnedOn;
            if (pref.FullPathBasedExcludedFolderList != null)
            {
                // Any value other than the exact string "False" loads checked, so null, "True" and
                // "false" all come in checked.
                foreach (NameValue folder in pref.FullPathBasedExcludedFolderList)
                    clbExcludedFolders.Items.Add(folder.Name, folder.Value != "False");
            }
            chkNotifyByMail.Checked = pref.IsNotifyByMail;
            // Addresses are joined with ';', one of the separators Save splits on.
            if (pref.MailAddressList != null)
                txtMailAddresses.Text = string.Join(";", pref.MailAddressList.ToArray());
            // No stored choice counts as automatic, as the file transfer reads it.
            rdoAutoPacketSize.Checked = !pref.IsAutoDataPacketSize.HasValue || pref.IsAutoDataPacketSize.Value;
            // Exactly one of the two radio buttons ends up set, each the inverse of the other.
            rdoCustomPacketSize.Checked = !rdoAutoPacketSize.Checked;
            int packetSize;
            // Values that do not parse or lie outside 5 to 1048576 are skipped, leaving the
            // designer default of 16. Assigning an out-of-range Value would throw
            // ArgumentOutOfRangeException.
            if (int.TryParse(pref.DataPacketSizeInKB, out packetSize) && packetSize >= numPacketSize.Minimum && packetSize <= numPacketSize.Maximum)
                numPacketSize.Value = packetSize;
            // A key already on the account cannot be replaced from here: files backed up with it
            // would no longer restore.
            btnCustomKey.Enabled = !GlobalSettings.Instance.UserSettings.HasCustomKey;
        }

        /// <summary>
        /// Returns the chosen path, or null when the dialog is cancelled; selectedPath only
        /// preselects a folder.
        /// </summary>
        private string BrowseFolder(string selectedPath)
        {
            FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
            folderBrowser.SelectedPath = selectedPath;
            if (folderBrowser.ShowDialog() == DialogResult.OK)
                return folderBrowser.SelectedPath;
            return null;
        }

        /// <summary>
        /// The workspace folder is kept with a trailing separator, as CheckIfWorkspaceFolderExist
        /// stores it.
        /// </summary>
        private void btnBrowseWorkSpace_Click(object sender, EventArgs e)
        {
            string folder = BrowseFolder(txtWorkSpaceFolder.Text);
            if (folder != null)
                txtWorkSpaceFolder.Text = folder.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
        }

        private void btnBrowseRestoreDirectory_Click(object sender, EventArgs e)
        {
            string folder = BrowseFolder(txtDefaultRestoreDirectory.Text);
            if (folder != null)
                txtDefaultRestoreDirectory.Text = folder;
        }

        private void btnAddExcludedFolder_Click(object sender, EventArgs e)
        {
            string folder = BrowseFolder(string.Empty);
            // The same path string is never added twice. New folders start checked, which per
            // label5 means excluded.
            if (folder != null && !clbExcludedFolders.Items.Contains(folder))
                clbExcludedFolders.Items.Add(folder, true);
        }

        private void btnRemoveExcludedFolder_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and then nothing is removed.
            if (clbExcludedFolders.SelectedIndex >= 0)
                clbExcludedFolders.Items.RemoveAt(clbExcludedFolders.SelectedIndex);
        }

        /// <summary>
        /// The key is stored ciphered, then the web account is marked and a test file encrypted
        /// with the key is uploaded; if that fails the key is cleared again.
        /// </summary>
        private void btnCustomKey_Click(object sender, EventArgs e)
        {
            frmEncryption getKey = new frmEncryption();
            getKey.customMessage("Specify your custom encryption key.", "The files you back up from now on are encrypted with this key. Keep it safe: without it they cannot be restored.");
            // Cancelling the key prompt returns before anything is stored or the cursor changes.
            if (getKey.ShowDialog() != DialogResult.OK)
                return;
            this.Cursor = Cursors.WaitCursor;
            PreferenceSettings pref = GlobalSettings.Instance.PreferenceSettings;
            // The entered key arrives through the prompt's Tag and is stored only after
            // EncryptAccountInfo. Tag must be set on OK, or ToString throws here.
            pref.EncKey = CommonFunction.EncryptAccountInfo(getKey.Tag.ToString());
            GlobalSettings.Instance.PreferenceSettings = pref;
            // Preferences are written to disk before the account is marked, so the key is already
            // stored when MarkKeyFlag runs. The failure branch below calls ClearKeySetting.
            PreferenceSettings.Serialize(pref);
            // HasCustomKey is set in memory here but serialized only once marking succeeds.
            GlobalSettings.Instance.UserSettings.HasCustomKey = true;
            bool isMarked = false;
            try
            {
                // An exception here is logged and then treated the same as a false return.
                isMarked = BusinessLayer.CommonFunction.MarkKeyFlag();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }
            this.Cursor = Cursors.Default;
            if (!isMarked)
            {
                GlobalSettings.Instance.UserSettings.HasCustomKey = false;
                CommonFunction.ClearKeySetting();
                MessageBox.Show("Your custom encryption key could not be set. Please try again later.", "Custom key not set", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // User and global settings are persisted only on success. Disabling the button matches
            // the HasCustomKey check that Load makes.
            UserSettings.Serialize(GlobalSettings.Instance.UserSettings);
            GlobalSettings.Serialize();
            btnCustomKey.Enabled = false;
            MessageBox.Show("Your custom encryption key has been set.", "Custom key set", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            PreferenceSettings pref = GlobalSettings.Instance.PreferenceSettings;
            // Both folder text boxes are read-only, so these values come only from Load or the
            // Browse buttons.
            pref.WorkSpaceFolder = txtWorkSpaceFolder.Text;
            pref.DefaultRestoreDirectory = txtDefaultRestoreDirectory.Text;
            pref.IsPromptForRestoreDirectory = chkPromptForRestoreDirectory.Checked;
            pref.IsOverwriteExistingFileInRestore = chkOverwriteExistingFile.Checked;
            pref.IsShowToolTip = chkShowToolTip.Checked;
            pref.IsPlaySoundAfterSuccessfulFileUpload = chkPlaySound.Checked;
            pref.IsBackupModifiedFilesOnly = chkBackupModifiedFilesOnly.Checked;
            pref.IsEnableFileCompressionAndEncryption = chkCompressionAndEncryption.Checked;
            pref.IsPromptForFileInUseDuringBackup = chkPromptForFileInUse.Checked;
            pref.IsPromptForResumeAfterIncompleteBackup = chkPromptForResume.Checked;
            pref.IsPromptForLogFileAfterBackupRestore = chkPromptForLogFile.Checked;
            pref.IsScheduledBackupTurnedOn = chkScheduledBackup.Checked;
            List<NameValue> excludedFolders = new List<NameValue>();
            // Items are written in list order with their check state, the reverse of the Load
            // mapping; "False" for unchecked reads back as unchecked.
            for (int i = 0; i < clbExcludedFolders.Items.Count; i++)
            {
                NameValue nameValue = new NameValue();
                nameValue.Name = clbExcludedFolders.Items[i].ToString();
                nameValue.Value = clbExcludedFolders.GetItemChecked(i) ? "True" : "False";
                excludedFolders.Add(nameValue);
            }
            pref.FullPathBasedExcludedFolderList = excludedFolders;
            pref.IsNotifyByMail = chkNotifyByMail.Checked;
            List<string> mailAddresses = new List<string>();
            // Both ';' and ',' split the text, and entries that are blank after trimming are
            // dropped. For "a ; ,b" the list holds a and b.
            foreach (string address in txtMailAddresses.Text.Split(';', ','))
            {
                if (address.Trim().Length > 0) mailAddresses.Add(address.Trim());
            }
            pref.MailAddressList = mailAddresses;
            // The packet size is saved even when automatic is chosen, so the custom value survives
            // switching back.
            pref.IsAutoDataPacketSize = rdoAutoPacketSize.Checked;
            // A whole decimal such as 16 converts to "16", which Load parses again with
            // int.TryParse.
            pref.DataPacketSizeInKB = Convert.ToString(numPacketSize.Value);
            GlobalSettings.Instance.PreferenceSettings = pref;
            PreferenceSettings.Serialize(pref);
            GlobalSettings.Serialize();
            // btnSave has no DialogResult of its own, so this assignment closes the form only
            // after both writes have run.
            this.DialogResult = DialogResult.OK;
        }

        #region Designer Code
        /// <summary>
        /// Designer method
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabPreference = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.tabBackup = new System.Windows.Forms.TabPage();
            this.tabAdvanced = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.txtWorkSpaceFolder = new System.Windows.Forms.TextBox();
            this.btnBrowseWorkSpace = new GlassButton();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDefaultRestoreDirectory = new System.Windows.Forms.TextBox();
            this.btnBrowseRestoreDirectory = new GlassButton();
            this.chkPromptForRestoreDirectory = new System.Windows.Forms.CheckBox();
            this.chkOverwriteExistingFile = new System.Windows.Forms.CheckBox();
            this.chkShowToolTip = new System.Windows.Forms.CheckBox();
            this.chkPlaySound = new System.Windows.Forms.CheckBox();
            this.chkBackupModifiedFilesOnly = new System.Windows.Forms.CheckBox();
            this.chkCompressionAndEncryption = new System.Windows.Forms.CheckBox();
            this.chkPromptForFileInUse = new System.Windows.Forms.CheckBox();
            this.chkPromptForResume = new System.Windows.Forms.CheckBox();
            this.chkPromptForLogFile = new System.Windows.Forms.CheckBox();
            this.chkScheduledBackup = new System.Windows.Forms.CheckBox();
            this.btnCustomKey = new GlassButton();
            this.label5 = new System.Windows.Forms.Label();
            this.clbExcludedFolders = new System.Windows.Forms.CheckedListBox();
            this.btnAddExcludedFolder = new GlassButton();
            this.btnRemoveExcludedFolder = new GlassButton();
            this.chkNotifyByMail = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtMailAddresses = new System.Windows.Forms.TextBox();
            this.rdoAutoPacketSize = new System.Windows.Forms.RadioButton();
            this.rdoCustomPacketSize = new System.Windows.Forms.RadioButton();
            this.numPacketSize = new System.Windows.Forms.NumericUpDown();
            this.btnSave = new GlassButton();
            this.btnCancel = new GlassButton();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPreference.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPacketSize)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::JalneTia.UI.Properties.Resources.logo_BG;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(512, 57);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(148, 13);
            this.label1.Text = "Preferences";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(12, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(480, 20);
            this.label2.Text = "Choose how GarreLix backs up and restores your files.";
            // 
            // tabPreference
            // 
            this.tabPreference.Controls.Add(this.tabGeneral);
            this.tabPreference.Controls.Add(this.tabBackup);
            this.tabPreference.Controls.Add(this.tabAdvanced);
            this.tabPreference.Location = new System.Drawing.Point(6, 63);
            this.tabPreference.Name = "tabPreference";
            this.tabPreference.Size = new System.Drawing.Size(500, 330);
            this.tabPreference.TabIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.label3);
            this.tabGeneral.Controls.Add(this.txtWorkSpaceFolder);
            this.tabGeneral.Controls.Add(this.btnBrowseWorkSpace);
            this.tabGeneral.Controls.Add(this.label4);
            this.tabGeneral.Controls.Add(this.txtDefaultRestoreDirectory);
            this.tabGeneral.Controls.Add(this.btnBrowseRestoreDirectory);
            this.tabGeneral.Controls.Add(this.chkPromptForRestoreDirectory);
            this.tabGeneral.Controls.Add(this.chkOverwriteExistingFile);
            this.tabGeneral.Controls.Add(this.chkShowToolTip);
            this.tabGeneral.Controls.Add(this.chkPlaySound);
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;
            this.tabGeneral.Name = "tabGeneral";
            // 
            // tabBackup
            // 
            this.tabBackup.Controls.Add(this.chkBackupModifiedFilesOnly);
            this.tabBackup.Controls.Add(this.chkCompressionAndEncryption);
            this.tabBackup.Controls.Add(this.chkPromptForFileInUse);
            this.tabBackup.Controls.Add(this.chkPromptForResume);
            this.tabBackup.Controls.Add(this.chkPromptForLogFile);
            this.tabBackup.Controls.Add(this.chkScheduledBackup);
            this.tabBackup.Controls.Add(this.btnCustomKey);
            this.tabBackup.Controls.Add(this.label5);
            this.tabBackup.Controls.Add(this.clbExcludedFolders);
            this.tabBackup.Controls.Add(this.btnAddExcludedFolder);
            this.tabBackup.Controls.Add(this.btnRemoveExcludedFolder);
            this.tabBackup.Text = "Backup";
            this.tabBackup.UseVisualStyleBackColor = true;
            this.tabBackup.Name = "tabBackup";
            // 
            // tabAdvanced
            // 
            this.tabAdvanced.Controls.Add(this.chkNotifyByMail);
            this.tabAdvanced.Controls.Add(this.label6);
            this.tabAdvanced.Controls.Add(this.txtMailAddresses);
            this.tabAdvanced.Controls.Add(this.rdoAutoPacketSize);
            this.tabAdvanced.Controls.Add(this.rdoCustomPacketSize);
            this.tabAdvanced.Controls.Add(this.numPacketSize);
            this.tabAdvanced.Text = "Advanced";
            this.tabAdvanced.UseVisualStyleBackColor = true;
            this.tabAdvanced.Name = "tabAdvanced";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 15);
            this.label3.Name = "label3";
            this.label3.Text = "Workspace folder:";
            // 
            // txtWorkSpaceFolder
            // 
            this.txtWorkSpaceFolder.Location = new System.Drawing.Point(140, 12);
            this.txtWorkSpaceFolder.Name = "txtWorkSpaceFolder";
            this.txtWorkSpaceFolder.Size = new System.Drawing.Size(260, 20);
            this.txtWorkSpaceFolder.ReadOnly = true;
            this.txtWorkSpaceFolder.TabIndex = 5;
            // 
            // btnBrowseWorkSpace
            // 
            this.btnBrowseWorkSpace.BackColor = System.Drawing.Color.Silver;
            this.btnBrowseWorkSpace.CornerRadius = 3;
            this.btnBrowseWorkSpace.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnBrowseWorkSpace.ForeColor = System.Drawing.Color.Black;
            this.btnBrowseWorkSpace.Location = new System.Drawing.Point(406, 10);
            this.btnBrowseWorkSpace.Name = "btnBrowseWorkSpace";
            this.btnBrowseWorkSpace.Size = new System.Drawing.Size(78, 24);
            this.btnBrowseWorkSpace.Text = "Browse...";
            this.btnBrowseWorkSpace.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnBrowseWorkSpace.TabIndex = 6;
            this.btnBrowseWorkSpace.Click += new System.EventHandler(this.btnBrowseWorkSpace_Click);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 47);
            this.label4.Name = "label4";
            this.label4.Text = "Default restore folder:";
            // 
            // txtDefaultRestoreDirectory
            // 
            this.txtDefaultRestoreDirectory.Location = new System.Drawing.Point(140, 44);
            this.txtDefaultRestoreDirectory.Name = "txtDefaultRestoreDirectory";
            this.txtDefaultRestoreDirectory.Size = new System.Drawing.Size(260, 20);
            this.txtDefaultRestoreDirectory.ReadOnly = true;
            this.txtDefaultRestoreDirectory.TabIndex = 8;
            // 
            // btnBrowseRestoreDirectory
            // 
            this.btnBrowseRestoreDirectory.BackColor = System.Drawing.Color.Silver;
            this.btnBrowseRestoreDirectory.CornerRadius = 3;
            this.btnBrowseRestoreDirectory.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnBrowseRestoreDirectory.ForeColor = System.Drawing.Color.Black;
            this.btnBrowseRestoreDirectory.Location = new System.Drawing.Point(406, 42);
            this.btnBrowseRestoreDirectory.Name = "btnBrowseRestoreDirectory";
            this.btnBrowseRestoreDirectory.Size = new System.Drawing.Size(78, 24);
            this.btnBrowseRestoreDirectory.Text = "Browse...";
            this.btnBrowseRestoreDirectory.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnBrowseRestoreDirectory.TabIndex = 9;
            this.btnBrowseRestoreDirectory.Click += new System.EventHandler(this.btnBrowseRestoreDirectory_Click);
            // 
            // chkPromptForRestoreDirectory
            // 
            this.chkPromptForRestoreDirectory.AutoSize = true;
            this.chkPromptForRestoreDirectory.Location = new System.Drawing.Point(12, 76);
            this.chkPromptForRestoreDirectory.Name = "chkPromptForRestoreDirectory";
            this.chkPromptForRestoreDirectory.Text = "Ask for a folder when restoring";
            this.chkPromptForRestoreDirectory.TabIndex = 10;
            // 
            // chkOverwriteExistingFile
            // 
            this.chkOverwriteExistingFile.AutoSize = true;
            this.chkOverwriteExistingFile.Location = new System.Drawing.Point(12, 102);
            this.chkOverwriteExistingFile.Name = "chkOverwriteExistingFile";
            this.chkOverwriteExistingFile.Text = "Overwrite existing files when restoring";
            this.chkOverwriteExistingFile.TabIndex = 11;
            // 
            // chkShowToolTip
            // 
            this.chkShowToolTip.AutoSize = true;
            this.chkShowToolTip.Location = new System.Drawing.Point(12, 128);
            this.chkShowToolTip.Name = "chkShowToolTip";
            this.chkShowToolTip.Text = "Show tooltips";
            this.chkShowToolTip.TabIndex = 12;
            // 
            // chkPlaySound
            // 
            this.chkPlaySound.AutoSize = true;
            this.chkPlaySound.Location = new System.Drawing.Point(12, 154);
            this.chkPlaySound.Name = "chkPlaySound";
            this.chkPlaySound.Text = "Play a sound after each file is uploaded";
            this.chkPlaySound.TabIndex = 13;
            // 
            // chkBackupModifiedFilesOnly
            // 
            this.chkBackupModifiedFilesOnly.AutoSize = true;
            this.chkBackupModifiedFilesOnly.Location = new System.Drawing.Point(12, 12);
            this.chkBackupModifiedFilesOnly.Name = "chkBackupModifiedFilesOnly";
            this.chkBackupModifiedFilesOnly.Text = "Back up only files modified since their last backup";
            this.chkBackupModifiedFilesOnly.TabIndex = 14;
            // 
            // chkCompressionAndEncryption
            // 
            this.chkCompressionAndEncryption.AutoSize = true;
            this.chkCompressionAndEncryption.Location = new System.Drawing.Point(12, 36);
            this.chkCompressionAndEncryption.Name = "chkCompressionAndEncryption";
            this.chkCompressionAndEncryption.Text = "Compress and encrypt files before they are uploaded";
            this.chkCompressionAndEncryption.TabIndex = 15;
            // 
            // chkPromptForFileInUse
            // 
            this.chkPromptForFileInUse.AutoSize = true;
            this.chkPromptForFileInUse.Location = new System.Drawing.Point(12, 60);
            this.chkPromptForFileInUse.Name = "chkPromptForFileInUse";
            this.chkPromptForFileInUse.Text = "Ask what to do when a file is in use during backup";
            this.chkPromptForFileInUse.TabIndex = 16;
            // 
            // chkPromptForResume
            // 
            this.chkPromptForResume.AutoSize = true;
            this.chkPromptForResume.Location = new System.Drawing.Point(12, 84);
            this.chkPromptForResume.Name = "chkPromptForResume";
            this.chkPromptForResume.Text = "Ask before resuming an incomplete backup";
            this.chkPromptForResume.TabIndex = 17;
            // 
            // chkPromptForLogFile
            // 
            this.chkPromptForLogFile.AutoSize = true;
            this.chkPromptForLogFile.Location = new System.Drawing.Point(12, 108);
            this.chkPromptForLogFile.Name = "chkPromptForLogFile";
            this.chkPromptForLogFile.Text = "Offer the log file after backup and restore";
            this.chkPromptForLogFile.TabIndex = 18;
            // 
            // chkScheduledBackup
            // 
            this.chkScheduledBackup.AutoSize = true;
            this.chkScheduledBackup.Location = new System.Drawing.Point(12, 132);
            this.chkScheduledBackup.Name = "chkScheduledBackup";
            this.chkScheduledBackup.Text = "Run scheduled backups";
            this.chkScheduledBackup.TabIndex = 19;
            // 
            // btnCustomKey
            // 
            this.btnCustomKey.BackColor = System.Drawing.Color.Silver;
            this.btnCustomKey.CornerRadius = 3;
            this.btnCustomKey.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnCustomKey.ForeColor = System.Drawing.Color.Black;
            this.btnCustomKey.Location = new System.Drawing.Point(330, 34);
            this.btnCustomKey.Name = "btnCustomKey";
            this.btnCustomKey.Size = new System.Drawing.Size(150, 24);
            this.btnCustomKey.Text = "Set Custom Encryption &Key...";
            this.btnCustomKey.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnCustomKey.TabIndex = 20;
            this.btnCustomKey.Click += new System.EventHandler(this.btnCustomKey_Click);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 160);
            this.label5.Name = "label5";
            this.label5.Text = "Excluded folders (unchecked ones are backed up again):";
            // 
            // clbExcludedFolders
            // 
            this.clbExcludedFolders.Location = new System.Drawing.Point(12, 178);
            this.clbExcludedFolders.Name = "clbExcludedFolders";
            this.clbExcludedFolders.Size = new System.Drawing.Size(390, 100);
            this.clbExcludedFolders.TabIndex = 22;
            // 
            // btnAddExcludedFolder
            // 
            this.btnAddExcludedFolder.BackColor = System.Drawing.Color.Silver;
            this.btnAddExcludedFolder.CornerRadius = 3;
            this.btnAddExcludedFolder.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnAddExcludedFolder.ForeColor = System.Drawing.Color.Black;
            this.btnAddExcludedFolder.Location = new System.Drawing.Point(408, 178);
            this.btnAddExcludedFolder.Name = "btnAddExcludedFolder";
            this.btnAddExcludedFolder.Size = new System.Drawing.Size(78, 24);
            this.btnAddExcludedFolder.Text = "&Add...";
            this.btnAddExcludedFolder.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnAddExcludedFolder.TabIndex = 23;
            this.btnAddExcludedFolder.Click += new System.EventHandler(this.btnAddExcludedFolder_Click);
            // 
            // btnRemoveExcludedFolder
            // 
            this.btnRemoveExcludedFolder.BackColor = System.Drawing.Color.Silver;
            this.btnRemoveExcludedFolder.CornerRadius = 3;
            this.btnRemoveExcludedFolder.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnRemoveExcludedFolder.ForeColor = System.Drawing.Color.Black;
            this.btnRemoveExcludedFolder.Location = new System.Drawing.Point(408, 208);
            this.btnRemoveExcludedFolder.Name = "btnRemoveExcludedFolder";
            this.btnRemoveExcludedFolder.Size = new System.Drawing.Size(78, 24);
            this.btnRemoveExcludedFolder.Text = "&Remove";
            this.btnRemoveExcludedFolder.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnRemoveExcludedFolder.TabIndex = 24;
            this.btnRemoveExcludedFolder.Click += new System.EventHandler(this.btnRemoveExcludedFolder_Click);
            // 
            // chkNotifyByMail
            // 
            this.chkNotifyByMail.AutoSize = true;
            this.chkNotifyByMail.Location = new System.Drawing.Point(12, 12);
            this.chkNotifyByMail.Name = "chkNotifyByMail";
            this.chkNotifyByMail.Text = "Notify me by mail about backups";
            this.chkNotifyByMail.TabIndex = 25;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 41);
            this.label6.Name = "label6";
            this.label6.Text = "Mail addresses (separated by ;):";
            // 
            // txtMailAddresses
            // 
            this.txtMailAddresses.Location = new System.Drawing.Point(190, 38);
            this.txtMailAddresses.Name = "txtMailAddresses";
            this.txtMailAddresses.Size = new System.Drawing.Size(290, 20);
            this.txtMailAddresses.TabIndex = 27;
            // 
            // rdoAutoPacketSize
            // 
            this.rdoAutoPacketSize.AutoSize = true;
            this.rdoAutoPacketSize.Location = new System.Drawing.Point(12, 78);
            this.rdoAutoPacketSize.Name = "rdoAutoPacketSize";
            this.rdoAutoPacketSize.Text = "Set the data packet size automatically";
            this.rdoAutoPacketSize.TabIndex = 28;
            // 
            // rdoCustomPacketSize
            // 
            this.rdoCustomPacketSize.AutoSize = true;
            this.rdoCustomPacketSize.Location = new System.Drawing.Point(12, 104);
            this.rdoCustomPacketSize.Name = "rdoCustomPacketSize";
            this.rdoCustomPacketSize.Text = "Data packet size (KB):";
            this.rdoCustomPacketSize.TabIndex = 29;
            // 
            // numPacketSize
            // 
            this.numPacketSize.Location = new System.Drawing.Point(190, 104);
            this.numPacketSize.Name = "numPacketSize";
            this.numPacketSize.Size = new System.Drawing.Size(90, 20);
            this.numPacketSize.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numPacketSize.Maximum = new decimal(new int[] {
            1048576,
            0,
            0,
            0});
            this.numPacketSize.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.numPacketSize.TabIndex = 30;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::JalneTia.UI.Properties.Resources.Bottom_BG;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.btnSave);
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 400);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(512, 42);
            this.panel3.TabIndex = 2;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Silver;
            this.btnSave.CornerRadius = 3;
            this.btnSave.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnSave.ForeColor = System.Drawing.Color.Black;
            this.btnSave.Location = new System.Drawing.Point(343, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnSave.Size = new System.Drawing.Size(78, 24);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Silver;
            this.btnCancel.CornerRadius = 3;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(427, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnCancel.Size = new System.Drawing.Size(78, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // frmPreference
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(512, 442);
            this.Controls.Add(this.tabPreference);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPreference";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.Load += new System.EventHandler(this.frmPreference_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.tabPreference.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numPacketSize)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
