namespace SelnoRia.Activation {
	/// <summary>
	/// This enum describes various licence types
	/// </summary>
    public enum EActivationType {
		/// <summary>
		/// Activation by personal computer parameters
		/// </summary>
		PC=0,
		
		/// <summary>
		/// Activation by username parameters
		/// </summary>
		User,

		/// <summary>
		/// Activaiton by several computer configurations
		/// </summary>
		MultiLicense,

		/// <summary>
		/// Ability to activate a license on mobil device
		/// </summary>
		Mobile
	}
}
