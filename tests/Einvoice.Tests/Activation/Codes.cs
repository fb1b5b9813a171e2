/*
 * Builds the inputs that the activation tests feed into the library. These are a fixed user with a
 * well-formed product key, a PcData made of SHA hashes, Base64 and XML conversions, and the two
 * activationCode documents. ServerActivationCode returns the document Base64-wrapped, in the shape
 * the server answers. LicenseXml returns plain XML that callers either wrap with Base64 or hand to
 * FileLicense directly. Both documents are assembled by string concatenation, so every argument
 * must already be XML-safe text.
 */
using System;
using System.Text;
using System.Xml;
using SelnoRia.Activation;
using SelnoRia.CryptWizard;

namespace Einvoice.Tests.Activation
{
    /// <summary>Registration and activation codes as the tests build them.</summary>
    internal static class Codes
    {
        public const string Key = "AB12-CD34-EF56-GH78";

        /// <summary>
        /// Hashes the ASCII bytes of text with HashBuilder's Sha option and returns HashBuilder's
        /// string form, so PcData fields look like real component hashes.
        /// </summary>
        public static string Hash(string text)
        {
            return new HashBuilder(text, Encoding.ASCII, HashBuilder.EHashAlgType.Sha).ToString();
        }

        public static PcData HashedPc(string suffix = "")
        {
            // The suffix changes only the system hash, so two results differ in exactly one of the
            // five components.
            return new PcData(Hash("system" + suffix), Hash("cpu"), Hash("board"), Hash("bios"), Hash("hdd"), true);
        }

        public static SUserFilledParams User()
        {
            // The organization contains <, > and &, so round-trip tests also check XML escaping;
            // parsing Key here means a malformed Key would throw before any test runs.
            return new SUserFilledParams("Jan Novak", "Firma <s.r.o.> & spol", "jan@example.com", "+421 2 1234", ProductKey.FromString(Key));
        }

        public static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string FromBase64(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }

        public static XmlDocument Xml(string text)
        {
            var doc = new XmlDocument();
            doc.LoadXml(text);
            return doc;
        }

        /// <summary>An activation code as the server answers: Base64 of the activationCode document.</summary>
        public static string ServerActivationCode(string productPattern, string validTo, string activationCount)
        {
            // Today's UTC date in invariant short format (MM/dd/yyyy), encrypted with
            // PasswdCipher, with the cipher bytes read back as UTF-8 text so they can sit inside
            // the XML.
            var currentDate = Encoding.UTF8.GetString(new PasswdCipher(Encoding.ASCII.GetBytes(DateTime.UtcNow.ToString("d", System.Globalization.CultureInfo.InvariantCulture)), "CIPHER_PASSWORD_PLACEHOLDER").Encrypt());
            // A null validTo leaves out both validTo and currentDate, and a null activationCount
            // leaves out that element; the values are inserted unescaped.
            return Base64("<activationCode><keyLabel>SelnoRia</keyLabel><value>" + Convert.ToBase64String(new byte[128]) + "</value>"
                + "<productPattern>" + productPattern + "</productPattern>"
                + (validTo == null ? "" : "<validTo>" + validTo + "</validTo><currentDate>" + currentDate + "</currentDate>")
                + (activationCount == null ? "" : "<activationCount>" + activationCount + "</activationCount>")
                + "</activationCode>");
        }

        /// <summary>A license.key document holding the given registration code.</summary>
        public static string LicenseXml(RegistrationCode regCode, string extra = "")
        {
            // extra lands between value and regCode, letting tests add elements such as validTo or
            // currentDate.
            return "<activationCode><keyLabel>SelnoRia</keyLabel><value>" + Convert.ToBase64String(new byte[128]) + "</value>" + extra
                + "<regCode>" + regCode.ToBase64XmlString() + "</regCode></activationCode>";
        }
    }
}
