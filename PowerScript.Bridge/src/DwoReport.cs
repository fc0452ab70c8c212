/*
 * Models a nested report object: the data object name, retrieval criteria and argument list it is
 * given, plus layout flags and an expression-backed height. The argument list lives in a private
 * List that Init creates in every constructor. Because the setter also always builds a new list,
 * the getter does not return null after construction. Clone builds a new report through the copy
 * constructor and then copies each public value across.
 */
using System.Collections.Generic;
using System.Linq;
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge
{
    internal class DwoReport : DwoBase<IDwoReport>, IDwoReport
    {
        #region Fileds

        /// <summary>
        /// Backing list for Nest_Arguments. It is built with ToList, so later changes to the
        /// caller's sequence do not reach it.
        /// </summary>
        private List<string> _nestArgumetns;

        #endregion Fileds

        #region Constructors

        public DwoReport(string syntax) : base(syntax)
        {
            Init();
        }

        internal DwoReport(IDwExpressionManager exprManager) : base(exprManager)
        {
            Init();
        }

        internal DwoReport(DwoBase<IDwoReport> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
            // Init runs here too, so the clone briefly holds an empty list until Clone's
            // initializer replaces it.
            Init();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Not part of the read-only interface and not assigned by Clone, so a cloned report starts
        /// with it null.
        /// </summary>
        internal IPropertyMeta Property { get; set; }

        public string Criteria { get; set; }

        public string DataObject { get; set; }

        public bool FocusRectangle { get; set; }

        public IReadOnlyList<string> Nest_Arguments
        {
            get { return _nestArgumetns; }
            // ToList copies the incoming sequence. Assigning null throws ArgumentNullException
            // rather than clearing the list.
            set { _nestArgumetns = value.ToList(); }
        }

        public bool NewPage { get; set; }

        public short TabSequence { get; set; }

        public bool Trail_Footer { get; set; }

        public bool ShowBackground { get; set; }
        public IExpressionable<int> Height { get; set; }
        public bool HeightAutoSize { get; set; }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Called first in every constructor so the argument list exists before any property is
        /// read.
        /// </summary>
        private void Init()
        {
            _nestArgumetns = new List<string>();
        }

        #endregion Private Methods
        string IDwoReadOnlyReport.Criteria => Criteria;
        string IDwoReadOnlyReport.DataObject => this.DataObject;
        bool IDwoReadOnlyReport.FocusRectangle => FocusRectangle;
        IReadOnlyExpressionable<int> IDwoReadOnlyReport.Height => Height;
        bool IDwoReadOnlyReport.HeightAutoSize => HeightAutoSize;
        IReadOnlyList<string> IDwoReadOnlyReport.Nest_Arguments => Nest_Arguments;
        bool IDwoReadOnlyReport.NewPage => NewPage;
        short IDwoReadOnlyReport.TabSequence => TabSequence;
        bool IDwoReadOnlyReport.Trail_Footer => Trail_Footer;
        bool IDwoReadOnlyReport.ShowBackground => ShowBackground;
        public override DwNodeType Node => DwNodeType.Report;

        internal override IDwoReport Clone(IDwExpressionManager exprManager)
        {
            // The arguments are copied here and again by the setter. Height is cloned directly, so
            // it must be set on the source.
            DwoReport target = new DwoReport(this, exprManager)
            {
                Criteria = this.Criteria,
                DataObject = this.DataObject,
                FocusRectangle = this.FocusRectangle,
                Height = this.Height.Clone(exprManager),
                HeightAutoSize = this.HeightAutoSize,
                Nest_Arguments = this.Nest_Arguments?.ToList()
            };
            // These four plain values are assigned after construction and have the same effect as
            // setting them in the initializer.
            target.NewPage = this.NewPage;
            target.ShowBackground = this.ShowBackground;
            target.TabSequence = this.TabSequence;
            target.Trail_Footer = this.Trail_Footer;
            return target;
        }
    }
}
