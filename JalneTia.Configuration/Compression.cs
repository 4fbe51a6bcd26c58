/*
 * Compresses one file into a zip archive holding a single entry, and extracts the first entry of
 * an archive back to a file, each optionally password protected. Both methods stream through a
 * buffer of the size the caller passes rather than loading the whole file. Zip lets exceptions
 * reach the caller. UnZip logs read failures through ErrorLogger and reports the outcome as a
 * returned message string.
 */
using System;
using ICSharpCode.SharpZipLib;
using System.IO;


namespace JalneTia.Configuration
{
    public class Compression
    {
        #region - Fields -
        /// <summary>
        /// Defaults to empty, which the Zip and UnZip checks treat as no password; those methods
        /// take their password as an argument and do not read this field.
        /// </summary>
        private static string _ZipPassword = string.Empty;
        #endregion

        #region - Properties -
        public static string ZipPassword
        {
            get { return Compression._ZipPassword; }
            set { Compression._ZipPassword = value; }
        }
        #endregion

        #region - Zipping and UnZipping Methods -
        public static void Zip(string SrcFile, string DstFile, int BufferSize, string zipPassword)
        {
            using FileStream SrcStream = new FileStream(SrcFile, FileMode.Open, FileAccess.Read);
            using FileStream DstStream = new FileStream(DstFile, FileMode.Create, FileAccess.Write);

            ICSharpCode.SharpZipLib.Zip.ZipOutputStream ZipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(DstStream);

            //Password protect the files if necessary
            if (zipPassword != string.Empty)
            {
                // Only a non-empty password turns on encryption; a null password passes the
                // comparison and then throws here on ToString.
                ZipStream.Password = zipPassword.ToString();
            }

            ZipStream.SetLevel(ICSharpCode.SharpZipLib.Zip.Compression.Deflater.BEST_COMPRESSION);

            // With a BufferSize of 0 the first Read returns 0, so the entry is written empty.
            byte[] buffer = new byte[BufferSize];

            ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(Path.GetFileName(SrcFile));
            // The file's own time, not the time of zipping: a resumed upload zips the file again and
            // must get the same bytes.
            entry.DateTime = File.GetLastWriteTime(SrcFile);

            ZipStream.PutNextEntry(entry);

            // this loop will transfer the data during zipping
            int SizeRead;
            // Copies until Read returns 0: with BufferSize 4096 a 10000-byte file goes over as
            // 4096, 4096 and 1808 bytes, and the last pass writes 0 bytes, which adds nothing.
            do
            {
                SizeRead = SrcStream.Read(buffer, 0, buffer.Length);
                ZipStream.Write(buffer, 0, SizeRead);
            }
            while (SizeRead > 0);

            // cleaning up steps
            ZipStream.Close();
            DstStream.Close();
            SrcStream.Close();
        }

        public static string UnZip(string SrcFile, string DstFile, int BufferSize, string zipPassword)
        {
            using FileStream SrcStream = new FileStream(SrcFile, FileMode.Open, FileAccess.Read);

            if (SrcStream == null)
            {
                return string.Empty;
            }

            ICSharpCode.SharpZipLib.Zip.ZipInputStream ZipStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(SrcStream);

            ICSharpCode.SharpZipLib.Zip.ZipEntry entry;

            // Only this first entry is extracted; any further entries in the archive are ignored.
            entry = ZipStream.GetNextEntry();

            // The destination is created or truncated before any data is read, so a failed
            // extraction leaves an empty or partial file behind.
            FileStream DstStream = new FileStream(DstFile, FileMode.Create, FileAccess.Write);

            int SizeRead;

            //Password protect the files if necessary
            if (zipPassword != string.Empty)
            {
                ZipStream.Password = zipPassword.ToString();
            }

            byte[] buffer = new byte[BufferSize];

            try
            {
                do
                {
                    SizeRead = ZipStream.Read(buffer, 0, buffer.Length);
                    DstStream.Write(buffer, 0, SizeRead);
                }
                while (SizeRead > 0);
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                //Alert User
                if (ex.Message.CompareTo("Invalid password") == 0)
                {
                    // Matching is on the exact exception text, so a password error worded any
                    // other way gets the generic message.
                    return "The Zip file is password protected. Please supply valid password.";
                }
                else
                {
                    return "Error occured! unable to unzip files.";
                }
            }
            finally
            {
                // Also runs after the returns in the catch block, so the streams are closed on
                // every way out of the copy.
                ZipStream.Close();
                DstStream.Close();
                SrcStream.Close();
            }

            return "Successfully unzipped";
        }

        #endregion
    }
}
