/*
 * Tests the license lifecycle. A stored registration code is merged with the server's activation
 * code into the activation code file. FileLicense saves, loads and reports format errors.
 * ActivationLicenseProvider refuses licenses when its public key cannot be opened and reads the
 * encrypted current date. Each test that touches files works in its own TempFolder, so stored
 * codes never leak from one test to another.
 */
using System;
using System.IO;
using System.Text;
using SelnoRia.Activation;
using SelnoRia.CryptWizard;
using Xunit;

namespace Einvoice.Tests.Activation
{
    public class LicenseTests
    {
        [Fact]
        public void ActivationCodeStoreRewritesTheStoredRegistrationCodeIntoLicenseKey()
        {
            using (var folder = new TempFolder())
            {
                new RegistrationCode(new ProductParameters("Einvoice, Version=1.0"), Codes.User(), Codes.HashedPc()).Store(folder.Path);

                // Store is called after the registration code is stored, because it reads that
                // code from the same folder and merges the server's values into it.
                new ActivationCode(Codes.ServerActivationCode("^Einvoice", "12/31/2030", "3")).Store(folder.Path);

                // The stored registration code file is consumed by the merge.
                Assert.False(File.Exists(Path.Combine(folder.Path, LicenseFile.DefaultRegistrationCodeFilePath)));
                var license = Codes.Xml(Codes.FromBase64(File.ReadAllText(Path.Combine(folder.Path, LicenseFile.DefaultActivationCodeFilePath))));
                // productPattern and activationCount leave the top level of the license, while
                // validTo stays there.
                Assert.Null(license.SelectSingleNode("/activationCode/productPattern"));
                Assert.Null(license.SelectSingleNode("/activationCode/activationCount"));
                Assert.Equal("12/31/2030", license.SelectSingleNode("/activationCode/validTo").InnerText);

                // The regCode element holds Base64 of a registrationCode document, so it is
                // decoded a second time. In that inner document the product is replaced by the
                // pattern, activationTime takes validTo and activationCount takes the count.
                var regCode = Codes.Xml(Codes.FromBase64(license.SelectSingleNode("/activationCode/regCode").InnerText));
                Assert.Equal("^Einvoice", regCode.SelectSingleNode("/registrationCode/product").InnerText);
                Assert.Equal("12/31/2030", regCode.SelectSingleNode("/registrationCode/activationTime").InnerText);
                Assert.Equal("3", regCode.SelectSingleNode("/registrationCode/activationCount").InnerText);
                Assert.NotNull(regCode.SelectSingleNode("/registrationCode/pcData/system"));
            }
        }

        [Fact]
        public void ActivationCodeWithoutCurrentDateOrWithBadCountKeepsThoseOut()
        {
            using (var folder = new TempFolder())
            {
                new RegistrationCode(new ProductParameters("P"), Codes.User()).Store(folder.Path);
                // The activation code has no currentDate but gets a validTo appended, and its
                // count is the non-numeric "many".
                var xml = Codes.FromBase64(Codes.ServerActivationCode("P", null, "many")).Replace("</activationCode>", "<validTo>01/01/2031</validTo></activationCode>");

                // ChangeProductPatternAndGetValue returns the Base64 license as ASCII bytes, hence
                // the decoding chain. Without currentDate no activationTime is written, and a
                // count that is not a number is dropped from both documents.
                var stored = Codes.Xml(Codes.FromBase64(Encoding.ASCII.GetString(new ActivationCode(Codes.Base64(xml)).ChangeProductPatternAndGetValue(folder.Path))));

                var regCode = Codes.Xml(Codes.FromBase64(stored.SelectSingleNode("/activationCode/regCode").InnerText));
                Assert.Null(regCode.SelectSingleNode("/registrationCode/activationTime"));
                Assert.Null(regCode.SelectSingleNode("/registrationCode/activationCount"));
                Assert.Null(stored.SelectSingleNode("/activationCode/activationCount"));
            }
        }

