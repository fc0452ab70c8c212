/*
 * Base class for the properties shared by DataWindow controls: accessibility text and role,
 * background, color, font, transparency and X/Y position, with a read-only interface over the same
 * objects. Two constructors create fresh Font and Background sections on the node's ExprManager.
 * The third clones every shared property against a new manager, so a derived Clone only has to
 * handle its own settings.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal abstract class DwoControlBase<TDwo> : Dwo<TDwo>, IDwoControlBase<TDwo> where TDwo : IDwNode<TDwo>
    {
        /// <summary>
        /// Only Font and Background are created, because they are section objects; the
        /// expressionable properties stay null until something assigns them.
        /// </summary>
        public DwoControlBase(string syntax) : base(syntax)
        {
            Font = new DwFont(ExprManager);
            Background = new DwBackground(ExprManager);
        }

        internal DwoControlBase(IDwExpressionManager exprManager) : base(exprManager)
        {
            Font = new DwFont(ExprManager);
            Background = new DwBackground(ExprManager);
        }

        /// <summary>
        /// Every shared property of property is passed through DwClone.Clone together with
        /// exprManager instead of being assigned by reference.
        /// </summary>
        internal DwoControlBase(DwoControlBase<TDwo> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
            AccessibleDescription = DwClone.Clone(property.AccessibleDescription, exprManager);
            AccessibleName = DwClone.Clone(property.AccessibleName, exprManager);
            AccessibleRole = DwClone.Clone(property.AccessibleRole, exprManager);
            Background = DwClone.Clone(property.Background, exprManager);
            Color = DwClone.Clone(property.Color, exprManager);
            Font = DwClone.Clone(property.Font, exprManager);
            Transparency = DwClone.Clone(property.Transparency, exprManager);
            X = DwClone.Clone(property.X, exprManager);
            Y = DwClone.Clone(property.Y, exprManager);
        }

        #region Instance

        public IExpressionable<string> AccessibleDescription { get; set; }
        public IExpressionable<string> AccessibleName { get; set; }
        public IExpressionable<DwAccessibleRole> AccessibleRole { get; set; }
        public IDwBackground Background { get; set; }
        public IExpressionable<int> Color { get; set; }
        public IDwFont Font { get; set; }
        public IExpressionable<short> Transparency { get; set; }
        public IExpressionable<int> X { get; set; }
        public IExpressionable<int> Y { get; set; }

        #endregion

        #region IDwoControlBaseReadOnly

        /// <summary>
        /// These explicit read-only members return the same instances as the writable properties,
        /// so the view reflects later assignments and changes.
        /// </summary>
        IReadOnlyExpressionable<string> IDwoReadOnlyControlBase.AccessibleDescription => AccessibleDescription;
        IReadOnlyExpressionable<string> IDwoReadOnlyControlBase.AccessibleName => AccessibleName;
        IReadOnlyExpressionable<DwAccessibleRole> IDwoReadOnlyControlBase.AccessibleRole => AccessibleRole;
        IDwReadOnlyBackground IDwoReadOnlyControlBase.Background => Background;
        IReadOnlyExpressionable<int> IDwoReadOnlyControlBase.Color => Color;
        IDwReadOnlyFont IDwoReadOnlyControlBase.Font => Font;
        IReadOnlyExpressionable<short> IDwoReadOnlyControlBase.Transparency => Transparency;
        IReadOnlyExpressionable<int> IDwoReadOnlyControlBase.X => X;
        IReadOnlyExpressionable<int> IDwoReadOnlyControlBase.Y => Y;

        #endregion
    }
}
