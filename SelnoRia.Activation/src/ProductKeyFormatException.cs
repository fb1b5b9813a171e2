using System;

namespace SelnoRia.Activation
{
    /// <summary>
    /// This exception is thrown when string doesn't not conform ProductKey format.
    /// </summary>
    [Serializable]
    public class ProductKeyFormatException : System.Exception
    {
        #region Protected constants

        /// <summary>
        /// Returned by Message when the parameterless constructor is used.
        /// </summary>
        private const string DEFAULT_MESSAGE = "Invalid ProductKey format";

        #endregion

        // Member variables
        private string m_message = "";

        /// <summary>
        /// Creates new instance of the exception and provides text message.
        /// </summary>
        public ProductKeyFormatException()
        {
            // Message is overridden, so this field, not the base message, is what callers see.
            m_message = DEFAULT_MESSAGE;
        }

        public ProductKeyFormatException(string message)
            : base(message)
        {
            m_message = message;
        }

        // Properties

        /// <summary>
        /// Returns exception message.
        /// </summary>
        public override string Message
        {
            get { return m_message; }
        }
    }
}
