/*
 * Read-only picture settings: file and mode as plain values, with clip and scale as nested
 * read-only objects.
 */
namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyPicture // Picture
	{
		// Read-only properties from Picture
		IDwReadOnlyPictureClip Clip { get; }
		string File { get; }
		DwPictureModel Mode { get; }
		IDwReadOnlyPictureScale Scale { get; }
		short Tranparency { get; }
	}
}
