/*
 * Builds the fixtures that the signing tests read: a three-page PDF written with iTextSharp and
 * optionally encrypted, a small PNG to use as the signature picture, and a reader for a PNG's
 * pixel size. Each builder writes to the path it is given and returns that same path, so its call
 * can sit inside another call.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Einvoice.Tests.Pdf
{
    /// <summary>PDF documents and images that the tests sign.</summary>
    internal static class TestPdf
    {
        /// <summary>Three pages: A4 portrait, A5 landscape, A4 portrait.</summary>
        public static string Create(string path, string userPassword = null, string ownerPassword = null)
        {
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var document = new Document(PageSize.A4);
                var writer = PdfWriter.GetInstance(document, stream);
                // Encryption is applied only when an owner password is given, and it must be set
                // on the writer before the document is opened.
                if (ownerPassword != null)
                {
                    writer.SetEncryption(System.Text.Encoding.ASCII.GetBytes(userPassword), System.Text.Encoding.ASCII.GetBytes(ownerPassword), PdfWriter.AllowPrinting, PdfWriter.STRENGTH128BITS);
                }

                document.Open();
                document.Add(new Paragraph("Invoice page 1"));
                // A new page size takes effect at the next NewPage. This makes page 2 A5
                // landscape, and the later SetPageSize(A4) turns page 3 back to A4.
                document.SetPageSize(PageSize.A5.Rotate());
                document.NewPage();
                document.Add(new Paragraph("Invoice page 2"));
                document.SetPageSize(PageSize.A4);
                document.NewPage();
                document.Add(new Paragraph("Invoice page 3"));
                document.Close();
            }

            return path;
        }

        public static string CreateImage(string path, int width = 200, int height = 100)
        {
            using (var bitmap = new Bitmap(width, height))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.White);
                    // The default 200 by 100 image has a 2:1 shape; the controller test's expected
                    // signature height depends on it.
                    graphics.DrawLine(Pens.Blue, 10, 80, 190, 20);
                }

                bitmap.Save(path, ImageFormat.Png);
            }

            return path;
        }

        public static int[] PngSize(string path)
        {
            var header = new byte[24];
            using (var stream = File.OpenRead(path))
            {
                stream.Read(header, 0, header.Length);
            }

            // In a PNG, the 8-byte signature and the first chunk's length and type take 16 bytes.
            // The IHDR width and height follow as 4-byte big-endian integers, which the shifts
            // reassemble.
            return new[] { (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19], (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23] };
        }
    }
}
