/*
 * Builds function call text from the function's raw SQL followed by its generated parameter names.
 * It then hands that text to the parser the factory returns for the statement's type. Parameter
 * names are generated before the loop reads them, and a function parser also receives the declared
 * return type.
 */
using System.Text;

namespace RalmeLia.Data
{
    internal abstract class FunctionBuilderParser : SqlBuilderParser
    {
        public FunctionBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }

        public override SqlStatement Parse(SqlBuildStatement statement)
        {
            FunctionBuildStatement functionBuild = (FunctionBuildStatement)statement;
            ISqlStatementParser statementParser = _factory.GetSqlParser(functionBuild.StatementType);
            bool isFirstPara = true;
            StringBuilder builder = new StringBuilder();
            builder.Append(functionBuild.SqlRaw);
            builder.Append(SqlWhitespaceToken.Whitespace);
            // 添加参数要在解析条件前解析，因为生存的参数名可能会不一样
            this.ParseBuildParameters(functionBuild);
            // With parameters a and b, the text becomes the raw SQL, the whitespace token,
            // whitespace, a, a comma, whitespace, then b. With no parameters it is only the raw
            // SQL and one whitespace token.
            foreach (ISqlBuilderParameter p in functionBuild.Parameters)
            {
                if (!isFirstPara)
                {
                    builder.Append(",");
                }
                else
                {
                    isFirstPara = false;
                }
                builder.Append(SqlWhitespaceToken.Whitespace);
                builder.Append(p.ParameterName);
            }

            // The as-cast lets any other parser type fall through to the plain Parse overload,
            // which takes no return type.
            SqlFunctionStatementParser funcParser = statementParser as SqlFunctionStatementParser;
            if (funcParser != null)
            {
                return funcParser.Parse(builder.ToString(), functionBuild.ReturnType);
            }

            return statementParser.Parse(builder.ToString());
        }
    }
}
