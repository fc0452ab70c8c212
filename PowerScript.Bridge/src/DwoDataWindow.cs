/*
 * Represents the top-level settings of a DataWindow object. It holds the bands, the export, import
 * and HTML/XML/JS generation sections, the grid, print and table sections, and plain values such
 * as color, units and timer interval. Both constructors build every section on the node's
 * ExprManager through CreateInstances. Parent links the node to its owner; when that owner is an
 * IDataObject, it supplies the SRD file read by Syntax and the control lists merged by Objects.
 * Clone rebuilds the sections on another expression manager.
 */
using DallaVo.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PowerScript.Bridge
{
    internal class DwoDataWindow : DwNode<IDwoDataWindow>, IDwoDataWindow, IDwoReadOnlyDataWindow
    {
        public DwoDataWindow(string syntax) : base(syntax)
        {
            CreateInstances();
        }

        internal DwoDataWindow(IDwExpressionManager exprManager) : base(exprManager)
        {
            CreateInstances();
        }

        /// <summary>
        /// Creates a fresh section for each section-typed property, each bound to ExprManager; the
        /// four bands differ only by the DwBandType passed in. Expressionable properties such as
        /// HideGrayLine, HtmlDw and Pointer are not created here and stay null until assigned.
        /// </summary>
        private void CreateInstances()
        {
            Header = new DwBand(ExprManager, DwBandType.Header);
            Summary = new DwBand(ExprManager, DwBandType.Summary);
            Footer = new DwBand(ExprManager, DwBandType.Footer);
            Detail = new DwBand(ExprManager, DwBandType.Detail);
            Crosstab = new DwCrosstab(ExprManager);
            CssGen = new DwCssGen(ExprManager);
            Export = new DwExport(ExprManager);
            HtmlTable = new DwHtmlTable(ExprManager);
            HtmlGen = new DwHtmlGen(ExprManager);
            Import = new DwImport(ExprManager);
            JsGen = new DwJsGen(ExprManager);
            Sparse = new DwSparse(ExprManager);
            Tree = new DwTree(ExprManager);
            XhtmlGen = new DwXhtmlGen(ExprManager);
            XmlGen = new DwXmlGen(ExprManager);
            XsltGen = new DwXsltGen(ExprManager);
            Table = new DwTable(ExprManager);
            Data = new DwData(ExprManager);
            Gradient = new DwGradient(ExprManager);
            Grid = new DwGrid(ExprManager);
            Help = new DwHelp(ExprManager);
            Label = new DwLabel(ExprManager);
            Print = new DwPrint(ExprManager);
            Picture = new DwPicture(ExprManager);
            RichText = new DwRichText(ExprManager);
            Row = new DwRowProperty(ExprManager);
            Selected = new DwSelected(ExprManager);
        }

        #region Instance

        /// <summary>
        /// Owning object. Neither the constructors nor Clone set it, yet Syntax and Objects both
        /// read it as an IDataObject.
        /// </summary>
        internal IDw Parent { get; set; }

        public IDwTextBand Header { get; set; }
        public IDwBand Summary { get; set; }
        public IDwTextBand Footer { get; set; }
        public IDwTextBand Detail { get; set; }
        public IDwCrosstab Crosstab { get; set; }
        public IDwCssGen CssGen { get; set; }
        public IDwExport Export { get; set; }
        public IDwHtmlTable HtmlTable { get; set; }
        public IDwHtmlGen HtmlGen { get; set; }

        public IDwImport Import { get; set; }

        public IDwJsGen JsGen { get; set; }

        public IDwSparse Sparse { get; set; }

        public IDwTree Tree { get; set; }

        public IDwXhtmlGen XhtmlGen { get; set; }

        public IDwXmlGen XmlGen { get; set; }

        public IDwXsltGen XsltGen { get; set; }


        /// <summary>
        /// Value-typed settings such as this one are copied directly by Clone rather than cloned
        /// through DwClone.
        /// </summary>
        public DwBrushModeType BrushMode { get; set; }
        public int Color { get; set; }

        public IDwData Data { get; set; }

        public IDwGradient Gradient { get; set; }

        public IDwGrid Grid { get; set; }

        public IDwHelp Help { get; set; }

        public IExpressionable<bool> HideGrayLine { get; set; }

        public IExpressionable<bool> HtmlDw { get; set; }

        public IDwLabel Label { get; set; }

        public IDwPicture Picture { get; set; }

        public IExpressionable<string> Pointer { get; set; }

        public IDwPrint Print { get; set; }
        public DwStyle Processing { get; set; }

        public IDwRichText RichText { get; set; }

        public IDwRowProperty Row { get; set; }

        public int Rows_Per_Detail { get; set; }

        public IDwSelected Selected { get; set; }

        public bool ShowBackColorOnXP { get; set; }

        public int Timer_Interval { get; set; }

        public short Transparency { get; set; }

        public DwUnits Units { get; set; }

        public IDwTable Table { get; set; }

        /// <summary>
        /// Reads the SRD text from disk on every access, with no caching. When Parent is not an
        /// IDataObject, or no file exists at SrdPath, it returns an empty string; a null SrdPath
        /// lands in the same branch because File.Exists returns false for it.
        /// </summary>
        public string Syntax
        {
            get
            {
                if(Parent is IDataObject dataObject)
                {
                    var path = dataObject.SrdPath;
                    if(System.IO.File.Exists(path))
                        return System.IO.File.ReadAllText(path);
                }    
                return "";
            }
        }

        /// <summary>
        /// Gets the node type of the DataWindow Object.
        /// </summary>
        public override DwNodeType Node { get => DwNodeType.DataWindow; }
        #endregion

        #region IDwoDataWindowReadOnly

        /// <summary>
        /// Each read-only member returns the same section instance as the writable property,
        /// upcast, so no copy is made.
        /// </summary>
        IDwReadOnlyTextBand IDwoReadOnlyDataWindow.Header => Header;
        IDwReadOnlyBand IDwoReadOnlyDataWindow.Summary => Summary;
        IDwReadOnlyTextBand IDwoReadOnlyDataWindow.Footer => Footer;
        IDwReadOnlyTextBand IDwoReadOnlyDataWindow.Detail => Detail;
        IDwReadOnlyCrosstab IDwoReadOnlyDataWindow.Crosstab => Crosstab;

        IDwReadOnlyCssGen IDwoReadOnlyDataWindow.CssGen => CssGen;

        IDwReadOnlyExport IDwoReadOnlyDataWindow.Export => Export;

        /// <summary>
        /// Through IWindowMeta, Export can only be read; assigning through it throws
        /// NotSupportedException, so the section can be replaced only through the public Export
        /// property.
        /// </summary>
        IExportMeta IWindowMeta.Export { get => Export; set => throw new NotSupportedException(); }

        IDwReadOnlyHtmlTable IDwoReadOnlyDataWindow.HtmlTable => HtmlTable;

        IDwReadOnlyHtmlGen IDwoReadOnlyDataWindow.HtmlGen => HtmlGen;



        IDwReadOnlyImport IDwoReadOnlyDataWindow.Import => Import;

        /// <summary>
        /// Same rule as Export: reading works through IWindowMeta, while assigning through it
        /// throws NotSupportedException.
        /// </summary>
        IImportMeta IWindowMeta.Import { get => Import; set => throw new NotSupportedException(); }

        IDwReadOnlyJsGen IDwoReadOnlyDataWindow.JsGen => JsGen;

        IDwReadOnlySparse IDwoReadOnlyDataWindow.Sparse => Sparse;

        IDwReadOnlyTree IDwoReadOnlyDataWindow.Tree => Tree;

        IDwReadOnlyXhtmlGen IDwoReadOnlyDataWindow.XhtmlGen => XhtmlGen;

        IDwReadOnlyXmlGen IDwoReadOnlyDataWindow.XmlGen => XmlGen;

        IDwReadOnlyXsltGen IDwoReadOnlyDataWindow.XsltGen => XsltGen;



        DwBrushModeType IDwoReadOnlyDataWindow.BrushMode => BrushMode;

        IDwReadOnlyData IDwoReadOnlyDataWindow.Data => Data;

        IDwReadOnlyGradient IDwoReadOnlyDataWindow.Gradient => Gradient;

        IDwReadOnlyGrid IDwoReadOnlyDataWindow.Grid => Grid;

        IDwReadOnlyHelp IDwoReadOnlyDataWindow.Help => Help;

        IReadOnlyExpressionable<bool> IDwoReadOnlyDataWindow.HideGrayLine => HideGrayLine;

        IReadOnlyExpressionable<bool> IDwoReadOnlyDataWindow.HtmlDw => HtmlDw;

        IDwReadOnlyLabel IDwoReadOnlyDataWindow.Label => Label;

        IDwReadOnlyPicture IDwoReadOnlyDataWindow.Picture => Picture;

        IReadOnlyExpressionable<string> IDwoReadOnlyDataWindow.Pointer => Pointer;

        IDwReadOnlyPrint IDwoReadOnlyDataWindow.Print => Print;

        IDwReadOnlyRichText IDwoReadOnlyDataWindow.RichText => RichText;

        IDwReadOnlyRowProperty IDwoReadOnlyDataWindow.Row => Row;

        IDwReadOnlySelected IDwoReadOnlyDataWindow.Selected => Selected;

        bool IDwoReadOnlyDataWindow.ShowBackColorOnXP => ShowBackColorOnXP;

        int IDwoReadOnlyDataWindow.Timer_Interval => Timer_Interval;

        short IDwoReadOnlyDataWindow.Transparency => Transparency;

        IDwReadOnlyTable IDwoReadOnlyDataWindow.Table => Table;
        string IDwoReadOnlyDataWindow.Syntax => Syntax;

        /// <summary>
        /// Recomputed on every read, giving a new list each time. Parent must be an IDataObject:
        /// the cast throws InvalidCastException for any other type, and a null Parent passes the
        /// cast but fails once the first collection is read.
        /// </summary>
        public IReadOnlyList<IDwoReadOnly> Objects => GetObjects((IDataObject)Parent);

        /// <summary>
        /// Concatenates the fifteen control collections in a fixed order, then sorts by Position.
        /// OrderBy is a stable sort, so controls with equal Position keep the concatenation order.
        /// For example, a button and a text both at Position 3 come out with the button first.
        /// </summary>
        private IReadOnlyList<IDwoReadOnly> GetObjects(IDataObject dataObject)
        {
            var objects = new List<IDwoReadOnly>();
            objects.AddRange(dataObject.Buttons);
            objects.AddRange(dataObject.Columns);
            objects.AddRange(dataObject.Computes);
            objects.AddRange(dataObject.Graphs);
            objects.AddRange(dataObject.GroupBoxes);
            objects.AddRange(dataObject.InkPictures);
            objects.AddRange(dataObject.Lines);
            objects.AddRange(dataObject.OleObjects);
            objects.AddRange(dataObject.Ovals);
            objects.AddRange(dataObject.Pictures);
            objects.AddRange(dataObject.Rectangles);
            objects.AddRange(dataObject.Reports);
            objects.AddRange(dataObject.RoundRectangles);
            objects.AddRange(dataObject.TableBlobs);
            objects.AddRange(dataObject.Texts);
            return objects.OrderBy(m => m.Position).ToList();
        }

        #endregion

        /// <summary>
        /// The exprManager constructor first runs CreateInstances; the initializer then replaces
        /// every section with a clone of this node's section bound to exprManager and copies the
        /// value settings. Parent is not assigned, so until it is set, the copy's Syntax returns an
        /// empty string and reading Objects throws.
        /// </summary>
        internal override IDwoDataWindow Clone(IDwExpressionManager exprManager)
        {
            // Summary is declared as IDwBand, so it is cast to IDw<IDwTextBand> to use the same
            // generic Clone as the other bands. The explicit type arguments on Export and Import
            // likewise pin which Clone overload is chosen.
            return new DwoDataWindow(exprManager)
            {
                Header = DwClone.Clone<IDwTextBand>(Header, exprManager),
                Summary = DwClone.Clone<IDwTextBand>((IDw<IDwTextBand>)Summary, exprManager),
                Detail = DwClone.Clone<IDwTextBand>(Detail, exprManager),
                Footer = DwClone.Clone<IDwTextBand>(Footer, exprManager),
                Crosstab = DwClone.Clone(Crosstab, exprManager),
                CssGen = DwClone.Clone(CssGen, exprManager),
                Export = DwClone.Clone<IDwExport>(Export, exprManager),
                HtmlTable = DwClone.Clone(HtmlTable, exprManager),
                HtmlGen = DwClone.Clone(HtmlGen, exprManager),
                Import = DwClone.Clone<IDwImport>(Import, exprManager),
                JsGen = DwClone.Clone(JsGen, exprManager),
                Sparse = DwClone.Clone(Sparse, exprManager),
                Tree = DwClone.Clone(Tree, exprManager),
                XhtmlGen = DwClone.Clone(XhtmlGen, exprManager),
                XmlGen = DwClone.Clone(XmlGen, exprManager),
                XsltGen = DwClone.Clone(XsltGen, exprManager),
                BrushMode = BrushMode,
                Color = Color,
                Data = DwClone.Clone(Data, exprManager),
                Gradient = DwClone.Clone(Gradient, exprManager),
                Grid = DwClone.Clone(Grid, exprManager),
                Help = DwClone.Clone(Help, exprManager),
                HideGrayLine = DwClone.Clone(HideGrayLine, exprManager),
                HtmlDw = DwClone.Clone(HtmlDw, exprManager),
                Label = DwClone.Clone(Label, exprManager),
                Picture = DwClone.Clone(Picture, exprManager),
                Pointer = DwClone.Clone(Pointer, exprManager),
                Print = DwClone.Clone(Print, exprManager),
                Processing = Processing,
                RichText = DwClone.Clone(RichText, exprManager),
                Row = DwClone.Clone(Row, exprManager),
                Rows_Per_Detail = Rows_Per_Detail,
                Selected = DwClone.Clone(Selected, exprManager),
                ShowBackColorOnXP = ShowBackColorOnXP,
                Timer_Interval = Timer_Interval,
                Transparency = Transparency,
                Units = Units,
                Table = DwClone.Clone(Table, exprManager),
            };
        }
    }
}
