/*
 * Validates signed activation codes against this machine, a product module, a certificate hash, an
 * activation count and a stored date. The activation code is an XML document. Its regCode element
 * holds Base64 of UTF-8 registration-code XML, and its value element holds a signature over those
 * decoded bytes. Each public IsValid variant wraps one private IsKeyValid overload, which runs
 * IsSignatureValid, IsRegCodeValid and, depending on the overload, IsLicenseCountCorrect and
 * IsLicenseNotExpired, then combines their flags. The expiry check may rewrite the encrypted
 * currentDate node in the license's own XML, so overloads that return a new license rebuild it
 * from that changed document.
 */
using System;

using System.Diagnostics;
using System.Xml;
using System.Text;

namespace SelnoRia.Activation
{
 /// <summary>
 /// Activation license provider
 /// </summary>
 public class ActivationLicenseProvider
 {
  /// <summary>
  /// Create new instance of ActivationLicenseProvider class 
  /// </summary>
  public ActivationLicenseProvider() 
  {
  }

  /// <summary>
  /// Cheks the validation of reg code.
  /// </summary>
  /// <param name="license">License</param>
  /// <param name="moduleToActivate">Module name to activate</param>
  /// <param name="hashCertificate">Certificate hash</param>
  /// <param name="checkWMI">Status need to check WMI information or not</param>
  /// <returns>True, if valid; otherwise - false</returns>
  private bool IsRegCodeValid(LicenseBase license, string moduleToActivate, string hashCertificate, bool checkWMI)
  {
   try 
   {
    // The registration code chooses one of three checks by the element it carries: pcData binds it
    // to machine hardware, certHash binds it to a certificate, and a code with neither is checked
    // only against the product name. Any Base64, parse or missing-element error is caught below
    // and yields false.
    XmlDocument regCodeXml = new XmlDocument();
    regCodeXml.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(license.RegistrationCodeNode.InnerText)));

    if (regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/pcData") != null)
    {
     // Hardware-bound codes pass only for FileLicense instances, since the comparison result is
     // stored on that type; other license types return false.
     FileLicense licenseF = license as FileLicense;
     if (licenseF == null)
                {
                    return false;
                }

       // A missing child such as pcData/hdd makes InnerText throw on null, which the outer catch
       // turns into false.
       string system = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/pcData/system").InnerText;
       string processor = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/pcData/processor").InnerText;
       string motherBoard = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/pcData/motherBoard").InnerText;
       string bios = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/pcData/bios").InnerText;
       string hdd = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/pcData/hdd").InnerText;
       string productName = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/product").InnerText;

         bool pcIsValid = false;
         bool productIsValid = false;

                // When checkWMI is false the hardware comparison is skipped and the product name
                // alone decides.
                if (checkWMI)
                {
                 PcData pcData = new PcData();

     pcIsValid = pcData.CompareTo(system, processor, motherBoard, bios, hdd, true);
     // NotChangedComponent is copied onto the license whether or not the comparison passed.
     licenseF.NotChangedComponent = pcData.NotChangedComponent;
                }
                else
                {
                 pcIsValid = true;
                }

     // Both pcIsValid and productIsValid must be true; the product name stored in the code must
     // match the module being activated.
     ProductParameters productData = new ProductParameters(moduleToActivate);

     productIsValid = productData.CompareTo(productName);

     if (!pcIsValid)
      return false;

     return productIsValid;
    }
    else if (regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/certHash") != null)
    {
     string hash = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/certHash").InnerText;
     string productName = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/product").InnerText;

     // The comparison ignores surrounding whitespace and letter case, so " ab12 " matches "AB12".
     // A null hashCertificate makes Trim throw, and the catch returns false.
     if (hash.Trim().ToUpper() != hashCertificate.Trim().ToUpper())
      return false;

     ProductParameters productData = new ProductParameters(moduleToActivate);

     bool productIsValid = productData.CompareTo(productName);

     return productIsValid;
    }
    else
    {
     string productName = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/product").InnerText;

     ProductParameters productData = new ProductParameters(moduleToActivate);

     bool productIsValid = productData.CompareTo(productName);

     return productIsValid;
    }
   }
   catch(Exception e)
   {
    Trace.TraceError(e.ToString());
    return false;
   }
  }

