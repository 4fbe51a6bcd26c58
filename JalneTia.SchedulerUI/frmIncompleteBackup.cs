/*
 * Shows interrupted scheduled uploads and acts on all of them at once. The list setter fills one
 * row per entry, and both buttons walk that same list. Resume sends the remainder of each file
 * that still exists locally through Backup.ResumeTransfer and marks its row, while Discard asks
 * the service to drop each entry's partial upload. Either button closes the form when done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using JalneTia.BusinessLayer;
using JalneTia.Configuration;

namespace JalneTia.SchedulerUI
{
    /// <summary>
    /// Lists the scheduled uploads the service reports as incomplete, and resumes or discards them.
    /// </summary>
    public partial class frmIncompleteBackup : Form
    {
        private List<FileDetail> _listOfIncompleteFiles = new List<FileDetail>();

        public frmIncompleteBackup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each entry is one interrupted upload: Fullpath the local file, Size the bytes already
        /// uploaded, CodeName the upload's guid, Name the scheduled backup info file it belongs to.
        /// </summary>
        public List<FileDetail> ListOfIncompleteFiles
        {
            set
            {
                _listOfIncompleteFiles = value;
                // Rows are added in list order, so row i is the one btnResume_Click marks for
                // entry i; the third column stays blank until then.
                lvFiles.Items.Clear();
                foreach (FileDetail file in value)
                {
                    ListViewItem item = new ListViewItem(file.Fullpath);
                    item.SubItems.Add(file.Size);
                    item.SubItems.Add(string.Empty);
                    lvFiles.Items.Add(item);
                }
            }
        }

        private void btnResume_Click(object sender, EventArgs e)
        {
            btnResume.Enabled = false;
            // Both buttons are disabled because DoEvents in the loop would otherwise let a second
            // click start another pass.
            btnDiscard.Enabled = false;
            Backup backup = new Backup();
            backup.WSProgress += new JalneTiaEventHandler(backup_WSProgress);
            int resumedCount = 0;
            for (int i = 0; i < _listOfIncompleteFiles.Count; i++)
            {
                FileDetail file = _listOfIncompleteFiles[i];
                bool isResumed = false;
                try
                {
                    // A local file that no longer exists is marked Failed without contacting the
                    // service.
                    if (File.Exists(file.Fullpath))
                    {
                        // An empty Size resumes from offset 0, and the guid is CodeName without
                        // its extension, e.g. "abc.part" gives "abc".
                        isResumed = backup.ResumeTransfer(file.Fullpath,
                            Convert.ToInt64(string.IsNullOrEmpty(file.Size) ? "0" : file.Size),
                            Path.GetFileNameWithoutExtension(file.CodeName),
                            true, file.Name, JalneTia.Configuration.CommonFunction.getEncryptionType(file));
                    }
                }
                catch (Exception ex)
                {
                    // An exception is logged and only fails this row, so the remaining files are
                    // still tried.
                    ErrorLogger.Write(ex);
                }
                lvFiles.Items[i].SubItems[2].Text = isResumed ? "Backed up" : "Failed";
                if (isResumed)
                    resumedCount++;
                Application.DoEvents();
            }
            MessageBox.Show(resumedCount + " of " + _listOfIncompleteFiles.Count + " files were backed up.", "Incomplete Backup", MessageBoxButtons.OK, MessageBoxIcon.Information);
            Close();
        }

        private void btnDiscard_Click(object sender, EventArgs e)
        {
            Backup backup = new Backup();
            foreach (FileDetail file in _listOfIncompleteFiles)
            {
                try
                {
                    // Each entry is discarded on its own; an error is logged and the rest are
                    // still processed before the form closes.
                    backup.DeleteIncompletebackup(true, file.Name);
                }
                catch (Exception ex)
                {
                    ErrorLogger.Write(ex);
                }
            }
            Close();
        }

        private void backup_WSProgress(string guid, int progressPercentage, string message)
        {
            lblMessage.Text = Path.GetFileName(guid) + "  " + progressPercentage + "%";
            Application.DoEvents();
        }
    }
}
