/*
 * Read-only Ddlb settings as plain values rather than expressionables: edit, scroll and list
 * flags, a DwFontCase Case and a short Limit.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyDdlb // Ddlb
	{
		// Read-only properties from Ddlb
		bool AllowEdit { get; }
		bool AutoHScroll { get; }
		DwFontCase Case { get; }
		short Limit { get; }
		bool NilIsNull { get; }
		bool Required { get; }
		bool ShowList { get; }
		bool Sorted { get; }
		bool UseAsBorder { get; }
		bool VScrollBar { get; }
	}
}