        [Fact]
        public void FileLicenseIsSavedAndLoaded()
        {
            using (var folder = new TempFolder())
            {
                // An empty folder yields null rather than an exception.
                Assert.Null(FileLicense.FromFile(folder.Path));

                var regCode = new RegistrationCode(new ProductParameters("P"), Codes.User(), Codes.HashedPc());
                Assert.True(FileLicense.FromBase64String(Codes.Base64(Codes.LicenseXml(regCode))).Save(folder.Path));

                var loaded = FileLicense.FromFile(folder.Path);
                Assert.Equal("Jan Novak", loaded.Name);
                Assert.Equal("jan@example.com", loaded.Email);
                Assert.Equal(Codes.Key, loaded.ProductKey);
                // A PC registration code makes a single-machine license. A code built without
                // PcData or certificate hash makes a multi-license.
                Assert.False(loaded.IsMultiLicense);
                Assert.Equal(regCode.ToBase64XmlString(), loaded.RegistrationCodeNode.InnerText);

                var multi = new FileLicense(Codes.LicenseXml(new RegistrationCode(new ProductParameters("P"), Codes.User())));
                Assert.True(multi.IsMultiLicense);
            }
        }

        [Fact]
        public void MalformedLicensesAreFormatErrors()
        {
            using (var folder = new TempFolder())
            {
                // Non-Base64 bytes are written straight into the activation code file through
                // LicenseFile, bypassing FileLicense.
                new LicenseFile(folder.Path, LicenseFile.ELicenseFileType.aCode).Write(Encoding.ASCII.GetBytes("not base64!"));

                // Bad Base64 on disk, bad Base64 text, unclosed XML and a regCode that is not
                // Base64 all surface as ACodeLicenseFormatException.
                Assert.Throws<ACodeLicenseFormatException>(() => FileLicense.FromFile(folder.Path));
                Assert.Throws<ACodeLicenseFormatException>(() => FileLicense.FromBase64String("not base64!"));
                Assert.Throws<ACodeLicenseFormatException>(() => FileLicense.FromBase64String(Codes.Base64("<activationCode>")));
                Assert.Throws<ACodeLicenseFormatException>(() => new FileLicense("<activationCode><regCode>!!</regCode></activationCode>"));
            }
        }

        [Fact]
        public void ProviderRefusesLicensesBecauseTheKeyIsNotOpened()
        {
            var multi = new RegistrationCode(new ProductParameters("Einvoice"), Codes.User());
            var certHash = Codes.Hash("certificate");
            var user = new RegistrationCode(new ProductParameters("Einvoice"), Codes.User(), certHash);
            var provider = new ActivationLicenseProvider();

            // PublicKey.Instance throws here. The provider then returns false for the
            // multi-license, the certificate license and a null license, instead of letting the
            // exception out.
            Assert.Throws<System.Security.Cryptography.CryptographicException>(() => PublicKey.Instance);
            Assert.False(provider.IsValid(new FileLicense(Codes.LicenseXml(multi)), "Einvoice"));
            Assert.False(provider.IsValidForCertificate(new FileLicense(Codes.LicenseXml(user)), "Einvoice", certHash));
            Assert.False(provider.IsValid(null, "Einvoice"));
        }

        [Fact]
        public void CurrentDateIsReadFromTheEncryptedElement()
        {
            // Encrypted with the same password that ServerActivationCode uses, so the provider can
            // decrypt it.
            var date = new PasswdCipher(Encoding.ASCII.GetBytes("12/24/2026"), "CIPHER_PASSWORD_PLACEHOLDER").Encrypt();
            var regCode = new RegistrationCode(new ProductParameters("P"), Codes.User());
            var license = new FileLicense(Codes.LicenseXml(regCode, "<currentDate>" + Encoding.UTF8.GetString(date) + "</currentDate>"));
            var provider = new ActivationLicenseProvider();

            // The decrypted text "12/24/2026" is read as month/day/year. A license without
            // currentDate gives DateTime.MinValue.
            Assert.Equal(new DateTime(2026, 12, 24), provider.GetCurrentDate(license));
            Assert.Equal(DateTime.MinValue, provider.GetCurrentDate(new FileLicense(Codes.LicenseXml(regCode))));
        }
    }
}
