/*
 * Builds an empty drawn object of the concrete class matching a requested interface, bound to the
 * given expression manager. The type argument is compared for exact equality against thirteen
 * interfaces in turn, and the first match picks the class; the result is cast back to the
 * requested type.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoFactory
    {
        public static TDwo Create<TDwo>(IDwExpressionManager exprManager) where TDwo : IDwoElement<TDwo>
        {
            // Starts null so an unmatched type argument falls through the whole chain unchanged.
            IDwoReadOnly dwo = null!;

            if (typeof(TDwo) == typeof(IDwoButton))
            {
                dwo = new DwoButton(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoBitmap))
            {
                dwo = new DwoBitmap(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoColumn))
            {
                dwo = new DwoColumn(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoCompute))
            {
                dwo = new DwoCompute(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoGroupBox))
            {
                dwo = new DwoGroupBox(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoInkPicture))
            {
                dwo = new DwoInkPicture(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoLine))
            {
                dwo = new DwoLine(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoOval))
            {
                dwo = new DwoOval(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoPicture))
            {
                dwo = new DwoPicture(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoRectangle))
            {
                dwo = new DwoRectangle(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoReport))
            {
                dwo = new DwoReport(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoRoundRectangle))
            {
                dwo = new DwoRoundRectangle(exprManager);
            }
            else if (typeof(TDwo) == typeof(IDwoText))
            {
                dwo = new DwoText(exprManager);
            }
            // For an interface type argument with no matching branch, the cast of null returns
            // null instead of throwing; an interface derived from a listed one is not matched,
            // because the checks compare types exactly.
            return (TDwo)dwo;
        }
    }
}
