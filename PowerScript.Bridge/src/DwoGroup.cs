/*
 * Represents a grouping node with a level, the expressions it groups by, a sort expression,
 * page-break flags, and a header and trailer band. It is exposed for editing and through
 * IDwoReadOnlyGroup. Both constructors create fresh header and trailer bands. Clone rebuilds a
 * group on a different expression manager by cloning each expression and band.
 */
using DallaVo.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PowerScript.Bridge
{
    internal class DwoGroup : DwoBase<IDwoGroup>, IDwoGroup, IDwoReadOnlyGroup
    {
        public DwoGroup(string syntax) : base(syntax)
        {
            Header = new DwBand(ExprManager, DwBandType.Header);
            Trailer = new DwBand(ExprManager, DwBandType.Trailer);
        }

        internal DwoGroup(IDwExpressionManager exprManager) : base(exprManager)
        {
            Header = new DwBand(ExprManager, DwBandType.Header);
            Trailer = new DwBand(ExprManager, DwBandType.Trailer);
        }

        public short Level { get; set; }

        public List<IExpressionable<object>> By { get; set; }

        public bool NewPage { get; set; }

        public IExpressionable<string> Sort { get; set; }

        public bool ResetPageCount { get; set; }

        public IDwBand Header { get; set; }

        public IDwBand Trailer { get; set; }

        public override DwNodeType Node
        {
            get
            {
                return DwNodeType.Group;
            }
        }

        /// <summary>
        /// ID is not stored separately; it reports Level, so changing Level changes ID.
        /// </summary>
        public short ID
        {
            get
            {
                return this.Level;
            }
        }

        bool IDwoReadOnlyGroup.NewPage
        {
            get
            {
                return this.NewPage;
            }
        }

        bool IDwoReadOnlyGroup.ResetPageCount
        {
            get
            {
                return this.ResetPageCount;
            }
        }

        IDwReadOnlyBand IDwoReadOnlyGroup.Header
        {
            get
            {
                return this.Header;
            }
        }

        IDwReadOnlyBand IDwoReadOnlyGroup.Trailer
        {
            get
            {
                return this.Trailer;
            }
        }

        /// <summary>
        /// Returns the same List instance typed as a read-only list, which relies on IReadOnlyList
        /// covariance. It is null until By is assigned, since no constructor creates it.
        /// </summary>
        IReadOnlyList<IReadOnlyExpressionable<object>> IDwoReadOnlyGroup.By
        {
            get
            {
                return this.By;
            }
        }

        IReadOnlyExpressionable<string> IDwoReadOnlyGroup.Sort
        {
            get
            {
                return this.Sort;
            }
        }

        /// <summary>
        /// This class has no copy constructor, so Clone starts from the manager constructor. Its
        /// new Header and Trailer bands are then replaced by clones of this group's bands. Name is
        /// copied explicitly at the end because the constructor has no access to the source.
        /// </summary>
        internal override IDwoGroup Clone(IDwExpressionManager exprManager)
        {
            var item = new DwoGroup(exprManager) { 
                Level = this.Level 
            };
            List<IExpressionable<object>> bys = this.By;
            List<IExpressionable<object>> list = null;
            // A null By stays null. Otherwise each expression is cloned in order into a new list,
            // so the copy never holds the source's list object.
            if (bys != null)
            {
                list = bys.Select<IExpressionable<object>, IExpressionable<object>>((IExpressionable<object> m) => DwClone.Clone<IExpressionable<object>>(m, exprManager)).ToList<IExpressionable<object>>();
            }
            item.By = list;
            item.NewPage = this.NewPage;
            item.ResetPageCount = this.ResetPageCount;
            item.Sort = DwClone.Clone<IExpressionable<string>>(this.Sort, exprManager);
            item.Header = DwClone.Clone<IDwBand>(this.Header, exprManager);
            item.Trailer = DwClone.Clone<IDwBand>(this.Trailer, exprManager);
            item.Name = base.Name;
            return item;
        }
    }
}
