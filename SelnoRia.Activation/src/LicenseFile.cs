/*
 * Maps a product path and file type to one of two fixed paths under the License folder and reads
 * or writes raw bytes there. Writing the activation file deletes the temporary registration file,
 * so after a successful save only license.key remains. Read returns null instead of throwing,
 * while Write lets IO errors reach its caller.
 */
using System;
using System.IO;
using SelnoRia.CryptWizard;
using System.Diagnostics;

namespace SelnoRia.Activation
{
    public class LicenseFile
    {
        /// <summary>
        /// Relative path from ProductPath to the regCode.tmp.
        /// Here the RawActivationCode is stored temporarily.
        /// The directory will be created if needed.
        /// This is not a binary file, but is used as a temporary place in the HDD.
        /// </summary>
        public const string DefaultRegistrationCodeFilePath     = "License\\regCode.tmp";

        /// <summary>
        /// Relative path from ProductPath to license.key.
        /// Encoded activation code is stored in this file.
        /// </summary>
        public const string DefaultActivationCodeFilePath       = "License\\license.key";

        /// <summary>
        /// Full path chosen by the constructor; it stays null for an enum value other than the two
        /// handled cases.
        /// </summary>
        private string m_licenceFilePath;
        private string m_productPath;
        private ELicenseFileType m_fileType;

        /// <summary>
        /// For example, productPath C:\App with aCode gives C:\App\License\license.key.
        /// </summary>
        public LicenseFile( string productPath, ELicenseFileType licenseFileType )
        {
            switch (licenseFileType)
            {
                case ELicenseFileType.regCode:
                    m_licenceFilePath = Path.Combine(productPath, DefaultRegistrationCodeFilePath);
                    break;

                case ELicenseFileType.aCode:
                    m_licenceFilePath = Path.Combine(productPath, DefaultActivationCodeFilePath);
                    break;
            }

            m_productPath = productPath;
            m_fileType = licenseFileType;
        }

        // Methods

        public void Write( byte[] fileValue )
        {
            // Creating the License folder lets the first write succeed when the folder does not
            // exist yet.
            string directoryPath = Path.GetDirectoryName(m_licenceFilePath);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            // FileMode.Create replaces any earlier content, and open or write errors propagate to
            // the caller.
            FileStream fileStream = new FileStream(m_licenceFilePath, FileMode.Create, FileAccess.Write);
            fileStream.Write(fileValue, 0, fileValue.Length);
            fileStream.Close();

            // The temporary file is removed only after the activation code has been written.
            if (m_fileType == ELicenseFileType.aCode)
            {
                this.DeleteTmp();
            }
        }

        public byte[] Read()
        {
            byte[] returnValue = null;
            try
            {
                // A missing file and any read error both give null; errors are only traced.
                if (File.Exists( m_licenceFilePath ))
                {
                    FileStream fileStream = new FileStream(m_licenceFilePath, FileMode.Open, FileAccess.Read);
                    returnValue = new byte[fileStream.Length];
                    fileStream.Read(returnValue, 0, returnValue.Length);
                    fileStream.Close();
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            return returnValue;
        }

        // Memeber enum and declarations

        public enum ELicenseFileType
        {
            /// <summary>
            /// aCode takes the implicit value 1.
            /// </summary>
            regCode = 0,
            aCode
        }

        // Methods

        public void DeleteTmp()
        {
            // Built from m_productPath rather than m_licenceFilePath, so it finds the temporary
            // file whatever type this instance has.
            string path = Path.Combine(m_productPath, DefaultRegistrationCodeFilePath);
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Unlike DeleteTmp, it has no exception handling.
        /// </summary>
        public bool TmpExist()
        {
            string path = Path.Combine(m_productPath, DefaultRegistrationCodeFilePath);
            if (File.Exists(path))
            {
                return true;
            }
            return false;
        }
    }
}
