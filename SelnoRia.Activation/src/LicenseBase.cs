/*
 * Abstract view of a license key as text, as an XML document and as its keyLabel, value and
 * regCode nodes, plus a product pattern that subclasses fill.
 */
using System.Xml;

namespace SelnoRia.Activation
{
    public abstract class LicenseBase
    {
        public abstract string LicenseKey { get; }
        public abstract XmlDocument XmlLicenseKey { get; }
        public abstract XmlNode KeyLabelNode { get; }
        public abstract XmlNode ActivationCodeNode { get; }
        public abstract XmlNode RegistrationCodeNode { get; }

        protected string m_productIdPattern = null;
    }
}
