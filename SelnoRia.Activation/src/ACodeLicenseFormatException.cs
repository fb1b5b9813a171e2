/*
 * Exception for license data that cannot be loaded or parsed; Message returns the stored text,
 * which the parameterless constructor sets to the default.
 */
using System;

namespace SelnoRia.Activation {
	[Serializable()]
	public class ACodeLicenseFormatException : System.Exception {
		private const string DEFAULT_MESSAGE = "Cannot load or parse xml from license.key.";
		private string m_message = "";

		public ACodeLicenseFormatException() {
			m_message = DEFAULT_MESSAGE;
		}

		public ACodeLicenseFormatException(string message) : base(message) {
			m_message = message;
		}

		public override string Message {
			get {
				return m_message;
			}
		}
	}
}
