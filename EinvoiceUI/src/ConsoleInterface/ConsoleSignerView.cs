/*
 * Runs signing from the command line and reports each outcome by printing resource messages and
 * setting ConsoleAppController.ResultCode. Init must run first, because every other member reads
 * the controller and parameters it stores. The chain starts when the controller reports
 * SignatureLoaded, which loads cmdParams.DocumentFilePath. DocumentLoaded then asks for signing to
 * an output path derived from App.Settings.Signing.PdfFilePath. Signing values come straight from
 * the parsed parameters, and nothing is asked interactively: the open password comes from the
 * parameters, and no edit password is ever supplied.
 */
using EinvoiceUI.Concepts;
using Einvoice.Util;
using Einvoice.Cert;
using System.Security.Cryptography.X509Certificates;
using System;
using System.Windows;

namespace EinvoiceUI.ConsoleInterface
{
    internal sealed class ConsoleSignerView : ISignerView
    {
        /// <summary>
        /// Set only by Init; null until then.
        /// </summary>
        ISignerController controller;
        CommandLineParams cmdParams;
        #region ISignerView Members

        public void Init( ISignerController signerController, CommandLineParams commandLineParams ) {
            controller = signerController;
            cmdParams = commandLineParams;
        }


        public void Close() {
        }


        /// <summary>
        /// The output name is built from the settings' PDF path through
        /// UIUtil.GetSignedPdfFilePath, not from cmdParams.DocumentFilePath.
        /// </summary>
        public void DocumentLoaded() {
            controller.SignDocument( UIUtil.GetSignedPdfFilePath( App.Settings.Signing.PdfFilePath ) );
        }


        /// <summary>
        /// With no password on the command line, this prints a notice, records
        /// WrongPasswordForDocumentLoad and returns null to the controller.
        /// </summary>
        public string DocumentPasswordToOpenNeeded() {
            if ( cmdParams.Password == null ) {
                Console.WriteLine( Properties.Resources.ConsolePasswordToOpenNeeded );
                ConsoleAppController.ResultCode = AppResultCode.WrongPasswordForDocumentLoad;
            }
            return cmdParams.Password;
        }


        public void DocumentLoadFailed( Exception exception ) {
            // An invalid PDF gets a short message and the path; any other failure also prints the
            // full exception text.
            if ( exception is InvalidPdfException ) {
                Console.WriteLine( Properties.Resources.NotValidPdf );
                Console.WriteLine( cmdParams.DocumentFilePath );
            } else {
                Console.WriteLine( Properties.Resources.FailedToOpenPdf );
                Console.WriteLine( cmdParams.DocumentFilePath );
                Console.WriteLine( Einvoice.Util.Util.BuildExceptionText( exception ) );
            }
            ConsoleAppController.ResultCode = AppResultCode.DocumentLoadFailed;
        }


        /// <summary>
        /// A loaded signature moves on to loading the document, so the signature is always loaded
        /// before the document.
        /// </summary>
        public void SignatureLoaded() {
            controller.LoadDocument( cmdParams.DocumentFilePath );
        }


        public void SignatureLoadFailed( Exception exception ) {
            Console.WriteLine( Properties.Resources.FailedToOpenSignatureFile );
            Console.WriteLine( cmdParams.SignatureFilePath );
            Console.WriteLine( Einvoice.Util.Util.BuildExceptionText( exception ) );
            ConsoleAppController.ResultCode = AppResultCode.SignatureLoadFailed;
        }


        public void DocumentSigned() {
            Console.WriteLine( Properties.Resources.ConsoleDocumentSignedSuccessfully );
        }


        /// <summary>
        /// The message depends on whether a view password was already used; either way the result
        /// code is set and null is returned.
        /// </summary>
        public string DocumentPasswordToEditNeeded() {
            if ( controller.PasswordToView == null ) {
                Console.WriteLine( Properties.Resources.ConsolePasswordToEditNeeded );
            } else {
                Console.WriteLine( Properties.Resources.ConsolePasswordToEditNeededDifferent );
            }
            ConsoleAppController.ResultCode = AppResultCode.WrongPasswordForDocumentSign;
            return null;
        }


        public void DocumentSignFailed( Exception exception ) {
            Console.WriteLine( Properties.Resources.FailedToSignPdf );
            Console.WriteLine( Einvoice.Util.Util.BuildExceptionText( exception ) );
            ConsoleAppController.ResultCode = AppResultCode.DocumentSignFailed;
        }


        /// <summary>
        /// A signature is shown only when a signature file path was given.
        /// </summary>
        public bool ShowSignature {
            get {
                return cmdParams.SignatureFilePath != null;
            }
        }


        public Point<Double> SignaturePosition {
            get {
                return cmdParams.SignaturePosition;
            }
        }


        public Double SignatureScale {
            get {
                return cmdParams.SignatureScale;
            }
        }


        public int CurrentPageNumber {
            get {
                return cmdParams.SignaturePage;
            }
        }


        public String Reason {
            get {
                return cmdParams.ReasonText;
            }
        }


        public string Location {
            get {
                return cmdParams.LocationText;
            }
        }


        /// <summary>
        /// The certificate is looked up by name on each read. If it is missing, the code prints the
        /// name, sets CertificateNotFound and asks WPF to shut down with that code as exit code,
        /// then still returns null to the caller.
        /// </summary>
        public X509Certificate2 Certificate {
            get {
                var cert = CertService.GetCertificateByName( cmdParams.CertName );
                if ( cert == null ) {
                    Console.WriteLine( string.Format( System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.CertificateNotFound, cmdParams.CertName ) );
                    ConsoleAppController.ResultCode = AppResultCode.CertificateNotFound;
                    System.Windows.Application.Current.Shutdown( (int)ConsoleAppController.ResultCode );
                    return null;
                } else
                    return cert;
            }
        }

        #endregion
    }
}
