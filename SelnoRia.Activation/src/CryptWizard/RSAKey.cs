using System.Security.Cryptography;

namespace SelnoRia.CryptWizard
{
    /// <summary>
    /// Public RSA key with the label that activation codes name in their keyLabel element.
    /// </summary>
    public class RSAKey
    {
        private string m_label;
        private RSAParameters m_parameters;

        private RSAKey(string label, RSAParameters parameters)
        {
            m_label = label;
            m_parameters = parameters;
        }

        public string Label
        {
            get { return m_label; }
        }

        internal RSAParameters Parameters
        {
            get { return m_parameters; }
        }

        /// <summary>
        /// The key is stored protected by a password that the source does not hold, so it is not
        /// opened here: every call throws, and nothing that needs the key can succeed.
        /// </summary>
        public static RSAKey FromEncryptedWithLabel(byte[] encryptedKey, string password)
        {
            throw new CryptographicException("RSAKey.FromEncryptedWithLabel: the protected key is not opened.");
        }
    }
}
