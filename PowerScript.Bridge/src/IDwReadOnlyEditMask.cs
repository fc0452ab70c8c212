/*
 * Read-only edit mask settings, all plain values: the Mask string, spin options and a group of
 * DDCal_ colors and alignment.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyEditMask // EditMask
	{
		// Read-only properties from EditMask
		bool AutoSkip { get; }
		bool CodeTable { get; }
		/// <summary>
		/// The DDCal_ members sit next to DDCalendar; their colors are plain ints, not
		/// expressionables.
		/// </summary>
		bool DDCal_AlignRight { get; }
		int DDCal_BackColor { get; }
		int DDCal_TextColor { get; }
		int DDCal_TitleBackColor { get; }
		int DDCal_TitleTextColor { get; }
		int DDCal_TrailingTextColor { get; }
		bool DDCalendar { get; }
		bool FocusRectangle { get; }
		string Mask { get; }
		bool ReadOnly { get; }
		bool Required { get; }
		bool Spin { get; }
		/// <summary>
		/// SpinIncr is an int step, while SpinRange is a single string rather than numeric bounds.
		/// </summary>
		int SpinIncr { get; }
		string SpinRange { get; }
		bool UseEllipsis { get; }
		bool UseFormat { get; }
	}
}
