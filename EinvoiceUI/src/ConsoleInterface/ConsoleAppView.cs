/*
 * Reports application events as plain console text, as the console side of the IAppView callbacks.
 * Failure callbacks print a localized message and then the exception text built by
 * Util.BuildExceptionText. Where the message includes the settings path, it is formatted with the
 * current UI culture. The two callbacks that need an answer, language choice and activation, print
 * a note first. They then create a WpfAppView and return whatever its dialog returns, so even
 * console runs show those windows. ShowHelp prints the usage text.
 */
using System;
using System.Reflection;

using Einvoice.Util;
using EinvoiceUI.Concepts;
using EinvoiceUI.Properties;
using EinvoiceUI.WpfInterface;
using System.Globalization;

namespace EinvoiceUI.ConsoleInterface
{
    sealed class ConsoleAppView : IAppView
    {
        public void AppInitFailed(Exception exception)
        {
            Console.WriteLine(Resources.UnexpectedErrorHasOccurred);
            Console.WriteLine(Util.BuildExceptionText(exception));
        }

        public void NewConfigGeneratedDueToFail()
        {
            Console.WriteLine(String.Format(CultureInfo.CurrentUICulture, Resources.FailedToLoadConfig, App.AppSettingsPath));
            Console.WriteLine(Resources.NewConfigWillBeCreated);
        }

        public void NoSuitableCertificatesFound()
        {
            Console.WriteLine(Resources.NoCertificatesInstalled);
        }

        /// <summary>
        /// Returns the culture chosen in the WPF language dialog unchanged; the console side only
        /// adds the note.
        /// </summary>
        public CultureInfo LanguageNeeded()
        {
            // The note is printed when no startup language is set, i.e. when the dialog will ask.
            if (App.Settings.AutoSetLanguageAtNextStartupTo == null)
            {
                Console.WriteLine(@"Product language was not selected yet. Please use window user interface to choose.");
            }
            var wpfView = new WpfAppView();
            return wpfView.LanguageNeeded();
        }

        /// <summary>
        /// Returns the WPF activation result unchanged after printing that the product is not
        /// activated.
        /// </summary>
        public bool ActivationNeeded()
        {
            Console.WriteLine(Resources.ConsoleProductIsNotActivated);
            var wpfView = new WpfAppView();
            return wpfView.ActivationNeeded();
        }

        public void SaveSettingsFailed(Exception exception)
        {
            Console.WriteLine(String.Format(CultureInfo.CurrentUICulture, Resources.FailedToSaveSettings, App.AppSettingsPath));
            Console.WriteLine(Util.BuildExceptionText(exception));
            
        }

        public void ShowHelp()
        {
            String nl = Environment.NewLine;
            string message =
                Util.GetAssemblyProductName(Assembly.GetEntryAssembly()) + ", version " + Assembly.GetEntryAssembly().GetName().Version + nl
                + Resources.AboutCopyright.Replace(nl, " ").Replace("©", "(c)") + nl + "www.tellabex.com" + nl + nl +
                "Usage: Einvoice.exe [<Parameters>] <File>" + nl + nl +
                "Example: Einvoice.exe /Cert \"My Certificate\" /Reason \"My Reason\" /Location" + nl +
                "                      \"My Location\" /Page 1 /Scale 0.15 /Left 0.75 /Top 0.8" + nl +
                "                      /SignImage \"C:\\My Signature.jpg\" /Password \"My Password\"" + nl +
                "                      /Sign \"C:\\My PDF doc.pdf\"" + nl +
                "Parameters: " + nl +
                "  /Lang        Shows dialog window to choose application language" + nl +
                "  /Cert *      Name of the certificate in personal store to be used" + nl +
                "  /Reason *    Text of reason to sign the document" + nl +
                "  /Location *  Text of location where signing the document" + nl +
                "  /Page *      Page on which visible signature should be displayed" + nl +
                "  /Scale *     Size of visible signature in range 0.0 - 1.0" + nl +
                "  /Left *      Left position of visible signature on page in range 0.0 - 1.0" + nl +
                "  /Top *       Top position of visible signature on page in range 0.0 - 1.0" + nl +
                "  /SignImage * Path to visible signature image file" + nl +
                "  /Password *  Password, if needed, to unlock PDF file for modification" + nl +
                "  /Sign        If specified, signs the file, otherwise opens application";
            // The extra newline leaves a blank line after the help text.
            Console.WriteLine(message + nl);
        }
    }
}
