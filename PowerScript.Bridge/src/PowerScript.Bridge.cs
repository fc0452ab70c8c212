/*
 * Declares the read-only views and editable counterparts of the objects in a layout description:
 * buttons, columns, computes, graphs, groups, shapes, pictures, reports, table blobs and text.
 * IReadOnlyDataObject is the root. It gives a typed read-only list per object kind, the
 * IDwoReadOnlyDataWindow root properties, bands, and name and index lookup. Most object properties
 * are wrapped in DallaVo.Data.IReadOnlyExpressionable<T> rather than held as plain values. Each
 * editable interface inherits its read-only view and redeclares members with new, swapping each
 * read-only wrapper for its editable form and usually adding a setter. Enums for data types, array
 * shapes and result styles close the file.
 */
namespace PowerScript.Bridge
{
    /// <summary>
    /// Read-only view of a button object; position, colour, font and accessibility come from
    /// IDwoReadOnlyControlBase, so only button-specific members are declared here.
    /// </summary>
    public interface IDwoReadOnlyButton : IDwoReadOnlyControlBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        /// <summary>
        /// DefaultPicture, OriginalSize and SuppressEventProcessing are plain bools, while Enabled,
        /// Filename, Text and the sizes are wrapped values, so code reading them must unwrap
        /// through the expressionable interface.
        /// </summary>
        bool DefaultPicture { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> Enabled { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Filename { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        DallaVo.Data.IReadOnlyExpressionable<DwHTextAlignType> HTextAlign { get; }
        bool OriginalSize { get; }
        bool SuppressEventProcessing { get; }
        /// <summary>
        /// TabSequence is a short here and in every other object interface that declares it, so
        /// values compared across object kinds share one range.
        /// </summary>
        short TabSequence { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Text { get; }
        DallaVo.Data.IReadOnlyExpressionable<DwVTextAlignType> VTextAlign { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Width { get; }
    }

    /// <summary>
    /// Read-only view of a data column, with its value type, length, the edit style sub-objects and
    /// layout flags.
    /// </summary>
    public interface IDwoReadOnlyColumn : IDwoReadOnlyControlBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        /// <summary>
        /// ColType is a System.Type, not one of the enums in this file, so type checks on a column
        /// go through reflection types rather than PbDataType.
        /// </summary>
        System.Type ColType { get; }
        int Length { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Accelerator { get; }
        DallaVo.Data.IReadOnlyExpressionable<DwAlignmentType> Alignment { get; }
        /// <summary>
        /// BitmapName is typed as a bool flag, not a string holding a name.
        /// </summary>
        bool BitmapName { get; }
        DallaVo.Data.IReadOnlyExpressionable<DwBorderType> Border { get; }
        IDwReadOnlyCheckBox CheckBox { get; }
        IDwReadOnlyCriteria Criteria { get; }
        /// <summary>
        /// Dddw and Edit come from DallaVo.Data, while the other edit style members (CheckBox,
        /// Ddlb, EditMask, RadioButtons, RichEdit and others) are interfaces resolved in this
        /// namespace.
        /// </summary>
        DallaVo.Data.IDwReadOnlyDddw Dddw { get; }
        IDwReadOnlyDdlb Ddlb { get; }
        DallaVo.Data.IDwReadOnlyEdit Edit { get; }
        IDwReadOnlyEditMask EditMask { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Format { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        bool HeightAutoSize { get; }
        IDwReadOnlyHtml Html { get; }
        IDwReadOnlyInk Ink { get; }
        IDwReadOnlyInkEdit InkEdit { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> Mutiline { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> Protect { get; }
        IDwReadOnlyRadioButtons RadioButtons { get; }
        IDwReadOnlyRichEdit RichEdit { get; }
        bool RightToLeft { get; }
        /// <summary>
        /// Row_In_Detail is a plain int, so unlike X, Y, Height and Width it cannot be read as a
        /// wrapped value.
        /// </summary>
        int Row_In_Detail { get; }
        short TabSequence { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Width { get; }
        /// <summary>
        /// WidthAutoSize is a plain enum, while the rich-text variant below is wrapped as a bool.
        /// </summary>
        DwWidthAutoSizeType WidthAutoSize { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> RichTextWidthAutoSize { get; }
    }

    /// <summary>
    /// Read-only view of a computed field; it shares the text-display members of a column
    /// (alignment, border, format, HTML, autosize) but has an expression in place of a column type.
    /// </summary>
    public interface IDwoReadOnlyCompute : IDwoReadOnlyControlBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        DallaVo.Data.IReadOnlyExpressionable<DwAlignmentType> Alignment { get; }
        DallaVo.Data.IReadOnlyExpressionable<DwBorderType> Border { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> Enabled { get; }
        bool FocusRectangle { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Format { get; }
        /// <summary>
        /// Expression is the one member in this group wrapped as object, so its result type is not
        /// fixed when this interface is compiled and readers must cast it themselves.
        /// </summary>
        DallaVo.Data.IReadOnlyExpressionable<object> Expression { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        bool HeightAutoSize { get; }
        IDwReadOnlyHtml Html { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> Mutiline { get; }
        short TabSequence { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Width { get; }
        DwWidthAutoSizeType WidthAutoSize { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> RichTextWidthAutoSize { get; }
    }

    /// <summary>
    /// Shared base of the control-like objects: button, column, compute, group box and text all
    /// derive from it. Because X and Y live here, those five interfaces don't redeclare a position.
    /// Graph, ink picture, OLE object, picture, report and table blob derive from IDwoReadOnlyBase
    /// instead.
    /// </summary>
    public interface IDwoReadOnlyControlBase : IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        DallaVo.Data.IReadOnlyExpressionable<string> AccessibleDescription { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> AccessibleName { get; }
        DallaVo.Data.IReadOnlyExpressionable<DwAccessibleRole> AccessibleRole { get; }
        IDwReadOnlyBackground Background { get; }
        /// <summary>
        /// Color is a wrapped int, unlike IDwoReadOnlyDataWindow.Color, which is a plain int.
        /// </summary>
        DallaVo.Data.IReadOnlyExpressionable<int> Color { get; }
        IDwReadOnlyFont Font { get; }
        DallaVo.Data.IReadOnlyExpressionable<short> Transparency { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> X { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Y { get; }
    }

    /// <summary>
    /// Root layout properties of the whole description. This interface does not derive from
    /// IDwoReadOnly, so it is not an element and is reached through IReadOnlyDataObject.DataWindow
    /// instead of through the object lists.
    /// </summary>
    public interface IDwoReadOnlyDataWindow
    {
        DallaVo.Data.IDwReadOnlyTable Table { get; }
        IDwReadOnlyTextBand Header { get; }
        IDwReadOnlyBand Summary { get; }
        IDwReadOnlyTextBand Footer { get; }
        IDwReadOnlyTextBand Detail { get; }
        IDwReadOnlyCrosstab Crosstab { get; }

        /// <summary>
        /// Each member marked this way is hidden from editor completion by
        /// EditorBrowsableState.Never and carries Obsolete, so code that still reads it is flagged
        /// at build time but keeps working.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Obsolete("The Web DataWindow technology is obsolete.")]
        IDwReadOnlyCssGen CssGen { get; }

        IDwReadOnlyExport Export { get; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Obsolete("The Web DataWindow technology is obsolete.")]
        IDwReadOnlyHtmlTable HtmlTable { get; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Obsolete("The Web DataWindow technology is obsolete.")]
        IDwReadOnlyHtmlGen HtmlGen { get; }

        IDwReadOnlyImport Import { get; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Obsolete("The Web DataWindow technology is obsolete.")]
        IDwReadOnlyJsGen JsGen { get; }

        IDwReadOnlySparse Sparse { get; }
        IDwReadOnlyTree Tree { get; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Obsolete("The Web DataWindow technology is obsolete.")]
        IDwReadOnlyXhtmlGen XhtmlGen { get; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Obsolete("The Web DataWindow technology is obsolete.")]
        IDwReadOnlyXmlGen XmlGen { get; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Obsolete("The Web DataWindow technology is obsolete.")]
        IDwReadOnlyXsltGen XsltGen { get; }

        DwBrushModeType BrushMode { get; }
        int Color { get; }
        IDwReadOnlyData Data { get; }
        IDwReadOnlyGradient Gradient { get; }
        IDwReadOnlyGrid Grid { get; }
        IDwReadOnlyHelp Help { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> HideGrayLine { get; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Obsolete("The Web DataWindow technology is obsolete.")]
        DallaVo.Data.IReadOnlyExpressionable<bool> HtmlDw { get; }

        IDwReadOnlyLabel Label { get; }
        IDwReadOnlyPicture Picture { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Pointer { get; }
        IDwReadOnlyPrint Print { get; }
        /// <summary>
        /// Processing is typed as DallaVo.Data.DwStyle, so the presentation style is read from here
        /// rather than from any per-object member.
        /// </summary>
        DallaVo.Data.DwStyle Processing { get; }
        IDwReadOnlyRichText RichText { get; }
        IDwReadOnlyRowProperty Row { get; }
        /// <summary>
        /// Rows_Per_Detail is a plain int on the root, next to the per-column Row_In_Detail.
        /// </summary>
        int Rows_Per_Detail { get; }
        IDwReadOnlySelected Selected { get; }
        bool ShowBackColorOnXP { get; }
        int Timer_Interval { get; }
        short Transparency { get; }
        DwUnits Units { get; }
        /// <summary>
        /// Syntax is a plain string beside the structured members. Nothing in this interface ties
        /// the two together, so callers shouldn't assume they are kept in step.
        /// </summary>
        string Syntax { get; }
        /// <summary>
        /// Objects exposes elements through the base IDwoReadOnly, so callers who need
        /// kind-specific members must cast or use the typed lists on IReadOnlyDataObject.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<IDwoReadOnly> Objects { get; }
    }

    /// <summary>
    /// Read-only view of a graph object; it derives from IDwoReadOnlyBase, so it declares its own
    /// Color, Height and TabSequence rather than inheriting control members.
    /// </summary>
    public interface IDwoReadOnlyGraph : IDwoReadOnlyBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        DallaVo.Data.IReadOnlyExpressionable<int> BackColor { get; }
        /// <summary>
        /// Category, Series and Values all use IDwReadOnlyAxis, so one axis type serves all three
        /// axes and code handling one axis can handle the others.
        /// </summary>
        IDwReadOnlyAxis Category { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Color { get; }
        DallaVo.Data.IReadOnlyExpressionable<short> Depth { get; }
        DallaVo.Data.IReadOnlyExpressionable<short> Elevation { get; }
        bool FocusRectangle { get; }
        DwGraphType GraphType { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        IDwReadOnlyLegend Legend { get; }
        DallaVo.Data.IReadOnlyExpressionable<short> OverlapPercent { get; }
        DallaVo.Data.IReadOnlyExpressionable<short> Perspective { get; }
        IDwReadOnlyPie Pie { get; }
        /// <summary>
        /// PlotNullData, Range and Render3D are plain values, while angle-like settings such as
        /// Depth, Elevation, Perspective and Rotation are wrapped shorts.
        /// </summary>
        bool PlotNullData { get; }
        short Range { get; }
        bool Render3D { get; }
        DallaVo.Data.IReadOnlyExpressionable<short> Rotation { get; }
        IDwReadOnlyAxis Series { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> ShadeColor { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> SizeToDisplay { get; }
        DallaVo.Data.IReadOnlyExpressionable<short> Spacing { get; }
        short TabSequence { get; }
        IDwReadOnlyTitle Title { get; }
        IDwReadOnlyAxis Values { get; }
    }

    /// <summary>
    /// Read-only view of a grouping level, with its grouping keys, paging flags, sort and header
    /// and trailer bands.
    /// </summary>
    public interface IDwoReadOnlyGroup : IDwoReadOnlyBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        /// <summary>
        /// By is an ordered list of wrapped object values, one per grouping key. Like
        /// Compute.Expression, each item's type is left open.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<DallaVo.Data.IReadOnlyExpressionable<object>> By { get; }
        bool NewPage { get; }
        bool ResetPageCount { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Sort { get; }
        IDwReadOnlyBand Header { get; }
        IDwReadOnlyBand Trailer { get; }
    }

    /// <summary>
    /// Read-only view of a group box; it adds border, size, direction and caption to the control
    /// base.
    /// </summary>
    public interface IDwoReadOnlyGroupBox : IDwoReadOnlyControlBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        DallaVo.Data.IReadOnlyExpressionable<DwBorderType> Border { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        bool RightToLeft { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Text { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Width { get; }
    }

    /// <summary>
    /// Read-only view of an ink picture; BackImage is a plain string while KeyClause and Table are
    /// wrapped strings.
    /// </summary>
    public interface IDwoReadOnlyInkPicture : IDwoReadOnlyBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        string BackImage { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        IDwReadOnlyInk Ink { get; }
        IDwReadOnlyInkPic InkPic { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> KeyClause { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Table { get; }
    }

    /// <summary>
    /// Read-only view of a straight line: it is placed by two endpoints (X1,Y1) and (X2,Y2) instead
    /// of X, Y, Width and Height.
    /// </summary>
    public interface IDwoReadOnlyLine : IDwoReadOnlyLineBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        IDwReadOnlyPen Pen { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> X1 { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> X2 { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Y1 { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Y2 { get; }
    }

    /// <summary>
    /// Shared base of the line and the closed shapes. It adds only Background, so each shape
    /// declares its own geometry and pen.
    /// </summary>
    public interface IDwoReadOnlyLineBase : IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        IDwReadOnlyBackground Background { get; }
    }

    /// <summary>
    /// Read-only collection of one kind of layout object, addressable by position or by name.
    /// </summary>
    public interface IDwoReadOnlyList<TDwo> : System.Collections.Generic.IEnumerable<TDwo> where TDwo : IDwoReadOnly
    {
        TDwo this[int index] { get; }
        /// <summary>
        /// The string indexer and Find both look up by name; Exists answers whether the name is
        /// present, and the interface leaves to each implementation what the other two do for an
        /// unknown name.
        /// </summary>
        TDwo this[string name] { get; }

        TDwo Find(string name);
        bool Exists(string name);
        /// <summary>
        /// FindByBand filters by band type and level; level defaults to 0, so a call with only a
        /// band type asks for level 0, not for every level.
        /// </summary>
        System.Collections.Generic.IEnumerable<TDwo> FindByBand(DwBandType bandType, int level = 0);
    }

    /// <summary>
    /// Read-only view of an OLE object: activation, contents, display, link updates and a binary
    /// index.
    /// </summary>
    public interface IDwoReadOnlyOleObject : IDwoReadOnlyBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        DallaVo.Data.IReadOnlyExpressionable<DwOleActivationType> Activation { get; }
        short BinaryIndex { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> ClientName { get; }
        /// <summary>
        /// ContentsAllowed, DisplayType and LinkUpdateOptions are plain enums, while Activation is
        /// wrapped, so only Activation is read through the expressionable interface.
        /// </summary>
        DwOleContentType ContentsAllowed { get; }
        DwOleDisplayType DisplayType { get; }
        bool FocusRectangle { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> GroupBy { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        DwOleLinkUpdateType LinkUpdateOptions { get; }
        short Range { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> SizeToDisplay { get; }
        short TabSequence { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Target { get; }
    }

    /// <summary>
    /// Read-only view of an oval; it repeats the brush, pen and X, Y, Width, Height set that the
    /// rectangle declares.
    /// </summary>
    public interface IDwoReadOnlyOval : IDwoReadOnlyLineBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        IDwReadOnlyBrush Brush { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        IDwReadOnlyPen Pen { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Width { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> X { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Y { get; }
    }

    /// <summary>
    /// Read-only view of a picture object; Transparency is wrapped here, but TransparentColor is a
    /// plain int.
    /// </summary>
    public interface IDwoReadOnlyPicture : IDwoReadOnlyBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        DallaVo.Data.IReadOnlyExpressionable<string> Filename { get; }
        bool FocusRectangle { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        IDwReadOnlyHtml Html { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> Invert { get; }
        bool OriginalSize { get; }
        short TabSequence { get; }
        DallaVo.Data.IReadOnlyExpressionable<short> Transparency { get; }
        int TransparentColor { get; }
    }

    /// <summary>
    /// Read-only view of a rectangle, with the same members as IDwoReadOnlyOval.
    /// </summary>
    public interface IDwoReadOnlyRectangle : IDwoReadOnlyLineBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        IDwReadOnlyBrush Brush { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        IDwReadOnlyPen Pen { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Width { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> X { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Y { get; }
    }

    /// <summary>
    /// Read-only view of a nested report object, naming its data object and criteria as plain
    /// strings.
    /// </summary>
    public interface IDwoReadOnlyReport : IDwoReadOnlyBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        string Criteria { get; }
        string DataObject { get; }
        bool FocusRectangle { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        bool HeightAutoSize { get; }
        /// <summary>
        /// Nest_Arguments is an ordered, read-only list of strings, so items cannot be changed
        /// through this view.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<string> Nest_Arguments { get; }
        bool NewPage { get; }
        bool ShowBackground { get; }
        short TabSequence { get; }
        bool Trail_Footer { get; }
    }

    /// <summary>
    /// Read-only view of a rounded rectangle: the rectangle members plus EllipseHeight and
    /// EllipseWidth.
    /// </summary>
    public interface IDwoReadOnlyRoundRectangle : IDwoReadOnlyLineBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        IDwReadOnlyBrush Brush { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> EllipseHeight { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> EllipseWidth { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        IDwReadOnlyPen Pen { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Width { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> X { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Y { get; }
    }

    /// <summary>
    /// Read-only view of a table blob, with its client, key clause, OLE class, template, file type
    /// and table.
    /// </summary>
    public interface IDwoReadOnlyTableBlob : IDwoReadOnlyBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        DallaVo.Data.IReadOnlyExpressionable<string> ClientName { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        short ID { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> KeyClause { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> OLEClass { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Template { get; }
        bool FocusRectangle { get; }
        /// <summary>
        /// FileType is typed from DallaVo.Data and is a plain value, while Table, KeyClause,
        /// Template and OLEClass are wrapped strings.
        /// </summary>
        DallaVo.Data.DwFileType FileType { get; }
        short TabSequence { get; }
        bool HeightAutoSize { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Table { get; }
    }

    /// <summary>
    /// Read-only view of a text object; it adds alignment, border, size, HTML and the displayed
    /// text to the control base.
    /// </summary>
    public interface IDwoReadOnlyText : IDwoReadOnlyControlBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw
    {
        DallaVo.Data.IReadOnlyExpressionable<DwAlignmentType> Alignment { get; }
        DallaVo.Data.IReadOnlyExpressionable<DwBorderType> Border { get; }
        DallaVo.Data.IReadOnlyExpressionable<bool> Enabled { get; }
        bool FocusRectangle { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Height { get; }
        bool HeightAutoSize { get; }
        IDwReadOnlyHtml Html { get; }
        short TabSequence { get; }
        DallaVo.Data.IReadOnlyExpressionable<string> Text { get; }
        DallaVo.Data.IReadOnlyExpressionable<int> Width { get; }
    }

    /// <summary>
    /// Editable rectangle. Its members hide the read-only ones with new and return editable
    /// wrappers such as IExpressionable and IDwBrush.
    /// </summary>
    public interface IDwoRectangle : IDwoReadOnlyRectangle, IDwoReadOnlyLineBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw,
        IDwoLineBase<IDwoRectangle>, IDwo<IDwoRectangle>, DallaVo.Data.IDwoElement<IDwoRectangle>, DallaVo.Data.IDwNode<IDwoRectangle>, DallaVo.Data.IDw<IDwoRectangle>
    {
        new IDwBrush Brush { get; set; }
        new DallaVo.Data.IExpressionable<int> Height { get; set; }
        /// <summary>
        /// Pen and Width have no setter here, so through this interface they can only be changed
        /// through the returned objects, not replaced; Brush, Height, X and Y can be replaced.
        /// </summary>
        new IDwPen Pen { get; }
        new DallaVo.Data.IExpressionable<int> Width { get; }
        new DallaVo.Data.IExpressionable<int> X { get; set; }
        new DallaVo.Data.IExpressionable<int> Y { get; set; }
    }

    /// <summary>
    /// Editable counterpart of IDwoReadOnlyReport that also carries DallaVo.Data.IReportMeta. Every
    /// redeclared member is settable, unlike the rectangle shapes.
    /// </summary>
    public interface IDwoReport : IDwoReadOnlyReport, IDwoReadOnlyBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw,
        IDwoBase<IDwoReport>, IDwo<IDwoReport>, DallaVo.Data.IDwoElement<IDwoReport>, DallaVo.Data.IDwNode<IDwoReport>, DallaVo.Data.IDw<IDwoReport>,
        DallaVo.Data.IReportMeta, DallaVo.Data.IDw<DallaVo.Data.IReportMeta>
    {
        /// <summary>
        /// Criteria and DataObject are plain strings with setters, so assigning them replaces the
        /// value outright with no wrapper in between.
        /// </summary>
        new string Criteria { get; set; }
        new string DataObject { get; set; }
        new bool FocusRectangle { get; set; }
        new DallaVo.Data.IExpressionable<int> Height { get; set; }
        new bool HeightAutoSize { get; set; }
        /// <summary>
        /// The setter takes a whole IReadOnlyList, so arguments change by assigning a new list, not
        /// by editing items of the current one.
        /// </summary>
        new System.Collections.Generic.IReadOnlyList<string> Nest_Arguments { get; set; }
        new bool NewPage { get; set; }
        new bool ShowBackground { get; set; }
        new short TabSequence { get; set; }
        new bool Trail_Footer { get; set; }
    }

    /// <summary>
    /// Editable rounded rectangle; unlike IDwoRectangle, Pen has a setter here, while Width is
    /// still get-only.
    /// </summary>
    public interface IDwoRoundRectangle : IDwoReadOnlyRoundRectangle, IDwoReadOnlyLineBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw,
        IDwoLineBase<IDwoRoundRectangle>, IDwo<IDwoRoundRectangle>, DallaVo.Data.IDwoElement<IDwoRoundRectangle>, DallaVo.Data.IDwNode<IDwoRoundRectangle>, DallaVo.Data.IDw<IDwoRoundRectangle>
    {
        new IDwBrush Brush { get; set; }
        new DallaVo.Data.IExpressionable<int> EllipseHeight { get; set; }
        new DallaVo.Data.IExpressionable<int> EllipseWidth { get; set; }
        new DallaVo.Data.IExpressionable<int> Height { get; set; }
        new IDwPen Pen { get; set; }
        /// <summary>
        /// Width can only be changed through the returned IExpressionable, not replaced.
        /// </summary>
        new DallaVo.Data.IExpressionable<int> Width { get; }
        new DallaVo.Data.IExpressionable<int> X { get; set; }
        new DallaVo.Data.IExpressionable<int> Y { get; set; }
    }

    /// <summary>
    /// Editable counterpart of IDwoReadOnlyTableBlob that also carries DallaVo.Data.ITableBlobMeta;
    /// every member it redeclares gains a setter.
    /// </summary>
    public interface IDwoTableBlob : IDwoReadOnlyTableBlob, IDwoReadOnlyBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw,
        IDwoBase<IDwoTableBlob>, IDwo<IDwoTableBlob>, DallaVo.Data.IDwoElement<IDwoTableBlob>, DallaVo.Data.IDwNode<IDwoTableBlob>, DallaVo.Data.IDw<IDwoTableBlob>,
        DallaVo.Data.ITableBlobMeta, DallaVo.Data.IDw<DallaVo.Data.ITableBlobMeta>
    {
        new DallaVo.Data.IExpressionable<string> ClientName { get; set; }
        new DallaVo.Data.IExpressionable<int> Height { get; set; }
        /// <summary>
        /// ID is a plain short with a setter, so it can be reassigned directly.
        /// </summary>
        new short ID { get; set; }
        new DallaVo.Data.IExpressionable<string> KeyClause { get; set; }
        new DallaVo.Data.IExpressionable<string> OLEClass { get; set; }
        new DallaVo.Data.IExpressionable<string> Template { get; set; }
        new bool FocusRectangle { get; set; }
        new DallaVo.Data.DwFileType FileType { get; set; }
        new short TabSequence { get; set; }
        new bool HeightAutoSize { get; set; }
        /// <summary>
        /// Table, ClientName, KeyClause, OLEClass and Template each take a whole
        /// IExpressionable&lt;string&gt; when set.
        /// </summary>
        new DallaVo.Data.IExpressionable<string> Table { get; set; }
    }

    /// <summary>
    /// Editable text object; every member it redeclares gains a setter and an editable type.
    /// </summary>
    public interface IDwoText : IDwoReadOnlyText, IDwoReadOnlyControlBase, IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw,
        IDwoControlBase<IDwoText>, IDwo<IDwoText>, DallaVo.Data.IDwoElement<IDwoText>, DallaVo.Data.IDwNode<IDwoText>, DallaVo.Data.IDw<IDwoText>
    {
        new DallaVo.Data.IExpressionable<DwAlignmentType> Alignment { get; set; }
        new DallaVo.Data.IExpressionable<DwBorderType> Border { get; set; }
        new DallaVo.Data.IExpressionable<bool> Enabled { get; set; }
        new bool FocusRectangle { get; set; }
        new DallaVo.Data.IExpressionable<int> Height { get; set; }
        new bool HeightAutoSize { get; set; }
        /// <summary>
        /// Html switches from IDwReadOnlyHtml to the editable IDwHtml, so both the whole settings
        /// object and its contents can change.
        /// </summary>
        new IDwHtml Html { get; set; }
        new short TabSequence { get; set; }
        /// <summary>
        /// Text takes a whole IExpressionable&lt;string&gt;.
        /// </summary>
        new DallaVo.Data.IExpressionable<string> Text { get; set; }
        new DallaVo.Data.IExpressionable<int> Width { get; set; }
    }

    /// <summary>
    /// Common settable members of every editable layout object, with TDwo as the concrete editable
    /// type passed to the generic DallaVo.Data base interfaces.
    /// </summary>
    public interface IDwo<TDwo> : IDwoReadOnly, DallaVo.Data.IReadOnlyDwoElement, DallaVo.Data.IDw,
        DallaVo.Data.IDwoElement<TDwo>, DallaVo.Data.IDwNode<TDwo>, DallaVo.Data.IDw<TDwo> where TDwo : DallaVo.Data.IDwNode<TDwo>
    {
        /// <summary>
        /// Band and Level place an object, the same pair that IDwoReadOnlyList.FindByBand filters
        /// on. The constraint on TDwo makes it the editable interface itself, as in IDwoText :
        /// IDwo&lt;IDwoText&gt;.
        /// </summary>
        DwBandType Band { get; set; }
        int Level { get; set; }
        bool Moveable { get; set; }
        bool Resizeable { get; set; }
        /// <summary>
        /// HideSnaked, Pointer, SlideLeft, SlideUp, Tag and Visible are wrapped and settable, while
        /// Band, Level, Moveable and Resizeable are plain values.
        /// </summary>
        DallaVo.Data.IExpressionable<short> HideSnaked { get; set; }
        DallaVo.Data.IExpressionable<string> Pointer { get; set; }
        DallaVo.Data.IExpressionable<bool> SlideLeft { get; set; }
        DallaVo.Data.IExpressionable<DwSlideUpType> SlideUp { get; set; }
        DallaVo.Data.IExpressionable<string> Tag { get; set; }
        IDwTooltip Tooltip { get; set; }
        DallaVo.Data.IExpressionable<bool> Visible { get; set; }
    }

    /// <summary>
    /// Internal untyped getter and setter over one property, passing values as object?, so any
    /// runtime type or null can be handed in and the implementation decides what it accepts.
    /// </summary>
    internal interface IPropertyAccessor
    {
        object? GetValue();
        void SetValue(object? value);
    }

    /// <summary>
    /// Read-only root of a loaded description, joining release info, DataWindow root properties,
    /// bands and one typed list per object kind.
    /// </summary>
    public interface IReadOnlyDataObject : DallaVo.Data.IDw, DallaVo.Data.IDwMeta, System.ICloneable<DallaVo.Data.IDwMeta>
    {
        IDwRelease Release { get; }
        IDwoReadOnlyDataWindow DataWindow { get; }
        IDwoReadOnlyList<IDwoReadOnlyGroup> Groups { get; }
        IDwoReadOnlyList<IDwoReadOnlyColumn> Columns { get; }
        IDwoReadOnlyList<IDwoReadOnlyCompute> Computes { get; }
        IDwoReadOnlyList<IDwoReadOnlyButton> Buttons { get; }
        IDwoReadOnlyList<IDwoReadOnlyGraph> Graphs { get; }
        IDwoReadOnlyList<IDwoReadOnlyGroupBox> GroupBoxes { get; }
        IDwoReadOnlyList<IDwoReadOnlyInkPicture> InkPictures { get; }
        IDwoReadOnlyList<IDwoReadOnlyLine> Lines { get; }
        IDwoReadOnlyList<IDwoReadOnlyOval> Ovals { get; }
        IDwoReadOnlyList<IDwoReadOnlyOleObject> OleObjects { get; }
        IDwoReadOnlyList<IDwoReadOnlyPicture> Pictures { get; }
        IDwoReadOnlyList<IDwoReadOnlyRectangle> Rectangles { get; }
        IDwoReadOnlyList<IDwoReadOnlyReport> Reports { get; }
        IDwoReadOnlyList<IDwoReadOnlyRoundRectangle> RoundRectangles { get; }
        IDwoReadOnlyList<IDwoReadOnlyText> Texts { get; }
        IDwoReadOnlyList<IDwoReadOnlyTableBlob> TableBlobs { get; }
        IDwReadOnlyBands Bands { get; }
        /// <summary>
        /// Nested is a plain flag on the root object.
        /// </summary>
        bool Nested { get; }

        string[] GetChildNames();
        /// <summary>
        /// Both indexers return the base IDwoReadOnly, so, as with DataWindow.Objects,
        /// kind-specific members need a cast or the typed lists above.
        /// </summary>
        IDwoReadOnly this[string name] { get; }
        IDwoReadOnly this[int index] { get; }

        /// <summary>
        /// SrdPath is nullable, so callers must handle null before using it as a path.
        /// </summary>
        string? SrdPath { get; }
    }

    /// <summary>
    /// Shapes of array that the code distinguishes: bounded with one or two dimensions, or
    /// unbounded with one; there is no unbounded two-dimensional kind.
    /// </summary>
    internal enum PbArrayKind
    {
        OneDimensionBounded,
        TwoDimensionBounded,
        OneDimensionUnbounded
    }

    /// <summary>
    /// Data type codes with every value set explicitly, so adding or reordering members must keep
    /// the existing numbers, which casts to and from int depend on.
    /// </summary>
    public enum PbDataType
    {
        /// <summary>
        /// Any is 0, so default(PbDataType) and an unset field read as Any, not Unknown, which is
        /// 24.
        /// </summary>
        Any = 0,
        Boolean = 1,
        Char = 2,
        Date = 3,
        DateTime = 4,
        Decimal = 5,
        Double = 6,
        Int = 7,
        Long = 8,
        Real = 9,
        String = 10,
        Time = 11,
        UInt = 12,
        ULong = 13,
        Binary = 14,
        Object = 15,
        Array = 16,
        Cursor = 17,
        Proc = 18,
        LongLong = 19,
        Byte = 20,
        SByte = 21,
        ULongLong = 22,
        Enum = 23,
        Unknown = 24,
    }

    /// <summary>
    /// Two result styles; Flags is 0 and so is the default value of an unset field.
    /// </summary>
    public enum PbResultStyle
    {
        Flags = 0,
        AffectedRows = 1,
    }
}
