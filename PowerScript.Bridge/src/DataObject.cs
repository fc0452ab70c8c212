using System;
using System.Linq;
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge;

/// <summary>
/// A DataWindow definition read from its source: the window with its bands and every object kind
/// in a typed list. As an IDwMeta, its columns, computes, groups, reports, table blobs and ink
/// pictures are these same objects.
/// </summary>
public class DataObject : DwMeta, IDataObject
{
    public DataObject(string name, Type modelType)
    {
        Name = name;
        ModelType = modelType;
        // Expressions of every object resolve against this definition.
        ExprManager = new DwExpressionManager(this);
        Release = new DwRelease(ExprManager);
        DataWindow = new DwoDataWindow(ExprManager) { Parent = this };
        Groups = new DwoList<IDwoGroup>(ExprManager);
        Columns = new DwoList<IDwoColumn>(ExprManager);
        Computes = new DwoList<IDwoCompute>(ExprManager);
        Buttons = new DwoList<IDwoButton>(ExprManager);
        GroupBoxes = new DwoList<IDwoGroupBox>(ExprManager);
        Graphs = new DwoList<IDwoGraph>(ExprManager);
        InkPictures = new DwoList<IDwoInkPicture>(ExprManager);
        Lines = new DwoList<IDwoLine>(ExprManager);
        Ovals = new DwoList<IDwoOval>(ExprManager);
        OleObjects = new DwoList<IDwoOleObject>(ExprManager);
        Pictures = new DwoList<IDwoPicture>(ExprManager);
        Rectangles = new DwoList<IDwoRectangle>(ExprManager);
        Reports = new DwoList<IDwoReport>(ExprManager);
        RoundRectangles = new DwoList<IDwoRoundRectangle>(ExprManager);
        Texts = new DwoList<IDwoText>(ExprManager);
        TableBlobs = new DwoList<IDwoTableBlob>(ExprManager);
    }

    /// <summary>
    /// A definition whose source file is srdPath; DataWindow.Syntax reads that file.
    /// </summary>
    public DataObject(string name, string srdPath) : this(name, (Type)null)
    {
        SrdPath = srdPath;
    }

    /// <summary>
    /// A definition parsed from its syntax, with a dynamic model made from its table columns, so a
    /// DataStore can retrieve and save through it.
    /// </summary>
    public DataObject(string syntax) : this(null, typeof(DynamicModel))
    {
        new DataObjectParser().TryParse(syntax, this);
        CreateModelFactory();
        // Key, identity, mapping and update settings of the table go to the model.
        new DwModelMetaBuilder(((DwDynamicModelMeta)ModelMeta).ModelBuilder).Build(this);
    }

    /// <summary>
    /// One model property per table column, in column order, named and typed as the column.
    /// </summary>
    protected override void CreateModelFactory()
    {
        var properties = DataWindow.Table.Columns
            .Select((column, index) => new DbColumnInfo(index, column.Name, column.ClrType, column.Key, column.Identity, true))
            .ToDictionary(m => m.ColumnName, StringComparer.OrdinalIgnoreCase);
        var factory = DwModelFactoryFactory.Create(properties);
        ModelMeta = factory.GetAccessor().ModelMeta;
        _modelFactory = factory;
    }

    // The meta lists of the base class show these same objects.
    private IDwoList<IDwoGroup> _groups;
    private IDwoList<IDwoColumn> _columns;
    private IDwoList<IDwoCompute> _computes;
    private IDwoList<IDwoInkPicture> _inkPictures;
    private IDwoList<IDwoReport> _reports;
    private IDwoList<IDwoTableBlob> _tableBlobs;

    public IDwRelease Release { get; private set; }

    public new IDwoDataWindow DataWindow { get => (IDwoDataWindow)base.DataWindow; set => base.DataWindow = value; }

    public new IDwoList<IDwoGroup> Groups
    {
        get => _groups;
        set { _groups = value; base.Groups = new DwoMetaList<IGroupMeta, IDwoGroup>(value); }
    }

