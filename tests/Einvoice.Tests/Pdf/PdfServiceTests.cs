/*
 * Tests PdfService's signing and document-info calls, and PdfGsConvert's page rendering, against
 * three-page PDFs that TestPdf writes into a fresh TempFolder. Each test builds its input files,
 * calls the service, then reopens the output with iTextSharp's PdfReader to check signatures,
 * field positions, page counts or the type of exception thrown. Beyond a plain signature, the
 * cases cover a missing picture, a second signature, user and owner passwords, and a file that is
 * not a PDF.
 */
using System;
using System.IO;
using Einvoice.Pdf;
using Einvoice.Util;
using iTextSharp.text.pdf;
using Xunit;

namespace Einvoice.Tests.Pdf
{
    public class PdfServiceTests
    {
        [Fact]
        public void SignsPageTwoWithImageReasonAndLocation()
        {
            using (var folder = new TempFolder())
            {
                // TestPdf returns the path it wrote, so the result feeds Sign directly.
                var pdf = TestPdf.Create(folder.File("invoice.pdf"));
                var signed = folder.File("signed.pdf");
                var info = new SignInfo
                {
                    PageToSign = 2,
                    PositionOnPage = new Rect<double>(100, 300, 250, 225),
                    SignatureImageFilePath = TestPdf.CreateImage(folder.File("sign.png")),
                    Reason = "Schválené",
                    Location = "Bratislava"
                };

                // The password is null because this source file is not encrypted.
                PdfService.Sign(pdf, signed, null, TestCertificate.Load(), info);

                var reader = new PdfReader(signed);
                var fields = reader.AcroFields;
                // Assert.Single fails unless there is exactly one signature, and it returns that
                // signature's name for the checks below.
                var name = Assert.Single(fields.GetSignatureNames());
                var signature = fields.VerifySignature(name);
                Assert.True(signature.Verify());
                // This holds only if nothing was appended after the signature, so the signed
                // revision is the whole output file.
                Assert.True(fields.SignatureCoversWholeDocument(name));
                Assert.Equal("Schválené", signature.Reason);
                Assert.Equal("Bratislava", signature.Location);
                Assert.Contains(TestCertificate.Name, signature.SigningCertificate.SubjectDN.ToString());
                var position = fields.GetFieldPositions(name);
                // GetFieldPositions returns the page, then lower-left x and y, then upper-right x
                // and y. The rectangle's 100 and 250 therefore become the left and right edges,
                // 225 and 300 the bottom and top, and the field sits on page 2 as asked.
                Assert.Equal(new float[] { 2, 100, 225, 250, 300 }, position);
                // Signing adds a field but no page.
                Assert.Equal(3, reader.NumberOfPages);
            }
        }

        [Fact]
        public void SignsWithoutImage()
        {
            using (var folder = new TempFolder())
            {
                var pdf = TestPdf.Create(folder.File("invoice.pdf"));
                // A zero-sized rectangle and no picture path must still give a signature that
                // verifies.
                var info = new SignInfo { PageToSign = 1, PositionOnPage = new Rect<double>(0, 0, 0, 0) };

                PdfService.Sign(pdf, folder.File("signed.pdf"), null, TestCertificate.Load(), info);

                var fields = new PdfReader(folder.File("signed.pdf")).AcroFields;
                Assert.True(fields.VerifySignature(Assert.Single(fields.GetSignatureNames())).Verify());
            }
        }

        [Fact]
        public void SecondSignatureKeepsTheFirstValid()
        {
            using (var folder = new TempFolder())
            {
                var pdf = TestPdf.Create(folder.File("invoice.pdf"));
                PdfService.Sign(pdf, folder.File("first.pdf"), null, TestCertificate.Load(), new SignInfo { PageToSign = 1, PositionOnPage = new Rect<double>(10, 60, 60, 10), Reason = "first" });

                // The second run reads the already signed output of the first run, not the
                // original.
                PdfService.Sign(folder.File("first.pdf"), folder.File("second.pdf"), null, TestCertificate.Load(), new SignInfo { PageToSign = 2, PositionOnPage = new Rect<double>(10, 60, 60, 10), Reason = "second" });

                var fields = new PdfReader(folder.File("second.pdf")).AcroFields;
                var names = fields.GetSignatureNames();
                Assert.Equal(2, names.Count);
                // The first signature must still verify after the second one is appended.
                Assert.All(names, name => Assert.True(fields.VerifySignature(name).Verify()));
                // Only the later signature can span the whole file; the first one covers only the
                // revision that existed when it was made.
                Assert.True(fields.SignatureCoversWholeDocument(names[1]));
            }
        }

