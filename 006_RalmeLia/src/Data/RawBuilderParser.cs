using System.Text.RegularExpressions;

namespace RalmeLia.Data
{
    /// <summary>
    /// Turns a raw SQL statement into a syntax tree by swapping placeholders for generated
    /// parameter names and then parsing the text in its own dialect.
    /// </summary>
    internal abstract class RawBuilderParser : SqlBuilderParser
    {
        public RawBuilderParser(
            ISqlStatementFactory factory,
            ISqlGenerationHelper helper,
            ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
            _factory = factory;
        }

        public override SqlStatement Parse(SqlBuildStatement statement)
        {
            var rawStatement = (RawBuildStatement)statement;

            var parser = _factory.GetSqlParser(rawStatement.SyntaxType);
            // This rewrites SqlRaw on the statement itself, so after one parse the placeholders
            // are gone and parsing again finds nothing to replace.
            foreach (var parameter in rawStatement.Parameters) {
                ((SqlBuilderParameter)parameter).ParameterName = _helper.GenerateParameterName(parameter.Name);
                // PlaceholdName is matched literally and case-insensitively.
                rawStatement.SqlRaw = Regex.Replace(rawStatement.SqlRaw, Regex.Escape(parameter.PlaceholdName), parameter.ParameterName, RegexOptions.IgnoreCase);
            }
            return parser.Parse(rawStatement.SqlRaw);
        }
    }
}
