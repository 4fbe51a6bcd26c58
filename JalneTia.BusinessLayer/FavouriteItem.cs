/*
 * Pairs a program name with a file extension, given without the dot, so AutoSelection can filter
 * files by extension and label each match.
 */
using System;

namespace JalneTia.BusinessLayer
{
    class FavouriteItem
    {
        String _programName = String.Empty;
        String _extension = String.Empty;

        public FavouriteItem()
        { }

        /// <summary>
        /// Values are stored exactly as given, and AddFiles compares the extension ignoring case.
        /// </summary>
        public FavouriteItem(String programName, String extension)
        {
            this.ProgramName = programName;
            this.Extension = extension;
        }

        public String ProgramName
        {
            set { _programName = value; }
            get { return _programName; }
        }

        public String Extension
        {
            set { _extension = value; }
            get { return _extension; }
        }
    }
}
