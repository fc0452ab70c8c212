/*
 * Bridges evaluation to compiled expressions for the "Dw" kind. Nested expressions are parsed with
 * compile options built from the data store's metadata. They are then compiled and run once
 * against the data store and the row and expression context held in the custom data.
 */
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;
using System.Linq.Expressions;

namespace DallaVo.Data;

internal class DwEvaluateNestParseProvider : INestParseProvider<EvaluateResult>
{
    public string[] SupportKinds => ["Dw"];

    public ParserOptions<Expression> CreateOptions(ParserOptions<EvaluateResult> options)
    {
        if (options.DataSource is IDataStoreBase dataStore)
            return new DwCompileParserOptions(null, dataStore.DwMeta);

        // Data sources other than a data store get no nested options.
        return null;
    }

    public EvaluateResult Invoke(ParserOptions<EvaluateResult> options, Expression nestExpression, ParserOptions<Expression> nestOptions)
    {
         var script = new CompileScript(nestExpression, nestOptions);
        var data = options.CustomData as DwEvaluateParserData;
        var value = script.Compile().Invoke(options.DataSource, data?.Row, data?.Expressionable);

        return new EvaluateResult(value);
    }
}