  /// <summary>
  /// Check, Is License Not Expired.
  /// </summary>
  /// <param name="actCodeXml">Activation code Xml</param>
  /// <param name="regCode">Reg code</param>
  /// <returns>True, if license not expired; otherwise - false</returns>
  private bool IsLicenseNotExpired(XmlDocument actCodeXml, string regCode)
  {
   // Unlike the other checks, regCode here is already decoded XML text, not Base64. With no
   // activationTime the result is true. Otherwise it is true only when activationTime is later
   // than the current UTC time and UpdateCurrentTime reports that it rewrote the stored date. A
   // parse error yields false.
   XmlDocument regCodeXml = new XmlDocument();
   try
   {
    regCodeXml.LoadXml(regCode);

    if (regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/activationTime") != null)
    {
     string time = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/activationTime").InnerText;
     // With NoCurrentDateDefault, a time-only string parses to 1 January of year 1 rather than
     // today.
     DateTime dt = DateTime.Parse(time, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.NoCurrentDateDefault);

     // if activation date more than current, need change it!
     if (dt > DateTime.Now.ToUniversalTime())
     {
      // UpdateCurrentTime edits a node inside actCodeXml, which is the license's own XmlLicenseKey
      // document, so callers that rebuild the license from it carry the change.
      bool changed = UpdateCurrentTime(actCodeXml);
      return changed;
     }
     else
     	return false;
    }
    else
     return true;
   }
   catch
   {
    return false;
   }
  }

  /// <summary>
  /// Cheks the validation of license count.
  /// </summary>
  /// <param name="license">License</param>
  ///<param name="activationCount">activationCount</param>
  /// <returns>True, if valid; otherwise - false</returns>
  private bool IsLicenseCountCorrect(LicenseBase license, int activationCount)
  {
   int license_count = 0;
   bool isValid = true;
   try
   {
    XmlDocument regCodeXml = new XmlDocument();
    regCodeXml.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(license.RegistrationCodeNode.InnerText)));

    // When the activationCount element is absent, isValid keeps its initial true.
    if (regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/activationCount") != null)
    {
     string count = regCodeXml.DocumentElement.SelectSingleNode("/registrationCode/activationCount").InnerText;

     try
     {
      license_count = Convert.ToInt32(count);
     }
     catch(Exception e)
     {
      Trace.WriteLine(e.ToString());
      isValid = false;
     }

     // Example: a stored "3" with activationCount 2 gives 3 >= 2, true; with activationCount 4 it
     // gives false.
     if (license_count >= activationCount)
      isValid = true;
     else
      isValid = false;
    }
   }
   catch (Exception e)
   {
    Trace.WriteLine(e.ToString());
   }

   return isValid;
  }

  /// <summary>
  /// Determines whether [is signature valid] [the specified key label].
  /// </summary>
  /// <param name="keyLabel">The key label.</param>
  /// <param name="dataToVerify">The data to verify.</param>
  /// <param name="signature">The signature.</param>
  /// <returns>
  /// 	<c>true</c> if [is signature valid] [the specified key label]; otherwise, <c>false</c>.
  /// </returns>
  private bool IsSignatureValid(string keyLabel, byte[] dataToVerify, byte[] signature)
  {
   // Only the label of the single PublicKey instance is accepted; any other label returns false
   // without any verification. The signed data is the decoded registration-code bytes.
   if (keyLabel == PublicKey.Instance.Label)
   {
    CryptWizard.RSAVerifier rsaVer = new CryptWizard.RSAVerifier(dataToVerify, signature, PublicKey.Instance);
    return rsaVer.Verify();
   }

   return false;
  }
  
