using System;

namespace SelnoRia.Activation
{
    /// <summary>
    /// This exception is thrown when string doesn't not conform RegistrationCode format.
    /// </summary>
    [Serializable]
    public class RegistrationCodeFormatException : System.Exception
    {
        #region Protected constants

        /// <summary>
        /// Returned by Message when no message is passed to the constructor.
        /// </summary>
        private const string DEFAULT_MESSAGE = "Invalid RegistrationCode format";

        #endregion

        // Member variables
        private string m_message = "";

        /// <summary>
        /// Creates new instance of the exception and provides text message.
        /// </summary>
        public RegistrationCodeFormatException()
        {
            // The base class gets no message here; Message returns this field, so both
            // constructors report text.
            m_message = DEFAULT_MESSAGE;
        }

        public RegistrationCodeFormatException(string message)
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
