/*
 * Tests how the program puts signing together: signed file naming, the view-size calculation, the
 * console path and SignerController driving a scripted view. App.Settings and
 * ConsoleAppController.ResultCode are static, so each test resets them in the constructor and
 * Dispose, and the App collection keeps xUnit from running these tests in parallel with others
 * that share them. TestView answers password prompts from queues and logs each callback, letting a
 * test assert the exact order of controller-to-view calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Einvoice.Tests.Pdf;
using Einvoice.Util;
using EinvoiceUI;
using EinvoiceUI.Concepts;
using EinvoiceUI.ConsoleInterface;
using EinvoiceUI.Settings;
using iTextSharp.text.pdf;
using Xunit;

namespace Einvoice.Tests.Program
{
    /// <summary>Signing as the program joins it; these tests share App.Settings and the result code.</summary>
    [Collection("App")]
    public class SigningTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from default settings
        /// with the "s_" prefix, the "_signed" suffix and a Success result code.
        /// </summary>
        public SigningTests()
        {
            App.Settings = EinvoiceSettings.CreateDefault();
            App.Settings.Signing.SignedFilePrefix = "s_";
            App.Settings.Signing.SignedFileSuffix = "_signed";
            ConsoleAppController.ResultCode = AppResultCode.Success;
        }

        /// <summary>
        /// The result code is reset after the test as well, so a failure code does not leak into
        /// other tests in the collection.
        /// </summary>
        public void Dispose()
        {
            ConsoleAppController.ResultCode = AppResultCode.Success;
        }

        [Fact]
        public void SignedFileGetsPrefixAndSuffixInTheSameFolder()
        {
            // The prefix and suffix set in the constructor wrap the file name, and the output
            // stays in the input's folder.
            Assert.Equal(Path.Combine("/data/in", "s_invoice_signed.pdf"), UIUtil.GetSignedPdfFilePath("/data/in/invoice.pdf"));
            Assert.Throws<InvalidOperationException>(() => UIUtil.GetSignedPdfFilePath(null));
        }

        [Fact]
        public void ViewSizeFitsThePageAndKeepsTheSignatureInside()
        {
            Rect<double> sign;
            Size<double> page;
            // The 600 by 800 page is scaled by 300/800 = 0.375 to fit the 300 by 300 view, which
            // gives 225 by 300.
            UIUtil.CalcViewSize(0.25, new Point<double>(0.5, 0.5), new Size<double>(600, 800), new Size<double>(200, 100), new Size<double>(300, 300), out sign, out page);
            Assert.Equal(new Size<double>(225, 300), page);
            // The rectangle is left, top, right, bottom: 0.5 × 225 = 112.5 and 0.5 × 300 = 150.
            // The width is 0.25 × 225 = 56.25, and the 2:1 image makes the height 28.125.
            Assert.Equal(new Rect<double>(112.5, 150, 168.75, 178.125), sign);

            UIUtil.CalcViewSize(0.5, new Point<double>(0.9, 0), new Size<double>(800, 400), new Size<double>(100, 100), new Size<double>(400, 400), out sign, out page);
            Assert.Equal(new Size<double>(400, 200), page);
            // Here the signature is 100 wide, half the page's shorter side. The 360 left edge that
            // 0.9 × 400 would give is moved back to 300 so the box ends at the page edge.
            Assert.Equal(new Rect<double>(300, 0, 400, 100), sign);

            UIUtil.CalcViewSize(0.5, new Point<double>(-1, 2), new Size<double>(100, 100), new Size<double>(100, 100), new Size<double>(100, 100), out sign, out page);
            // Out-of-range positions are clamped: x = -1 moves the box to the left edge, and y = 2
            // puts its bottom at the page bottom.
            Assert.Equal(new Rect<double>(0, 50, 50, 100), sign);
        }

        [Fact]
        public void ConsoleReportsAFileThatIsNotAPdf()
        {
            using (var folder = new TempFolder())
            {
                File.WriteAllText(folder.File("note.pdf"), "text");

                // The console run reports the failure through the result code and its printed
                // output; nothing is thrown here.
                var output = RunConsole("/Sign", folder.File("note.pdf"));

                Assert.Equal(AppResultCode.DocumentLoadFailed, ConsoleAppController.ResultCode);
                Assert.Contains(EinvoiceUI.Properties.Resources.NotValidPdf, output);
                Assert.Contains(folder.File("note.pdf"), output);
            }
        }

        [Fact]
        public void ConsoleNeedsThePasswordSwitchForAProtectedPdf()
        {
            using (var folder = new TempFolder())
            {
                var pdf = TestPdf.Create(folder.File("locked.pdf"), "user", "owner");

                var output = RunConsole("/Reason", "R", "/SignImage", TestPdf.CreateImage(folder.File("sign.png")), "/Sign", pdf);

                Assert.Equal(AppResultCode.WrongPasswordForDocumentLoad, ConsoleAppController.ResultCode);
                Assert.Contains(EinvoiceUI.Properties.Resources.ConsolePasswordToOpenNeeded, output);
                // The document path is stored in the settings even though loading failed.
                Assert.Equal(pdf, App.Settings.Signing.PdfFilePath);
                Assert.False(File.Exists(folder.File("s_locked_signed.pdf")));
            }
        }

        [Fact]
        public void ControllerAsksForPasswordsAndSignsTheLastPageAtTheViewsRectangle()
        {
            using (var folder = new TempFolder())
            {
                var pdf = TestPdf.Create(folder.File("locked.pdf"), "user", "owner");
                // The first open answer is wrong, so the controller must ask again. LastPage makes
                // the view ask for the last page instead of CurrentPageNumber.
                var view = new TestView { OpenPasswords = { "wrong", "user" }, EditPasswords = { "owner" }, LastPage = true };
                var controller = new SignerController(view);
                view.Controller = controller;

                controller.LoadSignature(TestPdf.CreateImage(folder.File("sign.png"), 200, 100));
                controller.LoadDocument(pdf);
                controller.SignDocument(folder.File("signed.pdf"));

                // "Open?" appears twice because of the wrong first answer. "Edit?" appears once
                // because the owner password is accepted at once.
                Assert.Equal(new[] { "SignatureLoaded", "Open?", "Open?", "DocumentLoaded", "Edit?", "DocumentSigned" }, view.Calls);
                // The controller keeps the open password that worked, not the rejected one.
                Assert.Equal("user", controller.PasswordToView);
                // The output still needs a password to open, so it stays encrypted.
                var fields = new PdfReader(folder.File("signed.pdf"), System.Text.Encoding.ASCII.GetBytes("owner")).AcroFields;
                var name = Assert.Single(fields.GetSignatureNames());
                Assert.True(fields.VerifySignature(name).Verify());
                // Page 3 is A4 (595 x 842); the 2:1 image is a quarter of the page width wide, its top
                // left corner at half the width and a quarter of the height from the top.
                var expected = new[] { 3, 297.5, 842 - 210.5 - 74.375, 297.5 + 148.75, 842 - 210.5 };
                var actual = fields.GetFieldPositions(name);
                // The comparison uses one decimal place, which allows for float rounding in the
                // stored field positions.
                for (int i = 0; i < expected.Length; i++) Assert.Equal(expected[i], actual[i], 1);
            }
        }

        [Fact]
        public void ControllerStopsWhenThePasswordIsNotGiven()
        {
            using (var folder = new TempFolder())
            {
                var pdf = TestPdf.Create(folder.File("locked.pdf"), "user", "owner");
                // EditPasswords is left empty, so the edit prompt returns null.
                var view = new TestView { OpenPasswords = { "user" } };
                var controller = new SignerController(view);

                // A missing picture is reported to the view, but loading the document still goes
                // ahead.
                controller.LoadSignature(folder.File("missing.png"));
                controller.LoadDocument(pdf);
                controller.SignDocument(folder.File("signed.pdf"));

                // After the null edit answer the controller stops: no signed or failed callback
                // follows and no file is written.
                Assert.Equal(new[] { "SignatureLoadFailed", "Open?", "DocumentLoaded", "Edit?" }, view.Calls);
                Assert.False(File.Exists(folder.File("signed.pdf")));

                view.OpenPasswords.Add("same");
                view.OpenPasswords.Add("same");
                // Both queued answers are wrong, so the load ends in DocumentLoadFailed; only the
                // last callback is checked, not the number of prompts.
                controller.LoadDocument(pdf);
                Assert.Equal("DocumentLoadFailed", view.Calls[view.Calls.Count - 1]);
            }
        }

        private static string RunConsole(params string[] args)
        {
            var output = new StringWriter();
            var previous = Console.Out;
            // Console output is captured in a StringWriter so the tests can search it for messages
            // and paths.
            Console.SetOut(output);
            try
            {
                ConsoleAppController.SignDocument(ConsoleAppController.ParseCommandLine(args));
            }
            finally
            {
                // The original writer is restored even when signing throws, so later tests do not
                // write into this buffer.
                Console.SetOut(previous);
            }
            return output.ToString();
        }

        /// <summary>A signer view that answers from lists and records what it was told.</summary>
        private sealed class TestView : ISignerView, IBatchSignerView
        {
            /// <summary>
            /// Calls records each callback in order; password prompts log "Open?" or "Edit?".
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public readonly List<string> OpenPasswords = new List<string>();
            public readonly List<string> EditPasswords = new List<string>();
            public ISignerController Controller;
            public bool LastPage;

            public void Close() { }
            public void DocumentLoaded() { Calls.Add("DocumentLoaded"); }
            /// <summary>
            /// Each prompt takes the next queued answer, and null once the queue is empty.
            /// </summary>
            public string DocumentPasswordToOpenNeeded() { Calls.Add("Open?"); return Next(OpenPasswords); }
            public void DocumentLoadFailed(Exception exception) { Calls.Add("DocumentLoadFailed"); }
            public void SignatureLoaded() { Calls.Add("SignatureLoaded"); }
            public void SignatureLoadFailed(Exception exception) { Calls.Add("SignatureLoadFailed"); }
            public void DocumentSigned() { Calls.Add("DocumentSigned"); }
            public string DocumentPasswordToEditNeeded() { Calls.Add("Edit?"); return Next(EditPasswords); }
            public void DocumentSignFailed(Exception exception) { Calls.Add("DocumentSignFailed: " + exception.Message); }
            public bool ShowSignature { get { return true; } }
            public Point<double> SignaturePosition { get { return new Point<double>(0.5, 0.25); } }
            public double SignatureScale { get { return 0.25; } }
            public int CurrentPageNumber { get { return 1; } }
            public string Reason { get { return "Reason"; } }
            public string Location { get { return "Location"; } }
            public X509Certificate2 Certificate { get { return TestCertificate.Load(); } }
            /// <summary>
            /// This is the only view property a test can change; the rest are fixed values that the
            /// expected rectangles depend on.
            /// </summary>
            public bool ShowSignatureOnLastPage { get { return LastPage; } }

            /// <summary>
            /// Removes and returns the first answer, so each answer is used once in the order it
            /// was queued.
            /// </summary>
            private static string Next(List<string> answers)
            {
                if (answers.Count == 0) return null;
                var answer = answers[0];
                answers.RemoveAt(0);
                return answer;
            }
        }
    }
}
