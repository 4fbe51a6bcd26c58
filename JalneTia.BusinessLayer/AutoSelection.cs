/*
 * Builds the list of files offered for automatic backup selection from the saved auto-selection
 * settings. GetAutoSelectionFavouriteItems loads the settings, calls one method per enabled
 * category in a fixed order, then always runs the whole-drive scan. Each folder-based method
 * raises TaskProgress, resolves a special folder, and passes it to AddFiles only when the
 * operating system matches and the folder exists. AddFiles walks that folder tree depth-first and
 * appends a FileDetail for each file that passes an optional extension filter. Every step appends
 * to the one list the caller created.
 */
using System;
using System.Collections.Generic;

using System.IO;

using JalneTia.Configuration;

namespace JalneTia.BusinessLayer
{
    /// <summary>
    /// Its only state is the TaskProgress event; each result list is created per call and passed
    /// down by reference.
    /// </summary>
    public class AutoSelection
    {
        /// <summary>
        /// This event gets triggered while calculating the list of files to be added to the list of galriTro Selection folder on the Backup Screen.
        /// </summary>
        public event JalneTiaTaskProgressHandler TaskProgress;

        /// <summary>
        /// This method tells if Auto File Selection is currently On ot Off.
        /// </summary>
        /// <returns></returns>
        public static bool IsAutoSelectionOn()
        {
            bool isAutoSelectionOn = false;
            // Any failure while loading the settings, such as an unreadable configuration file, is
            // logged and reported as off rather than thrown.
            try
            {
                //Get the Current Settings from the XML Configuration File.
                AutoSelectionSettings autoSelectionSettings = AutoSelectionSettings.DeSerialize();

                //Check if Auto File Collection is On or OFF
                if (autoSelectionSettings.IsActivateSettings) 
                {
                    isAutoSelectionOn = true;
                }
                else
                { 
                    isAutoSelectionOn = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                isAutoSelectionOn = false;
            }

            return isAutoSelectionOn;

        }

        /// <summary>
        /// This method reads the settings stored in the XML configuration file and returns the list of files matching the Auto File Selection settings.
        /// </summary>
        /// <returns>List of Files matching the Auto File Selection settings.</returns>
        public List<FileDetail> GetAutoSelectionFavouriteItems()
        {
            List<FileDetail> lstFavouriteItems = new List<FileDetail>();

            //Get the Current Settings from the XML Configuration File.
            AutoSelectionSettings autoSelectionSettings = AutoSelectionSettings.DeSerialize();

          

            // The settings load sits before this try, so a failure there propagates to the caller.
            // A failure during any scan below is logged, and the files gathered up to that point
            // are still returned.
            try
            {
                // Categories run in this order, which is also the order their files appear in the
                // result. Nothing removes duplicates: the Favorites folder is read by both the
                // Internet Explorer and My Favourites steps, and My Received Files lies under the
                // Personal folder. A file can therefore be listed once for each step that reaches
                // it, including the whole-drive scan.
                if (autoSelectionSettings.IsMicrosoftOutlookSelected)
                {
                    AddMicrosoftOutlookFiles(lstFavouriteItems);
                }
                if (autoSelectionSettings.IsMyFavouritesSelected)
                {
                    AddMyFavouritesFiles(lstFavouriteItems);
                }
                if (autoSelectionSettings.IsDesktopItemsSelected)
                {
                    AddDesktopItemsFiles(lstFavouriteItems);
                }
                if (autoSelectionSettings.IsMyDocumentsSelected)
                {
                    AddMyDocumentsFiles(lstFavouriteItems);
                }
                if (autoSelectionSettings.IsMSNMessangerSelected)
                {
                    AddMSNMessangerFiles(lstFavouriteItems);
                }
                if (autoSelectionSettings.IsInternetExplorerSelected)
                {
                    AddInternetExplorerFiles(lstFavouriteItems);
                }
                if (autoSelectionSettings.IsYahooMessangerSelected)
                {
                    AddYahooMessangerFiles(lstFavouriteItems);
                }
                if (autoSelectionSettings.IsMozillaFirefoxSelected)
                {
                    AddMozillaFirefoxFiles(lstFavouriteItems);
                }
                // Runs whatever the category flags say; it decides from the extension flags alone
                // whether any drive is scanned.
                AddFilesFromEntirePC(lstFavouriteItems);
               
                
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
            }

            return lstFavouriteItems;
        }

        //#-------------------------------------------#
        //Method to add Yahoo messanger files.
        private void AddYahooMessangerFiles(List<FileDetail> lstFavouriteItems)
        {
            // Raised before the OS and folder checks, so the message appears even when nothing is
            // added. The event is invoked without a null check, so a handler must be attached
            // before scanning; without one, the exception ends the scan in the caller's catch.
            TaskProgress("Preparing List of Yahoo Messanger Chat files...");
            String yahooMessanagerFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + Path.DirectorySeparatorChar + "Yahoo" + Path.DirectorySeparatorChar + "Messanger";
            // The empty extension list tells AddFiles to take every file in the tree, whatever its
            // type.
            if (GlobalSettings.Instance.OperatingSystem == OS.MicrosoftWindows && Directory.Exists(yahooMessanagerFolderPath))
                AddFiles(new DirectoryInfo(yahooMessanagerFolderPath), new List<FavouriteItem>(), "Yahoo Messanger", lstFavouriteItems);

        }
        //#-------------------------------------------#


        //#-------------------------------------------#
        //Method to add Mozilla FireFox files.
        private void AddMozillaFirefoxFiles(List<FileDetail> lstFavouriteItems)
        {
            TaskProgress("Preparing List of MozillaFireFox favourites...");
            String MozillaFireFoxFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "Microsoft" + Path.DirectorySeparatorChar + "Outlook";
            if (GlobalSettings.Instance.OperatingSystem == OS.MicrosoftWindows && Directory.Exists(MozillaFireFoxFolderPath))
                AddFiles(new DirectoryInfo(MozillaFireFoxFolderPath), new List<FavouriteItem>(), "Mozilla Firefox", lstFavouriteItems);
        }
        //#-------------------------------------------#


        //#-------------------------------------------#
        //Method to add Internet Explorer files.
        private void AddInternetExplorerFiles(List<FileDetail> lstFavouriteItems)
        {
            TaskProgress("Preparing List of Internet Explorer favourites...");
            String InternetExplorerFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Favorites);
            
                // Reads the same Favorites folder as AddMyFavouritesFiles; only the Type label
                // given to each file differs.
                if ( GlobalSettings.Instance.OperatingSystem == OS.MicrosoftWindows && Directory.Exists(InternetExplorerFolderPath))
                   AddFiles(new DirectoryInfo(InternetExplorerFolderPath), new List<FavouriteItem>(), "Internet Explorer", lstFavouriteItems);
        }
        //#-------------------------------------------#

