/*
 * Abstract base for line-like nodes that owns their background. The two main constructors create a
 * new background on ExprManager. The copy constructor clones the source's background onto the
 * given manager, so a subclass's Clone need not handle it.
 */
using DallaVo.Data;
using PowerScript.Bridge;

namespace PowerScript.Bridge
{
    internal abstract class DwoLineBase<TDwo> : Dwo<TDwo>, IDwoLineBase<TDwo> where TDwo : IDwNode<TDwo>
    {
        public DwoLineBase(string syntax) : base(syntax)
        {
            Background = new DwBackground(ExprManager);
        }

        internal DwoLineBase(IDwExpressionManager exprManager) : base(exprManager)
        {
            Background = new DwBackground(ExprManager);
        }

        internal DwoLineBase(DwoLineBase<TDwo> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
            Background = DwClone.Clone<IDwBackground>(property.Background, exprManager);
        }

        public IDwBackground Background { get; set; }

        IDwReadOnlyBackground IDwoReadOnlyLineBase.Background
        {
            get
            {
                return this.Background;
            }
        }
    }
}
