/*
 * Holds an activation code as ASCII bytes of base64 text wrapping an XML document. Before the code
 * is stored or returned, ChangeProductPattern merges it with the registration code already saved
 * in the regCode license file. The XML's validTo and activationCount values go into that
 * registration code, and productPattern replaces its product. The result is appended as a regCode
 * element, and the whole document is re-encoded as base64. m_value is replaced in place, so a
 * second call works on a document that no longer has a productPattern element.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Xml;
using System.Diagnostics;

namespace SelnoRia.Activation
{
    public class ActivationCode
    {
        byte[] m_value;

        public ActivationCode(byte[] value)
        {
            // Copies the array, so later changes to the caller's buffer leave the stored code
            // unchanged.
            m_value = new byte[value.Length];
            value.CopyTo(m_value, 0);
        }

        public ActivationCode(string value)
        {
            // Non-ASCII characters become '?' under the ASCII encoder; valid base64 text is pure
            // ASCII and is unaffected.
            m_value = System.Text.UTF8Encoding.ASCII.GetBytes(value);
        }

        public void Store(string productPath)
        {
            // The rewrite runs first, so the aCode file receives the merged document rather than
            // the raw input.
            ChangeProductPattern(productPath);
            LicenseFile lfActCode = new LicenseFile(productPath, LicenseFile.ELicenseFileType.aCode);
            lfActCode.Write(m_value);
        }

        public byte[] ChangeProductPatternAndGetValue(string productPath)
        {
            ChangeProductPattern(productPath);
            return m_value;
        }

        private void ChangeProductPattern(string productPath)
        {
            Trace.WriteLine("Server return:");
            Trace.WriteLine(System.Text.UTF8Encoding.ASCII.GetString(m_value));

            bool bCannotParseCounter = false;
            string data = System.Text.UTF8Encoding.ASCII.GetString(m_value);

			// The stored text must be valid base64; otherwise Convert.FromBase64String throws
			// FormatException before any file is read.
			string base64XmlActCodePattern = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(data));

			string productPattern = "";
			string strValidTo = "";
			string strActCountInFile;
			int tmpActivationCount = 0;

			XmlDocument docActCodePattern = new XmlDocument();
			Trace.WriteLine("productPath: " + productPath);
			LicenseFile lfRegCode = new LicenseFile(productPath, LicenseFile.ELicenseFileType.regCode);
			byte[] lfValue = lfRegCode.Read();

			Trace.WriteLine("lfValue: " + System.Text.UTF8Encoding.ASCII.GetString(lfValue));

			// The regCode file content is itself base64 text; it is the base into which this
			// code's values are merged.
			RegistrationCode registrationCode = RegistrationCode.FromBase64String(System.Text.UTF8Encoding.ASCII.GetString(lfValue));

			docActCodePattern.LoadXml(base64XmlActCodePattern);
			Trace.WriteLine(base64XmlActCodePattern);

			// Zistenie ci sa nahodou nezmenil product pattern
			productPattern = docActCodePattern.DocumentElement.SelectSingleNode("/activationCode/productPattern").InnerText;

			// productPattern is taken out of the document here, and its value is applied to the
			// registration code only at the end.
			docActCodePattern.DocumentElement.RemoveChild(docActCodePattern.DocumentElement.SelectSingleNode("/activationCode/productPattern"));

			// Zistenie ci sa nahodou nezmenil posunul do buducna valid to zaroven pridat do registration codu
			Trace.WriteLine("Pred vymenenim valid To");
			// validTo is copied only when currentDate is also present; currentDate itself stays in
			// the document.
			if( (docActCodePattern.DocumentElement.SelectSingleNode("/activationCode/validTo") != null)
				&& (docActCodePattern.DocumentElement.SelectSingleNode("/activationCode/currentDate") != null)) {
				strValidTo = docActCodePattern.DocumentElement.SelectSingleNode("/activationCode/validTo").InnerText;

				registrationCode.ReplaceActivationTime(strValidTo);
				Trace.WriteLine("Valid To sa podarilo nahradit");
			}

			// Zistenie ci sa nahodou nezmenil posunul count to zaroven pridat do registration codu
			Trace.WriteLine("Pred vymenenim activation Count");
			if(docActCodePattern.DocumentElement.SelectSingleNode("/activationCode/activationCount") != null) {
				Trace.WriteLine("Activation count sa nachadza v subore");
				// zistit aktivation count ktore sa nachadza v subore 
				// zmazat activation count z dokumentu
				// potom NUTNE prict activation count z dokumentu a activation count v registration kode
				strActCountInFile = docActCodePattern.DocumentElement.SelectSingleNode("/activationCode/activationCount").InnerText;
				// The element is removed whether or not its text parses, so it never reaches the
				// rewritten document.
				docActCodePattern.DocumentElement.RemoveChild(docActCodePattern.DocumentElement.SelectSingleNode("/activationCode/activationCount"));

				try {
					Trace.WriteLine("Snaha vyparsovat cislo");
					// Text such as "abc" or "" throws FormatException, and out-of-range numbers
					// throw OverflowException; either is logged and the count is skipped.
					tmpActivationCount = Convert.ToInt32(strActCountInFile);
				} catch(Exception e) {
					Trace.WriteLine(e.ToString());
					bCannotParseCounter = true;
				}
				Trace.WriteLine("Parsing Failed: " + bCannotParseCounter);
				if(bCannotParseCounter == false) {
					Trace.WriteLine("Pridavam activation count do regCode");
					registrationCode.AddActivationCount(tmpActivationCount);
				}
					

				Trace.WriteLine("Activation Count sa podarilo nahradit");
			}


			//Vymenenie product code v registratinCode
			registrationCode.ReplaceProductByPattern(productPattern);

			XmlElement actCodeXml = docActCodePattern.CreateElement("regCode");
			actCodeXml.InnerText = registrationCode.ToBase64XmlString();
			// Inserting after LastChild makes regCode the final child of the root element.
			docActCodePattern.DocumentElement.InsertAfter(actCodeXml, docActCodePattern.DocumentElement.LastChild);
			// The document is encoded as UTF-8 bytes, then base64, then stored as ASCII bytes,
			// which is the same layered form this method decodes.
			m_value = System.Text.UTF8Encoding.ASCII.GetBytes(Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(docActCodePattern.InnerXml)));
			Trace.WriteLine("actCodeXml.InnerXml: " + docActCodePattern.InnerXml);
        }
    }
}
