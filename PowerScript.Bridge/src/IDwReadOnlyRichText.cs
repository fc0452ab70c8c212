/*
 * Read-only rich text settings as plain values: background and input field colors, visibility
 * flags for control characters, spaces, tabs and input fields, and menu, ruler, toolbar and word
 * wrap options.
 */
using System;
using System.ComponentModel;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyRichText // RichText
	{
		// Read-only properties from RichTextEdit
		int BackColor { get; }
		bool ControlCharsVisible { get; }
		bool DisplayOnly { get; }
		bool HeaderFooter { get; }
		int InputFieldBackColor { get; }
		bool InputFieldNamesVisible { get; }
		bool InputFieldVisible { get; }

		/// <summary>
		/// PictureFrame, ReturnsVisible and TabBar are hidden from editor member lists and marked
		/// Obsolete, so code that still reads them gets a warning.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("This property is no longer supported since PowerBuilder 12.6.")]
		bool PictureFrame { get; }

		bool PopMenu { get; }
		bool ReadOnly { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Replaced by RichText.ControlCharsVisible property.")]
		bool ReturnsVisible { get; }
		bool RulerBar { get; }
		bool SpacesVisible { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("This property is no longer supported since PowerBuilder 12.6.")]
		bool TabBar { get; }
		bool TabsVisible { get; }
		bool ToolBar { get; }
		bool WordWrap { get; }
	}
}
