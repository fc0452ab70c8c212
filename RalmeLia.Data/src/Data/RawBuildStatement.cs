/*
 * Carries hand-written SQL with a declared StatementType; SyntaxType reports what the text starts
 * with, unless the statement was made to ignore that or is a procedure. Setting SqlRaw raises
 * Version, while the constructors store the text directly and leave Version at 0.
 */
using System;
namespace RalmeLia.Data
{
    class RawBuildStatement : SqlBuildStatement
    {
        private string _sqlRaw;

        public RawBuildStatement(SqlStatementType statementType = SqlStatementType.SqlRaw)
        {
            StatementType = statementType;
        }

        public RawBuildStatement(string sqlRaw, SqlStatementType statementType = SqlStatementType.SqlRaw)
        {
            _sqlRaw = sqlRaw;
            StatementType = statementType;
        }

        internal RawBuildStatement(bool igoreSyntaxType)
        {
            StatementType = SqlStatementType.SqlRaw;
            IgnoreSyntaxType = true;
        }

        public override SqlStatementType StatementType { get; }

        /// <summary>
        /// Private and init-only, so it is set only by the internal constructor or by Clone's
        /// initializer.
        /// </summary>
        private bool IgnoreSyntaxType { get; init; }

        public SqlStatementType SyntaxType
        {
            get
            {
                // These two cases return the declared type without reading the text.
                if (this.IgnoreSyntaxType || StatementType == SqlStatementType.Procedure)
                {
                    return this.StatementType;
                }
                // Reads SqlRaw, so SqlRaw must be non-null whenever neither case above applies.
                return GetSyntaxType(this.SqlRaw);
            }
        }

        public string SqlRaw
        {
            get => _sqlRaw;
            set
            {
                this.OnChanged(null);
                _sqlRaw = value;
            }
        }

        private SqlStatementType GetSyntaxType(string sqlRaw)
        {
            // Leading whitespace is trimmed and case ignored: "  SELECT * FROM t" gives Select,
            // while text opening with a comment or "WITH" falls through to SqlRaw.
            var sql = sqlRaw.Trim();
            if (sql.StartsWith("select", StringComparison.OrdinalIgnoreCase))
                return SqlStatementType.Select;
            else if (sql.StartsWith("insert", StringComparison.OrdinalIgnoreCase))
                return SqlStatementType.Insert;
            else if (sql.StartsWith("update", StringComparison.OrdinalIgnoreCase))
                return SqlStatementType.Update;
            else if (sql.StartsWith("delete", StringComparison.OrdinalIgnoreCase))
                return SqlStatementType.Delete;
            else
                return SqlStatementType.SqlRaw;
        }

        public override SqlBuildStatement Clone()
        {
            // The clone keeps the declared type, the ignore flag and the parameters.
            var statement = new RawBuildStatement(this.SqlRaw, this.StatementType) { IgnoreSyntaxType = this.IgnoreSyntaxType };
            statement.AddParameters(this.Parameters);
            return statement;
        }
    }
}
