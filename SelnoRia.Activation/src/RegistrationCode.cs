/*
 * Holds a licensing registration code and converts it to and from XML, either raw or
 * Base64-encoded. The constructor fixes the activation type: PC (hardware hashes), User
 * (certificate hash), MultiLicense (neither) or Mobile (device parameters). FromString reverses
 * the export by checking which XML elements are present. The XML is built lazily by ExportToXml or
 * ExportToMobileXml on first use by the output methods, then cached along with its Base64 text and
 * bytes. Setter methods change licence options and call ResetValues, so the next export rebuilds
 * from the current fields.
 */
using System;
using System.Xml;
using System.Text;
using SelnoRia.CryptWizard;
using System.Diagnostics;
using Microsoft.Win32;

namespace SelnoRia.Activation
{
    public class RegistrationCode
    {
        /// <summary>
        /// Set by the constructor; it decides which export method runs and which of the parameter
        /// fields below are populated.
        /// </summary>
        private EActivationType m_regType;
        /// <summary>
        /// m_productParams and m_userParams are set for every type except Mobile, whose product and
        /// key data live in m_mobileParams instead.
        /// </summary>
        private ProductParameters m_productParams;
        private SUserFilledParams m_userParams;
        /// <summary>
        /// Set only for Mobile codes.
        /// </summary>
        private MobileParameters m_mobileParams;
        /// <summary>
        /// Set only for PC codes; ExportToXml dereferences it when the type is PC.
        /// </summary>
        private PcData m_pcData;
        /// <summary>
        /// Set only for User codes; it is written back as the &lt;certHash&gt; element.
        /// </summary>
        private HashBuilder m_certHash;

        /// <summary>
        /// Cache of the exported XML; null means it must be rebuilt before any output. ResetValues
        /// clears it together with the two caches below.
        /// </summary>
        private XmlDocument m_xmlDocument;
        /// <summary>
        /// Cached Base64 text of m_xmlDocument; the empty string means it has not been computed
        /// yet.
        /// </summary>
        private string m_valueStr = ""; 
        /// <summary>
        /// Cached ASCII bytes of the Base64 text, filled by ToBase64Xml.
        /// </summary>
        private byte[] m_value;  

        /// <summary>
        /// Written as &lt;activationTime&gt; only when m_isTimeTrial is set; ReplaceActivationTime
        /// sets both.
        /// </summary>
        private string m_validTo;
        private bool m_isTimeTrial;

        /// <summary>
        /// Written as &lt;activationCount&gt; only when m_isCountActivation is set; it stays 0
        /// otherwise.
        /// </summary>
        private int m_activationCount;
        private bool m_isCountActivation = false;

        /// <summary>
        /// These flags select which mobile fields ExportToMobileXml writes. Each starts false and
        /// is switched on by the matching SetActivationTo* method, so values held in m_mobileParams
        /// are left out until their flag is set.
        /// </summary>
        private bool m_isPTTAddress = false;
        private bool m_isIMEI = false;
        private bool m_isIMSI = false;
        private bool m_isDataNum = false;
        private bool m_isVoiceNum = false;


        /// <summary>
        /// Creates a PC code; pcData supplies the hardware hashes written under &lt;pcData&gt;.
        /// </summary>
        public RegistrationCode(ProductParameters productParams, SUserFilledParams userParams, PcData pcData)
        {
            m_productParams = productParams;
            m_userParams = userParams;
            m_pcData = pcData;
            m_regType = EActivationType.PC;
        }

        /// <summary>
        /// Creates a User code. The hash text is parsed by HashBuilder.FromString and written back
        /// later with ToStringWithSpaces.
        /// </summary>
        public RegistrationCode(ProductParameters productParams, SUserFilledParams userParams, String certHashStr)
        {
            m_productParams = productParams;
            m_userParams = userParams;
            m_certHash = HashBuilder.FromString(certHashStr);
            m_regType = EActivationType.User;
        }
        
