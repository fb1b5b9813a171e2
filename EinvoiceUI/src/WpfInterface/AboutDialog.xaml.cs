/*
 * Fills the About window: the title from the entry assembly's product name, the version from the
 * executing assembly's file version info, and a license line from ActivationService. The link
 * button opens a web page through the shell.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Einvoice;
using EinvoiceUI.Properties;

namespace EinvoiceUI.WpfInterface {
    /// <summary>
    /// Interaction logic for AboutDialog.xaml
    /// </summary>
    internal sealed partial class AboutDialog {
        public AboutDialog() {
            InitializeComponent();
            Title = global::Einvoice.Util.Util.GetAssemblyProductName( Assembly.GetEntryAssembly() );
            versionLabel.Content = string.Format( Properties.Resources.AboutVersion, FileVersionInfo.GetVersionInfo( Assembly.GetExecutingAssembly().Location ).ProductVersion );
            licenseExpirationLabel.Content = getLicenseExpirationMessage();
        }

        /// <summary>
        /// Cases are checked in order. Expiry comes first, then two or more changed components, and
        /// otherwise a message with the expiration date and the remaining days. For example, an
        /// unexpired license with one changed component falls through to the last branch.
        /// </summary>
        private static string getLicenseExpirationMessage() {
            if ( ActivationService.HasLicenseExpired ) {
                return string.Format( Properties.Resources.YourLicenseExpiredMessage, ActivationService.LicenseExpirationDate.ToShortDateString() );
            } else if ( ActivationService.ChangedComponentsCount >= 2 ) {
                return string.Format( Properties.Resources.OnlyOneComputerActivation, ActivationService.LicenseExpirationDate.ToShortDateString() );
            } else {
                return string.Format( UIUtil.GetLicenseExpirationLocalizationValue(), ActivationService.LicenseExpirationDate.ToShortDateString(), ActivationService.RemainingLicenseDays );
            }
        }


        private void okButton_Click( object sender, RoutedEventArgs e ) {
            Close();
        }


        /// <summary>
        /// UseShellExecute hands the address to the system's default handler.
        /// </summary>
        private void linkButton_Click( object sender, RoutedEventArgs e ) {
            Process.Start( new ProcessStartInfo( "http://www.tellabex.com" ) { UseShellExecute = true } );
        }
    }
}