        //#-------------------------------------------#
        //Method to add MSN Messanger files.
        private void AddMSNMessangerFiles(List<FileDetail> lstFavouriteItems)
        {
            TaskProgress("Preparing List of MSN Messanger Chat files...");
            String MSNMessengerFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "My Received Files";
                // Only the My Received Files subfolder of the user's Personal folder is scanned
                // here, and only on Windows.
                if (GlobalSettings.Instance.OperatingSystem == OS.MicrosoftWindows && Directory.Exists(MSNMessengerFolderPath))
                    AddFiles(new DirectoryInfo(MSNMessengerFolderPath), new List<FavouriteItem>(), "MSN Messanger", lstFavouriteItems);
            
        }
        //#-------------------------------------------#



        //#-------------------------------------------#
        //Method to add MicrosoftOutlook files
        private void AddMicrosoftOutlookFiles(List<FileDetail> lstFavouriteItems)
        {
            TaskProgress("Preparing List of Microsoft Outlook files...");
            String MicrosoftOutlookFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "Microsoft" + Path.DirectorySeparatorChar + "Outlook";
            if (GlobalSettings.Instance.OperatingSystem == OS.MicrosoftWindows && Directory.Exists(MicrosoftOutlookFolderPath))
            {

                // A one-entry filter keeps only files whose extension equals the enum member's
                // name, so only .pst files under the Outlook folder are listed. Their Type comes
                // from the entry's program name, giving "MS Outlook (FI)".
                List<FavouriteItem> lstFileExtension = new List<FavouriteItem>();
                lstFileExtension.Add(new FavouriteItem("MS Outlook", AutoSelectionSettings.FileExtension.pst.ToString()));
                AddFiles(new DirectoryInfo(MicrosoftOutlookFolderPath), lstFileExtension, "MS Outlook", lstFavouriteItems);

            }
        }
        //#-------------------------------------------#


        //#-------------------------------------------#
        //Method to add My Favourites Files
        private void AddMyFavouritesFiles(List<FileDetail> lstFavouriteItems)
        {
            TaskProgress("Preparing List of My Favourite files ...");
            String myFavouritesPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Favorites);
                if (GlobalSettings.Instance.OperatingSystem == OS.MicrosoftWindows && Directory.Exists(myFavouritesPath))
                    AddFiles(new DirectoryInfo(myFavouritesPath), new List<FavouriteItem>(), "My Favourites", lstFavouriteItems);
        }
        //#-------------------------------------------#

