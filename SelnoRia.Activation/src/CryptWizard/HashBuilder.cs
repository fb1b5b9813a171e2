using System;
using System.Security.Cryptography;
using System.Text;

namespace SelnoRia.CryptWizard
{
    /// <summary>
    /// Hash of a text, kept as bytes and written as hexadecimal text ("AB12..."), or with a space
    /// between the bytes ("AB 12 ..."). FromString reads either form back.
    /// </summary>
    public class HashBuilder
    {
        public enum EHashAlgType
        {
            Sha
        }

        private byte[] m_hash;

        private HashBuilder(byte[] hash)
        {
            m_hash = hash;
        }

        /// <summary>
        /// Hashes the text in the given encoding; Sha is SHA-1.
        /// </summary>
        public HashBuilder(string text, Encoding encoding, EHashAlgType hashAlgType)
        {
            using (HashAlgorithm algorithm = SHA1.Create())
            {
                m_hash = algorithm.ComputeHash(encoding.GetBytes(text));
            }
        }

        /// <summary>
        /// Reads hexadecimal text as ToString or ToStringWithSpaces writes it; spaces are ignored.
        /// </summary>
        public static HashBuilder FromString(string hashStr)
        {
            string hex = hashStr.Replace(" ", "");
            if (hex.Length % 2 != 0)
            {
                throw new FormatException("HashBuilder.FromString: odd count of hexadecimal digits.");
            }

            byte[] hash = new byte[hex.Length / 2];
            for (int i = 0; i < hash.Length; i++)
            {
                hash[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return new HashBuilder(hash);
        }

        public override string ToString()
        {
            return BitConverter.ToString(m_hash).Replace("-", "");
        }

        public string ToStringWithSpaces()
        {
            return BitConverter.ToString(m_hash).Replace("-", " ");
        }
    }
}
