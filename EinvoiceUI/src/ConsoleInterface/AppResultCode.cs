/*
 * Members after Success number on from 1 by position, so reordering or inserting one changes exit
 * codes.
 */
namespace EinvoiceUI.ConsoleInterface
{
    /// <summary>
    /// Exit code of the program.
    /// </summary>
    public enum AppResultCode
    {
        Success = 0,
        AppInitFailed,
        ActivationCanceled,
        CertificateNotFound,
        SignatureLoadFailed,
        DocumentLoadFailed,
        WrongPasswordForDocumentLoad,
        WrongPasswordForDocumentSign,
        DocumentSignFailed
    }
}