        [Fact]
        public void PasswordsOpenAndSign()
        {
            using (var folder = new TempFolder())
            {
                // The file gets two passwords: "user" only to open it, "owner" to change it.
                var pdf = TestPdf.Create(folder.File("locked.pdf"), "user", "owner");
                var info = new SignInfo { PageToSign = 1, PositionOnPage = new Rect<double>(10, 60, 60, 10) };

                Assert.Throws<BadPasswordException>(() => PdfService.GetDocInfo(pdf, null));
                Assert.Throws<BadPasswordException>(() => PdfService.GetDocInfo(pdf, "wrong"));
                // The user password is enough to read the page count.
                Assert.Equal(3, PdfService.GetDocInfo(pdf, "user").PageCount);
                // The same password cannot sign, and the next assert shows that no partial output
                // file is left behind.
                Assert.Throws<BadPasswordException>(() => PdfService.Sign(pdf, folder.File("a.pdf"), "user", TestCertificate.Load(), info));
                Assert.False(File.Exists(folder.File("a.pdf")));

                PdfService.Sign(pdf, folder.File("b.pdf"), "owner", TestCertificate.Load(), info);

                Assert.True(File.Exists(folder.File("b.pdf")));
                // The signed copy is still encrypted, so it cannot be opened without a password.
                Assert.Throws<BadPasswordException>(() => PdfService.GetDocInfo(folder.File("b.pdf"), null));
            }
        }

        [Fact]
        public void FileThatIsNotAPdfIsInvalid()
        {
            using (var folder = new TempFolder())
            {
                File.WriteAllText(folder.File("note.pdf"), "just text");

                Assert.Throws<InvalidPdfException>(() => PdfService.GetDocInfo(folder.File("note.pdf"), null));
                // Even with an empty SignInfo, the error reported is the invalid PDF.
                Assert.Throws<InvalidPdfException>(() => PdfService.Sign(folder.File("note.pdf"), folder.File("s.pdf"), null, TestCertificate.Load(), new SignInfo()));
                // A missing file gives FileNotFoundException, not InvalidPdfException.
                Assert.Throws<FileNotFoundException>(() => PdfService.GetDocInfo(folder.File("missing.pdf"), null));
            }
        }

        [Fact]
        public void DocInfoHasEachPageSize()
        {
            using (var folder = new TempFolder())
            {
                var info = PdfService.GetDocInfo(TestPdf.Create(folder.File("invoice.pdf")), null);

                Assert.Equal(3, info.PageCount);
                // Sizes are in points; the rotated A5 second page is 595 wide and 420 high.
                Assert.Equal(new Size<double>(595, 842), info.PageSizes[0]);
                Assert.Equal(new Size<double>(595, 420), info.PageSizes[1]);
                Assert.Equal(new Size<double>(595, 842), info.PageSizes[2]);
            }
        }

        [Fact]
        public void GhostscriptRendersOnePageToTheAskedSize()
        {
            using (var folder = new TempFolder())
            {
                var pdf = TestPdf.Create(folder.File("locked.pdf"), "user", "owner");
                var png = folder.File("page.png");

                new PdfGsConvert
                {
                    // Only page 2 of the encrypted file is rendered, opened with the user
                    // password.
                    RenderingThreads = 2, TextAlphaBit = 4, FirstPageToConvert = 2, LastPageToConvert = 2, OutputFormat = "png16m",
                    ResolutionX = 96, ResolutionY = 96, Password = "user", Width = 300, Height = 212, ForcePageSize = true, FitPage = true
                }.Convert(pdf, png);

                // 300 by 212 keeps nearly the 595:420 shape of page 2 (1.415 against 1.417);
                // PngSize reads the size from the written file's header.
                Assert.Equal(new[] { 300, 212 }, TestPdf.PngSize(png));
            }
        }
    }
}