  /// <summary>
  /// Cheks the validation of activation code.
  /// </summary>
  /// <param name="license">License</param>
  /// <param name="moduleToActivate">Module name to activate</param>
  /// <param name="activationCount">Activation count</param>
  /// <returns>True, if valid; otherwise - false</returns>
  private bool IsKeyValid(LicenseBase license, string moduleToActivate, int activationCount)
  {
   // Checks the signature, the hardware-bound registration code and the activation count, but not
   // expiry. All three checks run first, and the result is true only when every one passes.
   bool checkWMI = true;
   try 
   {
    XmlDocument actCodeXml = license.XmlLicenseKey;
    XmlNode keyLabelNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/keyLabel");
    XmlNode valueNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/value");
    XmlNode regCodeNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/regCode");

    // All three elements must exist; a missing one returns false before any Base64 decoding.
    if (keyLabelNode == null || valueNode == null || regCodeNode == null)
     return false;

    // keyLabel selects the key, value is the Base64 signature and regCode is the Base64 signed
    // data.
    bool signatureIsValid = IsSignatureValid(keyLabelNode.InnerText, Convert.FromBase64String(regCodeNode.InnerText), Convert.FromBase64String(valueNode.InnerText));
    bool regCodeIsValid = IsRegCodeValid(license, moduleToActivate, "", checkWMI);

    bool licenseCountIsCorrect = IsLicenseCountCorrect(license, activationCount);

    if (!signatureIsValid || !regCodeIsValid)
     return false;

    return licenseCountIsCorrect;
   }
   catch (Exception e)
   {
    Trace.TraceError("Chceking validation failed.");
    Trace.TraceError(e.ToString());
    return false;
   }
  }
  
  /// <summary>
  /// Cheks the validation of activation code.
  /// </summary>
  /// <param name="license">License</param>
  /// <param name="moduleToActivate">Module name to activate</param>
  /// <param name="hashCertificate">Certificate hash</param>
  /// <returns>True, if valid; otherwise - false</returns>
  private bool IsKeyValid(LicenseBase license, string moduleToActivate, string hashCertificate)
  {
   // The hardware comparison is off here, and count and expiry are not checked, so only the
   // signature and the registration code decide.
   try 
   {
    XmlDocument actCodeXml = license.XmlLicenseKey;
    XmlNode keyLabelNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/keyLabel");
    XmlNode valueNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/value");
    XmlNode regCodeNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/regCode");

    if (keyLabelNode == null || valueNode == null || regCodeNode == null)
     return false;

    bool signatureIsValid = IsSignatureValid(keyLabelNode.InnerText, Convert.FromBase64String(regCodeNode.InnerText), Convert.FromBase64String(valueNode.InnerText));
    bool regCodeIsValid = IsRegCodeValid(license, moduleToActivate, hashCertificate, false);

    if (!signatureIsValid)
     return false;

    return regCodeIsValid;
   }
   catch (Exception e)
   {
    Trace.TraceError("Chceking validation failed.");
    Trace.TraceError(e.ToString());
    return false;
   }
  }
  
  /// <summary>
  /// Cheks the validation of activation code.
  /// </summary>
  /// <param name="license">License</param>
  /// <param name="moduleToActivate">Module name to activate</param>
  /// <param name="newLicense">Updated license</param>
  /// <returns>True, if valid; otherwise - false</returns>
  private bool IsKeyValid(LicenseBase license, string moduleToActivate, out LicenseBase newLicense)
  {
   // This overload checks expiry instead of count. newLicense starts as the input, so an early
   // return hands back the unchanged license.
   bool checkWMI = true;
   newLicense = license;
   try 
   {
    XmlDocument actCodeXml = license.XmlLicenseKey;
    XmlNode keyLabelNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/keyLabel");
    XmlNode valueNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/value");
    XmlNode regCodeNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/regCode");

    if (keyLabelNode == null || valueNode == null || regCodeNode == null)
     return false;

    bool signatureIsValid = IsSignatureValid(keyLabelNode.InnerText, Convert.FromBase64String(regCodeNode.InnerText), Convert.FromBase64String(valueNode.InnerText));
    bool regCodeIsValid = IsRegCodeValid(license, moduleToActivate, "", checkWMI);

    bool licenseNotExpired = IsLicenseNotExpired(actCodeXml, Encoding.UTF8.GetString(Convert.FromBase64String(regCodeNode.InnerText)));

    // The license is rebuilt from actCodeXml after the expiry check, so a currentDate rewritten by
    // UpdateCurrentTime reaches newLicense even when validation fails.
    newLicense = FileLicense.FromBase64String(Convert.ToBase64String(Encoding.UTF8.GetBytes(actCodeXml.InnerXml)));

    if (!signatureIsValid || !regCodeIsValid)
     return false;

    return licenseNotExpired;
   }
   catch (Exception e)
   {
    Trace.TraceError("Chceking validation failed.");
    Trace.TraceError(e.ToString());
    return false;
   }
  }

