/*
 * Emits MySQL-specific pieces of update-batch SQL. Affected-row checks rely on ROW_COUNT(), which
 * holds the rows changed by the previous statement. A concurrency filter renders as ROW_COUNT() =
 * n, with n formatted in the invariant culture, so 1 gives ROW_COUNT() = 1. A generated key is
 * matched with column=LAST_INSERT_ID(), the connection's latest auto-increment value.
 */
using System.Text;
using RalmeLia.Data;

namespace RalmeLia.Data.MySql
{
    internal class MySqlUpdateSqlGenerator : UpdateSqlGenerator
    {
        /// <inheritdoc />
        public MySqlUpdateSqlGenerator(MySqlGenerationHelper mySqlSqlGenerationHelper)
            : base(mySqlSqlGenerationHelper)
        {
        }

        public StringBuilder AppendSqlTail(StringBuilder sql)
        {
            // Appends with no leading separator or newline, so the builder should already end with
            // a terminated statement.
            return sql.Append("select row_count();");
        }

        /// <inheritdoc />
        protected override ResultSetMapping AppendSelectAffectedCountSql(
            StringBuilder sqlStringBuilder,
            string name,
            string schema,
            int sqlPosition)
        {
            // The statement terminator plus a blank line keep this query apart from whatever is
            // appended next.
            sqlStringBuilder
                .Append("SELECT row_count()")
                .AppendLine(SqlGenerationHelper.StatementTerminator)
                .AppendLine();

            // Tells the caller this SELECT returns the row count and is the final result set.
            return ResultSetMapping.RowCountAndLastInResultSet;
        }

        /// <inheritdoc />
        protected override void AppendIdentityWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification)
            => sqlStringBuilder.AppendFormat(
                "{0}=LAST_INSERT_ID()",
                SqlGenerationHelper.DelimitIdentifier(columnModification.MappedColumn));

        /// <inheritdoc />
        protected override void AppendRowsAffectedWhereCondition(StringBuilder sqlStringBuilder, int expectedRowsAffected)
            => sqlStringBuilder
                .Append("ROW_COUNT() = ")
                .Append(expectedRowsAffected.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
}
