namespace Einvoice
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.Xml;

    using SelnoRia.Activation;

    using WebActivationService;

    using DateTime = System.DateTime;

    /// <summary>
    /// Service class for work with activation in activator server
    /// </summary>
    public static class ActivationService
    {
        /// <summary>
        /// Gets datetime of license expiration date
        /// </summary>
        public static DateTime LicenseExpirationDate { get; private set; }

        /// <summary>
        /// Gets count changed components
        /// </summary>
        public static int ChangedComponentsCount { get; private set; }

        /// <summary>
        /// Gets count of remaining days of license
        /// </summary>
        public static int RemainingLicenseDays
        {
            get
            {
                // Only calendar dates are compared, so the time of day has no effect.
                TimeSpan diff = LicenseExpirationDate.Date - DateTime.Now.Date;
                // Counts today as a remaining day: expiry today gives 1, expiry yesterday gives 0.
                return diff.Days + 1;
            }
        }

        /// <summary>
        /// Gets indication whether license has expired or not.
        /// </summary>
        public static bool HasLicenseExpired
        {
            get
            {
                // Zero or negative remaining days means expired; before a successful activation
                // check, LicenseExpirationDate is DateTime.MinValue, so this is true.
                return RemainingLicenseDays <= 0;
            }
        }

        /// <summary>
        /// Determines whether aplication is activated or not.
        /// </summary>
        /// <returns>true if activated</returns>
        public static bool IsEntryAssemblyActivated(string licenseRootPath)
        {
            // The feature name is the full assembly name, including version, so a new version of
            // the entry assembly checks against a different feature.
            var isActivated = IsFeatureActivated(licenseRootPath, Assembly.GetEntryAssembly().GetName().FullName);
            if (isActivated)
            {
                // Môžeme stiahnuť ešte dátum určujúci do kedy môžeme vyrábať správy
                var licenceExpirationDate = getLicenceExpirationDateFromFile(licenseRootPath);

                // A valid license without a readable validTo date counts as not activated.
                if (licenceExpirationDate.HasValue)
                {
                    //// POZOR, v tomto prípade zobrazujeme dátum expirácie o deň skôr, pretože ak je predajca precitlivelý na čas, tak mu pri práci dáta skočia okamžite vo chvíli platnosti licencie
                    LicenseExpirationDate = ((DateTime)licenceExpirationDate).Date.AddDays(-1);
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether feature is activated or not.
        /// </summary>
        public static bool IsFeatureActivated(string licenseRootPath, string featureName)
        {
            // The file path is checked for existence, but FileLicense is loaded from the root
            // folder.
            var licenseFilePath = getLicenseFilePath(licenseRootPath);
            if (File.Exists(licenseFilePath))
            {
                var licenseProvider = new ActivationLicenseProvider();
                FileLicense fileLicense = FileLicense.FromFile(licenseRootPath);

                // Runs before validation, so ChangedComponentsCount is updated even when the
                // license turns out invalid.
                countChangedComponents(fileLicense);
                return licenseProvider.IsValid(fileLicense, featureName);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Counts how many of the five hardware and OS components are flagged in
        /// NotChangedComponent; the result is 0 to 5.
        /// </summary>
        private static void countChangedComponents(FileLicense license)
        {
            int count = 0;

            if ((license.NotChangedComponent & NotChangedComponents.System) == NotChangedComponents.System)
            {
                count++;
            }

            if ((license.NotChangedComponent & NotChangedComponents.Processor) == NotChangedComponents.Processor)
            {
                count++;
            }

            if ((license.NotChangedComponent & NotChangedComponents.Motherboard) == NotChangedComponents.Motherboard)
            {
                count++;
            }

            if ((license.NotChangedComponent & NotChangedComponents.Bios) == NotChangedComponents.Bios)
            {
                count++;
            }

            if ((license.NotChangedComponent & NotChangedComponents.Hdd) == NotChangedComponents.Hdd)
            {
                count++;
            }

            ChangedComponentsCount = count;
        }

        /// <summary>
        /// Sends the email with registration request to service server.
        /// After it is sent an e-mail client with activation request is shown.
        /// </summary>
        public static void SendActivationEmail(string licenseRootPath, string productKey, string emailTo, string subject)
        {
            var mapi = new Einvoice.Util.Mapi();
            mapi.AddRecipientTo(emailTo);
            mapi.SendEmailPopup(subject, GetEmailRegistrationCode(licenseRootPath, productKey));
        }

        /// <summary>
        /// Gets text representation of registration code as it is sent in email.
        /// </summary>
        public static string GetEmailRegistrationCode(string licenseRootPath, string productKey)
        {
            // Storing the registration code writes to the license folder, so merely showing the
            // e-mail text has a side effect.
            var registrationCode = getRegCode(licenseRootPath, productKey);
            registrationCode.Store(licenseRootPath);

            return getRegCodeEmailString(registrationCode);
        }

        /// <summary>
        /// Determines if give xml string is valid activation code.
        /// </summary>
        public static bool ActivateByEmail(string licenseRootPath, string activationCode)
        {
            if (activationCode == null)
            {
                throw new ArgumentNullException("activationCode");
            }

            // Strips the envelope text and dashes so only the Base64 payload remains; the dashes
            // of the "-----BEGIN" lines go too.
            string base64str = activationCode
                .Replace("BEGIN ACTIVATION CODE", string.Empty)
                .Replace("END ACTIVATION CODE", string.Empty)
                .Replace("-", string.Empty)
                .Trim();

            // Throws FormatException for non-Base64 input before anything is stored.
            Convert.FromBase64String(base64str); // Don't store returned xml object. Only try to parse.

            try
            {
                var ac = new ActivationCode(base64str);
                ac.Store(licenseRootPath);
            }
            catch (ACodeLicenseFormatException ex)
            {
                throw new FormatException("Format of activation code is invalid", ex);
            }

            // Success is decided by re-reading the stored license, not by the code parsing.
            return IsEntryAssemblyActivated(licenseRootPath);
        }

        /// <summary>
        /// Performs web service call and determines if activation was successful.
        /// </summary>
        public static EActivateRetVal ActivateByWeb(string licenseRootPath, string productKey, string activationServerUri)
        {
            ActivationSoapClient activationService = new ActivationSoapClient(new BasicHttpBinding(), new EndpointAddress(activationServerUri));
            // Disposing a WCF client whose channel has faulted can throw and hide the original
            // exception.
            using (activationService)
            {
                var regCode = getRegCode(licenseRootPath, productKey);
                // The registration code is stored locally before the call, so it remains even if
                // the service call fails.
                regCode.Store(licenseRootPath);
                var result = activationService.Activate(regCode.ToBase64XmlString());

                // Only an Ok result writes an activation code; other results leave the existing
                // license file untouched.
                if (result.ReturnValue == EActivateRetVal.Ok)
                {
                    var ac = new ActivationCode(result.ActivationCode);
                    ac.Store(licenseRootPath);
                }

                return result.ReturnValue;
            }
        }

        private static RegistrationCode getRegCode(string licenseRootPath, string productKey)
        {
            var pcData = new PcData();

            ProductParameters prodPar = new ProductParameters(licenseRootPath);

            // Only the product key is filled; the four user fields are empty strings.
            var userFilledParams = new SUserFilledParams(string.Empty, string.Empty, string.Empty, string.Empty, ProductKey.FromString(productKey));
            return new RegistrationCode(prodPar, userFilledParams, pcData);
        }

        private static string getRegCodeEmailString(RegistrationCode regCode)
        {
            return "-----BEGIN REGISTRATION CODE-----\n"
                    + regCode.ToBase64XmlString()
                    + "\n-----END REGISTRATION CODE-----";
        }

        private static string getLicenseFilePath(string licenseRootPath)
        {
            return licenseFilePath(licenseRootPath);
        }

        private static string licenseFilePath(string licenseRootPath)
        {
            return Path.Combine(licenseRootPath, "License\\license.key");
        }

        /// <summary>
        /// Loads license from license key file and gets datetime of expiration date.
        /// </summary>
        /// <returns>expiration date or null.</returns>
        private static DateTime? getLicenceExpirationDateFromFile(string licenseRootPath)
        {
            // Assumes the license file holds Base64 of UTF-8 XML; bad content throws instead of
            // returning null.
            var activationXmlBase64 = File.ReadAllText(licenseFilePath(licenseRootPath));
            return getLicenceExpirationDateFromBase64String(activationXmlBase64);
        }

        private static DateTime? getLicenceExpirationDateFromBase64String(string activationXmlBase64)
        {
            var activationXml = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(activationXmlBase64));
            return getLicenceExpirationDate(activationXml);
        }

        /// <summary>
        /// Loads license from xml string and gets datetime of expiration date.
        /// </summary>
        /// <returns>expiration date or null.</returns>
        /// <param name="activationXml">xml file content of license</param>
        private static DateTime? getLicenceExpirationDate(string activationXml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(activationXml);

            var node = doc.SelectSingleNode("/activationCode/validTo");

            if (node == null)
            {
                return null;
            }

            DateTime date;
            // validTo must be exactly month/day/year in invariant culture, e.g. 03/31/2025; any
            // other form yields null.
            bool lizencniDatumByl = DateTime.TryParseExact(node.InnerText, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);

            return lizencniDatumByl ? date : (DateTime?)null;
        }
    }
}
