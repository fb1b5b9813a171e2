/*
 * Signs a batch of files listed in a tree, one item at a time. SignDocument stores the item and
 * its path and starts a load through Controller, which must be set first. Controller callbacks
 * then write a status into the item's header StackPanel, using slot 3 for a green OK label, a red
 * error link or an orange cancelled link. Signing values are read live from the MainWindow
 * controls, and password prompts go through the window. Because the item and path are single
 * fields, each SignDocument call replaces the state the callbacks use.
 */
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EinvoiceUI.Concepts;
using Einvoice.Util;
using EinvoiceUI.Properties;

namespace EinvoiceUI.WpfInterface {
    internal sealed class WpfBatchView : ISignerView, IBatchSignerView {
        readonly MainWindow window;
        public ISignerController Controller;
        private string documentFilePath;
        TreeViewItem treeViewItem;

        public WpfBatchView( MainWindow mainWindow ) {
            this.window = mainWindow;
        }


        /// <summary>
        /// The item and path are stored before loading because callbacks fired during the load read
        /// them.
        /// </summary>
        public void SignDocument( TreeViewItem tvi ) {
            treeViewItem = tvi;
            documentFilePath = MainWindow.GetFilePath( tvi );
            Controller.LoadDocument( documentFilePath );
        }


        /// <summary>
        /// The header is cast to a StackPanel; a count of 4 means a status already sits at index 3.
        /// For example, a first failure adds a fourth child, and a retry removes it before adding
        /// the new one, so only the latest status shows. The click handler captures the message and
        /// exception, and FindResource throws if the LinkButton style is missing.
        /// </summary>
        private void addErrorLinkButton( string message, Exception exception = null ) {
            var stackPanel = (StackPanel)treeViewItem.Header;
            if ( stackPanel.Children.Count == 4 ) stackPanel.Children.RemoveAt( 3 );
            Button linkButton = new Button();
            linkButton.FontWeight = FontWeights.Bold;
            linkButton.Style = (Style)window.FindResource( "LinkButton" );
            linkButton.VerticalAlignment = VerticalAlignment.Center;
            linkButton.Foreground = Brushes.Red;
            linkButton.Content = Resources.BatchStatusError;
            if ( exception == null ) linkButton.Click += ( sender, args ) => UIUtil.ShowErrorMessage( message ); else linkButton.Click += ( sender, args ) => UIUtil.ShowErrorMessage( message, exception );
            stackPanel.Children.Add( linkButton );
        }


        /// <summary>
        /// Uses the same slot-3 replacement as the error link.
        /// </summary>
        private void addPasswordCancelledLinkButton() {
            var stackPanel = (StackPanel)treeViewItem.Header;
            if ( stackPanel.Children.Count == 4 ) stackPanel.Children.RemoveAt( 3 );
            var linkButton = new Button();
            linkButton.FontWeight = FontWeights.Bold;
            linkButton.Style = (Style)window.FindResource( "LinkButton" );
            linkButton.VerticalAlignment = VerticalAlignment.Center;
            linkButton.Foreground = Brushes.Orange;
            linkButton.Content = Resources.BatchStatusCancelled;
            linkButton.Click += ( sender, args ) => UIUtil.ShowInfoMessage( Resources.BatchNoPasswordProvided );
            stackPanel.Children.Add( linkButton );
        }

        #region ISignerView Members

        public void Close() {
        }


        /// <summary>
        /// The output path is derived from this item's own file path.
        /// </summary>
        public void DocumentLoaded() {
            Controller.SignDocument( UIUtil.GetSignedPdfFilePath( documentFilePath ) );
        }

        #region IBatchSignerView Members
        /// <summary>
        /// The prompt shows the file name on a new line. A null answer means the user cancelled, so
        /// the item is marked cancelled and null goes back to the controller.
        /// </summary>
        public string DocumentPasswordToOpenNeeded() {
            var documentFilename = Path.GetFileName( documentFilePath );
            string input = window.AskForPassword(
                string.Format( CultureInfo.CurrentUICulture, Resources.EnterPasswordToOpen + "\n" + "{0}", documentFilename ),
               documentFilePath );
            if ( input == null ) addPasswordCancelledLinkButton();
            return input;
        }


        /// <summary>
        /// An invalid PDF gets a plain message, while other failures keep the exception for the
        /// details dialog.
        /// </summary>
        public void DocumentLoadFailed( Exception exception ) {
            if ( exception is InvalidPdfException )
                addErrorLinkButton( Resources.NotValidPdf );
            else
                addErrorLinkButton( Resources.FailedToOpenPdf, exception );
        }


        /// <summary>
        /// Does nothing, because loading starts from SignDocument and not from a signature
        /// callback.
        /// </summary>
        public void SignatureLoaded() {
        }


        public void SignatureLoadFailed( Exception exception ) {
            addErrorLinkButton( Resources.FailedToOpenSignatureFile, exception );
        }


        /// <summary>
        /// The checkbox at index 0 is unchecked and disabled, so a signed file cannot be ticked
        /// again.
        /// </summary>
        public void DocumentSigned() {
            var stackPanel = (StackPanel)treeViewItem.Header;
            var checkbox = (CheckBox)stackPanel.Children[0];
            checkbox.IsChecked = false;
            checkbox.IsEnabled = false;
            Label label = new Label();
            label.FontWeight = FontWeights.Bold;
            label.Foreground = Brushes.Green;
            label.Content = Resources.BatchStatusOk;
            // Like the error buttons, the label replaces an earlier status at index 3.
            if ( stackPanel.Children.Count == 4 ) stackPanel.Children.RemoveAt( 3 );
            stackPanel.Children.Add( label );
        }


        /// <summary>
        /// The wording depends on whether a view password was already used for this document; a
        /// cancelled prompt marks the item as cancelled.
        /// </summary>
        public string DocumentPasswordToEditNeeded() {
            string input;
            var documentFilename = Path.GetFileName( documentFilePath );
            if ( Controller.PasswordToView == null )
                input = window.AskForPassword(
                    string.Format( CultureInfo.CurrentUICulture, Resources.EnterPasswordToEdit + "\n" + "{0}", documentFilename ),
                   documentFilePath );
            else {
                input = window.AskForPassword(
                    string.Format( CultureInfo.CurrentUICulture, Resources.EnterPasswordToEditDifferent + "\n" + "{0}", documentFilename ),
                   documentFilePath );
            }
            if ( input == null ) addPasswordCancelledLinkButton();
            return input;
        }


        public void DocumentSignFailed( Exception exception ) {
            addErrorLinkButton( Resources.FailedToSignPdf, exception );
        }


        /// <summary>
        /// Each property reads the window on every access, so signing uses the control values
        /// current at that moment.
        /// </summary>
        public bool ShowSignature {
            get { return window.ShowSignature; }
        }


        public Point<double> SignaturePosition {
            get { return window.SignaturePosition; }
        }


        public double SignatureScale {
            get { return window.SignatureScale; }
        }


        public int CurrentPageNumber {
            get { return window.CurrentPageNumber; }
        }


        public string Reason {
            get { return window.Reason; }
        }


        public string Location {
            get { return window.Location; }
        }


        public X509Certificate2 Certificate {
            get { return window.Certificate; }
        }


        /// <summary>
        /// IsChecked is a nullable bool, so an indeterminate box counts as false.
        /// </summary>
        public bool ShowSignatureOnLastPage {
            get { return window.showSignatureOnLastPage.IsChecked == true; }
        }

        #endregion

        #endregion

    }

}
