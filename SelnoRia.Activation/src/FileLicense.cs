/*
 * Parses a license key held as XML text, whose activationCode root has keyLabel, value and regCode
 * children; regCode is base64 of UTF-8 registrationCode XML, from which the product pattern, user
 * data and the presence of pcData are read. A FileLicense can be built from raw XML through the
 * constructor, from base64 through FromBase64String, or from the license.key file through
 * FromFile. Save writes the reverse encoding through LicenseFile. Parse and decode failures are
 * traced and rethrown as ACodeLicenseFormatException.
 */
using System;
using System.Text;

using System.Xml;
using SelnoRia.CryptWizard;
using System.Diagnostics;

namespace SelnoRia.Activation
{
    public class FileLicense : LicenseBase
    {
        /// <summary>
        /// Represents the XML formatted license key in string form.
        /// </summary>
        private string m_key;
        /// <summary>
        /// Represents the XML formatted license key as an <see cref="System.Xml.XmlDocument"/> object.
        /// </summary>
        private XmlDocument m_xmlKey;

        /// <summary>
        /// Stays null when the key has no keyLabel element, as do the other two node fields for
        /// their elements.
        /// </summary>
        private XmlNode m_keyLabelNode;

        private XmlNode m_actCodeNode;

        private XmlNode m_regCodeNode;

        /// <summary>
        /// Decoded registration code XML text, taken from the base64 inner text of the regCode
        /// node.
        /// </summary>
        private string m_regKey;

        private string m_name;

        private string m_organization;
        
        private string m_phone;

        private string m_email;

        private string m_productKey;

        /// <summary>
        /// True only when a regCode node exists and its registration XML has no pcData element;
        /// false when there is no regCode at all.
        /// </summary>
        private bool m_isMultiLicense;

        /// <summary>
        /// Nothing in this class assigns it; it changes only through the property setter.
        /// </summary>
        private NotChangedComponents m_notChangedComponent;

        public override string LicenseKey
        {
            get { return m_key; }
        }

        public override System.Xml.XmlDocument XmlLicenseKey
        {
            get { return m_xmlKey; }
        }

        public override System.Xml.XmlNode KeyLabelNode
        {
            get { return m_keyLabelNode; }
        }

        public override System.Xml.XmlNode ActivationCodeNode
        {
            get { return m_actCodeNode; }
        }

