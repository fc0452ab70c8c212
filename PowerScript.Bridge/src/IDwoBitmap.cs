namespace PowerScript.Bridge;

/// <summary>
/// Editable bitmap object; it adds nothing to the control base.
/// </summary>
public interface IDwoBitmap : IDwoControlBase<IDwoBitmap>
{
}
