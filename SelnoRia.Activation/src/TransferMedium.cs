namespace SelnoRia.Activation
{
	/// <summary>
	/// Constant for distinguishing diferent communication channels
	/// </summary>
    public enum TransferMedium
	{
		/// <summary>
		/// Webservice communication
		/// </summary>
		WebService = 0,

		/// <summary>
		/// Email communication
		/// </summary>
		Email
	}
}
