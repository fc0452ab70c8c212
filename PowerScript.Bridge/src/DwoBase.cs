/*
 * Adds accessibility, border, enabled state, width and position settings on top of the shared
 * drawn-object settings, each held as an expression-backed value. The copying constructor first
 * lets the base copy its members, then clones each member declared here with the given expression
 * manager. Read-only interface members return the same instances as the writable properties.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal abstract class DwoBase<TDwo> : Dwo<TDwo>, IDwoBase<TDwo> where TDwo : IDwNode<TDwo>
    {
        public DwoBase(string syntax) : base(syntax)
        {
        }

        internal DwoBase(IDwExpressionManager exprManager) : base(exprManager)
        {
        }

        /// <summary>
        /// Base copying runs first, so by the time these lines run the inherited members and the
        /// tooltip are already copied; only this class's eight members remain.
        /// </summary>
        internal DwoBase(DwoBase<TDwo> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
            AccessibleDescription = DwClone.Clone(property.AccessibleDescription, exprManager);
            AccessibleName = DwClone.Clone(property.AccessibleName, exprManager);
            AccessibleRole = DwClone.Clone(property.AccessibleRole, exprManager);
            Border = DwClone.Clone(property.Border, exprManager);
            Enabled = DwClone.Clone(property.Enabled, exprManager);
            Width = DwClone.Clone(property.Width, exprManager);
            X = DwClone.Clone(property.X, exprManager);
            Y = DwClone.Clone(property.Y, exprManager);
        }

        public IExpressionable<string> AccessibleDescription { get; set; }

        public IExpressionable<string> AccessibleName { get; set; }

        public IExpressionable<DwAccessibleRole> AccessibleRole { get; set; }

        public IExpressionable<DwBorderType> Border { get; set; }

        public IExpressionable<bool> Enabled { get; set; }

        public IExpressionable<int> Width { get; set; }

        public IExpressionable<int> X { get; set; }

        public IExpressionable<int> Y { get; set; }

        /// <summary>
        /// Explicit implementations hand out the writable instances typed as read-only, so edits
        /// made through the writable side show through here.
        /// </summary>
        IReadOnlyExpressionable<string> IDwoReadOnlyBase.AccessibleDescription => AccessibleDescription;

        IReadOnlyExpressionable<string> IDwoReadOnlyBase.AccessibleName => AccessibleName;

        IReadOnlyExpressionable<DwAccessibleRole> IDwoReadOnlyBase.AccessibleRole => AccessibleRole;

        IReadOnlyExpressionable<DwBorderType> IDwoReadOnlyBase.Border => Border;

        IReadOnlyExpressionable<bool> IDwoReadOnlyBase.Enabled => Enabled;

        IReadOnlyExpressionable<int> IDwoReadOnlyBase.Width => Width;

        IReadOnlyExpressionable<int> IDwoReadOnlyBase.X => X;

        IReadOnlyExpressionable<int> IDwoReadOnlyBase.Y => Y;
    }
}
