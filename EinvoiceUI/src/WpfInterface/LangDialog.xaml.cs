/*
 * Asks the user to pick English or Slovak and returns the choice as a culture name through Lang.
 * The window refuses to close until OK is pressed with an option checked. OK then hides the window
 * instead of closing it.
 */
using System.Windows.Controls;
using System.Windows;
using Einvoice.Util;
using System.Reflection;
using System.ComponentModel;

namespace EinvoiceUI.WpfInterface {
  // Interaction logic for LangDialog.xaml
  sealed partial class LangDialog : Window {
    bool okButtonPressed;

    public LangDialog() {
      this.InitializeComponent();
      Title = Util.GetAssemblyProductName(Assembly.GetEntryAssembly());
    }

    protected override void OnClosing(CancelEventArgs e) {
      // Cancels every close, including the title-bar button, until OK has succeeded.
      e.Cancel = !okButtonPressed;
    }

    // Note: English UI is the default
    public string Lang {
      get {
        if (langOptionSk.IsChecked == true) return "sk-SK";
        return "en-US";
      }
    }

    public string Message {
      set {
        messageLabel.Content = value;
      }
    }

    void okButton_Click(object sender, RoutedEventArgs e) {
      // With neither option checked, OK does nothing.
      if (langOptionEn.IsChecked == true || langOptionSk.IsChecked == true) {
        okButtonPressed = true;
        this.Visibility = System.Windows.Visibility.Hidden;
      }
    }
  }
}
