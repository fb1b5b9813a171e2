using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace Einvoice.Tests
{
    /// <summary>The test signing certificate (Data/signer.pfx, CN "Einvoice Test Signer", password "test").</summary>
    public static class TestCertificate
    {
        public const string Name = "Einvoice Test Signer";

        private static readonly object Gate = new object();

        public static string PfxPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(TestCertificate).Assembly.Location), "Data", "signer.pfx"); }
        }

        public static X509Certificate2 Load()
        {
            return new X509Certificate2(PfxPath, "test", X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Puts the certificate with its private key into the current user's personal store. Mono keeps
        /// the key apart from the certificate, in a key pair store that its certmgr fills.
        /// </summary>
        public static X509Certificate2 InstallInStore()
        {
            lock (Gate)
            {
                using (var certmgr = Process.Start(new ProcessStartInfo("certmgr", "-importKey -c -p test My \"" + PfxPath + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    certmgr.StandardOutput.ReadToEnd();
                    certmgr.WaitForExit();
                }

                var certificate = Load();
                var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
                store.Close();
                return certificate;
            }
        }
    }
}
