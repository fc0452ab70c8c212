/*
 * Read-only InkPic settings as plain values: collection, edit and eraser modes, eraser width and
 * X/Y margins as ushort, a back color and a picture size mode.
 */
namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyInkPic // InkPic
	{
		// Read-only properties from InkPic
		bool AutoErase { get; }
		int BackColor { get; }
		DwInkCollectionMode CollectionMode { get; }
		bool DynamicRendering { get; }
		DwInkEditMode EditMode { get; }
		DwInkEraserMode EraserMode { get; }
		ushort EraserWidth { get; }
		bool HighContrastInk { get; }
		bool InkEnabled { get; }
		ushort MarginX { get; }
		ushort MarginY { get; }
		DwInkPictureSizeMode PictureSizeMode { get; }
	}
}
