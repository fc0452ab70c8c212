/*
 * Read-only access to data as plain strings in several text forms.
 */
using System.ComponentModel;

namespace PowerScript.Bridge
{
	#region ReadOnlyData interface

	public partial interface IDwReadOnlyData // Data
	{
		// Read-only properties from Data
		string Value { get; }

		/// <summary>
		/// The four members carrying this attribute pair are hidden from editor member lists and
		/// marked Obsolete, so code that still reads them gets a warning.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Obsolete("The Web DataWindow technology is obsolete.")]
		string Html { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Obsolete("The Web DataWindow technology is obsolete.")]
		string HtmlTable { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Obsolete("The Web DataWindow technology is obsolete.")]
		string Xhtml { get; }

		/// <summary>
		/// Xml, XmlDtd and XmlSchema carry no such attributes and stay usable, as do Value and
		/// Xslfo.
		/// </summary>
		string Xml { get; }

		string XmlDtd { get; }

		string XmlSchema { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Obsolete("The Web DataWindow technology is obsolete.")]
		string XmlWeb { get; }

		string Xslfo { get; }
	}

	#endregion
}
