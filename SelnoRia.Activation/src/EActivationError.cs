namespace SelnoRia.Activation {
	/// <summary>
	/// This enum describes various licence expiration errors
	/// </summary>
    public enum EActivationError {
		/// <summary>
		/// Unknown error
		/// </summary>
		UnknownError = 0,

		/// <summary>
		/// NoError represents succesfull termination
		/// </summary>
		NoError,

		/// <summary>
		/// By BAD_LOCAL_TIME is understodd that if a client has allowed 
		/// for only local time validation, and local time was changed 
		/// </summary>
		BadLocalTime,

		/// <summary>
		/// Signature is invalid
		/// </summary>
		BadSignature,

		/// <summary>
		/// To many computer modifier
		/// </summary>
		TooManyComponentModified,

		/// <summary>
		/// To many launches (TOO_MANY_CNT), if license model allows counting 
		/// </summary>
		TooManyCount,

		/// <summary>
		/// If student and educational version has some days limitation, this 
		/// error should be returned after all days are over 
		/// </summary>
		LicenseExpired
	}
}
