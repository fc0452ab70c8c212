using System.Text;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// SQL generation for PowerBuilder SQL: follows the database's own helper when one is given
    /// (its parameter marker, quoting and terminators), else the plain defaults.
    /// </summary>
    internal class PbSelectSqlGenerationHelper : SqlGenerationHelper
    {
        /// <summary>
        /// Null when built with the parameterless constructor; every member then falls back to the
        /// base defaults.
        /// </summary>
        private readonly ISqlGenerationHelper _helper;

        public PbSelectSqlGenerationHelper()
        {
        }

        public PbSelectSqlGenerationHelper(ISqlGenerationHelper helper)
        {
            _helper = helper;
        }

        /// <summary>
        /// For string members, a helper that returns null also falls back to the base value. For
        /// char and bool, the fallback happens only when there is no helper.
        /// </summary>
        public override char ParameterIdentifier => _helper?.ParameterIdentifier ?? base.ParameterIdentifier;

        public override string OutputParameterPlacehold => _helper?.OutputParameterPlacehold ?? base.OutputParameterPlacehold;

        public override string SqlBegin => _helper?.SqlBegin ?? base.SqlBegin;

        public override string SqlEnd => _helper?.SqlEnd ?? base.SqlEnd;

        public override string StatementTerminator => _helper?.StatementTerminator ?? base.StatementTerminator;

        public override string BatchTerminator => _helper?.BatchTerminator ?? base.BatchTerminator;

        public override bool IsDelimitIdentifier(string left, string right) => _helper?.IsDelimitIdentifier(left, right) ?? base.IsDelimitIdentifier(left, right);

        public override bool IsParameterPlaceholder(char c) => _helper?.IsParameterPlaceholder(c) ?? base.IsParameterPlaceholder(c);

        public override string GenerateParameterName(string name) => _helper?.GenerateParameterName(name) ?? base.GenerateParameterName(name);

        public override void GenerateParameterName(StringBuilder builder, string name)
        {
            // Void overloads cannot use ?., so the helper is tested explicitly.
            if (_helper != null) _helper.GenerateParameterName(builder, name);
            else base.GenerateParameterName(builder, name);
        }

        public override string EscapeLiteral(string literal) => _helper?.EscapeLiteral(literal) ?? base.EscapeLiteral(literal);

        public override void EscapeLiteral(StringBuilder builder, string literal)
        {
            if (_helper != null) _helper.EscapeLiteral(builder, literal);
            else base.EscapeLiteral(builder, literal);
        }

        public override string EscapeIdentifier(string identifier) => _helper?.EscapeIdentifier(identifier) ?? base.EscapeIdentifier(identifier);

        public override void EscapeIdentifier(StringBuilder builder, string identifier)
        {
            if (_helper != null) _helper.EscapeIdentifier(builder, identifier);
            else base.EscapeIdentifier(builder, identifier);
        }

        public override string DelimitIdentifier(string identifier) => _helper?.DelimitIdentifier(identifier) ?? base.DelimitIdentifier(identifier);

        public override void DelimitIdentifier(StringBuilder builder, string identifier)
        {
            if (_helper != null) _helper.DelimitIdentifier(builder, identifier);
            else base.DelimitIdentifier(builder, identifier);
        }

        public override string DelimitIdentifier(string name, string schema) => _helper?.DelimitIdentifier(name, schema) ?? base.DelimitIdentifier(name, schema);

        public override void DelimitIdentifier(StringBuilder builder, string name, string schema)
        {
            if (_helper != null) _helper.DelimitIdentifier(builder, name, schema);
            else base.DelimitIdentifier(builder, name, schema);
        }

        public override string GenerateProcedureQuery(string procedure, string parameters) => _helper?.GenerateProcedureQuery(procedure, parameters) ?? base.GenerateProcedureQuery(procedure, parameters);

        public override string RemoveDelimitIdentifier(string objectName) => _helper?.RemoveDelimitIdentifier(objectName) ?? base.RemoveDelimitIdentifier(objectName);
    }

    /// <summary>
    /// Splits a PowerBuilder procedure call ("EXECUTE name;1 @p = :arg, ...") into SQL tokens,
    /// blanks included.
    /// </summary>
    internal class PbProcedureTokenizer : SqlTokenizer
    {
        /// <summary>
        /// Always uses the default generation helper, never a database one, so parameter markers
        /// and quoting follow the base rules.
        /// </summary>
        public PbProcedureTokenizer(string sqlText)
            : base(sqlText, new PbSelectSqlGenerationHelper())
        {
        }
    }
}
