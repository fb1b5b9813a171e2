/*
 * Shows a window asking the user to email a registration code to a given address, with the code in
 * a text box that can be copied to the clipboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Globalization;
using EinvoiceUI.Properties;

namespace EinvoiceUI.WpfInterface
{
    /// <summary>
    /// Interaction logic for ActivationEmailDialog.xaml
    /// </summary>
    internal sealed partial class ActivationEmailDialog : Window
    {
        /// <summary>
        /// Initialize dialog.
        /// </summary>
        /// <param name="regCode">Registration string</param>
        /// <param name="email">Address of email view</param>
        public ActivationEmailDialog(String regCode, String email)
        {
            InitializeComponent();
            Title = Einvoice.Util.Util.GetAssemblyProductName(Assembly.GetEntryAssembly());
            // The email address fills the resource message's placeholder, formatted with the
            // current UI culture.
            infoLabel.Content =
                string.Format(CultureInfo.CurrentUICulture, EinvoiceUI.Properties.Resources.PleaseSendEmail, email);
            emailRegCode.Text = regCode;
        }

        void copyToClipboard_Click(object sender, RoutedEventArgs e)
        {
            // Copies whatever the text box holds at click time, which starts as the constructor's
            // registration code.
            Clipboard.SetText(emailRegCode.Text);
        }

        void closeButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