        public override System.Xml.XmlNode RegistrationCodeNode
        {
            get { return m_regCodeNode; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Organization
        {
            get { return m_organization; }
        }

        public string Email
        {
            get { return m_email; }
        }

        public string Phone
        {
            get { return m_phone; }
        }

        public string ProductKey
        {
            get { return m_productKey; }
        }

        public bool IsMultiLicense
        {
            get { return m_isMultiLicense; }
        }

        public NotChangedComponents NotChangedComponent
        {
            get { return m_notChangedComponent; }
            set { m_notChangedComponent = value; }
        }
        /// <summary>
        /// A null key leaves every field null or false and builds no XmlDocument. Any failure
        /// inside the try, such as bad XML, bad base64 or a missing userData child, becomes
        /// ACodeLicenseFormatException.
        /// </summary>
        public FileLicense( string key )
        {
            m_key = key;

            m_isMultiLicense = false;

            if (m_key != null)
            {
                m_xmlKey = new XmlDocument();
                XmlDocument regCode = new XmlDocument();
                try
                {
                    m_xmlKey.LoadXml(key);
                    // The paths are absolute, so a root other than activationCode makes all three
                    // nodes null.
                    m_keyLabelNode = m_xmlKey.DocumentElement.SelectSingleNode("/activationCode/keyLabel");
                    m_actCodeNode = m_xmlKey.DocumentElement.SelectSingleNode("/activationCode/value");
                    m_regCodeNode = m_xmlKey.DocumentElement.SelectSingleNode("/activationCode/regCode");
                    
                    if (m_regCodeNode != null)
                    {
                        m_regKey = Encoding.UTF8.GetString(Convert.FromBase64String(m_regCodeNode.InnerText));

                        regCode.LoadXml(m_regKey);
                        // The product element is optional; when present it fills
                        // m_productIdPattern inherited from LicenseBase.
                        if (regCode.DocumentElement.SelectSingleNode("/registrationCode/product") != null)
                        {
                            this.m_productIdPattern = regCode.DocumentElement.SelectSingleNode("/registrationCode/product").InnerText;
                        }

                        // Once userData exists, all five children must be present: a missing one
                        // gives a NullReferenceException, which the catch turns into a format
                        // exception.
                        if ( regCode.DocumentElement.SelectSingleNode( "/registrationCode/userData" ) != null )
                        {
                            m_name = regCode.DocumentElement.SelectSingleNode( "/registrationCode/userData/name" ).InnerText;
                            m_organization = regCode.DocumentElement.SelectSingleNode( "/registrationCode/userData/organization" ).InnerText;
                            m_email = regCode.DocumentElement.SelectSingleNode( "/registrationCode/userData/email" ).InnerText;
                            m_phone = regCode.DocumentElement.SelectSingleNode( "/registrationCode/userData/phone" ).InnerText;
                            m_productKey = regCode.DocumentElement.SelectSingleNode( "/registrationCode/userData/productKey" ).InnerText;
                            
                        }

                        if ( regCode.DocumentElement.SelectSingleNode( "/registrationCode/pcData" ) == null )
                        {
                            m_isMultiLicense = true;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Traced first because the rethrown exception does not carry the original one.
                    Trace.TraceError(exc.ToString());
                    throw new ACodeLicenseFormatException( "C-structor: FileLicense( string ) - Cannot load xml or cannot convert RegCode from base64." );
                }
            }
        }

        /// <summary>
        /// Stores m_key in license.key as the UTF-8 bytes of the base64 of its UTF-8 bytes, the
        /// form FromFile reads back. The encoding runs outside the try, so its exceptions reach the
        /// caller instead of returning false.
        /// </summary>
        public bool Save( string productPath )
        {
            LicenseFile licenseFile = new LicenseFile( productPath, LicenseFile.ELicenseFileType.aCode);
            byte[] fileValue = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(m_key)));
            if (fileValue == null)
            {
                return false;
            }

            try
            {
                // Write errors are traced and reported as false; a successful write also deletes
                // the temporary regCode file.
                licenseFile.Write(fileValue);
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when license.key is missing or unreadable, because LicenseFile.Read returns
        /// null in both cases.
        /// </summary>
        public static FileLicense FromFile(string productPath)
        {
            LicenseFile licenseFile = new LicenseFile( productPath, LicenseFile.ELicenseFileType.aCode);
            byte[] fileValue = licenseFile.Read();
            string key = null;

            if (fileValue == null)
            {
                return null;
            }
            try
            {
                // The file holds base64 text, which is all ASCII, so decoding the bytes as ASCII
                // gives back the string that Save produced.
                key = Encoding.UTF8.GetString(Convert.FromBase64String(Encoding.ASCII.GetString(fileValue)));
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                throw new ACodeLicenseFormatException("FileLicense.FromFile: Cannot convert license.key from base64.");
            }

            return new FileLicense(key);
        }

        /// <summary>
        /// The code must be base64 of UTF-8 XML; null or non-base64 input throws inside the try and
        /// is reported as ACodeLicenseFormatException.
        /// </summary>
        public static FileLicense FromBase64String(string activationCode)
        {
            string key = null;
            try
            {
                key = Encoding.UTF8.GetString(Convert.FromBase64String(activationCode));
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                throw new ACodeLicenseFormatException("FileLicense.FromBase64String: Cannot convert license.key from base64.");
            }
            return new FileLicense(key);
        }
    }
}
