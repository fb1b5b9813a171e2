using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Einvoice.Cert
{
    /// <summary>Finds signing certificates in the current user's personal store.</summary>
    public static class CertService
    {
        /// <summary>Gets certificates of the personal store that have a private key, so they can sign.</summary>
        /// <returns>certificates, possibly none</returns>
        public static IList<X509Certificate2> GetSigningCertificates()
        {
            var certificates = new List<X509Certificate2>();
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                foreach (var certificate in store.Certificates)
                {
                    if (certificate.HasPrivateKey)
                    {
                        certificates.Add(certificate);
                    }
                }
            }
            finally
            {
                store.Close();
            }

            return certificates;
        }

        /// <summary>Gets the signing certificate whose subject name (CN) is the given name.</summary>
        /// <param name="name">Name of the certificate.</param>
        /// <returns>certificate or null</returns>
        public static X509Certificate2 GetCertificateByName(string name)
        {
            foreach (var certificate in GetSigningCertificates())
            {
                if (certificate.GetNameInfo(X509NameType.SimpleName, false) == name)
                {
                    return certificate;
                }
            }

            return null;
        }
    }
}
