using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Einvoice;
using Einvoice.Util;
using EinvoiceUI.Properties;

namespace EinvoiceUI.WpfInterface {
    /// <summary>
    /// Interaction logic for ActivationDialog.xaml
    /// </summary>
    internal sealed partial class ActivationDialog {
        public ActivationDialog() {
            InitializeComponent();
            Title = Util.GetAssemblyProductName();
            activationKeyTextbox.Text = ActivationService.Settings.ActivationKey;
            userIdTextbox.Text = ActivationService.Settings.UserId;
        }

        /// <summary>
        /// The activation-key rule is added only when requesting activation, and extra contact
        /// fields make the window taller.
        /// </summary>
        private void requestActivationCheckbox_Checked( object sender, RoutedEventArgs e ) {
            addValidationRuleForActivationKey();
            contactInfoLabel.Visibility = Visibility.Visible;
            contactInfoTextbox.Visibility = Visibility.Visible;
            Height = 355;
        }

        private void requestActivationCheckbox_Unchecked( object sender, RoutedEventArgs e ) {
            removeValidationRuleForActivationKey();
            contactInfoLabel.Visibility = Visibility.Hidden;
            contactInfoTextbox.Visibility = Visibility.Hidden;
            Height = 275;
        }


        private void removeValidationRuleForActivationKey() {
            // The binding is rebuilt without the rule; the explicit trigger means the key is
            // written back only from okButton_Click.
            if ( BindingOperations.GetBinding( activationKeyTextbox, TextBox.TextProperty ).ValidationRules.Count == 1 ) BindingOperations.ClearBinding( activationKeyTextbox, TextBox.TextProperty );
            var b = new Binding( "ActivationKey" ) {
                Source = ActivationService.Settings,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Mode = BindingMode.TwoWay
            };
            activationKeyTextbox.SetBinding( TextBox.TextProperty, b );
        }


        private void addValidationRuleForActivationKey() {
            // Validation rules cannot be changed on a binding in use, so the binding is cleared
            // and replaced.
            BindingOperations.ClearBinding( activationKeyTextbox, TextBox.TextProperty );
            var b = new Binding( "ActivationKey" ) {
                Source = ActivationService.Settings,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Mode = BindingMode.TwoWay,
                ValidationRules = { new ValidationRuleActivationKey() }
            };
            activationKeyTextbox.SetBinding( TextBox.TextProperty, b );
        }

        private void okButton_Click( object sender, RoutedEventArgs e ) {
            try {
                if ( requestActivationCheckbox.IsChecked == true ) {
                    // Both fields must pass their rules before a request is sent.
                    if ( !updateSourceValidate( userIdTextbox ) || !updateSourceValidate( contactInfoTextbox ) ) return;
                    ActivationService.RequestActivation();
                    UIUtil.ShowInfoMessage( Resources.ActivationRequestSent );
                    Close();
                    // After a request is sent the application exits, so the activation step below
                    // never runs in that case.
                    Application.Current.Shutdown();
                }
                // The explicit binding needs this call to copy the text into the settings and run
                // validation.
                activationKeyTextbox.GetBindingExpression( TextBox.TextProperty ).UpdateSource();
                if ( !Validation.GetHasError( activationKeyTextbox ) ) {
                    // The window stays open on validation failure so the key can be corrected.
                    ActivationService.ActivateEntryAssembly( ActivationService.Settings.ActivationKey, Constants.LocalActivationFolderPath );
                    Close();
                }
            } catch ( FaultException<ActivationFault> ex ) {
                // Known server faults become warnings; any other fault code is shown as an
                // unexpected error.
                if ( ex.Detail.FaultCode == ActivationFaultCode.LicenseDisabled ) UIUtil.ShowWarningMessage( Resources.LicenseDisabled );
                else if ( ex.Detail.FaultCode == ActivationFaultCode.SuchActivationExists ) UIUtil.ShowWarningMessage( Resources.ActivationCodeAlreadyActivated );
                else if ( ex.Detail.FaultCode == ActivationFaultCode.LicenseExpired ) UIUtil.ShowWarningMessage( Resources.ActivationCodeExpired );
                else if ( ex.Detail.FaultCode == ActivationFaultCode.ActivationKeyNotFound ) UIUtil.ShowWarningMessage( Resources.ActivationKeyNotFoundOnServer );
                else UIUtil.ShowErrorMessage( Resources.UnexpectedErrorHasOccurred, ex );
            }
        }


        /// <summary>
        /// Returns false if the control's binding rules reject the current text.
        /// </summary>
        private static bool updateSourceValidate( FrameworkElement control ) {
            control.GetBindingExpression( TextBox.TextProperty ).UpdateSource();
            return !Validation.GetHasError( control );
        }
    }
}
