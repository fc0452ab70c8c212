using System.ComponentModel;

namespace DallaVo.Data;

/// <summary>
/// Row buffers: rows shown, rows filtered out, and deleted rows held for saving.
/// </summary>
public enum DwBuffer
{
    Primary,

    Filter,

    /// <summary>
    /// Deletedが取り出せる
    /// </summary>
    Delete
}

public enum DwFontCase
{
    Any,

    Upper,

    Lower
}

public enum DwFileType
{
    /// <summary>
    /// Rich Text Format
    /// </summary>
    Rtf,

    Img,

    Xps
}

public enum DwRowAction
{
    Add,

    Delete,

    Modify
}

/// <summary>
/// Which columns go into the WHERE clause of an update.
/// </summary>
public enum DwUpdateWhere
{
    KeyColumns,

    KeyAndUpdatableColumns,

    KeyAndModifiedColumns
}

/// <summary>
/// Node kinds of a layout source; members with a Description map to the file name it gives.
/// </summary>
public enum DwNodeType
{
    /// <summary>
    /// No node type document
    /// </summary>
    Unknow,

    /// <summary>
    /// PBExportHeader
    /// </summary>
    PBExportHeader,

    /// <summary>
    /// PBExportComments
    /// </summary>
    PBExportComments,

    /// <summary>
    /// Release
    /// </summary>
    Release,

    /// <summary>
    /// Datawindow
    /// </summary>
    DataWindow,

    /// <summary>
    /// Header
    /// </summary>
    Header,

    /// <summary>
    /// Summary
    /// </summary>
    Summary,

    /// <summary>
    /// Footer
    /// </summary>
    Footer,

    /// <summary>
    /// Detail
    /// </summary>
    Detail,

    /// <summary>
    /// Group
    /// </summary>
    Group,

    /// <summary>
    /// Table
    /// </summary>
    Table,

    /// <summary>
    /// Data
    /// </summary>
    Data,

    /// <summary>
    /// Bitmap
    /// </summary>
    Bitmap,

    /// <summary>
    /// Button
    /// </summary>
    Button,

    /// <summary>
    /// Text
    /// </summary>
    Text,

    /// <summary>
    /// Column
    /// </summary>
    Column,

    /// <summary>
    /// Compute
    /// </summary>
    Compute,

    /// <summary>
    /// Graph
    /// </summary>
    Graph,

    /// <summary>
    /// GroupBox
    /// </summary>
    GroupBox,

    /// <summary>
    /// InkPic
    /// </summary>
    InkPic,

    /// <summary>
    /// Line
    /// </summary>
    Line,

    /// <summary>
    /// Ole 2.0
    /// </summary>
    Ole,

    /// <summary>
    /// Ellipse
    /// </summary>
    Ellipse,

    /// <summary>
    /// Rectangle
    /// </summary>
    Rectangle,

    /// <summary>
    /// Report
    /// </summary>
    Report,

    /// <summary>
    /// RoundRectangle
    /// </summary>
    RoundRectangle,

    /// <summary>
    /// TableBlob
    /// </summary>
    TableBlob,

    /// <summary>
    /// CssGen
    /// </summary>
    CssGen,

    /// <summary>
    /// Crosstab
    /// </summary>
    Crosstab,

    /// <summary>
    /// Xml Export file
    /// </summary>
    [Description("export.xml")] ExportXml,

    /// <summary>
    /// Pdf Export file
    /// </summary>
    [Description("export.pdf")] ExportPdf,

    /// <summary>
    /// XHTML Export file
    /// </summary>
    [Description("export.xhtml")] ExportXhtml,

    /// <summary>
    /// Import Xml file
    /// </summary>
    [Description("import.xml")] ImportXml,

    /// <summary>
    /// HtmlTable
    /// </summary>
    HtmlTable,

    /// <summary>
    /// HtmlGen
    /// </summary>
    HtmlGen,

    /// <summary>
    /// JS
    /// </summary>
    JsGen,

    /// <summary>
    /// Level
    /// </summary>
    Level,

    /// <summary>
    /// Sparse
    /// </summary>
    Sparse,

    /// <summary>
    /// Template
    /// </summary>
    Template,

    /// <summary>
    /// Tree
    /// </summary>
    Tree,

    /// <summary>
    /// XHTML
    /// </summary>
    XhtmlGen,

    /// <summary>
    /// XML
    /// </summary>
    XmlGen,

    /// <summary>
    /// XSLT
    /// </summary>
    XsltGen
}

public enum DwStyle
{
    Default,

    Grid,

    Label,

    Graph,

    Crosstab,

    Composite,

    OLE,

    RichText,

    TreeView,

    TreeViewWithGrid
}

public enum DwEditStyle
{
    Edit,

    CheckBox,

    Dddw,

    Ddlb,

    EditMask,

    InkEdit,

    RadioButtons,

    RichEdit
}

public enum DwUpdateAction
{
    Insert,

    Delete,

    Update
}

/// <summary>
/// Event handler taking two contravariant arguments.
/// </summary>
public delegate void DwEventHandler<in T1, in T2>(T1 arg1, T2 arg2);

/// <summary>
/// Where an argument value comes from; UnUsed marks one that takes no value.
/// </summary>
public enum DwArgumentSource
{
    Column,
    Compute,
    Expression,
    UnUsed
}
