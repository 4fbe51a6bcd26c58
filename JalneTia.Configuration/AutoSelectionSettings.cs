using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace JalneTia.Configuration
{
    [Serializable]
    public class AutoSelectionSettings
    {
        public enum AutoSelectionProgram
        {
            MicrosoftOutlook,       //0
            MyFavourites,           //1
            MicrosoftOutlookAddressBook,    //2
            IntuitTurboTax,         //3
            MSNMessanger,           //4
            InternetExplorer,       //5
            MicrosoftOutlookExpress,//6
            MicrosoftMoney,         //7
            MicrosoftAccess,        //8
            MicrosoftWord,          //9
            MicrosoftPowerPoint,    //10
            MicrosoftExcel,         //11
            MozillaFirefox,         //12
            DesktopItems,           //13
            MyDocuments,            //14
            MyMusic,                //15
            AdobePhotoshop,         //16
            AdobeAcrobatReader,     //17
            AdobeIllustrator,       //18
            MicrosoftOneNote,       //19
            AutoCad,                //20
            CorelDraw,              //21
            CorelWordPerfect,       //22
            MyReceivedFiles,        //23
            MyVideos,               //24
        }

        public enum FileExtension
        {
            pst,    //0
            fav,    //1
            add,    //2
            pdf,    //3
            doc,    //4
            xls,    //5
            ppt,    //6
            htm,    //7
            html,   //8
            mdb,    //9
            psd,    //10
            wab,    //11
            dbx,    //12
            tax,   //13
            mny,    //14
        }

        private bool _isMicrosoftOutlookSelected;
        private bool _isMyFavouritesSelected;
        private bool _isMicrosoftOutlookAddressBookSelected;
        private bool _isIntuitTurboTaxSelected;
        private bool _isMSNMessangerSelected;
        private bool _isInternetExplorerSelected;
        private bool _isMicrosoftOutlookExpressSelected;
        private bool _isMicrosoftMoneySelected;
        private bool _isMicrosoftAccessSelected;
        private bool _isMicrosoftWordSelected;
        private bool _isMicrosoftPowerPointSelected;
        private bool _isMicrosoftExcelSelected;
        private bool _isMozillaFirefoxSelected;
        private bool _isDesktopItemsSelected;
        private bool _isMyDocumentsSelected;
        private bool _isMyMusicSelected;
        private bool _isAdobePhotoshopSelected;
        private bool _isAdobeAcrobatReaderSelected;
        private bool _isAdobeIllustratorSelected;
        private bool _isMicrosoftOneNoteSelected;
        private bool _isAutoCadSelected;
        private bool _isCorelDrawSelected;
        private bool _isCorelWordPerfectSelected;
        private bool _isMyReceivedFilesSelected;
        private bool _isMyVideosSelected;
        private bool _isYahooMessangerSelected;
        private bool _isActivateSettings;
        private bool _isSelectAllSettings;
        /// <summary>
        /// This property set and get the value of selected program Microsoft Outlook
        /// </summary>
        public bool IsMicrosoftOutlookSelected
        {
            get { return this._isMicrosoftOutlookSelected; }
            set { this._isMicrosoftOutlookSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program My Favourites
        /// </summary>
        public bool IsMyFavouritesSelected
        {
            get { return this._isMyFavouritesSelected; }
            set { this._isMyFavouritesSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Microsoft Outlook Address Book
        /// </summary>
        public bool IsMicrosoftOutlookAddressBookSelected
        {
            get { return this._isMicrosoftOutlookAddressBookSelected; }
            set { this._isMicrosoftOutlookAddressBookSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Intuit TurboTax
        /// </summary>
        public bool IsIntuitTurboTaxSelected
        {
            get { return this._isIntuitTurboTaxSelected; }
            set { this._isIntuitTurboTaxSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program MSN Messanger
        /// </summary>
        public bool IsMSNMessangerSelected
        {
            get { return this._isMSNMessangerSelected; }
            set { this._isMSNMessangerSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Internet Explorer
        /// </summary>
        public bool IsInternetExplorerSelected
        {
            get { return this._isInternetExplorerSelected; }
            set { this._isInternetExplorerSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Microsoft Outlook Express
        /// </summary>
        public bool IsMicrosoftOutlookExpressSelected
        {
            get { return this._isMicrosoftOutlookExpressSelected; }
            set { this._isMicrosoftOutlookExpressSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Microsoft Money
        /// </summary>
        public bool IsMicrosoftMoneySelected
        {
            get { return this._isMicrosoftMoneySelected; }
            set { this._isMicrosoftMoneySelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Microsoft Access
        /// </summary>
        public bool IsMicrosoftAccessSelected
        {
            get { return this._isMicrosoftAccessSelected; }
            set { this._isMicrosoftAccessSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Microsoft Word
        /// </summary>
        public bool IsMicrosoftWordSelected
        {
            get { return this._isMicrosoftWordSelected; }
            set { this._isMicrosoftWordSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Microsoft Power Point
        /// </summary>
        public bool IsMicrosoftPowerPointSelected
        {
            get { return this._isMicrosoftPowerPointSelected; }
            set { this._isMicrosoftPowerPointSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Microsoft Excel
        /// </summary>
        public bool IsMicrosoftExcelSelected
        {
            get { return this._isMicrosoftExcelSelected; }
            set { this._isMicrosoftExcelSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Mozilla Firefox
        /// </summary>
        public bool IsMozillaFirefoxSelected
        {
            get { return this._isMozillaFirefoxSelected; }
            set { this._isMozillaFirefoxSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Desktop Items
        /// </summary>
        public bool IsDesktopItemsSelected
        {
            get { return this._isDesktopItemsSelected; }
            set { this._isDesktopItemsSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program My Documents
        /// </summary>
        public bool IsMyDocumentsSelected
        {
            get { return this._isMyDocumentsSelected; }
            set { this._isMyDocumentsSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program My Music
        /// </summary>
        public bool IsMyMusicSelected
        {
            get { return this._isMyMusicSelected; }
            set { this._isMyMusicSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Adobe Photoshop
        /// </summary>
        public bool IsAdobePhotoshopSelected
        {
            get { return this._isAdobePhotoshopSelected; }
            set { this._isAdobePhotoshopSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Adobe Acrobat Reader
        /// </summary>
        public bool IsAdobeAcrobatReaderSelected
        {
            get { return this._isAdobeAcrobatReaderSelected; }
            set { this._isAdobeAcrobatReaderSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Adobe Illustrator
        /// </summary>
        public bool IsAdobeIllustratorSelected
        {
            get { return this._isAdobeIllustratorSelected; }
            set { this._isAdobeIllustratorSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Microsoft OneNote
        /// </summary>
        public bool IsMicrosoftOneNoteSelected
        {
            get { return this._isMicrosoftOneNoteSelected; }
            set { this._isMicrosoftOneNoteSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Auto Cad
        /// </summary>
        public bool IsAutoCadSelected
        {
            get { return this._isAutoCadSelected; }
            set { this._isAutoCadSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Corel Draw
        /// </summary>
        public bool IsCorelDrawSelected
        {
            get { return this._isCorelDrawSelected; }
            set { this._isCorelDrawSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Corel Word Perfect
        /// </summary>
        public bool IsCorelWordPerfectSelected
        {
            get { return this._isCorelWordPerfectSelected; }
            set { this._isCorelWordPerfectSelected = value; }
        }
        /// <summary>
        /// This property set and get the value of selected program My Received Files
        /// </summary>
        public bool IsMyReceivedFilesSelected
        {
            get { return this._isMyReceivedFilesSelected; }
            set { this._isMyReceivedFilesSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program My Videos
        /// </summary>
        public bool IsMyVideosSelected
        {
            get { return this._isMyVideosSelected; }
            set { this._isMyVideosSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of selected program Yahoo Messanger
        /// </summary>
        public bool IsYahooMessangerSelected
        {
            get { return this._isYahooMessangerSelected; }
            set { this._isYahooMessangerSelected = value; }
        }

        /// <summary>
        /// This property set and get the value of is activate settings that is it enable or disable
        /// </summary>
        public bool IsActivateSettings
        {
            get { return this._isActivateSettings; }
            set { this._isActivateSettings = value; }
        }

        /// <summary>
        /// This property set and get the value of selected all program that is it enable or disable
        /// </summary>
        public bool IsSelectAllSettings
        {
            get { return this._isSelectAllSettings; }
            set { this._isSelectAllSettings = value; }
        }

        #region "Helper Methods"
        /// <summary>
        /// This method get the file extension of given program name.
        /// </summary>
        /// <param name="programName"></param>
        /// <returns>string</returns>
        public string GetFileExtension(string programName)
        {
            string fileExtension = "NotSpecified";
            switch (programName)
            {
                case "MicrosoftOutlook": fileExtension = FileExtension.pst.ToString();
                    break;
                case "MyFavourites": fileExtension = FileExtension.fav.ToString();
                    break;
                case "MicrosoftOutlookAddressBook": fileExtension = FileExtension.wab.ToString();
                    break;
                case "IntuitTurboTax": fileExtension = FileExtension.tax.ToString();
                    break;
                case "MSNMessanger": fileExtension = FileExtension.pst.ToString();
                    break;
                case "InternetExplorer": fileExtension = FileExtension.pst.ToString();
                    break;
                case "MicrosoftOutlookExpress": fileExtension = FileExtension.dbx.ToString();
                    break;
                case "MicrosoftMoney": fileExtension = FileExtension.mny.ToString();
                    break;
                case "MicrosoftAccess": fileExtension = FileExtension.mdb.ToString();
                    break;
                case "MicrosoftWord": fileExtension = FileExtension.doc.ToString();
                    break;
                case "MicrosoftPowerPoint": fileExtension = FileExtension.ppt.ToString();
                    break;
                case "MicrosoftExcel": fileExtension = FileExtension.xls.ToString();
                    break;
                case "MozillaFirefox": fileExtension = FileExtension.pst.ToString();
                    break;
                case "DesktopItems": fileExtension = FileExtension.pst.ToString();
                    break;
                case "MyDocuments": fileExtension = FileExtension.pst.ToString();
                    break;
                case "MyMusic": fileExtension = FileExtension.pst.ToString();
                    break;
                case "AdobePhotoshop": fileExtension = FileExtension.psd.ToString();
                    break;
                case "AdobeAcrobatReader": fileExtension = FileExtension.pdf.ToString();
                    break;
                case "AdobeIllustrator": fileExtension = FileExtension.pst.ToString();
                    break;
                case "MicrosoftOneNote": fileExtension = FileExtension.pst.ToString();
                    break;
                case "AutoCad": fileExtension = FileExtension.pst.ToString();
                    break;
                case "CorelDraw": fileExtension = FileExtension.pst.ToString();
                    break;
                case "CorelWordPerfect": fileExtension = FileExtension.pst.ToString();
                    break;
                case "MyReceivedFiles": fileExtension = FileExtension.pst.ToString();
                    break;
                case "MyVideos": fileExtension = FileExtension.pst.ToString();
                    break;
                default:
                    break;
            }
            return fileExtension;
        }

        /// <summary>
        /// This Serialize method just calls SerializeObject method with the given file path.
        /// </summary>
        /// <param name="autoSelectionSettings"></param>
        /// <param name="filePath"></param>
        public static void Serialize(AutoSelectionSettings autoSelectionSettings, string filePath)
        {
            SerializeObject(autoSelectionSettings, filePath);
        }

        /// <summary>
        /// This Serialize method just calls SerializeObject method and pass file path under the current user folder.
        /// </summary>
        /// <param name="autoSelectionSettings"></param>
        public static void Serialize(AutoSelectionSettings autoSelectionSettings)
        {
            string filePath = Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "Autoset.config");
            SerializeObject(autoSelectionSettings, filePath);
        }

        /// <summary>
        /// This method writes the auto selection settings to the given file.
        /// </summary>
        /// <param name="autoSelectionSettings"></param>
        /// <param name="filePath"></param>
        private static void SerializeObject(AutoSelectionSettings autoSelectionSettings, string filePath)
        {
            Stream stream = File.Open(filePath, FileMode.Create);
            DataContractSerializer serializer = new DataContractSerializer(typeof(AutoSelectionSettings));
           
            serializer.WriteObject(stream, autoSelectionSettings);
            stream.Close();
            serializer = null;
        }

        /// <summary>
        /// This Deserialize method just calls DeSerializeObject method to deserialize the auto selection settings
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>AutoSelectionSettings</returns>
        public static AutoSelectionSettings DeSerialize(string filePath)
        {
            return DeSerializeObject(filePath);
        }

        /// <summary>
        /// This Deserialize method just calls DeSerializeObject method and pass file path under the current user folder.
        /// </summary>
        /// <returns>AutoSelectionSettings</returns>
        public static AutoSelectionSettings DeSerialize()
        {
            string filePath = Path.Combine(GlobalSettings.Instance.CurrentUserFolderPath, "Autoset.config");
            return DeSerializeObject(filePath);
        }

        /// <summary>
        /// This method reads the auto selection settings from the given file, or returns new settings when the file does not exist.
        /// </summary>
        /// <returns>AutoSelectionSettings</returns>
        private static AutoSelectionSettings DeSerializeObject(string filePath)
        {
            if (File.Exists(filePath).Equals(false))
            {
                return new AutoSelectionSettings();
            }

            Stream stream = File.Open(filePath, FileMode.Open);
            DataContractSerializer serializer = new DataContractSerializer(typeof(AutoSelectionSettings));
            AutoSelectionSettings autoSelectionSettings = (AutoSelectionSettings)serializer.ReadObject(stream);
            stream.Close();
            serializer = null;
            return autoSelectionSettings;
        }
        #endregion [Helper Methods]
    }
}
