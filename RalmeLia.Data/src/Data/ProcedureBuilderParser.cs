using System;
using System.Text.RegularExpressions;

namespace RalmeLia.Data
{
    internal abstract class ProcedureBuilderParser : SqlBuilderParser
    {
        public ProcedureBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
           : base(factory, helper, typeMapper)
        {
            
        }

        public override SqlStatement Parse(SqlBuildStatement statement)
        {
            RawBuildStatement sqlRaw = (RawBuildStatement)statement;
            ISqlStatementParser jsonParser = this._factory.GetSqlParser(sqlRaw.SyntaxType);
            // Each placeholder in the raw text is replaced by its generated name before parsing.
            // The placeholder is matched literally, and matching ignores case. The statement's
            // own text keeps its placeholders for the next parse.
            var sqlText = sqlRaw.SqlRaw;
            foreach (ISqlBuilderParameter buildParameter in sqlRaw.Parameters)
            {
                ((SqlBuilderParameter)buildParameter).ParameterName = _helper.GenerateParameterName(buildParameter.Name);
                sqlText = Regex.Replace(sqlText, Regex.Escape(buildParameter.PlaceholdName), buildParameter.ParameterName, RegexOptions.IgnoreCase);
            }
            return jsonParser.Parse(sqlText);
        }
    }
}
