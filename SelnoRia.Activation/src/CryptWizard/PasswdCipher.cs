using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelnoRia.CryptWizard
{
    /// <summary>
    /// AES encryption with a key derived from a password (PBKDF2, random salt). Encrypt gives ASCII
    /// bytes of Base64 text (salt followed by the cipher text), so the result can be kept in XML;
    /// Decrypt takes such bytes.
    /// </summary>
    public class PasswdCipher
    {
        private const int SaltLength = 16;
        /// <summary>
        /// Changing SaltLength or Iterations makes data encrypted earlier undecryptable.
        /// </summary>
        private const int Iterations = 1000;

        private byte[] m_data;
        private string m_password;

        public PasswdCipher(byte[] data, string password)
        {
            m_data = data;
            m_password = password;
        }

        public byte[] Encrypt()
        {
            byte[] salt = new byte[SaltLength];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }

            using (MemoryStream output = new MemoryStream())
            {
                // The salt is written unencrypted before the cipher text, so Decrypt can read it
                // back from the first 16 bytes.
                output.Write(salt, 0, salt.Length);
                using (SymmetricAlgorithm aes = CreateAes(salt))
                using (CryptoStream cryptoStream = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(m_data, 0, m_data.Length);
                }
                // Read only after the CryptoStream is disposed, which flushes the final padded
                // block. ToArray still works on the closed stream. Example: 5 data bytes give 16 +
                // 16 = 32 bytes, which is 44 Base64 characters.
                return Encoding.ASCII.GetBytes(Convert.ToBase64String(output.ToArray()));
            }
        }

        public byte[] Decrypt()
        {
            byte[] encrypted = Convert.FromBase64String(Encoding.ASCII.GetString(m_data));
            // Data shorter than the salt cannot hold one, so it is rejected before decrypting.
            if (encrypted.Length < SaltLength)
            {
                throw new CryptographicException("PasswdCipher.Decrypt: data too short.");
            }

            byte[] salt = new byte[SaltLength];
            Array.Copy(encrypted, salt, SaltLength);
            using (SymmetricAlgorithm aes = CreateAes(salt))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                return decryptor.TransformFinalBlock(encrypted, SaltLength, encrypted.Length - SaltLength);
            }
        }

        private SymmetricAlgorithm CreateAes(byte[] salt)
        {
            SymmetricAlgorithm aes = Aes.Create();
            using (Rfc2898DeriveBytes derived = new Rfc2898DeriveBytes(m_password, salt, Iterations))
            {
                // The key (32 bytes, AES-256) and the IV (next 16 bytes) come from one PBKDF2
                // stream. Reading them in a different order changes both.
                aes.Key = derived.GetBytes(32);
                aes.IV = derived.GetBytes(16);
            }
            return aes;
        }
    }
}
