using System.Security.Cryptography;

namespace SelnoRia.CryptWizard
{
    /// <summary>
    /// Checks an RSA (PKCS#1 v1.5, SHA-1) signature of data against a public key.
    /// </summary>
    public class RSAVerifier
    {
        private byte[] m_data;
        private byte[] m_signature;
        private RSAKey m_key;

        public RSAVerifier(byte[] data, byte[] signature, RSAKey key)
        {
            m_data = data;
            m_signature = signature;
            m_key = key;
        }

        public bool Verify()
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(m_key.Parameters);
                return rsa.VerifyData(m_data, new SHA1CryptoServiceProvider(), m_signature);
            }
        }
    }
}
