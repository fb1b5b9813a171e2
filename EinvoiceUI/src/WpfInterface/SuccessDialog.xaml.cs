/*
 * Offers follow-up actions for a signed PDF: open it, show it in Explorer, or attach it to a new
 * email. It can also close the dialog or shut down the whole application. Each file action first
 * calls PdfFileExists, which shows an error and stops the action when the file has gone.
 */
using System.Reflection;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Einvoice.Util;
using EinvoiceUI.Properties;

namespace EinvoiceUI.WpfInterface {
    /// <summary>
    /// Interaction logic for SuccessDialog.xaml
    /// </summary>
    internal sealed partial class SuccessDialog {
        /// <summary>
        /// The path must be set before any button is used, since every file action reads it.
        /// </summary>
        public string PdfFilePath { private get; set; }

        public SuccessDialog() {
            InitializeComponent();
            Title = Util.GetAssemblyProductName( Assembly.GetEntryAssembly() );
        }

        private void openSignedPdfButton_Click( object sender, RoutedEventArgs e ) {
            try {
                if ( !PdfFileExists() ) return;
                Process.Start( PdfFilePath ); //process automaticky vyberie podla pripony pdf#!
            } catch ( Exception ex ) {
                UIUtil.ShowErrorMessage( Properties.Resources.UnexpectedErrorHasOccurred, ex );
            }
        }

        private void openFolderButton_Click( object sender, RoutedEventArgs e ) {
            if ( PdfFileExists() ) UIUtil.OpenAndSelectFileInExplorer( PdfFilePath );
        }

        /// <summary>
        /// Subject and body use the file name without extension; for example, a path ending in
        /// invoice_signed.pdf gives invoice_signed. Any failure is shown in an error dialog rather
        /// than thrown.
        /// </summary>
        private void sendEmailButton_Click( object sender, RoutedEventArgs e ) {
            try {
                if ( !PdfFileExists() ) return;
                var mapi = new Mapi();
                mapi.AddAttachment( PdfFilePath );
                mapi.SendEmailPopup(
                    string.Format( Properties.Resources.SendingDocument, Path.GetFileNameWithoutExtension( PdfFilePath ) ),
                    string.Format( Properties.Resources.AttachedSignedDocument, Path.GetFileNameWithoutExtension( PdfFilePath ) ) );
            } catch ( Exception ex ) {
                UIUtil.ShowErrorMessage( Properties.Resources.UnexpectedErrorHasOccurred, ex );
            }
        }

        private void okButton_Click( object sender, RoutedEventArgs e ) {
            // Setting the dialog result ends the modal loop and closes the window at once.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// This ends the whole application, not just this dialog.
        /// </summary>
        private void exitButton_Click( object sender, RoutedEventArgs e ) {
            Application.Current.Shutdown();
        }


        /// <summary>
        /// File.Exists also returns false for a null or empty path, so an unset PdfFilePath is
        /// reported as a deleted file.
        /// </summary>
        private bool PdfFileExists() {
            if ( !File.Exists( PdfFilePath ) ) {
                UIUtil.ShowErrorMessage( Properties.Resources.PdfDeleted );
                return false;
            }
            return true;
        }
    }
}
