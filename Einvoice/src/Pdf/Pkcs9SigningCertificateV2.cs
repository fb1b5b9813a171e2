using System;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;


namespace Einvoice.Pdf
{
    /// <summary>
    /// CMS signed attribute with OID 1.2.840.113549.1.9.16.2.47 carrying a SHA-256 hash of the
    /// signer certificate.
    /// </summary>
    internal sealed class Pkcs9SigningCertificateV2 : Pkcs9AttributeObject
    {
        private readonly X509Certificate2 certificate;
        private const string oid = "1.2.840.113549.1.9.16.2.47";
        private const string friendlyName = "Signing Certificate V2";

        /// <summary>
        /// SHA256 based implementation of PKCS #9 signing certificate attribute. 
        /// </summary>
        public Pkcs9SigningCertificateV2(X509Certificate2 signingCertificate)
        {
            ((AsnEncodedData)this).Oid = new Oid(oid, friendlyName);
            this.certificate = signingCertificate;
            // RawData is built once here, so changing the certificate later would need a new
            // instance.
            RawData = Encode();
        }

        /// <summary>
        /// Encodes the SHA256 hash of the certificate into the attribute value.
        /// </summary>
        private byte[] Encode()
        {
            // Expected structure:
            // SEQUENCE (1 elem)
            //   SEQUENCE (1 elem)
            //     SEQUENCE (1 elem)
            //       OCTET STRING (32 byte)

            byte[] prefix = new byte[]
                {
                    0x30, 0x26,				// SEQUENCE (start)
                    0x30, 0x24,				// SEQUENCE 
                    0x30, 0x22,				// SEQUENCE
                    0x04, 0x20				// OCTET STRING (hash)
                };

            // The prefix lengths (0x26, 0x24, 0x22, 0x20) fit only a 32-byte hash; another digest
            // would need every length byte recomputed.
            IDigest digest = DigestUtilities.GetDigest("SHA256");
            byte[] raw = this.certificate.GetRawCertData();
            digest.BlockUpdate(raw, 0, raw.Length);
            var hash = new byte[digest.GetDigestSize()];
            digest.DoFinal(hash, 0);

            // Result is 8 prefix bytes plus 32 hash bytes, 40 in all, matching the outer SEQUENCE
            // length 0x26 = 38 plus its 2-byte header.
            byte[] concatenated = new byte[prefix.Length + hash.Length];
            Array.Copy(prefix, 0, concatenated, 0, prefix.Length);
            Array.Copy(hash, 0, concatenated, prefix.Length, hash.Length);
            return concatenated;
        }
    }
}
