/*
 * Checks how ConsoleAppController.ParseCommandLine maps switches and their values onto its result,
 * including help, a bare file path and malformed input. It also checks that EinvoiceSettings
 * defaults look as expected and that changed settings survive a Save and Load round trip through
 * an XML file in a temporary folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Einvoice.Util;
using EinvoiceUI.ConsoleInterface;
using EinvoiceUI.Settings;
using Xunit;

namespace Einvoice.Tests.Program
{
    public class CommandLineAndSettingsTests
    {
        [Fact]
        public void EverySwitchIsRead()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Slovak culture uses a comma as its decimal separator, so parsing "0.15" correctly
            // shows the parser does not depend on the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("sk-SK");
            try
            {
                // Switch names appear in mixed case, and /LANG takes no value while the others
                // take the next argument.
                var p = ConsoleAppController.ParseCommandLine(new[] {
                    "/LANG", "/Cert", "My Certificate", "/Reason", "My Reason", "/Location", "Bratislava", "/Page", "2",
                    "/Scale", "0.15", "/Left", "0.75", "/Top", "0.8", "/SignImage", "C:\\sign.jpg", "/Password", "secret", "/Sign", "C:\\doc.pdf" });

                Assert.True(p.LangSwitchSpecified);
                Assert.False(p.HelpSwitchSpecified);
                Assert.Equal("My Certificate", p.CertName);
                Assert.Equal("My Reason", p.ReasonText);
                Assert.Equal("Bratislava", p.LocationText);
                Assert.Equal(2, p.SignaturePage);
                Assert.Equal(0.15, p.SignatureScale);
                // /Left and /Top are combined into the single SignaturePosition point.
                Assert.Equal(new Point<double>(0.75, 0.8), p.SignaturePosition);
                Assert.Equal("C:\\sign.jpg", p.SignatureFilePath);
                Assert.Equal("secret", p.Password);
                Assert.True(p.SignSwitchSpecified);
                Assert.Equal("C:\\doc.pdf", p.DocumentFilePath);
            }
            finally
            {
                // The thread culture is restored even if an assert fails, so later tests run in
                // the culture they started with.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void HelpPlainFileAndBadSwitches()
        {
            Assert.True(ConsoleAppController.ParseCommandLine(new[] { "/?" }).HelpSwitchSpecified);
            // A path without a switch is taken as the document to open, not to sign.
            var open = ConsoleAppController.ParseCommandLine(new[] { "C:\\doc.pdf" });
            Assert.False(open.SignSwitchSpecified);
            Assert.Equal("C:\\doc.pdf", open.DocumentFilePath);

            // A switch that expects a value but ends the argument list throws ArgumentException.
            Assert.Throws<ArgumentException>(() => ConsoleAppController.ParseCommandLine(new[] { "/Sign", "C:\\doc.pdf", "/Page" }));
            // An unknown switch also throws ArgumentException.
            Assert.Throws<ArgumentException>(() => ConsoleAppController.ParseCommandLine(new[] { "/Size", "0.2" }));
        }

        [Fact]
        public void SettingsAreSavedAndLoaded()
        {
            var defaults = EinvoiceSettings.CreateDefault();
            Assert.Equal("http://localhost:8731/Activation.asmx", defaults.ActivationServerUrl);
            Assert.EndsWith("GenericSignature.png", defaults.Signing.SignatureFilePath);
            Assert.True(File.Exists(defaults.Signing.SignatureFilePath));
            Assert.Null(defaults.Language);

            defaults.SigningReasons.Add("Schválené");
            defaults.Signing.SignaturePosition = new Point<double>(0.25, 0.5);
            defaults.Window.Location = new Rect<int>(1, 2, 3, 4);
            using (var folder = new TempFolder())
            {
                // The Einvoice subfolder does not exist yet, so Save has to create it before the
                // file can be loaded back.
                var path = Path.Combine(folder.Path, "Einvoice", "Settings.xml");
                defaults.Save(path);

                var loaded = EinvoiceSettings.Load(path);

                Assert.Equal(new[] { "Schválené" }, loaded.SigningReasons);
                Assert.Equal(new Point<double>(0.25, 0.5), loaded.Signing.SignaturePosition);
                Assert.Equal(new Rect<int>(1, 2, 3, 4), loaded.Window.Location);
                // The scale was never changed in this test, so its default value of 0.2 must come
                // back unchanged.
                Assert.Equal(0.2, loaded.Signing.SignatureScale);
                Assert.Equal(defaults.ActivationServerUrl, loaded.ActivationServerUrl);
            }
        }
    }
}
