/*
 * Collects a product key typed into four boxes of four characters and activates the product
 * through the web activation service or an e-mail round trip. By default OK sends the joined key
 * to the web service. The e-mail button mails the key, or shows it for sending by hand, and
 * switches the dialog to a mode where OK checks a pasted response code. After either attempt the
 * stored activation state is checked, and on success the window is hidden instead of closed. Exit
 * records ActivationCanceled in ConsoleAppController.ResultCode and closes.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using System.Windows;
using System.Windows.Input;
using Einvoice;
using Einvoice.Util;
using EinvoiceUI.ConsoleInterface;
using EinvoiceUI.Properties;
using EinvoiceUI.WpfInterface;
using WebActivationService = Einvoice.WebActivationService;

namespace EinvoiceUI.WpfInterface {
  // Interaction logic for ActivationDialog.xaml
  sealed partial class ActivationDialog : Window {
    const string activationEmail = "activation@tellabex.com";

    /// <summary>
    /// The two checks run in order, so the changed-components branch sets the final exit button
    /// text and OK margin. An expired license alone keeps its expiry message.
    /// </summary>
    public ActivationDialog() {
      InitializeComponent();
      Title = Util.GetAssemblyProductName(Assembly.GetEntryAssembly());
      if (ActivationService.HasLicenseExpired) {
        expirationMessage.Text = String.Format(EinvoiceUI.Properties.Resources.YourLicenseExpiredMessage, ActivationService.LicenseExpirationDate.ToShortDateString());
        exitButton.Content = EinvoiceUI.Properties.Resources.CancelButton;
        okButton.Margin = new Thickness(190, 10, 10, 10);
      }
      if (ActivationService.ChangedComponentsCount >= 2) {
        expirationMessage.Text = EinvoiceUI.Properties.Resources.OnlyOneComputerActivation;
        exitButton.Content = EinvoiceUI.Properties.Resources.CancelButton;
        okButton.Margin = new Thickness(190, 10, 10, 10);
      } else {
        exitButton.Content = EinvoiceUI.Properties.Resources.ExitApplication;
        okButton.Margin = new Thickness(150, 10, 10, 10);
      }

      keyPart1.Focus();
    }

    string getKey() {
      // Example: ABCD-EFGH-IJKL-MNOP.
      return String.Join("-", keyPart1.Text, keyPart2.Text, keyPart3.Text, keyPart4.Text);
    }

    static bool isTextKey(Key key) {
        // In the WPF Key enum D0..D9 and A..Z are contiguous, so this accepts digits, letters and
        // numpad digits; navigation and editing keys are not counted.
        return (key >= Key.D0 && key <= Key.Z) || (key >= Key.NumPad0 && key <= Key.NumPad9);
    }

    void activateByWeb() {
      try {
        // The returned status only picks a message; success is decided afterwards from the stored
        // activation state.
        WebActivationService.EActivateRetVal res = ActivationService.ActivateByWeb(App.AppDataPath, getKey(), App.Settings.ActivationServerUrl);
        handleWebActivationResult(res);
      } catch (EndpointNotFoundException ex) {
        UIUtil.ShowErrorMessage(EinvoiceUI.Properties.Resources.ActivationFailedBadEndpoint, ex);
      } catch (TimeoutException ex) {
        UIUtil.ShowErrorMessage(EinvoiceUI.Properties.Resources.ActivationFailedTimeout, ex);
      } catch (Exception ex) {
        UIUtil.ShowErrorMessage(EinvoiceUI.Properties.Resources.ActivationFailed, ex);
      }

      // Checked even after a failure or exception, so only a stored activation hides the dialog.
      if (ActivationService.IsEntryAssemblyActivated(App.AppDataPath)) {
        Visibility = Visibility.Hidden;
      }
    }

    void activateByEmail() {
      try {
        // false means the code was read but did not activate; a FormatException means it could not
        // be parsed.
        bool activationSuccess = ActivationService.ActivateByEmail(App.AppDataPath, emailRegCode.Text);
        if (!activationSuccess) {
            UIUtil.ShowInfoMessage(EinvoiceUI.Properties.Resources.ProductWasNotActivated);
        }
      } catch (FormatException) {
        UIUtil.ShowErrorMessage(EinvoiceUI.Properties.Resources.ActivationCannotParseActivationCode);
      } catch (Exception ex) {
        UIUtil.ShowErrorMessage(EinvoiceUI.Properties.Resources.ActivationFailed, ex);
      }

      if (ActivationService.IsEntryAssemblyActivated(App.AppDataPath)) {
        Visibility = Visibility.Hidden;
      }
    }

    /// <summary>
    /// Ok shows nothing, key or code problems show warnings, and server, unknown or unlisted values
    /// show errors.
    /// </summary>
    static void handleWebActivationResult(WebActivationService.EActivateRetVal res) {
      switch (res) {
        case WebActivationService.EActivateRetVal.UnknownError:
          UIUtil.ShowErrorMessage(EinvoiceUI.Properties.Resources.ActivationFailed);
          break;
        case WebActivationService.EActivateRetVal.ServerError:
          UIUtil.ShowErrorMessage(EinvoiceUI.Properties.Resources.ActivationServerError);
          break;
        case WebActivationService.EActivateRetVal.CannotParseRegistrationCode:
          UIUtil.ShowWarningMessage(EinvoiceUI.Properties.Resources.ActivationCannotParseRegistrationCode);
          break;
        case WebActivationService.EActivateRetVal.InvalidProductKey:
          UIUtil.ShowWarningMessage(EinvoiceUI.Properties.Resources.ActivationInvalidProductKey);
          break;
        case WebActivationService.EActivateRetVal.ProductKeyAlreadyUsed:
          UIUtil.ShowWarningMessage(EinvoiceUI.Properties.Resources.ActivationProductKeyAlreadyUsed);
          break;
        case WebActivationService.EActivateRetVal.Ok:
          break;
        default:
          UIUtil.ShowErrorMessage(EinvoiceUI.Properties.Resources.ActivationFailed);
          break;
      }
    }

    #region Controls events

    void allowContinue() {
      // Before the e-mail step, while its button is visible, OK and the e-mail button need all
      // four parts at exactly four characters. Afterwards OK needs any text in the response code
      // box. Example: ABCD in each part enables both, EFG in one disables both.
      var enableContinue = keyPart1.Text.Length == 4 && keyPart2.Text.Length == 4 && keyPart3.Text.Length == 4 && keyPart4.Text.Length == 4;
      if (emailActivationButton.Visibility == Visibility.Visible) {
        okButton.IsEnabled = enableContinue;
        emailActivationButton.IsEnabled = enableContinue;
      } else {
        okButton.IsEnabled = emailRegCode.Text.Length > 0;
      }
    }

    void emailActivationButton_Click(object sender, RoutedEventArgs e) {
      try {
        ActivationService.SendActivationEmail(App.AppDataPath, getKey(), activationEmail, EinvoiceUI.Properties.Resources.ActivationEmailSubject);
      } catch {
        string emailRegistrationCode = ActivationService.GetEmailRegistrationCode(App.AppDataPath, getKey());
        new ActivationEmailDialog(emailRegistrationCode, activationEmail) {Owner = this}.ShowDialog();
      }

      // Switches to response mode whether or not mail was sent; okButton_Click uses emailResponse
      // visibility to choose the e-mail path.
      emailActivationButton.Visibility =  Visibility.Collapsed;
      emailResponse.Visibility = Visibility.Visible;

      emailRegCode.Focus();
      allowContinue();
    }

    void okButton_Click(object sender, RoutedEventArgs e) {
      // Disabling the window, setting the wait cursor and pumping the dispatcher before the
      // blocking call lets the busy state show. Both are undone afterwards, even if the window was
      // hidden.
      IsEnabled = false;
      Mouse.OverrideCursor = Cursors.Wait;
      UIUtil.DoEvents();

      if (emailResponse.Visibility == Visibility.Visible) {
        activateByEmail();
      } else {
        activateByWeb();
      }

      IsEnabled = true;
      Mouse.OverrideCursor = null;
    }

    void exitButton_Click(object sender, RoutedEventArgs e) {
      // ResultCode is static and set before closing, so it is already in place when the dialog
      // returns.
      ConsoleAppController.ResultCode = AppResultCode.ActivationCanceled;
      Close();
    }

    void multipleControls_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
      allowContinue();
    }

    void keyPart1_PreviewKeyDown(object sender, KeyEventArgs e) {
      // When this part holds four characters and nothing is selected, a text key moves focus to
      // the next part before the key is processed, so typing runs on into it. The fourth part
      // moves to OK.
      if (keyPart1.Text.Length == 4 && keyPart1.SelectedText.Length == 0 && isTextKey(e.Key)) {
        keyPart2.Focus();
      }
    }

    void keyPart1_KeyDown(object sender, KeyEventArgs e) {
      // Same condition as the preview handler, so a text key reaching a full box is marked
      // handled.
      if (keyPart1.Text.Length == 4 && keyPart1.SelectedText.Length == 0 && isTextKey(e.Key)) {
        e.Handled = true;
      }
    }

    void keyPart2_PreviewKeyDown(object sender, KeyEventArgs e) {
      if (keyPart2.Text.Length == 4 && keyPart2.SelectedText.Length == 0 && isTextKey(e.Key)) {
        keyPart3.Focus();
      }
    }

    void keyPart2_KeyDown(object sender, KeyEventArgs e) {
      if (keyPart2.Text.Length == 4 && keyPart2.SelectedText.Length == 0 && isTextKey(e.Key)) {
        e.Handled = true;
      }
    }

    void keyPart3_PreviewKeyDown(object sender, KeyEventArgs e) {
      if (keyPart3.Text.Length == 4 && keyPart3.SelectedText.Length == 0 && isTextKey(e.Key)) {
        keyPart4.Focus();
      }
    }

    void keyPart3_KeyDown(object sender, KeyEventArgs e) {
      if (keyPart3.Text.Length == 4 && keyPart3.SelectedText.Length == 0 && isTextKey(e.Key)) {
        e.Handled = true;
      }
    }

    void keyPart4_PreviewKeyDown(object sender, KeyEventArgs e) {
      if (keyPart4.Text.Length == 4 && keyPart4.SelectedText.Length == 0 && isTextKey(e.Key)) {
        okButton.Focus();
      }
    }

    void keyPart4_KeyDown(object sender, KeyEventArgs e) {
      if (keyPart4.Text.Length == 4 && keyPart4.SelectedText.Length == 0 && isTextKey(e.Key)) {
        e.Handled = true;
      }
    }

    #endregion
  }
}
