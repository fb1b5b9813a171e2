using System;
using System.Security.Cryptography.X509Certificates;
using Einvoice.Util;

namespace EinvoiceUI.Concepts
{
    /// <summary>
    /// A view that signs one document through an <see cref="ISignerController"/>: it answers the
    /// controller's results and questions and gives the values of the signature.
    /// </summary>
    internal interface ISignerView
    {
        void Close();

        void DocumentLoaded();

        /// <summary>Asks for the password to open the document; null gives up.</summary>
        string DocumentPasswordToOpenNeeded();

        void DocumentLoadFailed(Exception exception);

        void SignatureLoaded();

        void SignatureLoadFailed(Exception exception);

        void DocumentSigned();

        /// <summary>Asks for the password to modify (sign) the document; null gives up.</summary>
        string DocumentPasswordToEditNeeded();

        void DocumentSignFailed(Exception exception);

        /// <summary>Gets whether the signature image is shown on the page.</summary>
        bool ShowSignature { get; }

        /// <summary>Gets left and top of the signature image as fractions of the page size.</summary>
        Point<double> SignaturePosition { get; }

        /// <summary>Gets size of the signature image as a fraction of the page size.</summary>
        double SignatureScale { get; }

        /// <summary>Gets number of the page to sign, counted from 1.</summary>
        int CurrentPageNumber { get; }

        string Reason { get; }

        string Location { get; }

        /// <summary>Gets the signing certificate, or null when there is none.</summary>
        X509Certificate2 Certificate { get; }
    }
}