        /// <summary>
        /// Creates a MultiLicense code, which exports only product and user data.
        /// </summary>
        public RegistrationCode(ProductParameters productParams, SUserFilledParams userParams)
        {
            m_productParams = productParams;
            m_userParams = userParams;
            m_regType = EActivationType.MultiLicense;
        }

        /// <summary>
        /// Creates a Mobile code; the product and user fields stay null, so ProductKey reads from
        /// the mobile parameters instead.
        /// </summary>
        public RegistrationCode(MobileParameters mobileParams)
        {
            m_mobileParams = mobileParams;
            m_regType = EActivationType.Mobile;
        }        

        /// <summary>
        /// Decodes the Base64 text as UTF-8 and passes the result to FromString. For example,
        /// "PGE+PC9hPg==" decodes to "&lt;a&gt;&lt;/a&gt;". That parses as XML but has no
        /// /registrationCode/product, so FromString fails with RegistrationCodeFormatException.
        /// </summary>
        public static RegistrationCode FromBase64String(String regCode64Str)
        {
            
            XmlDocument doc = new XmlDocument();
            String regCodeStr = "";

            try
            {
                regCodeStr = Encoding.UTF8.GetString(Convert.FromBase64String(regCode64Str));
            }
            catch (Exception e)
            {                
                Trace.WriteLine(DateTime.Now.ToLongTimeString() + "\tException: " + e.Message);
                // Decoding errors are traced and rethrown as RegistrationCodeFormatException, so
                // callers handle one exception type for malformed input.
                throw new RegistrationCodeFormatException("RegistrationCode.FromBase64String: " + 
                    "Cannot convert from base64.");
            }

            return RegistrationCode.FromString(regCodeStr);            
        }

        /// <summary>
        /// Parses XML in the shape written by ExportToXml or ExportToMobileXml and picks the
        /// constructor by which elements exist. /registrationCode/regInfo means Mobile. Otherwise
        /// product and userData are required, and the presence of pcData, then certHash, selects PC
        /// or User, with MultiLicense as the fallback.
        /// </summary>
        public static RegistrationCode FromString(String regCodeStr)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // input.
            xmlDocument.XmlResolver = null;
            ProductKey productKey;

            //Fill user -Parameters
            string productPattern = "";
            string userName = "";
            string organization = "";
            string email = "";
            string phone = "";
            string key = "";
            

            //Fill Pc data
            string system = "";
            string processor = "";
            string motherBoard = "";
            string bios = "";
            string hdd = "";

            //CertHash
            string certHashString = "";

            ProductParameters prodParams;
            SUserFilledParams userParams;
            PcData pcData;

            try
            {
                xmlDocument.LoadXml(regCodeStr);
            }
            catch (Exception e)
            {
                Trace.WriteLine(DateTime.Now.ToLongTimeString() + "\tException: " + e.Message);
                throw new RegistrationCodeFormatException("RegistrationCode.FromBase64String: " + 
                    "Cannot convert string to xml.");
            }
            
