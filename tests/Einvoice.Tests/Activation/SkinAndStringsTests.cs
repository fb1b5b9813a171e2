/*
 * Checks how a Skin is chosen and how Translator looks up strings. CreateSkinConfigOrCulture takes
 * a skin name from the config file with surrounding whitespace trimmed. When that name is unknown
 * or the file is missing, it falls back to the current UI culture. The skin test restores the
 * culture and deletes the config file in finally, so neither leaks into other tests.
 */
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using SelnoRia.Activation;
using Xunit;

namespace Einvoice.Tests.Activation
{
    public class SkinAndStringsTests
    {
        [Fact]
        public void SkinComesFromTheConfigFileElseFromTheCulture()
        {
            var culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                File.WriteAllText(Skin.ConfigFileName, "  PDMarkEn\r\n");
                var configured = Skin.CreateSkinConfigOrCulture();
                Assert.Equal("PDMarkEn", configured.Name);
                // The named skin supplies its own background colour, step image and icon.
                Assert.Equal(Color.FromArgb(245, 244, 235), configured.BackColor);
                Assert.NotNull(configured.StepFive);
                Assert.NotNull(configured.Icon);

                File.WriteAllText(Skin.ConfigFileName, "unknown");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("sk");
                // An unknown name falls back to the culture, and the neutral "sk" culture selects
                // DefaultSk.
                Assert.Equal("DefaultSk", Skin.CreateSkinConfigOrCulture().Name);

                File.Delete(Skin.ConfigFileName);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("sk-SK");
                // With no file and the specific "sk-SK" culture, the result is DefaultEn, not
                // DefaultSk.
                Assert.Equal("DefaultEn", Skin.CreateSkinConfigOrCulture().Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                File.Delete(Skin.ConfigFileName);
            }
        }

        [Fact]
        public void TranslatorExpandsEscapesAndNamesMissingStrings()
        {
            Assert.Equal("Invalid product key", Translator.GetString("BadProductKeyError"));
            // A literal \n in the stored string is expanded to a real newline.
            Assert.Contains("\n", Translator.GetString("BadProductKeyErrorMessage"));
            Assert.DoesNotContain("\\n", Translator.GetString("BadProductKeyErrorMessage"));
            // A missing key returns "STRING NOT FOUND: " followed by the key instead of throwing.
            Assert.Equal("STRING NOT FOUND: NoSuchString", Translator.GetString("NoSuchString"));
        }
    }
}
