/*
 * Holds the settings of a graph node as a tree of expression-backed values and child objects
 * (axes, title, legend, pie), exposed both for editing through IDwoGraph and for reading through
 * IDwoReadOnlyGraph. The syntax and expression-manager constructors build empty child objects on
 * the node's ExprManager. The copy constructor leaves those children unset so that Clone can fill
 * every member from the source. Clone duplicates a graph onto another expression manager: it
 * copies scalar settings by value and sends every expression or child object through DwClone.Clone
 * with the target manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoGraph : DwoBase<IDwoGraph>, IDwoGraph, IDwoReadOnlyGraph
    {
        public DwoGraph(string syntax) : base(syntax)
        {
            // Builds the default child objects from the ExprManager left in place by the base
            // constructor, so every child shares this node's expression manager.
            InitData();
        }

        internal DwoGraph(IDwExpressionManager exprManager) : base(exprManager)
        {
            InitData();
        }

        /// <summary>
        /// Clone uses this constructor. It hands the source to the base and skips InitData, so
        /// Series, Title, Values, Category, Legend and Pie stay null until Clone assigns cloned
        /// copies.
        /// </summary>
        internal DwoGraph(DwoBase<IDwoGraph> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        /// <summary>
        /// Creates the three axes, the title and the legend with an empty string as their first
        /// argument, and the pie with just the manager, so a graph from either constructor that
        /// calls this starts with these six children present. The expression properties such as
        /// BackColor or Height are not created here.
        /// </summary>
        private void InitData()
        {
            Series = new DwAxis("", ExprManager);
            Title = new DwTitle("", ExprManager);
            Values = new DwAxis("", ExprManager);
            Category = new DwAxis("", ExprManager);
            Legend = new DwLegend("", ExprManager);
            Pie = new DwPie(ExprManager);
        }

        /// <summary>
        /// No constructor here initializes the expression-typed properties, so they read as null
        /// until assigned.
        /// </summary>
        public IExpressionable<int> BackColor { get; set; }

        public IDwAxis Category { get; set; }

        public IExpressionable<int> Color { get; set; }

        public IExpressionable<short> Depth { get; set; }

        public IExpressionable<short> Elevation { get; set; }

        public bool FocusRectangle { get; set; }

        public DwGraphType GraphType { get; set; }

        public IExpressionable<int> Height { get; set; }

        public IDwLegend Legend { get; set; }

        public IExpressionable<short> OverlapPercent { get; set; }

        public IExpressionable<short> Perspective { get; set; }

        public IDwPie Pie { get; set; }

        public bool PlotNullData { get; set; }

        public short Range { get; set; }

        public bool Render3D { get; set; }

        public IExpressionable<short> Rotation { get; set; }

        public IDwAxis Series { get; set; }

        public IExpressionable<int> ShadeColor { get; set; }

        public IExpressionable<bool> SizeToDisplay { get; set; }

        public IExpressionable<short> Spacing { get; set; }

        public short TabSequence { get; set; }

        public IDwTitle Title { get; set; }

        public IDwAxis Values { get; set; }

        /// <summary>
        /// Tells code that handles nodes through the shared base which kind of node this is.
        /// </summary>
        public override DwNodeType Node
        {
            get
            {
                return DwNodeType.Graph;
            }
        }

        /// <summary>
        /// Each explicit IDwoReadOnlyGraph member returns the same object held by the matching
        /// mutable property, not a copy. Later changes made through IDwoGraph therefore show
        /// through the read-only view as well.
        /// </summary>
        IReadOnlyExpressionable<int> IDwoReadOnlyGraph.BackColor
        {
            get
            {
                return this.BackColor;
            }
        }

        IDwReadOnlyAxis IDwoReadOnlyGraph.Category
        {
            get
            {
                return this.Category;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyGraph.Color
        {
            get
            {
                return this.Color;
            }
        }

        IReadOnlyExpressionable<short> IDwoReadOnlyGraph.Depth
        {
            get
            {
                return this.Depth;
            }
        }

        IReadOnlyExpressionable<short> IDwoReadOnlyGraph.Elevation
        {
            get
            {
                return this.Elevation;
            }
        }

        bool IDwoReadOnlyGraph.FocusRectangle
        {
            get
            {
                return this.FocusRectangle;
            }
        }

        DwGraphType IDwoReadOnlyGraph.GraphType
        {
            get
            {
                return this.GraphType;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyGraph.Height
        {
            get
            {
                return this.Height;
            }
        }

        IDwReadOnlyLegend IDwoReadOnlyGraph.Legend
        {
            get
            {
                return this.Legend;
            }
        }

        IReadOnlyExpressionable<short> IDwoReadOnlyGraph.OverlapPercent
        {
            get
            {
                return this.OverlapPercent;
            }
        }

        IReadOnlyExpressionable<short> IDwoReadOnlyGraph.Perspective
        {
            get
            {
                return this.Perspective;
            }
        }

        IDwReadOnlyPie IDwoReadOnlyGraph.Pie
        {
            get
            {
                return this.Pie;
            }
        }

        bool IDwoReadOnlyGraph.PlotNullData
        {
            get
            {
                return this.PlotNullData;
            }
        }

        short IDwoReadOnlyGraph.Range
        {
            get
            {
                return this.Range;
            }
        }

        bool IDwoReadOnlyGraph.Render3D
        {
            get
            {
                return this.Render3D;
            }
        }

        IReadOnlyExpressionable<short> IDwoReadOnlyGraph.Rotation
        {
            get
            {
                return this.Rotation;
            }
        }

        IDwReadOnlyAxis IDwoReadOnlyGraph.Series
        {
            get
            {
                return this.Series;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyGraph.ShadeColor
        {
            get
            {
                return this.ShadeColor;
            }
        }

        IReadOnlyExpressionable<bool> IDwoReadOnlyGraph.SizeToDisplay
        {
            get
            {
                return this.SizeToDisplay;
            }
        }

        IReadOnlyExpressionable<short> IDwoReadOnlyGraph.Spacing
        {
            get
            {
                return this.Spacing;
            }
        }

        short IDwoReadOnlyGraph.TabSequence
        {
            get
            {
                return this.TabSequence;
            }
        }

        IDwReadOnlyTitle IDwoReadOnlyGraph.Title
        {
            get
            {
                return this.Title;
            }
        }

        IDwReadOnlyAxis IDwoReadOnlyGraph.Values
        {
            get
            {
                return this.Values;
            }
        }

        /// <summary>
        /// Builds a copy of this graph bound to exprManager. This graph goes to the copy
        /// constructor, the object initializer sets the first group of members, and the rest are
        /// assigned one by one afterwards. FocusRectangle, GraphType, PlotNullData, Range, Render3D
        /// and TabSequence are copied directly; everything else is cloned with the new manager.
        /// </summary>
        internal override IDwoGraph Clone(IDwExpressionManager exprManager)
        {
            DwoGraph property = new DwoGraph(this, exprManager)
            {
                BackColor = DwClone.Clone<IExpressionable<int>>(this.BackColor, exprManager),
                Category = DwClone.Clone<IDwAxis>(this.Category, exprManager),
                Color = DwClone.Clone<IExpressionable<int>>(this.Color, exprManager),
                Depth = DwClone.Clone<IExpressionable<short>>(this.Depth, exprManager),
                Elevation = DwClone.Clone<IExpressionable<short>>(this.Elevation, exprManager),
                FocusRectangle = this.FocusRectangle,
                GraphType = this.GraphType,
                Height = DwClone.Clone<IExpressionable<int>>(this.Height, exprManager)
            };
            // graph and property name the same new object; the second name is used only for the
            // Legend assignment below.
            DwoGraph graph = property;
            IDwLegend legend = this.Legend;
            IDwLegend dwLegend;
            // Legend is the only member checked for null before cloning, so a graph without a
            // legend yields a clone whose Legend is null as well.
            if (legend == null)
            {
                dwLegend = null;
            }
            else 
            {
                dwLegend = DwClone.Clone<IDwLegend>(legend, exprManager);
            }
            graph.Legend = dwLegend;
            property.OverlapPercent = DwClone.Clone<IExpressionable<short>>(this.OverlapPercent, exprManager);
            property.Perspective = DwClone.Clone<IExpressionable<short>>(this.Perspective, exprManager);
            property.Pie = DwClone.Clone<IDwPie>(this.Pie, exprManager);
            property.PlotNullData = this.PlotNullData;
            property.Range = this.Range;
            property.Render3D = this.Render3D;
            property.Rotation = DwClone.Clone<IExpressionable<short>>(this.Rotation, exprManager);
            property.Series = DwClone.Clone<IDwAxis>(this.Series, exprManager);
            property.ShadeColor = DwClone.Clone<IExpressionable<int>>(this.ShadeColor, exprManager);
            property.SizeToDisplay = DwClone.Clone<IExpressionable<bool>>(this.SizeToDisplay, exprManager);
            property.Spacing = DwClone.Clone<IExpressionable<short>>(this.Spacing, exprManager);
            property.TabSequence = this.TabSequence;
            property.Title = DwClone.Clone<IDwTitle>(this.Title, exprManager);
            property.Values = DwClone.Clone<IDwAxis>(this.Values, exprManager);
            // All 23 properties declared in this class are set on the copy by this point. A
            // property added to the class must also be added here, or the clone leaves it null or
            // default.
            return property;
        }
    }
}
