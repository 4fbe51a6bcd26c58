/*
 * Static helpers for the configuration layer: they clear the stored encryption key, turn a pair of
 * string flags into an encryption label or enum, reversibly encrypt short strings, build and send
 * HTML notification mail with a zipped attachment, and name the running Windows release. The class
 * holds no state of its own; key clearing updates the GlobalSettings singleton and mail sending
 * reads from it. Flag mapping and mail sending log failures through ErrorLogger instead of
 * throwing, while the encrypt and decrypt pair lets exceptions reach the caller.
 * EncryptAccountInfo and DecryptAccountInfo are inverses built from the same hashed key and cipher
 * settings, so a change to one must be mirrored in the other. A mail body is meant to sit between
 * GetMailHeader and GetMailFooter before it is passed to SendMail.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Net.Mail;

namespace JalneTia.Configuration
{
    public static class CommonFunction
    {
        #region Public Functions

       

        /// <summary>
        /// Clear Key Setting
        /// </summary>
        public static void ClearKeySetting()
        {
            // Blanks EncKey on the current preference settings and assigns the object back to
            // GlobalSettings, so the global instance holds the edited settings.
            // PreferenceSettings.Serialize then runs before GlobalSettings.Serialize, so both are
            // written after the key is cleared.
            var preferenceSettings = GlobalSettings.Instance.PreferenceSettings;
            preferenceSettings.EncKey = string.Empty;
            GlobalSettings.Instance.PreferenceSettings = preferenceSettings;
            PreferenceSettings.Serialize(preferenceSettings);
            GlobalSettings.Serialize();
        }
        /// <summary>
        /// Get Encryption type for List
        /// </summary>
        public static string GetEncryptionTypeForList(string strIsEncoded, string strIsCustomKeyEncoded)
        {
            try
            {
                // Missing flags cannot be parsed, so a null or empty value in either argument
                // yields the unknown marker '?' instead of an exception.
                if (string.IsNullOrEmpty(strIsEncoded) || string.IsNullOrEmpty(strIsCustomKeyEncoded))
                {
                    return "?";
                }

                // Convert.ToBoolean accepts 'True' or 'False' in any letter case, for example
                // 'true' becomes true. Any other text throws FormatException, which the catch
                // below logs and turns into '?'.
                bool isEncoded = Convert.ToBoolean(strIsEncoded);
                bool isCustomKeyEncoded = Convert.ToBoolean(strIsCustomKeyEncoded);

                // Only three of the four flag combinations get a label: false/false gives 'None',
                // true/false gives 'System' and true/true gives 'Custom'. The false/true case
                // falls through to the final '?'.
                if (!isEncoded && !isCustomKeyEncoded)
                {
                    return "None";
                }
                else if (isEncoded && !isCustomKeyEncoded)
                {
                    return "System";
                }
                else if (isEncoded && isCustomKeyEncoded)
                {
                    return "Custom";
                }
                return "?";
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return "?";
            }
        }
        /// <summary>
        /// Get Encryption Type
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static EncryptionType getEncryptionType(FileDetail file)
        {
            try
            {
                // Follows the same steps as GetEncryptionTypeForList, but every case that method
                // marks '?' becomes EncryptionType.None here, and EncryptionType.Unknown is not
                // returned. A null file throws on this first property read, and the catch also
                // maps that to None.
                if (string.IsNullOrEmpty(file.IsEncoded) || string.IsNullOrEmpty(file.IsCustomKeyEncoded))
                {
                    return EncryptionType.None;
                }

                bool isEncoded = Convert.ToBoolean(file.IsEncoded);
                bool isCustomKeyEncoded = Convert.ToBoolean(file.IsCustomKeyEncoded);

                if (!isEncoded && !isCustomKeyEncoded)
                {
                    return EncryptionType.None;
                }
                else if (isEncoded && !isCustomKeyEncoded)
                {
                    return EncryptionType.System;
                }
                else if (isEncoded && isCustomKeyEncoded)
                {
                    return EncryptionType.Custom;
                }
                return EncryptionType.None;
            }
            catch (Exception ex)
            {
                ErrorLogger.Write(ex);
                return EncryptionType.None;
            }
        }
        /// <summary>
        /// Encrypt Account Information
        /// </summary>
        /// <param name="toEncrypt"></param>
        /// <returns></returns>
        public static string EncryptAccountInfo(string toEncrypt)
        {
            byte[] keyArray;
            // A null argument throws here, and because this method has no catch, the exception
            // reaches the caller.
            byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
            string key = "ACCOUNT_INFO_KEY_PLACEHOLDER";
            // Compute the MD5 hash of the key
            MD5CryptoServiceProvider serviceProvider = new MD5CryptoServiceProvider();
            // MD5 always yields 16 bytes, which is a valid TripleDES key length, so a passphrase
            // of any length produces a usable key.
            keyArray = serviceProvider.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
            // Clear releases the hash provider's resources once the key bytes have been taken.
            serviceProvider.Clear();
            // Create TripleDES object with configuration
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            // ECB with PKCS7 padding rounds the output up to the next multiple of 8 bytes and
            // always adds at least one padding byte, so 5 bytes become 8 and 8 bytes become 16.
            // DecryptAccountInfo must use the same key, mode and padding.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            // Encrypt the account information with TripleDES algorithm

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            // The whole input is transformed in one call, which suits short strings. For example,
            // 8 cipher bytes become a 12-character Base64 string.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            //return the encrypted data as a base64 string
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        /// <summary>
        /// Decrypt Account Information
        /// </summary>
        /// <param name="cipherString"></param>
        /// <returns></returns>
        public static string DecryptAccountInfo(string cipherString)
        {
            byte[] keyArray;
            // Text that is not valid Base64 throws FormatException here, and nothing in this
            // method catches it.
            byte[] toDecryptArray = Convert.FromBase64String(cipherString);
            //get key
            string key = "ACCOUNT_INFO_KEY_PLACEHOLDER";
            // Compute the MD5 hash of the key
            MD5CryptoServiceProvider serviceProvider = new MD5CryptoServiceProvider();
            keyArray = serviceProvider.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
            serviceProvider.Clear();
            // Create TripleDES object with configuration
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            // Decrypt the account information with TripleDES algorithm
            ICryptoTransform cTransform = tdes.CreateDecryptor();
            // A wrong key or damaged cipher text normally fails the PKCS7 padding check, and the
            // resulting CryptographicException goes to the caller.
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            tdes.Clear();
            //return the decrypted data as a UTF-8 string
            return System.Text.Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>
        /// Function to send Mail to the recipients
        /// </summary>
        /// <param name="toAddress">ToAddress of the user to whom the subjectMatter is to be send</param>
        /// <param name="subjectMatter">Subject of the mail to be send</param>
        /// <param name="bodyMatter">Body of the mail to be send to the recipients</param>
        public static bool SendMail(string fromAddress, string displayName, string toAddress, string subjectMatter, string bodyMatter, string fileAttachment)
        {
            // The host comes from the SmtpHost app setting, with a built-in fallback when the key
            // is absent. The client and message are created before the try so that the finally
            // block can reach the message.
            var client = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["SmtpHost"] ?? "mail.fabrikam.example");
            var mailMessage = new MailMessage();
            // The path starts empty so the cleanup skips deletion if the method fails before a zip
            // path is chosen; File.Exists returns false for an empty path.
            var zipFilePath = string.Empty;
            try
            {
                var from = new MailAddress(fromAddress, displayName);
                // A missing SmtpPort key falls back to 25. Non-numeric text makes Convert.ToInt32
                // throw inside the try, so the method logs the error and returns false.
                client.Port = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["SmtpPort"] ?? "25");

                mailMessage.From = from;
                // MailAddressCollection.Add also accepts several addresses separated by commas. A
                // malformed address throws, and the error is logged.
                mailMessage.To.Add(toAddress);
                mailMessage.Subject = subjectMatter;

                // The name is unique because it uses the first six characters of a new GUID, for
                // example folder + 'Applog3f9a1c.zip'. The folder is joined by plain
                // concatenation, so it needs a trailing separator for the zip to land inside it.
                zipFilePath = GlobalSettings.Instance.CurrentUserFolderPath + "Applog" + Guid.NewGuid().ToString().Substring(0, 6) + ".zip";
                Attachment data = null;
                try
                {
                    // If zipping or opening the zip fails for any reason, the catch attaches the
                    // original file unzipped, so the mail is still sent.
                    Compression.Zip(fileAttachment, zipFilePath, 2048, string.Empty);
                    // Lets the Windows Forms message loop process pending messages after the zip
                    // step.
                    Application.DoEvents();
                    data = new Attachment(zipFilePath, System.Net.Mime.MediaTypeNames.Application.Octet);
                    // Pointing fileAttachment at the zip makes the timestamps below describe the
                    // file that is actually attached.
                    fileAttachment = zipFilePath;
                }
                catch
                {
                    data = new Attachment(fileAttachment, System.Net.Mime.MediaTypeNames.Application.Octet);
                }
               
                // Add time stamp information for the file.
                System.Net.Mime.ContentDisposition disposition = data.ContentDisposition;
                // Copies the attached file's creation, write and access times into the
                // attachment's Content-Disposition header.
                disposition.CreationDate = System.IO.File.GetCreationTime(fileAttachment);
                disposition.ModificationDate = System.IO.File.GetLastWriteTime(fileAttachment);
                disposition.ReadDate = System.IO.File.GetLastAccessTime(fileAttachment);
                // Add the file attachment to this email message.
                mailMessage.Attachments.Add(data);

                // The SMTP login uses a fixed account name, and the password comes from the
                // current user settings.
                var smtpUserInfo = new System.Net.NetworkCredential("sales@fabrikam.example", GlobalSettings.Instance.UserSettings.SMTPCredential);
                client.Credentials = smtpUserInfo;
                // The body is sent as HTML, which matches the markup built by GetMailHeader and
                // GetMailFooter.
                mailMessage.IsBodyHtml = true;
                mailMessage.Body = bodyMatter;

                client.Send(mailMessage);

                // Returns true only when Send finishes without throwing; any earlier failure,
                // including an SmtpException, ends in the catch and returns false.
                return true;
            }
            catch (Exception ex)
            {
                // The error is logged rather than rethrown, and the finally block still runs to
                // dispose the message and remove the zip.
                ErrorLogger.Write(ex);
                return false;
            }
            finally
            {
                try
                {
                    // Disposing the message first also disposes its attachments and releases the
                    // open handle on the zip, which the delete below needs. Cleanup errors are
                    // swallowed so they cannot change the returned result.
                    mailMessage.Dispose();
                    if (System.IO.File.Exists(zipFilePath))
                    {
                        System.IO.File.Delete(zipFilePath);
                    }
                }
                catch { }

            }
        }


        /// <summary>
        /// Mail Header for all the mails send to the user
        /// </summary>
        /// <returns></returns>
        public static string GetMailHeader()
        {
            // Opens the HTML document and its nested layout tables, then stops inside an open
            // table cell. The caller's body goes in that cell, and GetMailFooter closes each
            // element left open here.
            string mailContenHeader = "<html><head>" +
                                " <title>Fabrikam Mail</title>" +
                                " <meta http-equiv='Content-Type' content='text/html; charset=UTF-8' />" +
                                " <style>.ExternalClass ecxhmmessage P{padding:0px;}.ExternalClass body.ecxhmmessage{font-size:10pt;font-family:Verdana;}" +
                                ".ExternalClass ecxstyle1 {font-family:Verdana, Arial, Sans-Serif;font-size:20px;color:#F07522;}</style></head>" +
                                "<body><div class='PrintContent'> <div class='ReadMsgBody BorderTop BorderBottom'> <div id='MessageContaner' class='ExternalClass'>" +
                                "<table style='table-layout: fixed;' dir='ltr' width='700' border='0' cellpadding='0' cellspacing='0'>" +
                                "<tbody><tr><td style='padding: 20px 50px 30px; background-color: rgb(248, 248, 248);'>" +
                                "<table style='border: 1px solid rgb(204, 204, 204); background-color: rgb(255, 255, 255);' width='600' border='0'" +
                                " cellpadding='0' cellspacing='0'> <tbody> " +
                                 "<tr><td style='padding: 0px 40px 20px;'><table style='table-layout: fixed; height: 40px;' dir='ltr' width='100%' border='0' cellpadding='0' cellspacing='0'><tbody>" +
                                "<tr style='vertical-align: top;'>" +
                                "<td style='text-align: left; padding: 15px 14px 0px; font-family: Verdana,Arial,Sans-Serif;font-size: 20px; color: rgb(47, 139, 24);' colspan='3;' width='88%'><br/></td></tr></tbody></table></td></tr><tr> <td style='padding: 5px 40px 6px;'>" +
                                "<table style='width: 100%; table-layout: fixed;' dir='ltr' width='100%' border='0' cellpadding='0' cellspacing='0'><tbody><tr><td style='text-align: left; padding-left: 16px; font-family: Verdana,Arial,Sans-Serif;word-wrap: break-word; color: rgb(70, 70, 70); font-size: 14px; vertical-align: top;overflow: hidden;' width='50%'>";

            return mailContenHeader;
        }

        /// <summary>
        /// Mail Footer for all the mails send to the user
        /// </summary>
        /// <returns></returns>
        public static string GetMailFooter()
        {
            // Starts with two line breaks, then closes the cell and tables opened by
            // GetMailHeader. It adds the privacy note, logo and address-book notice before closing
            // the document.
            string mailContenFooter = "<BR /><BR /></td></tr></tbody> </table> </td> </tr> <tr><td style='padding: 0px 40px 20px;'><table style='table-layout: fixed; border-top: 1px solid rgb(235, 235, 235);' dir='ltr' width='100%' border='0' cellpadding='0' cellspacing='0'> <tbody><tr><td style='text-align: left; font-family: Verdana,Arial,Sans-Serif; color: rgb(153, 153, 153);font-size: 11px; padding-top: 16px; width:70%'> 24HR Digital Vault respects your privacy. To learn more, please read our <a style='color: rgb(2, 135, 197);text-decoration: none;' href='https://fabrikam.example/privacy.htm' target='_blank'> online privacy statement.</a></td><td style='text-align: right; padding-left: 20px; font-family: Verdana,Arial,Sans-Serif;vertical-align: bottom;' width='30%'><img alt='Fabrikam' src='https://fabrikam.example/images/smalllogo.jpg' style='width: 50%;height: 50%' /></td></tr></tbody></table></td></tr></tbody></table></td> </tr></tbody></table>" +
                                    "<table style='table-layout: fixed;' dir='ltr' width='700' border='0' cellpadding='0'cellspacing='0'> <tbody><tr><td style='text-align: center; padding: 2px 0px 11px; font-family: Verdana,Arial,Sans-Serif;word-wrap: break-word; table-layout: fixed; color: rgb(68, 68, 68); font-size: 11px;'>Add sales@fabrikam.example to your address book so mails from Fabrikam do not end up in Junk folder.</td></tr></tbody></table></div></div></div></body></html>";

            return mailContenFooter;
        }

        #endregion

        /// <summary>
        /// Maps Environment.OSVersion to a short lowercase Windows release name. Any platform or
        /// version without a matching case below returns an empty string.
        /// </summary>
        public static string GetOSInfo()
        {
            //Get Operating system information.
            OperatingSystem os = Environment.OSVersion;
            //Get version information about the os.
            Version vs = os.Version;

            //Variable to hold our return value
            string operatingSystem = "";

            // Win32Windows covers the 9x family, and the releases are told apart by minor version.
            if (os.Platform == PlatformID.Win32Windows)
            {
                //This is a pre-NT version of Windows
                switch (vs.Minor)
                {
                    case 0:
                        operatingSystem = "95";
                        break;
                    // Minor 10 is split by build: 2222 gives '98SE' and any other build gives
                    // '98'. ToLower at the end turns these into '98se' and '98'.
                    case 10:
                        if (vs.Build == 2222)
                            operatingSystem = "98SE";
                        else
                            operatingSystem = "98";
                        break;
                    case 90:
                        operatingSystem = "Me";
                        break;
                    default:
                        break;
                }
            }
            else if (os.Platform == PlatformID.Win32NT)
            {
                // NT releases are chosen by major version first, then by minor.
                switch (vs.Major)
                {
                    case 3:
                        operatingSystem = "NT 3.51";
                        break;
                    case 4:
                        operatingSystem = "NT 4.0";
                        break;
                    // Version 5.0 gives '2000'; any other 5.x minor, such as 5.1 or 5.2, gives
                    // 'XP'.
                    case 5:
                        if (vs.Minor == 0)
                            operatingSystem = "2000";
                        else
                            operatingSystem = "XP";
                        break;
                    // Version 6.0 gives 'Vista'; any other 6.x minor, such as 6.1, 6.2 or 6.3,
                    // gives '7'.
                    case 6:
                        if (vs.Minor == 0)
                            operatingSystem = "Vista";
                        else
                            operatingSystem = "7";
                        break;
                    // Major 10 or any other unlisted value leaves the result empty.
                    default:
                        break;
                }
            }
            //Return the information we've gathered.
            return operatingSystem.ToLower();
        }
    }
}