  /// <summary>
  /// Runs all four checks and reports a status. Each failing check overwrites status, so the last
  /// failing one is reported: a bad signature together with an expired license reports
  /// LicenseExpired. Missing nodes return false with status still NoError.
  /// </summary>
  private bool IsKeyValid(LicenseBase license, string moduleToActivate, int activationCount, out LicenseBase newLicense, out EActivationError status)
  {
   bool checkWMI = true;
   status = EActivationError.NoError;
   newLicense = license;
   try 
   {
    XmlDocument actCodeXml = license.XmlLicenseKey;
    XmlNode keyLabelNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/keyLabel");
    XmlNode valueNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/value");
    XmlNode regCodeNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/regCode");

    if (keyLabelNode == null || valueNode == null || regCodeNode == null)
     return false;

    bool signatureIsValid = IsSignatureValid(keyLabelNode.InnerText, Convert.FromBase64String(regCodeNode.InnerText), Convert.FromBase64String(valueNode.InnerText));
    if (!signatureIsValid)
     status = EActivationError.BadSignature;

    bool regCodeIsValid = IsRegCodeValid(license, moduleToActivate, "", checkWMI);
    if (!regCodeIsValid)
     status = EActivationError.TooManyComponentModified;

    bool licenseCountIsCorrect = IsLicenseCountCorrect(license, activationCount);
    if (!licenseCountIsCorrect)
     status = EActivationError.TooManyCount;

    bool licenseNotExpired = IsLicenseNotExpired(actCodeXml, Encoding.UTF8.GetString(Convert.FromBase64String(regCodeNode.InnerText)));
    if (!licenseNotExpired)
     status = EActivationError.LicenseExpired;

    newLicense = FileLicense.FromBase64String(Convert.ToBase64String(Encoding.UTF8.GetBytes(actCodeXml.InnerXml)));

    if (!signatureIsValid || !regCodeIsValid || !licenseCountIsCorrect)
     return false;

    return licenseNotExpired;
   }
   catch (Exception e)
   {
    Trace.TraceError("Chceking validation failed.");
    Trace.TraceError(e.ToString());
    return false;
   }
  }

  /// <summary>
  /// Reads keyLabel, regCode and the activation value through the license's node properties instead
  /// of XPath, and passes checkWMI false so hardware is not compared. If a node property is null,
  /// InnerText throws and the catch returns false.
  /// </summary>
  private bool IsKeyValidWithoutWMI(LicenseBase license, string moduleToActivate, int activationCount, out LicenseBase newLicense, out EActivationError status)
  {
   bool checkWMI = false;
   status = EActivationError.NoError;
   newLicense = license;
   try 
   {
    XmlDocument actCodeXml = license.XmlLicenseKey;

    bool signatureIsValid = IsSignatureValid(license.KeyLabelNode.InnerText, Convert.FromBase64String(license.RegistrationCodeNode.InnerText), Convert.FromBase64String(license.ActivationCodeNode.InnerText));
    if (!signatureIsValid)
     status = EActivationError.BadSignature;

    bool regCodeIsValid = IsRegCodeValid(license, moduleToActivate, "", checkWMI);
    if (!regCodeIsValid)
     status = EActivationError.TooManyComponentModified;

    bool licenseCountIsCorrect = IsLicenseCountCorrect(license, activationCount);
    if (!licenseCountIsCorrect)
     status = EActivationError.TooManyCount;

    bool licenseNotExpired = IsLicenseNotExpired(actCodeXml, Encoding.UTF8.GetString(Convert.FromBase64String(license.RegistrationCodeNode.InnerText)));
    if (!licenseNotExpired)
     status = EActivationError.LicenseExpired;

    newLicense = FileLicense.FromBase64String(Convert.ToBase64String(Encoding.UTF8.GetBytes(actCodeXml.InnerXml)));

    if (!signatureIsValid || !regCodeIsValid || !licenseCountIsCorrect)
     return false;

    return licenseNotExpired;
   }
   catch (Exception e)
   {
    Trace.TraceError("Chceking validation failed.");
    Trace.TraceError(e.ToString());
    return false;
   }
  }

