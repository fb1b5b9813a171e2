using System;
using System.Globalization;

namespace EinvoiceUI.Concepts
{
    /// <summary>
    /// What the start of the program asks of its user interface, console or window.
    /// </summary>
    internal interface IAppView
    {
        void AppInitFailed(Exception exception);

        void NewConfigGeneratedDueToFail();

        void NoSuitableCertificatesFound();

        /// <summary>Asks for the language of the program.</summary>
        CultureInfo LanguageNeeded();

        /// <summary>Asks the user to activate the product; true when it is activated afterwards.</summary>
        bool ActivationNeeded();

        void SaveSettingsFailed(Exception exception);

        void ShowHelp();
    }
}
