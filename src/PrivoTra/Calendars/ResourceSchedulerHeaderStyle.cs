using System.Runtime.InteropServices;

namespace PrivoTra.Calendars
{
	#region Enumerations
	/// <summary>
	/// A style of a calendar's hour bar.
	/// </summary>
	[ComVisible( true )]
	public enum ResourceSchedulerHeaderStyle
	{ 
		/// <summary>A ruler with marks for every hour and bold lettering for every even hour.</summary>
		Ruler,
		/// <summary>	Cells next to each other, labeled with sample times.</summary>
		Cells
	}
	#endregion

} // PrivoTra.Calendars
