using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Einvoice.Util;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Einvoice.Pdf
{
    /// <summary>Reads PDF documents and signs them with a visible signature (iTextSharp).</summary>
    public static class PdfService
    {
        /// <summary>Bytes reserved in the document for the PKCS#7 signature.</summary>
        private const int SignatureSize = 16384;

        private const string Sha256Oid = "2.16.840.1.101.3.4.2.1";

        /// <summary>Gets page count and the size of each page in points.</summary>
        /// <param name="filePath">Path of the PDF document.</param>
        /// <param name="password">User or owner password, or null.</param>
        /// <returns>document information</returns>
        /// <exception cref="InvalidPdfException">The file is not a PDF document.</exception>
        /// <exception cref="BadPasswordException">The password is missing or wrong.</exception>
        public static DocInfo<double> GetDocInfo(string filePath, string password)
        {
            var reader = openReader(filePath, password);
            try
            {
                var sizes = new List<Size<double>>();
                for (int page = 1; page <= reader.NumberOfPages; page++)
                {
                    var pageSize = reader.GetPageSizeWithRotation(page);
                    sizes.Add(new Size<double>(pageSize.Width, pageSize.Height));
                }

                return new DocInfo<double> { PageCount = reader.NumberOfPages, PageSizes = sizes.AsReadOnly() };
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Signs a PDF document into a new file with a detached PKCS#7 (SHA-256) signature, added as an
        /// incremental update, so earlier signatures and the password protection stay.
        /// </summary>
        /// <param name="filePath">Path of the PDF document.</param>
        /// <param name="signedFilePath">Path of the signed document to write.</param>
        /// <param name="password">Owner password, or null; the user password is not enough to sign.</param>
        /// <param name="certificate">Certificate with private key.</param>
        /// <param name="signInfo">Page, position, image, reason and location of the signature.</param>
        /// <exception cref="InvalidPdfException">The file is not a PDF document.</exception>
        /// <exception cref="BadPasswordException">The owner password is missing or wrong.</exception>
        public static void Sign(string filePath, string signedFilePath, string password, X509Certificate2 certificate, SignInfo signInfo)
        {
            var reader = openReader(filePath, password);
            try
            {
                using (var output = new MemoryStream())
                {
                    var stamper = PdfStamper.CreateSignature(reader, output, '\0', null, true);
                    var appearance = stamper.SignatureAppearance;
                    // The certificate chain gives the signer's name to the text of the visible signature.
                    appearance.SetCrypto(null, new[] { new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(certificate.RawData) }, null, null);
                    appearance.Reason = signInfo.Reason;
                    appearance.Location = signInfo.Location;
                    if (!string.IsNullOrEmpty(signInfo.SignatureImageFilePath))
                    {
                        appearance.Image = Image.GetInstance(Path.GetFullPath(signInfo.SignatureImageFilePath));
                    }

                    appearance.SetVisibleSignature(signInfo.PositionOnPageAsITextRect(), signInfo.PageToSign, null);
                    appearance.CryptoDictionary = new PdfSignature(PdfName.AdobePpklite, PdfName.AdbePkcs7Detached)
                    {
                        Date = new PdfDate(appearance.SignDate),
                        Reason = appearance.Reason,
                        Location = appearance.Location
                    };
                    appearance.PreClose(new System.util.NullValueDictionary<PdfName, int> { [PdfName.Contents] = (SignatureSize * 2) + 2 });

                    byte[] signature = createSignature(Util.Util.ReadStreamToEnd(appearance.RangeStream), certificate);
                    if (signature.Length > SignatureSize)
                    {
                        throw new InvalidOperationException("The signature does not fit into the space reserved for it.");
                    }

                    var contents = new byte[SignatureSize];
                    Array.Copy(signature, contents, signature.Length);
                    var update = new PdfDictionary();
                    update.Put(PdfName.Contents, new PdfString(contents).SetHexWriting(true));
                    appearance.Close(update);

                    File.WriteAllBytes(signedFilePath, output.ToArray());
                }
            }
            finally
            {
                reader.Close();
            }
        }

        private static byte[] createSignature(byte[] data, X509Certificate2 certificate)
        {
            var signedCms = new SignedCms(new ContentInfo(data), true);
            var signer = new CmsSigner(certificate) { DigestAlgorithm = new Oid(Sha256Oid) };
            signer.SignedAttributes.Add(new Pkcs9SigningTime());
            signer.SignedAttributes.Add(new Pkcs9SigningCertificateV2(certificate));
            signedCms.ComputeSignature(signer, false);
            return signedCms.Encode();
        }

        /// <summary>
        /// The file is read first, so errors of the file system stay as they are and every error of
        /// parsing means that the content is not a readable PDF document.
        /// </summary>
        private static PdfReader openReader(string filePath, string password)
        {
            byte[] content = File.ReadAllBytes(filePath);
            try
            {
                return new PdfReader(content, password == null ? null : Encoding.UTF8.GetBytes(password));
            }
            catch (IOException exception) when (!(exception is BadPasswordException))
            {
                throw new InvalidPdfException("The file is not a valid PDF document: " + filePath, exception);
            }
        }
    }
}
