/*
 * Holds the settings of an OLE object node: activation, client name, content and display options,
 * focus and tab behaviour, grouping, size, link updates and target. It is exposed for editing and
 * through IDwoReadOnlyOleObject. It creates no child objects in its constructors, so every
 * reference-typed property is null until set. Clone makes a copy bound to another expression
 * manager.
 */
using DallaVo.Data;
using PowerScript.Bridge;
using System;

namespace PowerScript.Bridge
{
    internal class DwoOleObject : DwoBase<IDwoOleObject>, IDwoOleObject, IDwoReadOnlyOleObject
    {
        public DwoOleObject(string syntax) : base(syntax)
        {
        }

        internal DwoOleObject(IDwExpressionManager exprManager) : base(exprManager)
        {
        }

        /// <summary>
        /// Passes the source to the base copy constructor; Clone fills in this class's own
        /// properties.
        /// </summary>
        internal DwoOleObject(DwoBase<IDwoOleObject> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public override DwNodeType Node
        {
            get
            {
                return DwNodeType.Ole;
            }
        }

        /// <summary>
        /// Clone re-creates the expression-typed properties against a new manager; it copies the
        /// enum, short and bool settings as plain values.
        /// </summary>
        public IExpressionable<DwOleActivationType> Activation { get; set; }

        public short BinaryIndex { get; set; }

        public IExpressionable<string> ClientName { get; set; }

        public DwOleContentType ContentsAllowed { get; set; }

        public DwOleDisplayType DisplayType { get; set; }

        public bool FocusRectangle { get; set; }

        public IExpressionable<string> GroupBy { get; set; }

        public IExpressionable<int> Height { get; set; }

        public DwOleLinkUpdateType LinkUpdateOptions { get; set; }

        public short Range { get; set; }

        public IExpressionable<bool> SizeToDisplay { get; set; }

        public short TabSequence { get; set; }

        public IExpressionable<string> Target { get; set; }

        /// <summary>
        /// Each explicit read-only member returns the same object or value held by the mutable
        /// property, so the view reflects later changes.
        /// </summary>
        IReadOnlyExpressionable<DwOleActivationType> IDwoReadOnlyOleObject.Activation
        {
            get
            {
                return this.Activation;
            }
        }

        IReadOnlyExpressionable<string> IDwoReadOnlyOleObject.ClientName
        {
            get
            {
                return this.ClientName;
            }
        }

        DwOleContentType IDwoReadOnlyOleObject.ContentsAllowed
        {
            get
            {
                return this.ContentsAllowed;
            }
        }

        DwOleDisplayType IDwoReadOnlyOleObject.DisplayType
        {
            get
            {
                return this.DisplayType;
            }
        }

        bool IDwoReadOnlyOleObject.FocusRectangle
        {
            get
            {
                return this.FocusRectangle;
            }
        }

        IReadOnlyExpressionable<string> IDwoReadOnlyOleObject.GroupBy
        {
            get
            {
                return this.GroupBy;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyOleObject.Height
        {
            get
            {
                return this.Height;
            }
        }

        DwOleLinkUpdateType IDwoReadOnlyOleObject.LinkUpdateOptions
        {
            get
            {
                return this.LinkUpdateOptions;
            }
        }

        IReadOnlyExpressionable<bool> IDwoReadOnlyOleObject.SizeToDisplay
        {
            get
            {
                return this.SizeToDisplay;
            }
        }

        short IDwoReadOnlyOleObject.TabSequence
        {
            get
            {
                return this.TabSequence;
            }
        }

        IReadOnlyExpressionable<string> IDwoReadOnlyOleObject.Target
        {
            get
            {
                return this.Target;
            }
        }

        /// <summary>
        /// Copies all thirteen properties declared here. The enums, the shorts and FocusRectangle
        /// are copied by value, and the six expression properties go through DwClone.Clone with the
        /// target manager. A property added to this class must be added here too, or the copy
        /// leaves it at its default.
        /// </summary>
        internal override IDwoOleObject Clone(IDwExpressionManager exprManager)
        {
            return new DwoOleObject(this, exprManager)
            {
                Activation = DwClone.Clone<IExpressionable<DwOleActivationType>>(this.Activation, exprManager),
                BinaryIndex = this.BinaryIndex,
                ClientName = DwClone.Clone<IExpressionable<string>>(this.ClientName, exprManager),
                ContentsAllowed = this.ContentsAllowed,
                DisplayType = this.DisplayType,
                FocusRectangle = this.FocusRectangle,
                GroupBy = DwClone.Clone<IExpressionable<string>>(this.GroupBy, exprManager),
                Height = DwClone.Clone<IExpressionable<int>>(this.Height, exprManager),
                LinkUpdateOptions = this.LinkUpdateOptions,
                Range = this.Range,
                SizeToDisplay = DwClone.Clone<IExpressionable<bool>>(this.SizeToDisplay, exprManager),
                TabSequence = this.TabSequence,
                Target = DwClone.Clone<IExpressionable<string>>(this.Target, exprManager)
            };
        }
    }
}