    public new IDwoList<IDwoColumn> Columns
    {
        get => _columns;
        set { _columns = value; base.Columns = new DwoMetaList<IColumnMeta, IDwoColumn>(value); }
    }

    public new IDwoList<IDwoCompute> Computes
    {
        get => _computes;
        set { _computes = value; base.Computes = new DwoMetaList<IComputeMeta, IDwoCompute>(value); }
    }

    public IDwoList<IDwoButton> Buttons { get; set; }

    public IDwoList<IDwoGroupBox> GroupBoxes { get; set; }

    public IDwoList<IDwoGraph> Graphs { get; set; }

    public new IDwoList<IDwoInkPicture> InkPictures
    {
        get => _inkPictures;
        set { _inkPictures = value; base.InkPictures = new DwoMetaList<IInkPictureMeta, IDwoInkPicture>(value); }
    }

    public IDwoList<IDwoLine> Lines { get; set; }

    public IDwoList<IDwoOval> Ovals { get; set; }

    public IDwoList<IDwoOleObject> OleObjects { get; set; }

    public IDwoList<IDwoPicture> Pictures { get; set; }

    public IDwoList<IDwoRectangle> Rectangles { get; set; }

    public new IDwoList<IDwoReport> Reports
    {
        get => _reports;
        set { _reports = value; base.Reports = new DwoMetaList<IReportMeta, IDwoReport>(value); }
    }

    public IDwoList<IDwoRoundRectangle> RoundRectangles { get; set; }

    public IDwoList<IDwoText> Texts { get; set; }

    public new IDwoList<IDwoTableBlob> TableBlobs
    {
        get => _tableBlobs;
        set { _tableBlobs = value; base.TableBlobs = new DwoMetaList<ITableBlobMeta, IDwoTableBlob>(value); }
    }

    /// <summary>
    /// Built on each access, so group bands added since are included.
    /// </summary>
    public IDwBands Bands => new DwBands(this);

    /// <summary>
    /// True when the definition holds a nested report.
    /// </summary>
    public bool Nested => Reports.Any();

    public string? SrdPath { get; private set; }

    /// <summary>
    /// Names of the objects that hold a child DataWindow: nested reports and drop-down DataWindow
    /// columns.
    /// </summary>
    public string[] GetChildNames()
    {
        return Reports.Select(m => m.Name)
            .Concat(Columns.Where(m => m.Edit?.Style == DwEditStyle.Dddw).Select(m => m.Name))
            .ToArray();
    }