  /// <summary>
  /// Gets the current date.
  /// </summary>
  /// <returns></returns>
  public DateTime GetCurrentDate(LicenseBase licence)
  {
   // currentDate holds encrypted text that is decrypted with PasswdCipher, read as ASCII and
   // parsed with the invariant culture. DateTime.MinValue means the node is absent. There is no
   // catch here, so a decryption or parse error reaches the caller.
   XmlDocument actCodeXml = licence.XmlLicenseKey;

   if (actCodeXml.DocumentElement.SelectSingleNode("/activationCode/currentDate") != null)
   {
    XmlNode timeNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/currentDate");
    CryptWizard.PasswdCipher currentTimeCipher = new CryptWizard.PasswdCipher(Encoding.UTF8.GetBytes(timeNode.InnerText), "CIPHER_PASSWORD_PLACEHOLDER");
    string str = Encoding.ASCII.GetString(currentTimeCipher.Decrypt());
    string st = (str);
    DateTime time = DateTime.Parse(st, System.Globalization.CultureInfo.InvariantCulture);
    return time;
   }
   else
    return DateTime.MinValue;
  }

  /// <summary>
  /// Updates the current time.
  /// </summary>
  private bool UpdateCurrentTime(XmlDocument actCodeXml)
  {
   // Returns true only after replacing a stored date that is not later than the current UTC time.
   // A later stored date, or a missing node, returns false and leaves the document unchanged.
   if (actCodeXml.DocumentElement.SelectSingleNode("/activationCode/currentDate") != null)
   {
    XmlNode timeNode = actCodeXml.DocumentElement.SelectSingleNode("/activationCode/currentDate");
    CryptWizard.PasswdCipher currentTimeCipher = new CryptWizard.PasswdCipher(Encoding.UTF8.GetBytes(timeNode.InnerText), "CIPHER_PASSWORD_PLACEHOLDER");
    string str = Encoding.ASCII.GetString(currentTimeCipher.Decrypt());
    string st = (str);
    DateTime time = DateTime.Parse(st, System.Globalization.CultureInfo.InvariantCulture);

    if (time <= DateTime.Now.ToUniversalTime())
    {
     // The invariant "d" format writes month/day/year with no time, so the stored value later
     // parses as midnight of that day.
     currentTimeCipher = new CryptWizard.PasswdCipher(Encoding.UTF8.GetBytes(DateTime.Now.ToUniversalTime().ToString("d", System.Globalization.CultureInfo.InvariantCulture)), "CIPHER_PASSWORD_PLACEHOLDER");
     str = Encoding.UTF8.GetString(currentTimeCipher.Encrypt());
     timeNode.InnerText = str;
     return true;
    }
    return false;
   }
   return false;
  }

  /// <summary>
  /// Determines whether the specified module key is valid.
  /// </summary>
  /// <param name="license">Module key</param>
  /// <param name="moduleToActivate">Module name</param>
  /// <returns>True, if module key is valie; otherwise - false</returns>
  public bool IsValid(LicenseBase license, string moduleToActivate)
  {
    // With a null hash, codes carrying certHash fail, because Trim throws on null. Codes with
    // pcData skip the hardware comparison in that overload.
    return IsValidForCertificate(license, moduleToActivate, null);
  }