        //#-------------------------------------------#
        //Method to add Files from Entire PC
        private void AddFilesFromEntirePC(List<FileDetail> lstFavouriteItems)
        {
            // Loads the settings itself; the copy read by GetAutoSelectionFavouriteItems is not
            // passed in.
            AutoSelectionSettings autoSelectionSettings = AutoSelectionSettings.DeSerialize();
            List<FavouriteItem> lstFileExtension = new List<FavouriteItem>();

            // Each enabled application adds one entry to the filter. With all eight flags on, the
            // filter holds doc, wab, tax, mny, mdb, ppt, xls and pdf, each paired with its program
            // name.
            if (autoSelectionSettings.IsMicrosoftWordSelected)
                lstFileExtension.Add(new FavouriteItem("MS Word", AutoSelectionSettings.FileExtension.doc.ToString()));
            if (autoSelectionSettings.IsMicrosoftOutlookAddressBookSelected)
                lstFileExtension.Add(new FavouriteItem("MS Outlook Address Book", AutoSelectionSettings.FileExtension.wab.ToString()));
            if (autoSelectionSettings.IsIntuitTurboTaxSelected)
                lstFileExtension.Add(new FavouriteItem("Intuit TurboTax", AutoSelectionSettings.FileExtension.tax.ToString()));
            if (autoSelectionSettings.IsMicrosoftMoneySelected)
                lstFileExtension.Add(new FavouriteItem("MS Money", AutoSelectionSettings.FileExtension.mny.ToString()));
            if (autoSelectionSettings.IsMicrosoftAccessSelected)
                lstFileExtension.Add(new FavouriteItem("MS Access", AutoSelectionSettings.FileExtension.mdb.ToString()));
            if (autoSelectionSettings.IsMicrosoftPowerPointSelected)
                lstFileExtension.Add(new FavouriteItem("MS PowerPoint", AutoSelectionSettings.FileExtension.ppt.ToString()));
            if (autoSelectionSettings.IsMicrosoftExcelSelected)
                lstFileExtension.Add(new FavouriteItem("MS Excel", AutoSelectionSettings.FileExtension.xls.ToString()));
            if (autoSelectionSettings.IsAdobeAcrobatReaderSelected)
                lstFileExtension.Add(new FavouriteItem("Adobe AcrobatReader", AutoSelectionSettings.FileExtension.pdf.ToString()));
            // With no flag set the list stays empty and no drive is touched; passing an empty list
            // to AddFiles would instead collect every file on every drive.
            if (lstFileExtension.Count > 0)
            {
                // Each logical drive root, for example C:\, is walked recursively. A folder whose
                // subdirectories cannot be listed, such as one blocked by permissions, is logged
                // and skipped inside AddFiles.
                String[] drives = Environment.GetLogicalDrives();
                foreach (String drive in drives)
                {
                    // Because the filter here is non-empty, each match's Type comes from the
                    // matching entry. An .xls file is labelled "MS Excel (FI)" whatever label is
                    // passed in this call.
                    AddFiles(new DirectoryInfo(drive), lstFileExtension, "MS Word", lstFavouriteItems);
                }
            }
            

        }
        //#-------------------------------------------#

        //#-------------------------------------------#
        //Method to add MicrosoftOutlook Express files
        private void AddMicrosoftOutlookExpressFiles(List<FileDetail> lstFavouriteItems)
        {
            TaskProgress("Preparing List of Outlook Express Items...");
            String OutlookExpressFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "Identities";
            if (GlobalSettings.Instance.OperatingSystem == OS.MicrosoftWindows && Directory.Exists(OutlookExpressFolderPath))
            {

                List<FavouriteItem> lstFileExtension = new List<FavouriteItem>();
                // The filter keeps only .dbx files found under the Identities folder in local
                // application data.
                lstFileExtension.Add(new FavouriteItem("Outlook Express", AutoSelectionSettings.FileExtension.dbx.ToString()));
                AddFiles(new DirectoryInfo(OutlookExpressFolderPath), lstFileExtension, "Outlook Express", lstFavouriteItems);

            }
        }
        //#-------------------------------------------#


