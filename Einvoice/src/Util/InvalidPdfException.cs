using System;

namespace Einvoice.Util
{
    /// <summary>The file is not a PDF document, or it is damaged beyond reading.</summary>
    [Serializable]
    public sealed class InvalidPdfException : Exception
    {
        /// <summary>Initializes a new instance of the InvalidPdfException class.</summary>
        /// <param name="message">Text of the error.</param>
        /// <param name="innerException">The error of the PDF library.</param>
        public InvalidPdfException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
