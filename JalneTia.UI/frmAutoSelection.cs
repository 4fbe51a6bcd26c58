/*
 * Shows a Windows Forms dialog of item checkboxes, four to a row panel, with an Activate box, a
 * Select All box and Save and Close buttons in the bottom bar. When the form is first shown, the
 * stored choices are read through AutoSelectionSettings.DeSerialize, copied into the boxes and
 * published to GlobalSettings.Instance. The Activate handler turns the row panels and Select All
 * on or off, and the Select All handler overwrites every item box at once. Save builds a fresh
 * settings object from the boxes, serializes it, publishes it and closes the form. Close shuts the
 * form without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalneTia.Configuration;
using JalneTia.BackupScheduler;

namespace JalneTia.UI
{
    /// <summary>
    /// Dialog for the automatic-selection settings. It loads the stored choices when shown and
    /// writes them back only through Save.
    /// </summary>
    public class frmAutoSelection : Form
    {
        #region Private Objects        
        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and the null check in
        /// Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label1;
        private Panel panel2;
        private Panel panel3;
        /// <summary>
        /// The five row panels are enabled and disabled together by the Activate handler, and the
        /// designer starts each of them disabled.
        /// </summary>
        private Panel pnlAutoSelection1;
        private CheckBox chkMicrosoftOutlookAddressBook;
        private CheckBox chkMicrosoftWord;
        private CheckBox chkMyFavourites;
        private CheckBox chkMicrosoftOutlook;
        private Panel pnlAutoSelection3;
        private CheckBox chkMicrosoftPowerPoint;
        private CheckBox chkYahooMessanger;
        private CheckBox chkMicrosoftAccess;
        private CheckBox chkMicrosoftMoney;
        private Panel pnlAutoSelection2;
        private CheckBox chkMicrosoftOutlookExpress;
        private CheckBox chkInternetExplorer;
        private CheckBox chkMSNMessanger;
        private CheckBox chkIntuitTurboTax;
        private Panel pnlAutoSelection5;
        private CheckBox chkAdobeIllustrator;
        private CheckBox chkAdobeAcrobat;
        private CheckBox chkAdobePhotoshop;
        private CheckBox chkMicrosoftOneNote;
        private Panel pnlAutoSelection4;
        private CheckBox chkMyDocuments;
        private CheckBox chkDesktopItems;
        private CheckBox chkMozillaFireFox;
        private CheckBox chkMicrosoftExcel;
        /// <summary>
        /// Its caption switches between "Settings Activated" and "Settings Deactivated" to match
        /// its state, set both in the Shown handler and in its change handler.
        /// </summary>
        private CheckBox chkActivateSettings;
        /// <summary>
        /// The designer starts this box disabled, so it can only be used after activation enables
        /// it.
        /// </summary>
        private CheckBox chkSelectAll;
        public PictureBox picAutoSelection;
        private Label label2;
        public GlassButton btnClose;
        public GlassButton btnSave;
        #endregion
        #region Public Constructors
        public frmAutoSelection()
        {
            // InitializeComponent creates the controls and wires the Shown, CheckedChanged and
            // Click handlers. No settings are read here, so a new instance shows designer defaults
            // until it is displayed.
            InitializeComponent();
        }
        #endregion
        #region Cleaning Resources
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, only the base class cleanup runs and the container is left
            // alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void checkBox5_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Form.Shown fires only the first time a form instance is displayed, so hiding and
        /// reshowing this instance does not reload from storage.
        /// </summary>
        private void frmAutoSelection_Shown(object sender, EventArgs e)
        {
            // The members of the result are read directly below, so a null result would throw a
            // NullReferenceException in this handler before anything is published.
            AutoSelectionSettings aSettings = AutoSelectionSettings.DeSerialize();

            // If the stored value is true, this raises chkActivateAutoSelection_CheckedChanged,
            // which enables the item panels that the designer starts disabled. If it is false,
            // nothing fires and the panels stay disabled.
            chkActivateSettings.Checked = aSettings.IsActivateSettings;
            // Order matters. Setting this to true raises chkSelectAll_CheckedChanged, which ticks
            // every item box. The per-item assignments below then overwrite that with the stored
            // values. Moving this line after them would replace the user's individual choices with
            // "all ticked".
            chkSelectAll.Checked = aSettings.IsSelectAllSettings;

            // The caption is set here as well because the change handler runs only when Checked
            // actually changes. Without this, a stored false would leave the designer caption
            // "Activate Settings".
            if (chkActivateSettings.Checked)
                chkActivateSettings.Text = "Settings Activated";


            else
                chkActivateSettings.Text = "Settings Deactivated";

            // Example: with a stored true, the change handler has already set "Unselect All" and
            // this repeats it. With a stored false, no event fires and only this line replaces the
            // designer caption.
            if (chkSelectAll.Checked)
                chkSelectAll.Text = "Unselect All";
            else
                chkSelectAll.Text = "Select All";

            // Setting Checked in code still works while the panels are disabled. The item boxes
            // have no handlers wired, so these assignments trigger nothing else. Example: stored
            // Select All true and Word false leaves Word unticked while Select All stays ticked
            // and reads "Unselect All".
            chkAdobeAcrobat.Checked = aSettings.IsAdobeAcrobatReaderSelected;
            chkMicrosoftOutlook.Checked = aSettings.IsMicrosoftOutlookSelected;
            chkMyFavourites.Checked = aSettings.IsMyFavouritesSelected;
            chkMicrosoftWord.Checked = aSettings.IsMicrosoftWordSelected;
            chkMicrosoftOutlookAddressBook.Checked = aSettings.IsMicrosoftOutlookAddressBookSelected;
            chkIntuitTurboTax.Checked = aSettings.IsIntuitTurboTaxSelected;
            chkMSNMessanger.Checked = aSettings.IsMSNMessangerSelected;
            chkInternetExplorer.Checked = aSettings.IsInternetExplorerSelected;
            chkMicrosoftOutlookExpress.Checked = aSettings.IsMicrosoftOutlookExpressSelected;
            chkMicrosoftMoney.Checked = aSettings.IsMicrosoftMoneySelected;
            chkMicrosoftAccess.Checked = aSettings.IsMicrosoftAccessSelected;
            chkYahooMessanger.Checked = aSettings.IsYahooMessangerSelected;
            chkMicrosoftPowerPoint.Checked = aSettings.IsMicrosoftPowerPointSelected;
            chkMicrosoftExcel.Checked = aSettings.IsMicrosoftExcelSelected;
            chkMozillaFireFox.Checked = aSettings.IsMozillaFirefoxSelected;
            chkDesktopItems.Checked = aSettings.IsDesktopItemsSelected;
            chkMyDocuments.Checked = aSettings.IsMyDocumentsSelected;
            chkMicrosoftOneNote.Checked = aSettings.IsMicrosoftOneNoteSelected;
            chkAdobePhotoshop.Checked = aSettings.IsAdobePhotoshopSelected;
            chkAdobeAcrobat.Checked = aSettings.IsAdobeAcrobatReaderSelected;
            chkAdobeIllustrator.Checked = aSettings.IsAdobeIllustratorSelected;

            // The loaded settings are published at once. Closing without saving leaves
            // GlobalSettings holding the file's values, not the on-screen edits.
            GlobalSettings.Instance.AutoSelectionSettings = aSettings;
        }

        /// <summary>
        /// Deactivating only disables the item panels and Select All. The item boxes keep their
        /// checked state, and Save still stores them.
        /// </summary>
        private void chkActivateAutoSelection_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling a panel also disables the boxes inside it, so the user cannot change items
            // while settings are deactivated.
            pnlAutoSelection1.Enabled = chkActivateSettings.Checked;
            pnlAutoSelection2.Enabled = chkActivateSettings.Checked;
            pnlAutoSelection3.Enabled = chkActivateSettings.Checked;
            pnlAutoSelection4.Enabled = chkActivateSettings.Checked;
            pnlAutoSelection5.Enabled = chkActivateSettings.Checked;
            // Select All is tied to the same state, so it cannot be used to bulk-change items that
            // are locked.
            chkSelectAll.Enabled = chkActivateSettings.Checked;

            if (chkActivateSettings.Checked)
                chkActivateSettings.Text = "Settings Activated";

            else
                chkActivateSettings.Text = "Settings Deactivated";
        }

        /// <summary>
        /// This runs only when the Select All box changes state. Unticking it clears every item
        /// box, including ones ticked by hand.
        /// </summary>
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Every item box gets the same value, whatever it held before. Ticking gives all true,
            // and unticking gives all false. Because the item boxes have no change handlers, this
            // does not cascade any further.
            chkAdobeAcrobat.Checked = chkSelectAll.Checked;
            chkMicrosoftOutlook.Checked = chkSelectAll.Checked;
            chkMyFavourites.Checked = chkSelectAll.Checked;
            chkMicrosoftWord.Checked = chkSelectAll.Checked;
            chkMicrosoftOutlookAddressBook.Checked = chkSelectAll.Checked;
            chkIntuitTurboTax.Checked = chkSelectAll.Checked;
            chkMSNMessanger.Checked = chkSelectAll.Checked;
            chkInternetExplorer.Checked = chkSelectAll.Checked;
            chkMicrosoftOutlookExpress.Checked = chkSelectAll.Checked;
            chkMicrosoftMoney.Checked = chkSelectAll.Checked;
            chkMicrosoftAccess.Checked = chkSelectAll.Checked;
            chkYahooMessanger.Checked = chkSelectAll.Checked;
            chkMicrosoftPowerPoint.Checked = chkSelectAll.Checked;
            chkMicrosoftExcel.Checked = chkSelectAll.Checked;
            chkMozillaFireFox.Checked = chkSelectAll.Checked;
            chkDesktopItems.Checked = chkSelectAll.Checked;
            chkMyDocuments.Checked = chkSelectAll.Checked;
            chkMicrosoftOneNote.Checked = chkSelectAll.Checked;
            chkAdobePhotoshop.Checked = chkSelectAll.Checked;
            chkAdobeAcrobat.Checked = chkSelectAll.Checked;
            chkAdobeIllustrator.Checked = chkSelectAll.Checked;

            // The caption names the action a click will take next, so a ticked box reads "Unselect
            // All".
            if (chkSelectAll.Checked)
                chkSelectAll.Text = "Unselect All";
            else
                chkSelectAll.Text = "Select All";
        }

        /// <summary>
        /// Returns true when any item box is ticked. The Activate and Select All boxes are not
        /// counted.
        /// </summary>
        private bool IsAtLeastOneItemSelected()
        {
            // The || chain short-circuits and stops at the first ticked box. Example: right after
            // Select All is unticked, every operand is false and the method returns false.
            if (chkAdobeAcrobat.Checked == true
            || chkMicrosoftOutlook.Checked == true
            || chkMyFavourites.Checked == true
            || chkMicrosoftWord.Checked == true
            || chkMicrosoftOutlookAddressBook.Checked == true
            || chkIntuitTurboTax.Checked == true
            || chkMSNMessanger.Checked == true
            || chkInternetExplorer.Checked == true
            || chkMicrosoftOutlookExpress.Checked == true
            || chkMicrosoftMoney.Checked == true
            || chkMicrosoftAccess.Checked == true
            || chkYahooMessanger.Checked == true
            || chkMicrosoftPowerPoint.Checked == true
            || chkMicrosoftExcel.Checked == true
            || chkMozillaFireFox.Checked == true
            || chkDesktopItems.Checked == true
            || chkMyDocuments.Checked == true
            || chkMicrosoftOneNote.Checked == true
            || chkAdobePhotoshop.Checked == true
            || chkAdobeAcrobat.Checked == true
            || chkAdobeIllustrator.Checked == true)
            {
                return true;
            }

            else
                return false;
        }

        /// <summary>
        /// Unsaved changes are discarded. GlobalSettings keeps whatever was loaded in the Shown
        /// handler.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds a new settings object purely from the current checkbox states. Nothing from the
        /// loaded instance carries over.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {

            // Any AutoSelectionSettings property not assigned below keeps whatever value its
            // constructor gives it.
            AutoSelectionSettings aSettings = new AutoSelectionSettings();

            // The Activate state is stored independently of the items, so a deactivated dialog can
            // still save ticked items.
            aSettings.IsActivateSettings = chkActivateSettings.Checked;
            // The Select All state is stored as it stands, even if items were unticked afterwards.
            // On reload, the Shown handler ticks everything first and then restores each item, so
            // the individual choices still win.
            aSettings.IsSelectAllSettings = chkSelectAll.Checked;
            // Each item property is copied from its box one to one, so adding a new item needs
            // matching lines here, in the Shown handler and in the Select All handler.
            aSettings.IsAdobeAcrobatReaderSelected = chkAdobeAcrobat.Checked;
            aSettings.IsMicrosoftOutlookSelected = chkMicrosoftOutlook.Checked;
            aSettings.IsMyFavouritesSelected = chkMyFavourites.Checked;
            aSettings.IsMicrosoftWordSelected = chkMicrosoftWord.Checked;
            aSettings.IsMicrosoftOutlookAddressBookSelected = chkMicrosoftOutlookAddressBook.Checked;
            aSettings.IsIntuitTurboTaxSelected = chkIntuitTurboTax.Checked;
            aSettings.IsMSNMessangerSelected = chkMSNMessanger.Checked;
            aSettings.IsInternetExplorerSelected = chkInternetExplorer.Checked;
            aSettings.IsMicrosoftOutlookExpressSelected = chkMicrosoftOutlookExpress.Checked;
            aSettings.IsMicrosoftMoneySelected = chkMicrosoftMoney.Checked;
            aSettings.IsMicrosoftAccessSelected = chkMicrosoftAccess.Checked;
            aSettings.IsYahooMessangerSelected = chkYahooMessanger.Checked;
            aSettings.IsMicrosoftPowerPointSelected = chkMicrosoftPowerPoint.Checked;
            aSettings.IsMicrosoftExcelSelected = chkMicrosoftExcel.Checked;
            aSettings.IsMozillaFirefoxSelected = chkMozillaFireFox.Checked;
            aSettings.IsDesktopItemsSelected = chkDesktopItems.Checked;
            aSettings.IsMyDocumentsSelected = chkMyDocuments.Checked;
            aSettings.IsMicrosoftOneNoteSelected = chkMicrosoftOneNote.Checked;
            aSettings.IsAdobePhotoshopSelected = chkAdobePhotoshop.Checked;
            aSettings.IsAdobeAcrobatReaderSelected = chkAdobeAcrobat.Checked;
            aSettings.IsAdobeIllustratorSelected = chkAdobeIllustrator.Checked;

            // The settings are written to storage before GlobalSettings is updated. If Serialize
            // throws, the global value and the open form are left as they were.
            AutoSelectionSettings.Serialize(aSettings);
            // The same instance that was just serialized is published, so GlobalSettings and
            // storage hold identical values after a successful save.
            GlobalSettings.Instance.AutoSelectionSettings = aSettings;
            // The form closes only after both the write and the publish have finished. An
            // exception from Serialize leaves the dialog open.
            this.Close();
        }

        #region Designer Code
        /// <summary>
        /// Designer method
        /// </summary>
        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlAutoSelection5 = new System.Windows.Forms.Panel();
            this.chkAdobeIllustrator = new System.Windows.Forms.CheckBox();
            this.chkAdobeAcrobat = new System.Windows.Forms.CheckBox();
            this.chkAdobePhotoshop = new System.Windows.Forms.CheckBox();
            this.chkMicrosoftOneNote = new System.Windows.Forms.CheckBox();
            this.pnlAutoSelection4 = new System.Windows.Forms.Panel();
            this.chkMyDocuments = new System.Windows.Forms.CheckBox();
            this.chkDesktopItems = new System.Windows.Forms.CheckBox();
            this.chkMozillaFireFox = new System.Windows.Forms.CheckBox();
            this.chkMicrosoftExcel = new System.Windows.Forms.CheckBox();
            this.pnlAutoSelection3 = new System.Windows.Forms.Panel();
            this.chkMicrosoftPowerPoint = new System.Windows.Forms.CheckBox();
            this.chkYahooMessanger = new System.Windows.Forms.CheckBox();
            this.chkMicrosoftAccess = new System.Windows.Forms.CheckBox();
            this.chkMicrosoftMoney = new System.Windows.Forms.CheckBox();
            this.pnlAutoSelection2 = new System.Windows.Forms.Panel();
            this.chkMicrosoftOutlookExpress = new System.Windows.Forms.CheckBox();
            this.chkInternetExplorer = new System.Windows.Forms.CheckBox();
            this.chkMSNMessanger = new System.Windows.Forms.CheckBox();
            this.chkIntuitTurboTax = new System.Windows.Forms.CheckBox();
            this.pnlAutoSelection1 = new System.Windows.Forms.Panel();
            this.chkMicrosoftOutlookAddressBook = new System.Windows.Forms.CheckBox();
            this.chkMicrosoftWord = new System.Windows.Forms.CheckBox();
            this.chkMyFavourites = new System.Windows.Forms.CheckBox();
            this.chkMicrosoftOutlook = new System.Windows.Forms.CheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.chkSelectAll = new System.Windows.Forms.CheckBox();
            this.chkActivateSettings = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.picAutoSelection = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClose = new JalneTia.BackupScheduler.GlassButton();
            this.btnSave = new JalneTia.BackupScheduler.GlassButton();
            this.panel2.SuspendLayout();
            this.pnlAutoSelection5.SuspendLayout();
            this.pnlAutoSelection4.SuspendLayout();
            this.pnlAutoSelection3.SuspendLayout();
            this.pnlAutoSelection2.SuspendLayout();
            this.pnlAutoSelection1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAutoSelection)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel2.BackgroundImage = global::JalneTia.UI.Properties.Resources.Login_Pref_BG;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Controls.Add(this.pnlAutoSelection5);
            this.panel2.Controls.Add(this.pnlAutoSelection4);
            this.panel2.Controls.Add(this.pnlAutoSelection3);
            this.panel2.Controls.Add(this.pnlAutoSelection2);
            this.panel2.Controls.Add(this.pnlAutoSelection1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 57);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(662, 250);
            this.panel2.TabIndex = 1;
            // 
            // pnlAutoSelection5
            // 
            this.pnlAutoSelection5.BackColor = System.Drawing.Color.Transparent;
            this.pnlAutoSelection5.Controls.Add(this.chkAdobeIllustrator);
            this.pnlAutoSelection5.Controls.Add(this.chkAdobeAcrobat);
            this.pnlAutoSelection5.Controls.Add(this.chkAdobePhotoshop);
            this.pnlAutoSelection5.Controls.Add(this.chkMicrosoftOneNote);
            this.pnlAutoSelection5.Enabled = false;
            this.pnlAutoSelection5.Location = new System.Drawing.Point(3, 169);
            this.pnlAutoSelection5.Name = "pnlAutoSelection5";
            this.pnlAutoSelection5.Size = new System.Drawing.Size(653, 33);
            this.pnlAutoSelection5.TabIndex = 4;
            // 
            // chkAdobeIllustrator
            // 
            this.chkAdobeIllustrator.AutoSize = true;
            this.chkAdobeIllustrator.Location = new System.Drawing.Point(469, 7);
            this.chkAdobeIllustrator.Name = "chkAdobeIllustrator";
            this.chkAdobeIllustrator.Size = new System.Drawing.Size(102, 17);
            this.chkAdobeIllustrator.TabIndex = 3;
            this.chkAdobeIllustrator.Text = "Adobe Illustrator";
            this.chkAdobeIllustrator.UseVisualStyleBackColor = true;
            // 
            // chkAdobeAcrobat
            // 
            this.chkAdobeAcrobat.AutoSize = true;
            this.chkAdobeAcrobat.Location = new System.Drawing.Point(318, 7);
            this.chkAdobeAcrobat.Name = "chkAdobeAcrobat";
            this.chkAdobeAcrobat.Size = new System.Drawing.Size(122, 17);
            this.chkAdobeAcrobat.TabIndex = 2;
            this.chkAdobeAcrobat.Text = "Adobe Acrobat (Pdf)";
            this.chkAdobeAcrobat.UseVisualStyleBackColor = true;
            // 
            // chkAdobePhotoshop
            // 
            this.chkAdobePhotoshop.AutoSize = true;
            this.chkAdobePhotoshop.Location = new System.Drawing.Point(160, 7);
            this.chkAdobePhotoshop.Name = "chkAdobePhotoshop";
            this.chkAdobePhotoshop.Size = new System.Drawing.Size(111, 17);
            this.chkAdobePhotoshop.TabIndex = 1;
            this.chkAdobePhotoshop.Text = "Adobe Photoshop";
            this.chkAdobePhotoshop.UseVisualStyleBackColor = true;
            // 
            // chkMicrosoftOneNote
            // 
            this.chkMicrosoftOneNote.AutoSize = true;
            this.chkMicrosoftOneNote.Location = new System.Drawing.Point(9, 7);
            this.chkMicrosoftOneNote.Name = "chkMicrosoftOneNote";
            this.chkMicrosoftOneNote.Size = new System.Drawing.Size(115, 17);
            this.chkMicrosoftOneNote.TabIndex = 0;
            this.chkMicrosoftOneNote.Text = "Microsoft OneNote";
            this.chkMicrosoftOneNote.UseVisualStyleBackColor = true;
            // 
            // pnlAutoSelection4
            // 
            this.pnlAutoSelection4.BackColor = System.Drawing.Color.Transparent;
            this.pnlAutoSelection4.Controls.Add(this.chkMyDocuments);
            this.pnlAutoSelection4.Controls.Add(this.chkDesktopItems);
            this.pnlAutoSelection4.Controls.Add(this.chkMozillaFireFox);
            this.pnlAutoSelection4.Controls.Add(this.chkMicrosoftExcel);
            this.pnlAutoSelection4.Enabled = false;
            this.pnlAutoSelection4.Location = new System.Drawing.Point(3, 130);
            this.pnlAutoSelection4.Name = "pnlAutoSelection4";
            this.pnlAutoSelection4.Size = new System.Drawing.Size(653, 33);
            this.pnlAutoSelection4.TabIndex = 4;
            // 
            // chkMyDocuments
            // 
            this.chkMyDocuments.AutoSize = true;
            this.chkMyDocuments.Location = new System.Drawing.Point(469, 7);
            this.chkMyDocuments.Name = "chkMyDocuments";
            this.chkMyDocuments.Size = new System.Drawing.Size(97, 17);
            this.chkMyDocuments.TabIndex = 3;
            this.chkMyDocuments.Text = "My Documents";
            this.chkMyDocuments.UseVisualStyleBackColor = true;
            // 
            // chkDesktopItems
            // 
            this.chkDesktopItems.AutoSize = true;
            this.chkDesktopItems.Location = new System.Drawing.Point(318, 7);
            this.chkDesktopItems.Name = "chkDesktopItems";
            this.chkDesktopItems.Size = new System.Drawing.Size(94, 17);
            this.chkDesktopItems.TabIndex = 2;
            this.chkDesktopItems.Text = "Desktop Items";
            this.chkDesktopItems.UseVisualStyleBackColor = true;
            // 
            // chkMozillaFireFox
            // 
            this.chkMozillaFireFox.AutoSize = true;
            this.chkMozillaFireFox.Location = new System.Drawing.Point(160, 7);
            this.chkMozillaFireFox.Name = "chkMozillaFireFox";
            this.chkMozillaFireFox.Size = new System.Drawing.Size(92, 17);
            this.chkMozillaFireFox.TabIndex = 1;
            this.chkMozillaFireFox.Text = "Mozilla Firefox";
            this.chkMozillaFireFox.UseVisualStyleBackColor = true;
            // 
            // chkMicrosoftExcel
            // 
            this.chkMicrosoftExcel.AutoSize = true;
            this.chkMicrosoftExcel.Location = new System.Drawing.Point(9, 7);
            this.chkMicrosoftExcel.Name = "chkMicrosoftExcel";
            this.chkMicrosoftExcel.Size = new System.Drawing.Size(98, 17);
            this.chkMicrosoftExcel.TabIndex = 0;
            this.chkMicrosoftExcel.Text = "Microsoft Excel";
            this.chkMicrosoftExcel.UseVisualStyleBackColor = true;
            // 
            // pnlAutoSelection3
            // 
            this.pnlAutoSelection3.BackColor = System.Drawing.Color.Transparent;
            this.pnlAutoSelection3.Controls.Add(this.chkMicrosoftPowerPoint);
            this.pnlAutoSelection3.Controls.Add(this.chkYahooMessanger);
            this.pnlAutoSelection3.Controls.Add(this.chkMicrosoftAccess);
            this.pnlAutoSelection3.Controls.Add(this.chkMicrosoftMoney);
            this.pnlAutoSelection3.Enabled = false;
            this.pnlAutoSelection3.Location = new System.Drawing.Point(3, 91);
            this.pnlAutoSelection3.Name = "pnlAutoSelection3";
            this.pnlAutoSelection3.Size = new System.Drawing.Size(653, 33);
            this.pnlAutoSelection3.TabIndex = 4;
            // 
            // chkMicrosoftPowerPoint
            // 
            this.chkMicrosoftPowerPoint.AutoSize = true;
            this.chkMicrosoftPowerPoint.Location = new System.Drawing.Point(469, 7);
            this.chkMicrosoftPowerPoint.Name = "chkMicrosoftPowerPoint";
            this.chkMicrosoftPowerPoint.Size = new System.Drawing.Size(126, 17);
            this.chkMicrosoftPowerPoint.TabIndex = 3;
            this.chkMicrosoftPowerPoint.Text = "Microsoft PowerPoint";
            this.chkMicrosoftPowerPoint.UseVisualStyleBackColor = true;
            // 
            // chkYahooMessanger
            // 
            this.chkYahooMessanger.AutoSize = true;
            this.chkYahooMessanger.Location = new System.Drawing.Point(318, 7);
            this.chkYahooMessanger.Name = "chkYahooMessanger";
            this.chkYahooMessanger.Size = new System.Drawing.Size(112, 17);
            this.chkYahooMessanger.TabIndex = 2;
            this.chkYahooMessanger.Text = "Yahoo Messanger";
            this.chkYahooMessanger.UseVisualStyleBackColor = true;
            // 
            // chkMicrosoftAccess
            // 
            this.chkMicrosoftAccess.AutoSize = true;
            this.chkMicrosoftAccess.Location = new System.Drawing.Point(160, 7);
            this.chkMicrosoftAccess.Name = "chkMicrosoftAccess";
            this.chkMicrosoftAccess.Size = new System.Drawing.Size(107, 17);
            this.chkMicrosoftAccess.TabIndex = 1;
            this.chkMicrosoftAccess.Text = "Microsoft Access";
            this.chkMicrosoftAccess.UseVisualStyleBackColor = true;
            // 
            // chkMicrosoftMoney
            // 
            this.chkMicrosoftMoney.AutoSize = true;
            this.chkMicrosoftMoney.Location = new System.Drawing.Point(9, 7);
            this.chkMicrosoftMoney.Name = "chkMicrosoftMoney";
            this.chkMicrosoftMoney.Size = new System.Drawing.Size(104, 17);
            this.chkMicrosoftMoney.TabIndex = 0;
            this.chkMicrosoftMoney.Text = "Microsoft Money";
            this.chkMicrosoftMoney.UseVisualStyleBackColor = true;
            // 
            // pnlAutoSelection2
            // 
            this.pnlAutoSelection2.BackColor = System.Drawing.Color.Transparent;
            this.pnlAutoSelection2.Controls.Add(this.chkMicrosoftOutlookExpress);
            this.pnlAutoSelection2.Controls.Add(this.chkInternetExplorer);
            this.pnlAutoSelection2.Controls.Add(this.chkMSNMessanger);
            this.pnlAutoSelection2.Controls.Add(this.chkIntuitTurboTax);
            this.pnlAutoSelection2.Enabled = false;
            this.pnlAutoSelection2.Location = new System.Drawing.Point(3, 52);
            this.pnlAutoSelection2.Name = "pnlAutoSelection2";
            this.pnlAutoSelection2.Size = new System.Drawing.Size(653, 33);
            this.pnlAutoSelection2.TabIndex = 4;
            // 
            // chkMicrosoftOutlookExpress
            // 
            this.chkMicrosoftOutlookExpress.AutoSize = true;
            this.chkMicrosoftOutlookExpress.Location = new System.Drawing.Point(469, 7);
            this.chkMicrosoftOutlookExpress.Name = "chkMicrosoftOutlookExpress";
            this.chkMicrosoftOutlookExpress.Size = new System.Drawing.Size(149, 17);
            this.chkMicrosoftOutlookExpress.TabIndex = 3;
            this.chkMicrosoftOutlookExpress.Text = "Microsoft Outlook Express";
            this.chkMicrosoftOutlookExpress.UseVisualStyleBackColor = true;
            // 
            // chkInternetExplorer
            // 
            this.chkInternetExplorer.AutoSize = true;
            this.chkInternetExplorer.Location = new System.Drawing.Point(318, 7);
            this.chkInternetExplorer.Name = "chkInternetExplorer";
            this.chkInternetExplorer.Size = new System.Drawing.Size(103, 17);
            this.chkInternetExplorer.TabIndex = 2;
            this.chkInternetExplorer.Text = "Internet Explorer";
            this.chkInternetExplorer.UseVisualStyleBackColor = true;
            // 
            // chkMSNMessanger
            // 
            this.chkMSNMessanger.AutoSize = true;
            this.chkMSNMessanger.Location = new System.Drawing.Point(160, 7);
            this.chkMSNMessanger.Name = "chkMSNMessanger";
            this.chkMSNMessanger.Size = new System.Drawing.Size(105, 17);
            this.chkMSNMessanger.TabIndex = 1;
            this.chkMSNMessanger.Text = "MSN Messanger";
            this.chkMSNMessanger.UseVisualStyleBackColor = true;
            // 
            // chkIntuitTurboTax
            // 
            this.chkIntuitTurboTax.AutoSize = true;
            this.chkIntuitTurboTax.Location = new System.Drawing.Point(9, 7);
            this.chkIntuitTurboTax.Name = "chkIntuitTurboTax";
            this.chkIntuitTurboTax.Size = new System.Drawing.Size(101, 17);
            this.chkIntuitTurboTax.TabIndex = 0;
            this.chkIntuitTurboTax.Text = "Intuit Turbo Tax";
            this.chkIntuitTurboTax.UseVisualStyleBackColor = true;
            // 
            // pnlAutoSelection1
            // 
            this.pnlAutoSelection1.BackColor = System.Drawing.Color.Transparent;
            this.pnlAutoSelection1.Controls.Add(this.chkMicrosoftOutlookAddressBook);
            this.pnlAutoSelection1.Controls.Add(this.chkMicrosoftWord);
            this.pnlAutoSelection1.Controls.Add(this.chkMyFavourites);
            this.pnlAutoSelection1.Controls.Add(this.chkMicrosoftOutlook);
            this.pnlAutoSelection1.Enabled = false;
            this.pnlAutoSelection1.Location = new System.Drawing.Point(3, 13);
            this.pnlAutoSelection1.Name = "pnlAutoSelection1";
            this.pnlAutoSelection1.Size = new System.Drawing.Size(653, 33);
            this.pnlAutoSelection1.TabIndex = 1;
            // 
            // chkMicrosoftOutlookAddressBook
            // 
            this.chkMicrosoftOutlookAddressBook.AutoSize = true;
            this.chkMicrosoftOutlookAddressBook.Location = new System.Drawing.Point(469, 9);
            this.chkMicrosoftOutlookAddressBook.Name = "chkMicrosoftOutlookAddressBook";
            this.chkMicrosoftOutlookAddressBook.Size = new System.Drawing.Size(178, 17);
            this.chkMicrosoftOutlookAddressBook.TabIndex = 3;
            this.chkMicrosoftOutlookAddressBook.Text = "Microsoft Outlook Address Book";
            this.chkMicrosoftOutlookAddressBook.UseVisualStyleBackColor = true;
            // 
            // chkMicrosoftWord
            // 
            this.chkMicrosoftWord.AutoSize = true;
            this.chkMicrosoftWord.Location = new System.Drawing.Point(318, 9);
            this.chkMicrosoftWord.Name = "chkMicrosoftWord";
            this.chkMicrosoftWord.Size = new System.Drawing.Size(98, 17);
            this.chkMicrosoftWord.TabIndex = 2;
            this.chkMicrosoftWord.Text = "Microsoft Word";
            this.chkMicrosoftWord.UseVisualStyleBackColor = true;
            // 
            // chkMyFavourites
            // 
            this.chkMyFavourites.AutoSize = true;
            this.chkMyFavourites.Location = new System.Drawing.Point(160, 9);
            this.chkMyFavourites.Name = "chkMyFavourites";
            this.chkMyFavourites.Size = new System.Drawing.Size(92, 17);
            this.chkMyFavourites.TabIndex = 1;
            this.chkMyFavourites.Text = "My Favourites";
            this.chkMyFavourites.UseVisualStyleBackColor = true;
            // 
            // chkMicrosoftOutlook
            // 
            this.chkMicrosoftOutlook.AutoSize = true;
            this.chkMicrosoftOutlook.Location = new System.Drawing.Point(9, 9);
            this.chkMicrosoftOutlook.Name = "chkMicrosoftOutlook";
            this.chkMicrosoftOutlook.Size = new System.Drawing.Size(109, 17);
            this.chkMicrosoftOutlook.TabIndex = 0;
            this.chkMicrosoftOutlook.Text = "Microsoft Outlook";
            this.chkMicrosoftOutlook.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.BackgroundImage = global::JalneTia.UI.Properties.Resources.Bottom_BG;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.btnClose);
            this.panel3.Controls.Add(this.btnSave);
            this.panel3.Controls.Add(this.chkSelectAll);
            this.panel3.Controls.Add(this.chkActivateSettings);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 265);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(662, 42);
            this.panel3.TabIndex = 2;
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.AutoSize = true;
            this.chkSelectAll.BackColor = System.Drawing.Color.Transparent;
            this.chkSelectAll.Enabled = false;
            this.chkSelectAll.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSelectAll.ForeColor = System.Drawing.Color.White;
            this.chkSelectAll.Location = new System.Drawing.Point(11, 12);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Size = new System.Drawing.Size(78, 17);
            this.chkSelectAll.TabIndex = 4;
            this.chkSelectAll.Text = "Select All";
            this.chkSelectAll.UseVisualStyleBackColor = false;
            this.chkSelectAll.CheckedChanged += new System.EventHandler(this.chkSelectAll_CheckedChanged);
            // 
            // chkActivateSettings
            // 
            this.chkActivateSettings.AutoSize = true;
            this.chkActivateSettings.BackColor = System.Drawing.Color.Transparent;
            this.chkActivateSettings.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkActivateSettings.ForeColor = System.Drawing.Color.White;
            this.chkActivateSettings.Location = new System.Drawing.Point(162, 12);
            this.chkActivateSettings.Name = "chkActivateSettings";
            this.chkActivateSettings.Size = new System.Drawing.Size(124, 17);
            this.chkActivateSettings.TabIndex = 3;
            this.chkActivateSettings.Text = "Activate Settings";
            this.chkActivateSettings.UseVisualStyleBackColor = false;
            this.chkActivateSettings.CheckedChanged += new System.EventHandler(this.chkActivateAutoSelection_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::JalneTia.UI.Properties.Resources.logo_BG;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.picAutoSelection);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(662, 57);
            this.panel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(49, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(148, 13);
            this.label2.TabIndex = 34;
            this.label2.Text = "Favourite Items Settings";
            // 
            // picAutoSelection
            // 
            this.picAutoSelection.BackColor = System.Drawing.Color.Transparent;
            this.picAutoSelection.Image = global::JalneTia.UI.Properties.Resources.AutoSelection;
            this.picAutoSelection.Location = new System.Drawing.Point(5, 8);
            this.picAutoSelection.Name = "picAutoSelection";
            this.picAutoSelection.Size = new System.Drawing.Size(37, 38);
            this.picAutoSelection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAutoSelection.TabIndex = 33;
            this.picAutoSelection.TabStop = false;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(49, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(575, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "All the drives of your machine will be scanned to identify the files for backup, " +
                "based on the items selected below:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Silver;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.CornerRadius = 3;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnClose.ForeColor = System.Drawing.Color.Black;
            this.btnClose.Location = new System.Drawing.Point(577, 12);
            this.btnClose.Name = "btnClose";
            this.btnClose.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnClose.Size = new System.Drawing.Size(78, 24);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "&Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Silver;
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.CornerRadius = 3;
            this.btnSave.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnSave.ForeColor = System.Drawing.Color.Black;
            this.btnSave.Location = new System.Drawing.Point(493, 12);
            this.btnSave.Name = "btnSave";
            this.btnSave.OuterBorderColor = System.Drawing.Color.DimGray;
            this.btnSave.Size = new System.Drawing.Size(78, 24);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frmAutoSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(662, 307);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAutoSelection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Favourite Items For Automatic Backup";
            this.Shown += new System.EventHandler(this.frmAutoSelection_Shown);
            this.panel2.ResumeLayout(false);
            this.pnlAutoSelection5.ResumeLayout(false);
            this.pnlAutoSelection5.PerformLayout();
            this.pnlAutoSelection4.ResumeLayout(false);
            this.pnlAutoSelection4.PerformLayout();
            this.pnlAutoSelection3.ResumeLayout(false);
            this.pnlAutoSelection3.PerformLayout();
            this.pnlAutoSelection2.ResumeLayout(false);
            this.pnlAutoSelection2.PerformLayout();
            this.pnlAutoSelection1.ResumeLayout(false);
            this.pnlAutoSelection1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAutoSelection)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
