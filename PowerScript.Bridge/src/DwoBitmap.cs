/*
 * Bitmap drawn object with no settings of its own; it only reports its node kind and clones by
 * routing through the copying base constructor with the new expression manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoBitmap : DwoControlBase<IDwoBitmap>, IDwoBitmap
    {
        public DwoBitmap(string syntax) : base(syntax)
        {
        }

        internal DwoBitmap(IDwExpressionManager exprManager) : base(exprManager)
        {
        }

        internal DwoBitmap(DwoControlBase<IDwoBitmap> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public override DwNodeType Node => DwNodeType.Bitmap;

        internal override IDwoBitmap Clone(IDwExpressionManager exprManager)
        {
            return new DwoBitmap(this, exprManager);
        }
    }
}
