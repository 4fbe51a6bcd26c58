/*
 * Encrypts and decrypts whole files with Rijndael in CBC mode, using a 256-bit key that
 * PasswordDeriveBytes derives from the pass string and salt with the chosen hash and iteration
 * count. The constructor fills in the pass string, salt, initialization vector, hash and file
 * extensions, and several setters swap out-of-range values for defaults. Every EncodeFile and
 * DecodeFile overload funnels into ProcessFile, which works out the output path and then streams
 * the input through a CryptoStream one block at a time. A file only decodes back to its contents
 * when the pass string, salt, vector, hash and strength match those used to encode it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.ComponentModel;
using System.Drawing;

namespace JalneTia.Configuration
{

    [ToolboxBitmap(typeof(Cryptic), "password.png")]
    public class Cryptic : Component
    {
        /// <summary>
        /// A null or empty key falls back to a built-in pass string. The defaults are written
        /// straight to the fields, so they skip the setters' checks.
        /// </summary>
        public Cryptic(string EncKey)
        {
            InitializeComponent();
            if (string.IsNullOrEmpty(EncKey))
            {
                this.PassString = "PASSWORD_PLACEHOLDER";
            }
            else
            {
                this.PassString = EncKey;
            }
            
            if (this.SaltValue == null)
                this.SaltValue = "SALT_PLACEHOLDER";

            // SHA256 stays the hash unless a caller sets HashAlgorithm after construction.
            this.HashAlgorithm = EncodeHashAlgorithm.SHA256;

            if (this._fileDecodeExt == null)
                this._fileDecodeExt = "tvd";

            if (this._fileEncodeExt == null)
                this._fileEncodeExt = "tve";

            if (this._initVector == null)
                this._initVector = "IV_PLACEHOLDER16";

            // The iteration count handed to PasswordDeriveBytes; later changes go through the
            // PassStringStrength setter and its limit.
            this._passStringStrength = 4;
        }

        /// <summary>
        /// Chains to the string constructor with an empty key, so the built-in pass string is used,
        /// then adds itself to the container so disposing the container disposes it.
        /// </summary>
        public Cryptic(IContainer container) : this(string.Empty)
        {
            ///<summary>
            /// Required for Windows.Forms Class Composition Designer support
            ///</summary>

            container.Add(this);
        }
        //Component overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // Follows the Component dispose pattern: the components container is released only on
            // an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private string _initVector;
        public string InitVector
        {
            get { return this._initVector; }
            set
            {
                // ProcessFile turns this string into vector bytes with ASCII, one byte per
                // character, and the default 128-bit block needs exactly 16 bytes. Any other
                // length silently becomes the default, and a null value throws on Length.
                if (value.Length != 16)
                {
                    this._initVector = "IV_PLACEHOLDER16";
                    return;
                }
                this._initVector = value;
            }
        }

        public enum EncodeHashAlgorithm
        {
            SHA1,
            SHA256,
            SHA384,
            SHA512
        }

        private EncodeHashAlgorithm _hashAlgorithm;

        public EncodeHashAlgorithm HashAlgorithm
        {
            get { return this._hashAlgorithm; }
            set { this._hashAlgorithm = value; }
        }

        private string _fileDecodeExt;

        public string FileDecryptExtension
        {
            get { return this._fileDecodeExt; }
            set
            {
                // A value shorter than three characters, such as "gz", is replaced by the default;
                // a null value throws on Length.
                if (value.Length < 3)
                {
                    this._fileDecodeExt = "tvd";
                    return;
                }
                this._fileDecodeExt = value;
            }
        }

        private string _fileEncodeExt;

        public string FileEncryptExtension
        {
            get { return this._fileEncodeExt; }
            set
            {
                // Same rule as the decrypt extension: under three characters reverts to the
                // default.
                if (value.Length < 3)
                {
                    this._fileEncodeExt = "tve";
                    return;
                }
                this._fileEncodeExt = value;
            }
        }

        private string _saltValue;

        public string SaltValue
        {
            get { return this._saltValue; }
            set { this._saltValue = value; }
        }

        private string _passString;

        public string PassString
        {
            get { return this._passString; }
            set { this._passString = value; }
        }

        private int _passStringStrength;

        public int PassStringStrength
        {
            get { return this._passStringStrength; }
            set
            {
                // Values above 5 become 3, so 8 is stored as 3; 5 or less, including zero or
                // negatives, is kept as given.
                if (value > 5)
                {
                    this._passStringStrength = 3;
                    return;
                }
                this._passStringStrength = value;
            }
        }

        #region "required"
        //Required designer variable.
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Component Designer
        //It can be modified using the Component Designer.
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
        }
        #endregion [required designer variables]

        private enum ProcessCode
        {
            Encode,
            Decode
        }

        /// <summary>
        /// Shared worker for all public encode and decode calls. It fails with CrypticException
        /// before touching any output when the input file does not exist.
        /// </summary>
        private void ProcessFile(string fileToProcess, ProcessCode processCode, string fileToOutput, string secondaryDirectory)
        {
            ICryptoTransform processStream;
            FileInfo inputFile = new FileInfo(fileToProcess);
            if (!inputFile.Exists)
            {
                throw new CrypticException("fileToProcess not found!");
            }
            
            // Requests 256 / 8 = 32 key bytes from the derivation below.
            int keySize = 256;
            string initVector = this.InitVector;

            #region "Password"
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(this.SaltValue);
            // Each enum value maps to the hash name of the same spelling; SHA256 is the starting
            // value if none matches.
            string hashAlgoName = "SHA256";

            if (this.HashAlgorithm == EncodeHashAlgorithm.SHA1)
                hashAlgoName = "SHA1";

            if (this.HashAlgorithm == EncodeHashAlgorithm.SHA256)
                hashAlgoName = "SHA256";

            if (this.HashAlgorithm == EncodeHashAlgorithm.SHA384)
                hashAlgoName = "SHA384";

            if (this.HashAlgorithm == EncodeHashAlgorithm.SHA512)
                hashAlgoName = "SHA512";

            // The same pass string, salt, hash name and iteration count always yield the same key
            // bytes, which is what lets a decode rebuild the key used to encode.
            PasswordDeriveBytes derivedPass = new PasswordDeriveBytes(this.PassString, saltValueBytes, hashAlgoName, this.PassStringStrength);
            byte[] keyByte = derivedPass.GetBytes(keySize / 8);
            #endregion [Password]

            // RijndaelManaged keeps its default 128-bit block size and PKCS7 padding; only the
            // mode is set here.
            RijndaelManaged rm = new RijndaelManaged();
            rm.Mode = CipherMode.CBC;
            if (processCode == ProcessCode.Encode)
            {
                //encode
                processStream = rm.CreateEncryptor(keyByte, initVectorBytes);
            }
            else
            {
                //decode
                processStream = rm.CreateDecryptor(keyByte, initVectorBytes);
            }

            string fileToOut = "";
            #region "Process File Name"
            // Without an output name the input's extension is swapped, so report.doc becomes
            // report.tve on encode, and any secondary directory is ignored.
            if (fileToOutput == null)
            {
                if (processCode == ProcessCode.Encode)
                {
                    fileToOut = System.IO.Path.ChangeExtension(fileToProcess, this.FileEncryptExtension);
                }
                else
                {
                    fileToOut = System.IO.Path.ChangeExtension(fileToProcess, this.FileDecryptExtension);
                }
            }
            #endregion [Process File Name]
            
            #region "with output file name"
            if (fileToOutput != null)
            {
                // The folder is created if missing and the output name is used exactly as passed,
                // with no extension added.
                if (secondaryDirectory != null)
                {
                    #region "with secondary folder"
                    DirectoryInfo dirSecondaryFolder = new DirectoryInfo(secondaryDirectory);
                    if (!dirSecondaryFolder.Exists)
                    {
                        Directory.CreateDirectory(secondaryDirectory);
                    }
                    fileToOut = System.IO.Path.Combine(secondaryDirectory, fileToOutput);
                    #endregion [with secondary folder]
                }
                else
                {
                    #region "without secondary folder"
                    FileInfo inFileInfo = new FileInfo(fileToProcess);

                    fileToOut = inFileInfo.DirectoryName + System.IO.Path.DirectorySeparatorChar + fileToOutput;

                    // A result below 1 means no dot or only a leading one, so "backup" becomes
                    // "backup.tve" and ".bak" gets an extension too, while "a.b" is kept as is.
                    if (fileToOutput.LastIndexOf(".") < 1)
                    {
                        #region "without extension"
                        if (processCode == ProcessCode.Encode)
                        {
                            fileToOut = fileToOut + "." + FileEncryptExtension;
                        }
                        else
                        {
                            fileToOut = fileToOut + "." + FileDecryptExtension;
                        }
                        #endregion [without extension]
                    }
                    #endregion [without secondary folder]

                }
            }
            #endregion [with output file name]
              
            // FileMode.Create overwrites an existing output file without asking.
            FileStream fsOut = new FileStream(fileToOut, FileMode.Create);
            try
            {
                using (CryptoStream cs = new CryptoStream(fsOut, processStream,
                   CryptoStreamMode.Write))
                {
                    // With the 128-bit block this reads 16 bytes per pass.
                    int setSize = (rm.BlockSize / 8);
                    byte[] datain = new byte[setSize];
                    int bytesRequested = 0;
                    int bytesRead;
                    int totalBytesRead = 0;
                    //Read from the input file, then encrypt and write to the output stream.
                    using (FileStream fsin = new FileStream(fileToProcess, FileMode.Open))
                    {
                        // The loop stops after the read that returns 0; that final zero-length
                        // write adds nothing.
                        do
                        {
                            bytesRead = fsin.Read(datain, 0, setSize);
                            totalBytesRead = totalBytesRead + bytesRead;
                            cs.Write(datain, 0, bytesRead);
                            bytesRequested = bytesRequested + setSize;
                        } while (bytesRead > 0);
                        // Writes the last padded block; on decode, a wrong key or vector usually
                        // shows up here as a padding error.
                        cs.FlushFinalBlock();
                        cs.Close();
                        fsin.Close();
                        fsOut.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the output stream closed so the file is not left locked,
                // then rethrown as a plain Exception carrying only the message. A partly written
                // output file stays on disk.
                ErrorLogger.Write(ex);
                fsOut.Close();
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Tries to open the file for read and write; success closes it at once and reports it
        /// free. Only sharing or lock violations count as in use, so a missing file returns false.
        /// </summary>
        public bool IsFileInUse(string path)
        {
            try
            {
                using (FileStream s = new FileStream(path, FileMode.Open)) { }
                return false;
            }
            catch (IOException e)
            {
                ErrorLogger.Write(e);
                // Sharing or lock violation (Win32 errors 32 and 33), whatever the message's language.
                int errorCode = e.HResult & 0xFFFF;
                if (errorCode == 32 || errorCode == 33)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                ErrorLogger.Write(e);
                string mesg = e.Message.ToString();
                // Exceptions other than IOException fall back to matching the message text.
                if (mesg.Contains("The process cannot access the file"))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns false without encoding when an existing target file is locked; otherwise that
        /// file is deleted first. Any failure inside ProcessFile propagates as an exception instead
        /// of a false result.
        /// </summary>
        public bool EncodeFile(string fileToEncode)
        {
            string fileName = System.IO.Path.ChangeExtension(fileToEncode, this.FileEncryptExtension);

            if (File.Exists(fileName))
            {
                if (IsFileInUse(fileName))
                {
                    return false;
                }
                File.Delete(fileName);
            }
            this.ProcessFile(fileToEncode, ProcessCode.Encode, null, null);
            return true;
        }

        /// <summary>
        /// Writes the output beside the input file, adding the encrypt extension only when the
        /// given name has none.
        /// </summary>
        public void EncodeFile(string fileToEncode, string fileToOutput)
        {
            this.ProcessFile(fileToEncode, ProcessCode.Encode, fileToOutput, null);
        }

        /// <summary>
        /// Writes to outputDirectory under the exact name given, creating the folder if needed.
        /// </summary>
        public void EncodeFile(string fileToEncode, string fileToOutput, string outputDirectory)
        {
            this.ProcessFile(fileToEncode, ProcessCode.Encode, fileToOutput, outputDirectory);
        }
        
        //Use default output name and extension
        public void DecodeFile(string fileToDecode)
        {
            // Writes beside the input with the decrypt extension, so report.tve becomes
            // report.tvd.
            this.ProcessFile(fileToDecode, ProcessCode.Decode, null, null);
        }

        //Use default output extension
        public void DecodeFile(string fileToDecode, string fileToOutput)
        {
            // Writes beside the input, adding the decrypt extension only when the given name has
            // none.
            this.ProcessFile(fileToDecode, ProcessCode.Decode, fileToOutput, null);
        }

        //Does not Use Default output Extension....
        //Pass full file name
        public void DecodeFile(string fileToDecode, string fileToOutput, string outputDirectory)
        {
            this.ProcessFile(fileToDecode, ProcessCode.Decode, fileToOutput, outputDirectory);
        }
    }

    /// <summary>
    /// Message is overridden to return the stored text, since no message is passed to the base
    /// class.
    /// </summary>
    public class CrypticException:ApplicationException
    {
        private string _exceptionMessage;
        public override string Message
        {
            get { return this._exceptionMessage; }
        }

        public CrypticException()
        {
            this._exceptionMessage = "Unknown exception occured";
        }

        public CrypticException(string exceptionMessage)
        {
            this._exceptionMessage = exceptionMessage;
        }
    }
}