  /// <summary>
  /// Determines whether the specified module key is valid.
  /// </summary>
  /// <param name="license">Module key</param>
  /// <param name="moduleToActivate">Module name</param>
  /// <param name="updatedLicense">Out updated license</param>
  /// <returns>True, if module key is valie; otherwise - false</returns>
  public bool IsValid(LicenseBase license, string moduleToActivate, out LicenseBase updatedLicense)
  {
   // updatedLicense stays null only for a null license; otherwise IsKeyValid sets it.
   updatedLicense = null;

   if (license == null)
    return false;

   try 
   {
    if (IsKeyValid(license, moduleToActivate, out updatedLicense))
     return true;
   }
   catch (ACodeLicenseFormatException e)
   {
    Trace.WriteLine(DateTime.Now.ToLongTimeString()+"\t"+e.Message);
    return false;
   }
   catch (Exception e)
   {
    Trace.WriteLine(e.ToString());
    return false;
   }
   return false;
  }

  public bool IsValidWithoutWMI(LicenseBase license, string moduleToActivate, string productPath, int activationCount, out EActivationError status)
  {
   status = EActivationError.NoError;
   if (license == null)
    return false;

   try 
   {
    LicenseBase updatedLicense;
    // Because && short-circuits, Save runs only after validation passes. A failed save returns
    // false even when status is NoError.
    if (IsKeyValidWithoutWMI(license, moduleToActivate, activationCount, out updatedLicense, out status) && (updatedLicense as FileLicense).Save(productPath))
     return true;
   }
   catch (ACodeLicenseFormatException e)
   {
    Trace.WriteLine(DateTime.Now.ToLongTimeString()+"\t"+e.Message);
    return false;
   }
   catch (Exception e)
   {
    Trace.WriteLine(e.ToString());
    return false;
   }
   return false;
  }

  public bool IsValid(LicenseBase license, string moduleToActivate, string productPath, int activationCount, out EActivationError status)
  {
   status = EActivationError.NoError;
   if (license == null)
    return false;

   try 
   {
    LicenseBase updatedLicense;
    // Same flow as IsValidWithoutWMI, but the hardware components are compared before saving.
    if (IsKeyValid(license, moduleToActivate, activationCount, out updatedLicense, out status) && (updatedLicense as FileLicense).Save(productPath))
     return true;
   }
   catch (ACodeLicenseFormatException e)
   {
    Trace.WriteLine(DateTime.Now.ToLongTimeString()+"\t"+e.Message);
    return false;
   }
   catch (Exception e)
   {
    Trace.WriteLine(e.ToString());
    return false;
   }
   return false;
  }

  public bool IsValid(LicenseBase license, string moduleToActivate, int activationCount, out LicenseBase updatedLicense)
  {
   updatedLicense = null;

   if (license == null)   
    return false;

   try 
   {
    EActivationError status = EActivationError.NoError;
    // status is discarded here; only the boolean and updatedLicense reach the caller.
    if (IsKeyValid(license, moduleToActivate, activationCount, out updatedLicense, out status))
     return true;
   }
   catch (ACodeLicenseFormatException e)
   {
    Trace.WriteLine(DateTime.Now.ToLongTimeString()+"\t"+e.Message);
    return false;
   }
   catch (Exception e)
   {
    Trace.WriteLine(e.ToString());
    return false;
   }
   return false;
  }

  public bool IsValid(LicenseBase license, string moduleToActivate, int activationCount)
  {
   try 
   {
    // There is no null check here; a null license throws inside IsKeyValid and is caught there as
    // false.
    if (IsKeyValid(license, moduleToActivate, activationCount))
     return true;
   }
   catch (ACodeLicenseFormatException e)
   {
    Trace.WriteLine(DateTime.Now.ToLongTimeString()+"\t"+e.Message);
    return false;
   }
   catch (Exception e)
   {
    Trace.WriteLine(e.ToString());
    return false;
   }
   return false;
  }

  public bool IsValidForCertificate(LicenseBase license, string moduleToActivate, string hashCertificate)
  {
   if (license == null)
    return false;

   try 
   {
    // Hardware, activation count and expiry are not checked on this path, only the signature and
    // the registration code against the given hash.
    if (IsKeyValid(license, moduleToActivate, hashCertificate))
     return true;
   }
   catch (ACodeLicenseFormatException e)
   {
    Trace.WriteLine(DateTime.Now.ToLongTimeString()+"\t"+e.Message);
    return false;
   }
   catch (Exception e)
   {
    Trace.WriteLine(e.ToString());
    return false;
   }
   return false;
  }
 }
}