    /// <summary>
    /// Any object or group by name, ignoring case; null when there is none.
    /// </summary>
    public IDwoReadOnly this[string name] =>
        DataWindow.Objects.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase))
        ?? Groups.Find(name);

    /// <summary>
    /// The column numbered index, as in #2 (numbers count from 1, IDs from 0); null when there is
    /// none.
    /// </summary>
    public IDwoReadOnly this[int index] => Columns.FirstOrDefault(m => m.ID == index - 1);

    public override IDwMeta Clone()
    {
        var clone = new DataObject(Name, ModelType) { SrdPath = SrdPath };
        var manager = clone.ExprManager;
        // The clone shares the model of this definition.
        clone.ModelMeta = ModelMeta;
        clone._modelFactory = _modelFactory;

        clone.Release = DwClone.Clone(Release, manager);
        var dataWindow = (DwoDataWindow)DwClone.Clone<IDwoDataWindow>(DataWindow, manager);
        dataWindow.Parent = clone;
        clone.DataWindow = dataWindow;
        clone.Groups = Groups.Clone(manager);
        clone.Columns = Columns.Clone(manager);
        clone.Computes = Computes.Clone(manager);
        clone.Buttons = Buttons.Clone(manager);
        clone.GroupBoxes = GroupBoxes.Clone(manager);
        clone.Graphs = Graphs.Clone(manager);
        clone.InkPictures = InkPictures.Clone(manager);
        clone.Lines = Lines.Clone(manager);
        clone.Ovals = Ovals.Clone(manager);
        clone.OleObjects = OleObjects.Clone(manager);
        clone.Pictures = Pictures.Clone(manager);
        clone.Rectangles = Rectangles.Clone(manager);
        clone.Reports = Reports.Clone(manager);
        clone.RoundRectangles = RoundRectangles.Clone(manager);
        clone.Texts = Texts.Clone(manager);
        clone.TableBlobs = TableBlobs.Clone(manager);
        // The rows of initial data are shared; only the array is copied.
        clone.Data = Data?.ToArray();
        return clone;
    }

    /// <summary>
    /// The XML templates of the DataWindow's export; a DataWindow source holds no other format's.
    /// </summary>
    public IDictionary<string, string> GetExportTemplates(DataFormat dataFormat) =>
        dataFormat == DataFormat.Xml ? ((IDwMeta)this).DataWindow.Export.Xml.Templates : new Dictionary<string, string>();

    IDwoReadOnlyDataWindow IReadOnlyDataObject.DataWindow => DataWindow;
    IDwoReadOnlyList<IDwoReadOnlyGroup> IReadOnlyDataObject.Groups => Groups.ToReadOnly<IDwoReadOnlyGroup>();
    IDwoReadOnlyList<IDwoReadOnlyColumn> IReadOnlyDataObject.Columns => Columns.ToReadOnly<IDwoReadOnlyColumn>();
    IDwoReadOnlyList<IDwoReadOnlyCompute> IReadOnlyDataObject.Computes => Computes.ToReadOnly<IDwoReadOnlyCompute>();
    IDwoReadOnlyList<IDwoReadOnlyButton> IReadOnlyDataObject.Buttons => Buttons.ToReadOnly<IDwoReadOnlyButton>();
    IDwoReadOnlyList<IDwoReadOnlyGraph> IReadOnlyDataObject.Graphs => Graphs.ToReadOnly<IDwoReadOnlyGraph>();
    IDwoReadOnlyList<IDwoReadOnlyGroupBox> IReadOnlyDataObject.GroupBoxes => GroupBoxes.ToReadOnly<IDwoReadOnlyGroupBox>();
    IDwoReadOnlyList<IDwoReadOnlyInkPicture> IReadOnlyDataObject.InkPictures => InkPictures.ToReadOnly<IDwoReadOnlyInkPicture>();
    IDwoReadOnlyList<IDwoReadOnlyLine> IReadOnlyDataObject.Lines => Lines.ToReadOnly<IDwoReadOnlyLine>();
    IDwoReadOnlyList<IDwoReadOnlyOval> IReadOnlyDataObject.Ovals => Ovals.ToReadOnly<IDwoReadOnlyOval>();
    IDwoReadOnlyList<IDwoReadOnlyOleObject> IReadOnlyDataObject.OleObjects => OleObjects.ToReadOnly<IDwoReadOnlyOleObject>();
    IDwoReadOnlyList<IDwoReadOnlyPicture> IReadOnlyDataObject.Pictures => Pictures.ToReadOnly<IDwoReadOnlyPicture>();
    IDwoReadOnlyList<IDwoReadOnlyRectangle> IReadOnlyDataObject.Rectangles => Rectangles.ToReadOnly<IDwoReadOnlyRectangle>();
    IDwoReadOnlyList<IDwoReadOnlyReport> IReadOnlyDataObject.Reports => Reports.ToReadOnly<IDwoReadOnlyReport>();
    IDwoReadOnlyList<IDwoReadOnlyRoundRectangle> IReadOnlyDataObject.RoundRectangles => RoundRectangles.ToReadOnly<IDwoReadOnlyRoundRectangle>();
    IDwoReadOnlyList<IDwoReadOnlyText> IReadOnlyDataObject.Texts => Texts.ToReadOnly<IDwoReadOnlyText>();
    IDwoReadOnlyList<IDwoReadOnlyTableBlob> IReadOnlyDataObject.TableBlobs => TableBlobs.ToReadOnly<IDwoReadOnlyTableBlob>();
    IDwReadOnlyBands IReadOnlyDataObject.Bands => Bands;
}