        //#-------------------------------------------#
        //Method to add Desktop Items files
        private void AddDesktopItemsFiles(List<FileDetail> lstFavouriteItems)
        {
            TaskProgress("Preparing List of files on Desktop...");
            String DesktopFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
                // The Windows and Linux branches read the same DesktopDirectory path and differ
                // only in the Type label. At most one branch matches, and on any other OS nothing
                // is added.
                if (GlobalSettings.Instance.OperatingSystem == OS.MicrosoftWindows && Directory.Exists(DesktopFolderPath))
                    AddFiles(new DirectoryInfo(DesktopFolderPath), new List<FavouriteItem>(), "Windows Desktop", lstFavouriteItems);

                if (GlobalSettings.Instance.OperatingSystem == OS.Linux && Directory.Exists(DesktopFolderPath))
                    AddFiles(new DirectoryInfo(DesktopFolderPath), new List<FavouriteItem>(), "Linux Desktop", lstFavouriteItems);
            
        }
        //#-------------------------------------------#
        
        //#-------------------------------------------#
        //Method to add My Documents Files
        private void AddMyDocumentsFiles(List<FileDetail> lstFavouriteItems)
        {
            TaskProgress("Preparing List of My Documents files...");
            String myDocumentsFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                // The whole Personal tree is taken, including subfolders such as My Received
                // Files.
                if (GlobalSettings.Instance.OperatingSystem == OS.MicrosoftWindows && Directory.Exists(myDocumentsFolderPath))
                    AddFiles(new DirectoryInfo(myDocumentsFolderPath), new List<FavouriteItem>(), "My Documents", lstFavouriteItems);
            
        }
        //#-------------------------------------------#


        //#-------------------------------------------#
        // Method to add the files to the list from the given DirectoryInfo.
        private void AddFiles(DirectoryInfo dirInfo, List<FavouriteItem> fileExtensionList, string fileProgram, List<FileDetail> lstFavouriteItems)
        {
            DirectoryInfo[] arrDirectories;
            // Subdirectories are listed first, inside this try. If the folder cannot be read, the
            // error is logged and this folder and its whole subtree are skipped, while the walk of
            // its sibling folders continues.
            try
            {
                arrDirectories = dirInfo.GetDirectories();
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return;
            }

            //Add the list of files of the current directory.
            FileInfo[] arrFiles = dirInfo.GetFiles();

            // GetFiles runs outside that try, so an error while listing files reaches the catch in
            // GetAutoSelectionFavouriteItems and ends the whole scan.
            foreach (FileInfo fileInfo in arrFiles)
            {
                // An empty filter means every file is added, labelled with the fileProgram
                // argument plus " (FI)", for example "My Documents (FI)".
                if (fileExtensionList.Count <= 0)
                {
                    FileDetail fileDetail = new FileDetail();
                    fileDetail.Fullpath = fileInfo.FullName;
                    // Size holds CommonFunction.GetFileSizeInUnit applied to the byte length.
                    // LastModified is the local last-write time, formatted with the current
                    // culture.
                    fileDetail.Size = CommonFunction.GetFileSizeInUnit(Convert.ToDecimal(fileInfo.Length));
                    fileDetail.Type = fileProgram + " (FI)";
                    fileDetail.LastModified = fileInfo.LastWriteTime.ToString();

                    lstFavouriteItems.Add(fileDetail);
                }
                else
                {
                    // When a filter is set, a file with no extension, such as README, cannot match
                    // and is skipped.
                    if (!String.IsNullOrEmpty(fileInfo.Extension))
                    {
                        // Every entry is checked, so a file is added once for each entry that
                        // matches. The callers shown build filters with distinct extensions, so
                        // each file is added at most once per walk.
                        foreach (FavouriteItem fileExtension in fileExtensionList)
                        {
                            // The comparison ignores case, so "Report.DOC" matches "doc".
                            if (String.Equals(fileInfo.Extension.Substring(1), fileExtension.Extension, StringComparison.OrdinalIgnoreCase))
                            {
                                FileDetail fileDetail = new FileDetail();
                                fileDetail.Fullpath = fileInfo.FullName;
                                fileDetail.Size = CommonFunction.GetFileSizeInUnit(Convert.ToDecimal(fileInfo.Length));
                                // The label comes from the matching entry, not from the
                                // fileProgram argument.
                                fileDetail.Type = fileExtension.ProgramName + " (FI)";
                                fileDetail.LastModified = fileInfo.LastWriteTime.ToString();

                                lstFavouriteItems.Add(fileDetail);
                            }
                        }
                    }
                }
            }

            //Add the files of the sub directories.
            foreach (DirectoryInfo dirSubInfo in arrDirectories)
            {
                // Recursion passes down the same filter, label and result list, so results come
                // depth-first: a folder's own files, then each subfolder's tree in the order
                // GetDirectories returned it. Each level of nesting adds one stack frame.
                AddFiles(dirSubInfo, fileExtensionList, fileProgram, lstFavouriteItems);
            }
        }
        //#-------------------------------------------#


    }
}
