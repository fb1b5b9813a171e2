/*
 * Shows application-level messages in WPF dialogs and handles language choice and activation.
 * LanguageNeeded takes a language either from the settings' next-startup value or from a modal
 * LangDialog. When the language differs from the saved one, it swaps the default signing reasons
 * and the signed-file prefix and suffix to the new language. The static fields keep the most
 * recently created dialogs.
 */
using System.Globalization;
using System.ServiceModel;
using System;

namespace EinvoiceUI.WpfInterface {
    internal sealed class WpfAppView : Concepts.IAppView {
        /// <summary>
        /// Replaced each time LanguageNeeded shows a dialog, and static so other code can reach the
        /// current instance.
        /// </summary>
        public static LangDialog LangDialog;
        public static ActivationDialog ActivationDialog;

        public void AppInitFailed( Exception exception ) {
            UIUtil.ShowErrorMessage( Properties.Resources.UnexpectedErrorHasOccurred, exception );
        }

        public void NewConfigGeneratedDueToFail() {
            UIUtil.ShowWarningMessage( string.Format( CultureInfo.CurrentUICulture, Properties.Resources.FailedToLoadConfig, App.AppSettingsPath ) + Environment.NewLine + Environment.NewLine + Properties.Resources.NewConfigWillBeCreated );
        }


        public void NoSuitableCertificatesFound() {
            UIUtil.ShowErrorMessage( Properties.Resources.NoCertificatesInstalled );
        }


        /// <summary>
        /// If the chosen language string is null, the CultureInfo constructor throws
        /// ArgumentNullException.
        /// </summary>
        public CultureInfo LanguageNeeded() {
            string lang;
            if ( App.Settings.AutoSetLanguageAtNextStartupTo == null ) { //ha be van jelolve akkor nem kerdezzuk meg hanem alljon at kozvetlenul
                LangDialog = new LangDialog();
                LangDialog.ShowDialog();
                lang = LangDialog.Lang;
            } else
                lang = App.Settings.AutoSetLanguageAtNextStartupTo;

            var customCulture = new CultureInfo( lang );

            //if language changed remove defualt signReasons and 9-99 prefix-suffix and add new ones
            if ( App.Settings.Language != lang ) {
                // Removal runs first because it must read the old language's reason texts before
                // Resources.Culture is switched to the new culture below.
                removeDefaultReasonsOfOtherLanguages( lang );

                // This culture affects every later resource lookup, so the prefix, suffix and
                // added reasons come out in the new language.
                Properties.Resources.Culture = customCulture;
                App.Settings.Signing.SignedFilePrefix = Properties.Resources.SignedFilePrefix;
                App.Settings.Signing.SignedFileSuffix = Properties.Resources.SignedFileSuffix;
                addDefaultReasons();
            }
            return customCulture;
        }


        /// <summary>
        /// Only two switches exist. Moving to sk-SK removes the reasons read from invariant
        /// resources, and moving to en-US removes the sk-SK ones; any other language throws.
        /// List.Remove drops only the first match and does nothing if the text is absent.
        /// Resources.Culture is left changed, and the caller resets it right after.
        /// </summary>
        private static void removeDefaultReasonsOfOtherLanguages( string newLanguage ) {
            if ( newLanguage == "sk-SK" ) {
                Properties.Resources.Culture = CultureInfo.InvariantCulture;
                App.Settings.SigningReasons.Remove( Properties.Resources.SignReason1 );
                App.Settings.SigningReasons.Remove( Properties.Resources.SignReason2 );
            } else if ( newLanguage == "en-US" ) {
                Properties.Resources.Culture = new CultureInfo( "sk-SK" );
                App.Settings.SigningReasons.Remove( Properties.Resources.SignReason1 );
                App.Settings.SigningReasons.Remove( Properties.Resources.SignReason2 );
            } else
                throw new InvalidOperationException( "Language switch is not supported." );
        }


        /// <summary>
        /// Each default reason is added only if missing, so switching back and forth creates no
        /// duplicates.
        /// </summary>
        private static void addDefaultReasons() {
            if ( !App.Settings.SigningReasons.Contains( Properties.Resources.SignReason1 ) ) App.Settings.SigningReasons.Add( Properties.Resources.SignReason1 );
            if ( !App.Settings.SigningReasons.Contains( Properties.Resources.SignReason2 ) ) App.Settings.SigningReasons.Add( Properties.Resources.SignReason2 );
            App.Settings.Signing.SigningReasonIndex = 1;
        }


        /// <summary>
        /// The result is the activation state read after the modal dialog closes, however the
        /// dialog was closed.
        /// </summary>
        public bool ActivationNeeded() {
            ActivationDialog = new ActivationDialog();
            ActivationDialog.ShowDialog();
            return Einvoice.ActivationService.IsEntryAssemblyActivated( App.AppDataPath );
        }


        public void SaveSettingsFailed( Exception exception ) {
            UIUtil.ShowErrorMessage( string.Format( CultureInfo.CurrentUICulture, Properties.Resources.FailedToSaveSettings, App.AppSettingsPath ), exception );
        }


        public void ShowHelp() {
        }
    }
}
