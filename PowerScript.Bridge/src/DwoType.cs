namespace PowerScript.Bridge;

/// <summary>
/// DataObject object type values
/// </summary>
public enum DwoType
{
    /// <summary>
    /// 0 Bitmap
    /// </summary>
    Bitmap,

    /// <summary>
    /// 1 Command button
    /// </summary>
    Button,

    /// <summary>
    /// 2 Column
    /// </summary>
    Column,

    /// <summary>
    /// 3 Computed field
    /// </summary>
    Compute,

    /// <summary>
    /// 4 Graph
    /// </summary>
    Graph,

    /// <summary>
    /// 5 Group box
    /// </summary>
    GroupBox,

    /// <summary>
    /// 6 InkPicture
    /// </summary>
    InkPic,

    /// <summary>
    /// 7 Line
    /// </summary>
    Line,

    /// <summary>
    /// 8 OLE but not active OLE
    /// </summary>
    Ole,

    /// <summary>
    /// 9 Ellipse
    /// </summary>
    Ellipse,

    /// <summary>
    /// 10 Rectangle
    /// </summary>
    Rectangle,

    /// <summary>
    /// 11 Report
    /// </summary>
    Report,

    /// <summary>
    /// 12 Rounded rectangle
    /// </summary>
    RoundRectangle,

    /// <summary>
    /// 13 Tableblob
    /// </summary>
    TableBlob,

    /// <summary>
    /// 14 Text
    /// </summary>
    Text,
}
