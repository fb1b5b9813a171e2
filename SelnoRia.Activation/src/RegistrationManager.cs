using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using SelnoRia.Activation.WebActivation;

namespace SelnoRia.Activation
{
    /// <summary>
    /// Control user input of the registration form.
    /// Store and check registration code.
    /// </summary>
    public class RegistrationManager
    {
        // Protected constants        
        public const string PUWD = "<KEY_PASSWORD>";  // Password for protected private key

        /// <summary>
        /// Upper limit of certificates carried inside one activation code.
        /// </summary>
        public const uint MAX_CERT     = 50;        // Activation data - maximun certs inside ActivationCode
        public const uint MAX_HASH_SIZE = 128;

        // Member variables
        private LicenseBase                      m_license;
        private bool                             m_isActivated;
        private ProductParameters                      m_productParams;
        private SRegFormParams                          m_regFormParams;
        private SUserFilledParams                   m_userParams;
        private TransferMedium                          m_transferMedium;

        /// <summary>
        /// Creates main registration manager.
        /// </summary>
        /// <param name="sRegFormParams"><see cref="SelnoRia.Activation.SRegFormParams"/> for constructing the registration form.</param>
        /// <param name="license"><see cref="SelnoRia.Activation.LicenseBase"/> object that represents the license key used for registration or activation.</param>
        public RegistrationManager( SRegFormParams sRegFormParams,
                                            LicenseBase license, bool isActivated )
        {
            m_productParams             = new ProductParameters();
            m_regFormParams     = sRegFormParams;
            m_license                    = license;
            m_isActivated           = isActivated;
        }

        // Web activation.
        /// <summary>
        /// Activate a product over the existing web service.
        /// </summary>
        /// <param name="productParams">The parameters of the product.</param>
        /// <param name="userParams">The parameters which were put in registration form.</param>
        /// <param name="serverAddress">Address of the web server from the form <i>http://[server name]/[service name]</i></param>
        /// <param name="productPath">Path of the product, under which the registration and activation codes are stored.</param>
        /// <param name="status">A member of <see cref="SelnoRia.Activation.RegistrationManager.EActivationError"/>, which indicates whether there was an error in the activation process. See the values of the enumeration for more information.</param>
        /// <returns><b>true</b> if activation was successful, <b>false</b> otherwise.</returns>
        public static bool PerformPcWebActivation(ProductParameters productParams,
            SUserFilledParams userParams, string serverAddress,
            string productPath, out EActivationError status)
        {
            // Stays NoError unless a clock mismatch is found; on a false return it carries no
            // reason.
            status = EActivationError.NoError;

            PcData pcData;
            RegistrationCode regCode = null;

            pcData = new PcData();

            // PcData is gathered from this machine, so the registration code binds the license to
            // it.
            regCode = new RegistrationCode(productParams, userParams, pcData);
            string rawVal = regCode.ToBase64XmlString();

            // The registration code is stored before the web call, so a copy stays on disk if the
            // call fails.
            regCode.Store(productPath);            

            WebActivation.Activation objWebActservice = new WebActivation.Activation();
            objWebActservice.Url = serverAddress;

            ActivateValue webRetVal;
            try
            {
                System.Diagnostics.Trace.WriteLine("Activating from: " + objWebActservice.Url);
 
                // Any exception from the service, such as a network failure, ends activation with
                // false.
                webRetVal = objWebActservice.Activate(rawVal);
                
                System.Diagnostics.Trace.WriteLine("ReturnValue: " + webRetVal.ReturnValue);
                System.Diagnostics.Trace.WriteLine("webRetVal.ActivationCode: " + webRetVal.ActivationCode);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                // This result is built but not returned; the caller only receives false.
                webRetVal = new ActivateValue();
                webRetVal.ReturnValue = EActivateRetVal.ServerError;
                return false; 
            }            

            if (webRetVal.ReturnValue == EActivateRetVal.Ok)
            {
                try
                {
                    ActivationCode activationCode = new ActivationCode(webRetVal.ActivationCode);
                    // The activation code is stored before it is read back, because FromFile loads
                    // it from disk.
                    activationCode.Store(productPath);

                    ActivationLicenseProvider licenseProvider = new ActivationLicenseProvider();
                    FileLicense aCode = FileLicense.FromFile(productPath);

                    // MinValue means no date could be read, so the clock check is skipped.
                    DateTime newExpDate = licenseProvider.GetCurrentDate(aCode);
                    DateTime nowDate = DateTime.UtcNow;
                    if (newExpDate != DateTime.MinValue)
                    {
                        // The check flags a gap of one day or more either way; for example a date
                        // of 2 days ahead or 2 days behind sets BadLocalTime, yet true is still
                        // returned.
                        if (newExpDate >= nowDate.AddDays(1) || nowDate >= newExpDate.AddDays(1))
                            status = EActivationError.BadLocalTime;
                    }

                    return true;
                }
                catch (XmlException exc)
                {
                    System.Diagnostics.Trace.WriteLine(exc.ToString());
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //-----------------------------------------------------------------------
        // Private methods
        //-----------------------------------------------------------------------

        private DialogResult ShowActivationResult( Form parentForm, EActivateRetVal webRetVal )
        {
            string caption = "";
            string message = "";
            MessageBoxIcon icon = MessageBoxIcon.Warning;
            MessageBoxButtons buttons = MessageBoxButtons.OK;

            // Maps a service result to a localized message box; Ok shows nothing and returns None.
            switch (webRetVal)
            {
                case EActivateRetVal.Ok:
                    return DialogResult.None;
  
                case EActivateRetVal.UnknownError:
                    caption = Translator.GetString("UnknownError");
                    message = Translator.GetString("UnkonownErrorMessage");
                    icon    = MessageBoxIcon.Warning;
                    buttons = MessageBoxButtons.OK;
                    break;

                case EActivateRetVal.ServerError:
                    caption = Translator.GetString("ActivationServerError");
                    message = Translator.GetString("ActivationServerErrorMessage");
                    icon    = MessageBoxIcon.Warning;
                    buttons = MessageBoxButtons.OK;
                    break;

                // Both cases mean the submitted key or code was rejected, so they share one
                // message.
                case EActivateRetVal.InvalidProductKey :
                case EActivateRetVal.CannotParseRegistrationCode :
                    caption = Translator.GetString("BadProductKeyError");
                    message = Translator.GetString("BadProductKeyErrorMessage");
                    icon    = MessageBoxIcon.Warning;
                    buttons = MessageBoxButtons.OK;
                    break;

                case EActivateRetVal.ProductKeyAlreadyUsed :
                    caption = Translator.GetString("DisallowedActivationError");
                    message = Translator.GetString("DisallowedActivationErrorMessage");
                    icon    = MessageBoxIcon.Warning;
                    buttons = MessageBoxButtons.OK;
                    break;
            }

            // A result not listed in the switch shows a box with empty caption and message.
            return MessageBox.Show((IWin32Window)parentForm, message ,caption, buttons, icon);
        }

        // Member enums and declarations
        public enum EActivationError
        {
            /// <summary>
            /// UnknownError is 0, so a default value of this enum reads as UnknownError, not
            /// NoError.
            /// </summary>
            UnknownError = 0x0000,
            NoError = 0x0001,
            BadLocalTime = 0x0002,
            BadSignature = 0x0003,
            TooManyComponentModified = 0x0004,
            TooManyCount = 0x0005,
            LicenseExpired = 0x0006
        }

        /// <summary>
        /// Specifies possible return values of the registration procedure.
        /// </summary>
        public enum ERegisterRetVal
        {
            Ok
        }
    }
}
