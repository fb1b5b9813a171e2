using System;

namespace SelnoRia.Activation
{
    /// <summary>
    /// This exception is thrown at activation when the product key is already in use
    /// and more than 2 system components were changed.
    /// </summary>
    [Serializable]
    public class ReactivationNotAllowedException : System.Exception
    {
        // Protected constants

        private const string DEFAULT_MESSAGE = "Product key already in use and re-activation is not allowed "
                   + "(more than 2 system components was changed).";

        /// <summary>
        /// Message is overridden to return this field, so the parameterless constructor shows
        /// DEFAULT_MESSAGE rather than the base text.
        /// </summary>
        private string m_message = "";

        /// <summary>
        /// Creates new instance of the exception and provides text message.
        /// </summary>
        public ReactivationNotAllowedException()
        {
            m_message = DEFAULT_MESSAGE;
        }

        /// <param name="message">Exception message.</param>
        public ReactivationNotAllowedException(string message)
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
