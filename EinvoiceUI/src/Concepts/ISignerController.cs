namespace EinvoiceUI.Concepts
{
    /// <summary>Loads the signature image and the document, and signs it, reporting to its view.</summary>
    internal interface ISignerController
    {
        /// <summary>Gets the password the document was opened with, or null.</summary>
        string PasswordToView { get; }

        /// <summary>Loads the signature image; the view gets SignatureLoaded or SignatureLoadFailed.</summary>
        void LoadSignature(string filePath);

        /// <summary>Loads the document; the view gets DocumentLoaded or DocumentLoadFailed.</summary>
        void LoadDocument(string filePath);

        /// <summary>Signs the loaded document into a new file; the view gets DocumentSigned or DocumentSignFailed.</summary>
        void SignDocument(string signedFilePath);
    }
}
