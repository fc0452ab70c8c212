/*
 * For the "Dw" kind, a nested parse gets fresh Dw options with no expression text. These reuse the
 * outer data source as IDwMeta and the outer custom data as DwCompileParserData.
 */
using RalmeLia.Expressions;
using System.Linq.Expressions;

namespace DallaVo.Data
{
    internal class DwCompileNestParseProvider : CompileNestParseProvider
    {
        public override string[] SupportKinds => new[] { "Dw" };

        public override ParserOptions<Expression> CreateOptions(ParserOptions<Expression> options)
        {
            return new DwCompileParserOptions(null, options.DataSource as IDwMeta, options.CustomData as DwCompileParserData);
        }
    }
}
