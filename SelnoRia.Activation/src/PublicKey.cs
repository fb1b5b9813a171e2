/*
 * Supplies the RSA key used to verify signatures, built lazily from the embedded encoded key text
 * and a label. Instance creates the single PublicKey on first access and then returns the same
 * RSAKey each time.
 */
using System.Text;
using SelnoRia.CryptWizard;

namespace SelnoRia.Activation
{
    /// <summary>
    /// Manages public key required for digital signature (verification).
    /// </summary>
    public class PublicKey
    {
        //-----------------------------------------------------------------------
        // Constants
        //-----------------------------------------------------------------------

        // Public key
        protected const string PK =
            "xMn9DVPVXc6J8KMv+zqWhwNdyA8i4wnTFAyPZdVVb5GpEl6hgjSm/PbU3qWzsQFZqQSUfSPngbH" +
            "mEOgjGyZyVDCMjdBJ05xZNJtWROJ7VKqjn7apJAGKCi7AJctsp20AYsAUUFlxkZraLDZmIzEsxp" +
            "eUnuSHBKfD8R68Rj7ZAj12ezriuQfuCE66Hpe/ASr5ngzxQg9+8Lh65b8ax0p1L39pD6vsCgB5o" +
            "actU9CYkBtyy64b27Tfev6gscK214RhNSewX1rRAYp6PJfMXpw1BKsVHQbp5gPgRvCbl8Q+C3is" +
            "H5O0wJ9xQn1Ai7/kzaWsaQhxMSoNyfjR/eyM0mFMKw==";

        public const string PUWD = "<KEY_PASSWORD>";

        //-----------------------------------------------------------------------
        // Member variables
        //-----------------------------------------------------------------------
       
        private static PublicKey m_instance = null;
        /// <summary>
        /// Assigned once in the constructor and never changed afterwards.
        /// </summary>
        private RSAKey m_rsaKey = null;

        //-----------------------------------------------------------------------
        // Construction
        //-----------------------------------------------------------------------

        protected PublicKey()
        {
            // The ASCII bytes of the base64 key text, together with PUWD, are handed to
            // RSAKey.FromEncryptedWithLabel.
            byte[] bytePK = ASCIIEncoding.ASCII.GetBytes(PK);
            m_rsaKey = RSAKey.FromEncryptedWithLabel(bytePK, PUWD);
        }

        //-----------------------------------------------------------------------
        // Methods
        //-----------------------------------------------------------------------

        /// <summary>
        /// Allows to use only one instance of the <see cref="RSAKey"/> key.
        /// Use this method to extract the key used for verification.
        /// </summary>
        public static RSAKey Instance
        {
            get 
            {
                // If the constructor throws, m_instance stays null, so the next access tries
                // again.
                if (m_instance == null)
                {
                    m_instance = new PublicKey();
                }
                return m_instance.m_rsaKey;
            }
        }
    }
}
