/*
 * Carries the current row and an expression context with an empty name into nested evaluation.
 */
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class DwEvaluateParserData
{
    public DwEvaluateParserData(IDwRow row)
    {
        Row = row;
        Expressionable = new Expressionable<object>("", new DwExpressionManager(null));
    }
    
    public IDwRow Row { get; }
    public IExpressionable<object> Expressionable { get; }
}