            // if mobile regCode
            if (xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/regInfo") != null)
            {
                // Mobile codes use a different layout under regInfo, so they are parsed separately
                // before the required product checks below would fail on them.
                return ParseMobileRegCode(xmlDocument);
            }

            //Get productKey
            try
            {
                // Each XPath is absolute from the document root. A missing element gives a null
                // node, and reading InnerText from it throws inside this try, which becomes a
                // RegistrationCodeFormatException.
                productPattern = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/product").InnerText;
                userName = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/userData/name").InnerText;
                organization = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/userData/organization").InnerText;
                email = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/userData/email").InnerText;
                phone = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/userData/phone").InnerText;
                key = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/userData/productKey").InnerText;
            }
            catch (Exception e)
            {
                Trace.WriteLine(DateTime.Now.ToLongTimeString() + "\tException: " + e.Message);
                throw new RegistrationCodeFormatException("RegistrationCode.FromBase64String: Cannot parse xml structure.");
            }

            // ProductKey.FromString runs outside the try blocks, so whatever it throws reaches the
            // caller unwrapped.
            productKey = ProductKey.FromString(key);
            prodParams = new ProductParameters(productPattern);
            userParams = new SUserFilledParams(userName, organization, email, phone, productKey);
            
            //if PC registration code
            if(xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/pcData") != null)
            {
                try
                {
                    // Once pcData exists, all five hash children are required; any missing one
                    // fails the whole parse.
                    system = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/pcData/system").InnerText;
                    processor = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/pcData/processor").InnerText;
                    motherBoard = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/pcData/motherBoard").InnerText;
                    bios = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/pcData/bios").InnerText;
                    hdd = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/pcData/hdd").InnerText;
                }
                catch (Exception e)
                {
                    Trace.WriteLine(DateTime.Now.ToLongTimeString() + "\tException: " + e.Message);                    
                    throw new RegistrationCodeFormatException("RegistrationCode.FromBase64String: Cannot parse xml structure.");
                }

                pcData = new PcData(system, processor, motherBoard, bios, hdd, true);
                
                return new RegistrationCode(prodParams, userParams, pcData);
            }
            else if (xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/certHash") != null)
            {
                try
                {
                    // The node was found above, so this read takes the stored hash text as-is for
                    // the User constructor.
                    certHashString = xmlDocument.DocumentElement.SelectSingleNode("/registrationCode/certHash").InnerText;
                }
                catch (Exception e)
                {
                    Trace.WriteLine(DateTime.Now.ToLongTimeString() + "\tException: " + e.Message);
                    throw new RegistrationCodeFormatException("RegistrationCode.FromBase64String: " + 
                        "Cannot parse xml structure.");
                }

                return new RegistrationCode(prodParams, userParams, certHashString);
            }
            else
            {
                // With neither pcData nor certHash present, the code is treated as MultiLicense,
                // which matches ExportToXml writing neither element for that type.
                return new RegistrationCode(prodParams, userParams);
            }
        }

        #region Set parameters
        /// <summary>
        /// Drops all three caches so the next output call rebuilds the XML from the current fields.
        /// Every setter below calls it; without that, earlier cached output would be returned.
        /// </summary>
        private void ResetValues()
        {
            m_xmlDocument = null;
            m_valueStr = "";
            m_value = null;
        }

        /// <summary>
        /// Replaces the product with one built from the pattern string; ExportToXml then writes its
        /// ProductId.
        /// </summary>
        public void ReplaceProductByPattern(string productPatter)
        {
            m_productParams = new ProductParameters(productPatter);
            ResetValues();
        }

        /// <summary>
        /// Marks the code as a time trial. validTo is written unchanged into
        /// &lt;activationTime&gt;, and only by ExportToXml, not by the mobile export.
        /// </summary>
        public void ReplaceActivationTime(string validTo)
        {
            m_validTo = validTo;
            m_isTimeTrial = true;
            ResetValues();
        }

        /// <summary>
        /// Turns on &lt;activationCount&gt; in the non-mobile export with the given value.
        /// </summary>
        public void AddActivationCount(int activationCount)
        {
            m_activationCount = activationCount;
            m_isCountActivation = true;
            ResetValues();
        }

        /// <summary>
        /// Each SetActivationTo* method turns on one child of &lt;mobileData&gt; in
        /// ExportToMobileXml; this class never turns the flags off again.
        /// </summary>
        public void SetActivationToPTTAddress()
        {
            m_isPTTAddress = true;
            ResetValues();
        }

        public void SetActivationToIMEI()
        {
            m_isIMEI = true;
            ResetValues();
        }

        public void SetActivationToIMSI()
        {
            m_isIMSI = true;
            ResetValues();
        }

        public void SetActivationToDataNum()
        {
            m_isDataNum = true;
            ResetValues();
        }

        public void SetActivationToVoiceNum()
        {
            m_isVoiceNum = true;
            ResetValues();
        }


        #endregion

        #region Properties
        public PcData PcData
        {
            get { return m_pcData; }
        }

        public ProductParameters Product
        {
            get { return m_productParams; }
        }

        public SUserFilledParams UserParams
        {
            get { return m_userParams; }
        }

        public MobileParameters MobileParams
        {
            get { return m_mobileParams; }
        }

        /// <summary>
        /// Mobile codes keep their key in m_mobileParams because m_userParams is null for them;
        /// every other type reads it from the user parameters.
        /// </summary>
        public ProductKey ProductKey
        {
            get
            {
                if (this.Type == EActivationType.Mobile)
                {
                    return m_mobileParams.ProductKey;
                }
                else
                {
                    return m_userParams.ProductKey;
                }
            }
        }

        public HashBuilder CertHash
        {
            get { return m_certHash; }
        }

        public EActivationType Type
        {
            get { return m_regType; }
        }

        public String ValidTo
        {
            get { return m_validTo; }
        }

        /// <summary>
        /// Returns the count as text, which is "0" when AddActivationCount was never called.
        /// </summary>
        public String ActivationCount
        {
            get { return m_activationCount.ToString(); }
        }

        public bool IsTimeTrial
        {
            get { return m_isTimeTrial; }
        }

        public bool IsCountActivation
        {
            get { return m_isCountActivation; }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Reads a Mobile code from the regInfo layout. Only userData/productKey is required;
        /// productId, keyId, PTTAddress, IMEI and IMSI default to empty strings when their elements
        /// are absent. The returned code has every export flag false, so exporting it again writes
        /// an empty &lt;mobileData&gt; until SetActivationTo* calls turn elements on.
        /// </summary>
        private static RegistrationCode ParseMobileRegCode(XmlDocument regCodeXml)
        {
            ProductKey productKey;
            string productKeyStr = "";
            string productId = "";
            string keyId = "";
            //mobile access parameters
            string pttAddress = "";
            string imei = "";
            string imsi = "";
            string voiceNum = "";
            string dataNum = "";


            //Get productKey
            try
            {
                productKeyStr = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/userData/productKey").InnerText;
            }
            catch (Exception e)
            {
                Trace.WriteLine(DateTime.Now.ToLongTimeString() + "\tException: " + e.Message);
                throw new RegistrationCodeFormatException("RegistrationCode.FromBase64String: Cannot parse xml structure.");
            }

            // The key text is parsed as a MobileProductKey rather than with ProductKey.FromString.
            productKey = MobileProductKey.FromString(productKeyStr);

            if (regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/userData/productId") != null)
            {
                productId = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/userData/productId").InnerText;
            }

            if (regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/userData/keyId") != null)
            {
                keyId = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/userData/keyId").InnerText;
            }

            if (regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/mobileData/PTTAddress") != null)
            {
                pttAddress = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/mobileData/PTTAddress").InnerText;
            }

            if (regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/mobileData/IMEI") != null)
            {
                imei = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/mobileData/IMEI").InnerText;
            }

            if (regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/mobileData/IMSI") != null)
            {
                imsi = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/regInfo/mobileData/IMSI").InnerText;
            }

            // The arguments follow the MobileParameters constructor order: key, PTT address, IMEI,
            // IMSI, voice number, data number, product id, key id.
            MobileParameters mobileParams = new MobileParameters(productKey, pttAddress, imei, imsi, voiceNum, dataNum, productId, keyId);
            return new RegistrationCode(mobileParams);
        }

        /// <summary>
        /// Builds the non-mobile XML by string concatenation and loads it into a new m_xmlDocument.
        /// Element order is product, then the optional activationTime and activationCount, then
        /// userData, then pcData for PC or certHash for User. Each value passes through
        /// XmlStringFormater.ReplaceSymbols before it is placed between tags.
        /// </summary>
        private void ExportToXml()
        {
            string value = "";

            try
            {
                // The document is assigned before building, so m_xmlDocument is non-null even if
                // building or LoadXml throws. Later output calls therefore do not export again
                // until ResetValues runs.
                m_xmlDocument = new XmlDocument();

                value += "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n";

                value += "<registrationCode>\n";

                value += "\t<product>" + XmlStringFormater.ReplaceSymbols(m_productParams.ProductId) + "</product>\n";

                if (m_isTimeTrial)
                {
                    value += "\t<activationTime>" + XmlStringFormater.ReplaceSymbols(ValidTo) + "</activationTime>\n";
                }

                if (m_isCountActivation)
                {
                    value += "\t<activationCount>" + XmlStringFormater.ReplaceSymbols(m_activationCount.ToString()) + "</activationCount>\n";
                }

                value += "\t<userData>\n";
                value += "\t\t<name>" + XmlStringFormater.ReplaceSymbols(m_userParams.Name) + "</name>\n";
                value += "\t\t<organization>" + XmlStringFormater.ReplaceSymbols(m_userParams.Organization) + "</organization>\n";
                value += "\t\t<email>" + XmlStringFormater.ReplaceSymbols(m_userParams.Email) + "</email>\n";
                value += "\t\t<phone>" + XmlStringFormater.ReplaceSymbols(m_userParams.Phone) + "</phone>\n";
                value += "\t\t<productKey>" + XmlStringFormater.ReplaceSymbols(m_userParams.ProductKey.ToString()) + "</productKey>\n";
                value += "\t</userData>\n";

                // There is no case for MultiLicense or Mobile, so those types add nothing after
                // userData.
                switch (m_regType)
                {
                    case EActivationType.PC:
                        value += "\t<pcData>\n";
                        value += "\t\t<system>" + XmlStringFormater.ReplaceSymbols(m_pcData.SystemHash.ToString()) + "</system>\n";
                        value += "\t\t<processor>" + XmlStringFormater.ReplaceSymbols(m_pcData.ProcessorHash.ToString()) + "</processor>\n";
                        value += "\t\t<motherBoard>" + XmlStringFormater.ReplaceSymbols(m_pcData.MotherboardHash.ToString()) + "</motherBoard>\n";
                        value += "\t\t<bios>" + XmlStringFormater.ReplaceSymbols(m_pcData.BiosHash.ToString()) + "</bios>\n";
                        value += "\t\t<hdd>" + XmlStringFormater.ReplaceSymbols(m_pcData.HddHash.ToString()) + "</hdd>\n";
                        value += "\t</pcData>\n"; break;
                    case EActivationType.User:
                        value += "\t<certHash>" + XmlStringFormater.ReplaceSymbols(m_certHash.ToStringWithSpaces()) + "</certHash>\n";
                        break;
                }

                value += "</registrationCode>\n";

                // Loading the text makes sure it is well-formed XML, and the loaded document is
                // what every output method reads.
                m_xmlDocument.LoadXml(value);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the Mobile layout under &lt;registrationCode&gt;&lt;regInfo&gt; with no
        /// whitespace between tags; FromString recognises it by the regInfo element. userData
        /// always holds keyId, productId and productKey, while each mobileData child appears only
        /// when its flag is set.
        /// </summary>
        private void ExportToMobileXml()
        {
            string value = "";
            try
            {
                m_xmlDocument = new XmlDocument();

                value += "<?xml version=\"1.0\" encoding=\"utf-8\"?>";

                value += "<registrationCode>";

                value += "<regInfo>";

                value += "<userData>";
                value += "<keyId>" + XmlStringFormater.ReplaceSymbols(m_mobileParams.KeyId) + "</keyId>";
                value += "<productId>" + XmlStringFormater.ReplaceSymbols(m_mobileParams.ProductId) + "</productId>";
                value += "<productKey>" + XmlStringFormater.ReplaceSymbols(m_mobileParams.ProductKey.ToString()) + "</productKey>";
                value += "</userData>";

                value += "<mobileData>";
                if (m_isPTTAddress)
                {
                    value += "<PTTAddress>" + XmlStringFormater.ReplaceSymbols(m_mobileParams.PTTAddress) + "</PTTAddress>";
                }
                if (m_isIMEI)
                {
                    value += "<IMEI>" + XmlStringFormater.ReplaceSymbols(m_mobileParams.IMEI) + "</IMEI>";
                }
                if (m_isIMSI)
                {
                    value += "<IMSI>" + XmlStringFormater.ReplaceSymbols(m_mobileParams.IMSI) + "</IMSI>";
                }
                if (m_isVoiceNum)
                {
                    value += "<VoiceNum>" + XmlStringFormater.ReplaceSymbols(m_mobileParams.VoiceNum) + "</VoiceNum>";
                }
                if (m_isDataNum)
                {
                    value += "<DataNum>" + XmlStringFormater.ReplaceSymbols(m_mobileParams.DataNum) + "</DataNum>";
                }
                value += "</mobileData>";


                value += "</regInfo>";

                value += "</registrationCode>";

                m_xmlDocument.LoadXml(value);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Exports the XML if no document is cached, then Base64-encodes its UTF-8 InnerXml once
        /// and caches that text. InnerXml includes the XML declaration, so FromBase64String can
        /// decode and parse the result back.
        /// </summary>
        public string ToBase64XmlString()
        {
            if (m_xmlDocument == null)
            {
               if (this.Type == EActivationType.Mobile)
                {
                    ExportToMobileXml();
                }
                else
                {
                    ExportToXml();
                }
            }
            if (m_valueStr == "")
            {
                m_valueStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(m_xmlDocument.InnerXml));
            }
            return m_valueStr;
        }

        /// <summary>
        /// Base64 output holds only ASCII characters, so ASCII encoding maps each character to one
        /// byte without loss; the bytes stay cached until ResetValues.
        /// </summary>
        public byte[] ToBase64Xml()
        {
            if (m_value == null)
            {                                
                m_value = Encoding.ASCII.GetBytes(this.ToBase64XmlString());
            }
            return m_value;
        }

        /// <summary>
        /// Returns the root element's inner markup: the child elements without the
        /// &lt;registrationCode&gt; wrapper or the XML declaration.
        /// </summary>
        public string InnerDataToXmlString()
        {
            if (m_xmlDocument == null)
            {
                if (this.Type == EActivationType.Mobile)
                {
                    ExportToMobileXml();
                }
                else
                {
                    ExportToXml();
                }
            }

            return m_xmlDocument.DocumentElement.SelectSingleNode("/registrationCode").InnerXml;
        }

        /// <summary>
        /// Returns the UTF-8 bytes of the whole cached document, neither Base64-encoded nor cached.
        /// </summary>
        public byte[] GetBytes()
        {
            if (m_xmlDocument == null)
            {
                if (this.Type == EActivationType.Mobile)
                {
                    ExportToMobileXml();
                }
                else
                {
                    ExportToXml();
                }
            }

            return Encoding.UTF8.GetBytes(m_xmlDocument.InnerXml);
        }

        /// <summary>
        /// Returns the UTF-8 bytes of InnerDataToXmlString, the content without the root element,
        /// using whichever export the activation type selects.
        /// </summary>
        public byte[] MobileGetBytes()
        {
            if (m_xmlDocument == null)
            {
                if (this.Type == EActivationType.Mobile)
                {
                    ExportToMobileXml();
                }
                else
                {
                    ExportToXml();
                }
            }

            return Encoding.UTF8.GetBytes(this.InnerDataToXmlString());
        }

        /// <summary>
        /// Writes the ASCII Base64 bytes from ToBase64Xml through a LicenseFile of type regCode for
        /// the given product path; LicenseFile decides where the file goes.
        /// </summary>
        public void Store(String productPath)
        {
            LicenseFile certFile = new LicenseFile(productPath, LicenseFile.ELicenseFileType.regCode);
            certFile.Write(this.ToBase64Xml());
        }
        #endregion
    }
}
