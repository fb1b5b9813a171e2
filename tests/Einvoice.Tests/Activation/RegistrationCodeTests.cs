/*
 * Exercises export and import of RegistrationCode. ToBase64XmlString produces Base64 of a
 * registrationCode XML document, and FromBase64String or FromString parse it back. The activation
 * type (PC, User, MultiLicense or Mobile) is chosen from the elements present in the document.
 * Further tests cover Store, setters that rebuild the cached export, the format exceptions for bad
 * input, the ProductKey format, and product patterns used as regular expressions.
 */
using System;
using System.IO;
using SelnoRia.Activation;
using Xunit;

namespace Einvoice.Tests.Activation
{
    public class RegistrationCodeTests
    {
        [Fact]
        public void PcCodeIsExportedParsedBackAndStored()
        {
            var pc = Codes.HashedPc();
            var code = new RegistrationCode(new ProductParameters("Einvoice, Version=1.0"), Codes.User(), pc);

            var parsed = RegistrationCode.FromBase64String(code.ToBase64XmlString());

            Assert.Equal(EActivationType.PC, parsed.Type);
            Assert.Equal("Einvoice, Version=1.0", parsed.Product.ProductId);
            // The organization contains XML special characters and must survive the round trip
            // unchanged.
            Assert.Equal("Firma <s.r.o.> & spol", parsed.UserParams.Organization);
            Assert.Equal(Codes.Key, parsed.ProductKey.ToString());
            // PcData.System holds the string form of the SystemHash, and Hdd equals
            // Codes.Hash("hdd").
            Assert.Equal(pc.SystemHash.ToString(), parsed.PcData.System);
            Assert.Equal(Codes.Hash("hdd"), parsed.PcData.Hdd);

            using (var folder = new TempFolder())
            {
                code.Store(folder.Path);
                // The stored file holds exactly the Base64 export text, and TmpExist reports true
                // after Store.
                Assert.Equal(code.ToBase64XmlString(), File.ReadAllText(Path.Combine(folder.Path, LicenseFile.DefaultRegistrationCodeFilePath)));
                Assert.True(new LicenseFile(folder.Path, LicenseFile.ELicenseFileType.regCode).TmpExist());
            }
        }

        [Fact]
        public void FromStringPicksTheKindFromTheElements()
        {
            var certHash = Codes.Hash("certificate");
            var user = new RegistrationCode(new ProductParameters("P"), Codes.User(), certHash);
            var multi = new RegistrationCode(new ProductParameters("P"), Codes.User());
            // MobileProductKey accepts "any key", which is not in the four-group form that
            // ProductKey requires.
            var mobileParams = new MobileParameters(MobileProductKey.FromString("any key"), "ptt", "356938035643809", "231010000000001", "voice", "data", "7", "3");
            var mobile = new RegistrationCode(mobileParams);
            mobile.SetActivationToIMEI();

            var parsedUser = RegistrationCode.FromBase64String(user.ToBase64XmlString());
            Assert.Equal(EActivationType.User, parsedUser.Type);
            Assert.Equal(certHash, parsedUser.CertHash.ToString());
            // The certificate hash is written into the XML in its spaced form, while
            // CertHash.ToString returns the form Codes.Hash produced.
            Assert.Contains("<certHash>" + parsedUser.CertHash.ToStringWithSpaces() + "</certHash>", Codes.FromBase64(user.ToBase64XmlString()));

            Assert.Equal(EActivationType.MultiLicense, RegistrationCode.FromBase64String(multi.ToBase64XmlString()).Type);

            var parsedMobile = RegistrationCode.FromBase64String(mobile.ToBase64XmlString());
            Assert.Equal(EActivationType.Mobile, parsedMobile.Type);
            Assert.Equal("any key", parsedMobile.ProductKey.ToString());
            Assert.Equal("356938035643809", parsedMobile.MobileParams.IMEI);
            // After SetActivationToIMEI the parsed code keeps the IMEI while PTTAddress comes back
            // empty although "ptt" was passed.
            Assert.Equal("", parsedMobile.MobileParams.PTTAddress);
            // ProductId is the seventh constructor argument, "7".
            Assert.Equal("7", parsedMobile.MobileParams.ProductId);
        }

        [Fact]
        public void SettersRebuildTheCachedExport()
        {
            var code = new RegistrationCode(new ProductParameters("Old"), Codes.User());
            var before = code.ToBase64XmlString();

            // Each setter must refresh the cached export, so ToBase64XmlString differs afterwards
            // and shows all three changes.
            code.ReplaceProductByPattern("New");
            code.ReplaceActivationTime("12/31/2030");
            code.AddActivationCount(3);

            var xml = Codes.Xml(Codes.FromBase64(code.ToBase64XmlString()));
            Assert.NotEqual(before, code.ToBase64XmlString());
            Assert.Equal("New", xml.SelectSingleNode("/registrationCode/product").InnerText);
            Assert.Equal("12/31/2030", xml.SelectSingleNode("/registrationCode/activationTime").InnerText);
            Assert.Equal("3", xml.SelectSingleNode("/registrationCode/activationCount").InnerText);
        }

        [Fact]
        public void MalformedCodesAreRefused()
        {
            // Bad Base64, unclosed XML and a document holding only a product are all refused with
            // RegistrationCodeFormatException.
            Assert.Throws<RegistrationCodeFormatException>(() => RegistrationCode.FromBase64String("not base64!"));
            Assert.Throws<RegistrationCodeFormatException>(() => RegistrationCode.FromBase64String(Codes.Base64("<registrationCode>")));
            Assert.Throws<RegistrationCodeFormatException>(() => RegistrationCode.FromBase64String(Codes.Base64("<registrationCode><product>P</product></registrationCode>")));

            // Cutting the key to two groups makes FromString raise ProductKeyFormatException
            // itself, not a RegistrationCodeFormatException.
            var badKey = Codes.FromBase64(new RegistrationCode(new ProductParameters("P"), Codes.User()).ToBase64XmlString()).Replace(Codes.Key, "AB12-CD34");
            Assert.Throws<ProductKeyFormatException>(() => RegistrationCode.FromString(badKey));
        }

        /// <summary>
        /// Four dash-separated alphanumeric groups pass; three groups, a '!' or null throw
        /// ProductKeyFormatException, and a valid key prints back unchanged.
        /// </summary>
        [Theory]
        [InlineData("AB12-CD34-EF56-GH78", true)]
        [InlineData("AB12-CD34-EF56", false)]
        [InlineData("AB12-CD34-EF56-GH7!", false)]
        [InlineData(null, false)]
        public void ProductKeyFormat(string text, bool valid)
        {
            if (valid)
            {
                Assert.Equal(text, ProductKey.FromString(text).ToString());
            }
            else
            {
                Assert.Throws<ProductKeyFormatException>(() => ProductKey.FromString(text));
            }
        }

        [Fact]
        public void ProductPatternIsARegularExpression()
        {
            // CompareTo treats its argument as a regular expression searched within the product
            // ID. An empty pattern matches anything, "^Other" fails its anchor, and "Version=2"
            // finds no match in version 1.2.0.0.
            var product = new ProductParameters("Einvoice, Version=1.2.0.0, Culture=neutral");

            Assert.True(product.CompareTo("^Einvoice, Version=1\\."));
            Assert.True(product.CompareTo(""));
            Assert.False(product.CompareTo("^Other"));
            Assert.False(product.CompareTo("Version=2"));
        }
    }
}
