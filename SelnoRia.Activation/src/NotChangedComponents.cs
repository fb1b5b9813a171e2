using System;

namespace SelnoRia.Activation
{
	/// <summary>
	/// This constant is descibres non changed computer components
	/// </summary>
	[Flags]
    public enum NotChangedComponents
	{
		/// <summary>
		/// Bit flags combined with OR; All equals 1+2+4+8+16 = 31, every component unchanged.
		/// </summary>
		None		= 0,
		System		= 1,
		Processor	= 2,
		Motherboard	= 4,
		Bios		= 8,
		Hdd			= 16,
		All			= 31
	};
}
