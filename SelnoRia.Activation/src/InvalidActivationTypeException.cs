using System;

namespace SelnoRia.Activation
{
    /// <summary>
    /// Use this exception when the activation type is not correct.
    /// </summary>
    [Serializable]
    public class InvalidActivationTypeException : System.Exception
    {
        // Protected constants

        private const string DEFAULT_MESSAGE = "Invalid activation type.";

        // Member variables
        private string m_message = "";

        /// <summary>
        /// Creates new instance of the exception and provides text message.
        /// </summary>
        public InvalidActivationTypeException()
        {
            m_message = DEFAULT_MESSAGE;
        }

        /// <param name="message">Exception message.</param>
        public InvalidActivationTypeException( string message )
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
