using System;
using System.IO;

namespace JalneTia.Utility
{
    public static class Utilities
    {
        /// <summary>
        /// True when the drive (root) of the path is present on this machine.
        /// </summary>
        public static bool CheckIfDriveExist(string sPath)
        {
            try
            {
                return Directory.Exists(Path.GetPathRoot(sPath));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
