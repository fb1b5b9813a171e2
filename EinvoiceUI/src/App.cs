/*
 * Runs the start inside the Startup event of a WPF application that ends only through explicit
 * Shutdown calls. Start picks a console or a window view from the arguments, loads settings, fixes
 * the culture, checks activation and certificates, and then either signs from the console or
 * returns the document for the main window. Every failing step writes
 * ConsoleAppController.ResultCode, which becomes both the shutdown code and Main's return value.
 * The Exit event saves the settings on every path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Einvoice;
using Einvoice.Cert;
using EinvoiceUI.Concepts;
using EinvoiceUI.ConsoleInterface;
using EinvoiceUI.Properties;
using EinvoiceUI.Settings;
using EinvoiceUI.WpfInterface;

namespace EinvoiceUI
{
    /// <summary>
    /// The start of the program: settings, language, activation, then console signing (/Sign) or the
    /// main window, inside a running WPF application. The exit code is ConsoleAppController.ResultCode.
    /// </summary>
    static class App
    {
        /// <summary>
        /// Set in Start before LoadSettings, which reports through it. When the start fails before
        /// that, Settings also stays null, so SaveSettings never reaches the view.
        /// </summary>
        static IAppView view;

        public static EinvoiceSettings Settings { get; set; }

        /// <summary>Gets the product's folder in the user's application data: settings and the License folder.</summary>
        public static string AppDataPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Einvoice.Util.Util.GetAssemblyProductName(typeof(App).Assembly)); }
        }

        public static string AppSettingsPath
        {
            get { return Path.Combine(AppDataPath, "Settings.xml"); }
        }

        /// <summary>Gets the signature image shipped beside the program, used until the user chooses one.</summary>
        public static string GenericSignatureFilePath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(App).Assembly.Location), "GenericSignature.png"); }
        }

        [STAThread]
        static int Main(string[] args)
        {
            // With explicit shutdown, dialogs shown during Start can close without ending the
            // application.
            var application = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            application.Startup += (sender, e) => {
                string documentToOpen;
                if (!Start(args, out documentToOpen))
                {
                    application.Shutdown((int)ConsoleAppController.ResultCode);
                    return;
                }
                var window = new MainWindow(documentToOpen);
                // Closing the main window ends the application with whatever code was set while it
                // was open.
                window.Closed += (s, a) => application.Shutdown((int)ConsoleAppController.ResultCode);
                application.MainWindow = window;
                window.Show();
            };
            // Saves settings, including the chosen language, whether or not the window opened.
            application.Exit += (sender, e) => SaveSettings();
            application.Run();
            return (int)ConsoleAppController.ResultCode;
        }

        /// <summary>
        /// Runs the start; true when the main window should open, with documentToOpen or none.
        /// </summary>
        static bool Start(string[] args, out string documentToOpen)
        {
            documentToOpen = null;
            try
            {
                var commandLine = ConsoleAppController.ParseCommandLine(args);
                // Any switch, even /Lang, selects the console view; a bare document path keeps the
                // window view.
                view = args.Any(arg => arg.StartsWith("/", StringComparison.Ordinal)) ? (IAppView)new ConsoleAppView() : new WpfAppView();

                LoadSettings();
                // Help is shown before the language is set.
                if (commandLine.HelpSwitchSpecified)
                {
                    view.ShowHelp();
                    return false;
                }

                // The user is asked when no language is saved or /Lang is given; otherwise the
                // saved culture name, such as "de-DE", is used.
                var culture = Settings.Language == null || commandLine.LangSwitchSpecified ? view.LanguageNeeded() : new CultureInfo(Settings.Language);
                Resources.Culture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
                Settings.Language = culture.Name;

                if (!IsActivated() && !view.ActivationNeeded())
                {
                    // A failure code already set by the view is kept.
                    if (ConsoleAppController.ResultCode == AppResultCode.Success) ConsoleAppController.ResultCode = AppResultCode.ActivationCanceled;
                    return false;
                }

                // Both console signing and the window need at least one certificate with a private
                // key.
                if (CertService.GetSigningCertificates().Count == 0)
                {
                    view.NoSuitableCertificatesFound();
                    ConsoleAppController.ResultCode = AppResultCode.CertificateNotFound;
                    return false;
                }

                if (commandLine.SignSwitchSpecified)
                {
                    // Returns false, so the application shuts down with the code the signing steps
                    // set.
                    ConsoleAppController.SignDocument(commandLine);
                    return false;
                }

                // Null when the command line names no document; the window then opens without one.
                documentToOpen = commandLine.DocumentFilePath;
                return true;
            }
            catch (Exception exception)
            {
                (view ?? new ConsoleAppView()).AppInitFailed(exception);
                // Every exception of the start, including an unknown switch, maps to this code. If
                // parsing threw, view is null and a console view reports the error.
                ConsoleAppController.ResultCode = AppResultCode.AppInitFailed;
                return false;
            }
        }

        /// <summary>A settings file that exists and cannot be read is reported; then defaults are used.</summary>
        static void LoadSettings()
        {
            try
            {
                Settings = EinvoiceSettings.Load(AppSettingsPath);
            }
            catch (Exception)
            {
                // A missing file on first start is normal and silently gives defaults.
                if (File.Exists(AppSettingsPath)) view.NewConfigGeneratedDueToFail();
                Settings = EinvoiceSettings.CreateDefault();
            }
        }

        /// <summary>The licence check: activated and not expired.</summary>
        static bool IsActivated()
        {
            try
            {
                return ActivationService.IsEntryAssemblyActivated(AppDataPath) && !ActivationService.HasLicenseExpired;
            }
            catch (Exception)
            {
                // Any error of the check counts as not activated, so the user is asked to
                // activate.
                return false;
            }
        }

        static void SaveSettings()
        {
            if (Settings == null) return;
            try
            {
                Settings.Save(AppSettingsPath);
            }
            catch (Exception exception)
            {
                // The failure is only reported; ResultCode stays as it was.
                view.SaveSettingsFailed(exception);
            }
        }
    }
}
