/*
 * Evaluation options fixed to the "Dw" kind, the kind DwEvaluateNestParseProvider supports.
 */
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class DwEvaluateParserOptions : EvaluateParserOptions
{
    public DwEvaluateParserOptions(string expression, IDataStoreBase dataSource, DwEvaluateParserData customData = null)
        : base(expression, "Dw", dataSource, customData)
    {

    }
}
