/*
 * Builds Oracle DML text for inserts, updates, deletes and raw statements into a shared
 * StringBuilder. After an update, delete or raw statement it appends an assignment of
 * sql%rowcount, Oracle's count of rows touched by the last statement, to an output parameter. The
 * count therefore comes back through a parameter, and no SELECT is appended. Inserts with read
 * columns end instead in a returning ... into clause that fills output parameters. Each public
 * Append method reports a ResultSetMapping, and the identity and rows-affected WHERE conditions
 * are left empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalmeLia.Commons;

namespace RalmeLia.Data.Oracle
{
    // ReSharper disable once InconsistentNaming
    internal class OracleUpdateSqlGenerator : UpdateSqlGenerator
    {
        // ReSharper disable once InconsistentNaming
        public OracleUpdateSqlGenerator(OracleSqlGenerationHelper oracleSqlGenerationHelper)
            : base(oracleSqlGenerationHelper)
        {
        }

        /// <summary>
        /// The raw text is terminated before the count assignment so that sql%rowcount refers to
        /// it. With no model info, the assignment targets the helper's output placeholder name.
        /// </summary>
        public override ResultSetMapping AppendRawUpdateSql(StringBuilder sqlStringBuilder, string rawUpdateSql, int sqlPosition)
        {
            sqlStringBuilder.Append(rawUpdateSql);
            sqlStringBuilder.Append(SqlGenerationHelper.StatementTerminator).AppendLine();
            AppendOutputParamerter(null, sqlStringBuilder);
            return AppendSelectAffectedCountSql(sqlStringBuilder, null, null, 0);
        }

        public override ResultSetMapping AppendDeleteSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, "sqlStringBuilder");
            Check.NotNull(modelUpdateInfo, "modelUpdateInfo");

            var tableName = modelUpdateInfo.Table;
            var schema = modelUpdateInfo.Schema;
            // Only condition columns form the WHERE clause. The count assignment follows the
            // DELETE so that it reports that statement's rows.
            var conditionOperations = modelUpdateInfo.ColumnModifications.Where(o => o.IsCondition).ToList();

            AppendDeleteSql(sqlStringBuilder, tableName, schema, conditionOperations);

            AppendOutputParamerter(modelUpdateInfo, sqlStringBuilder);

            return AppendSelectAffectedCountSql(sqlStringBuilder, tableName, schema, sqlPosition);
        }

        public override ResultSetMapping AppendInsertSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, "sqlStringBuilder");
            Check.NotNull(modelUpdateInfo, "modelUpdateInfo");

            var tableName = modelUpdateInfo.Table;
            var schema = modelUpdateInfo.Schema;
            var columnModifications = modelUpdateInfo.ColumnModifications;
            // Write columns fill the column and VALUES lists, and read columns are returned
            // afterwards.
            var writeOperations = columnModifications.Where(o => o.IsWrite).ToList();
            var readOperations = columnModifications.Where(o => o.IsRead).ToList();

            AppendInsertSql(sqlStringBuilder, tableName, schema, writeOperations);

            // With read columns, the statement ends in returning ... into and reports
            // LastInResultSet. Key columns are passed as conditions, but the returning clause
            // below does not use them.
            if (readOperations.Count > 0)
            {
                modelUpdateInfo.BuildOutputParameters();
                var readConditionOperations = columnModifications.Where(o => o.IsKey).ToList();
                return AppendSelectAffectedSql(sqlStringBuilder, tableName, schema, readOperations, readConditionOperations, sqlPosition);
            }

            // Without read columns the insert is only terminated and no count assignment is
            // appended, yet RowCountAndLastInResultSet is still returned.
            sqlStringBuilder.Append("\n").Append(SqlGenerationHelper.StatementTerminator);

            return AppendSelectAffectedCountSql(sqlStringBuilder, tableName, schema, sqlPosition);
        }

        public override ResultSetMapping AppendUpdateSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, "sqlStringBuilder");
            Check.NotNull(modelUpdateInfo, "modelUpdateInfo");

            var tableName = modelUpdateInfo.Table;
            var schema = modelUpdateInfo.Schema;
            var allOperations = modelUpdateInfo.ColumnModifications;
            var writeOperations = allOperations.Where(o => o.IsWrite).ToList();
            var conditionOperations = allOperations.Where(o => o.IsCondition).ToList();
            var readOperations = allOperations.Where(o => o.IsRead).ToList();

            // With no write columns no UPDATE text is emitted, but the count assignment is still
            // appended.
            if (writeOperations.Count > 0)
            {
                AppendUpdateSql(sqlStringBuilder, tableName, schema, writeOperations, conditionOperations);
            }

            AppendOutputParamerter(modelUpdateInfo, sqlStringBuilder);

            return AppendSelectAffectedCountSql(sqlStringBuilder, tableName, schema, sqlPosition);
        }

        protected override void AppendUpdateHeader(StringBuilder sqlStringBuilder, string name, string schema, IReadOnlyList<ColumnModification> operations)
        {
            Check.NotNull(sqlStringBuilder, "sqlStringBuilder");
            Check.NotEmpty(name, "name");
            Check.NotNull(operations, "operations");

            // Produces UPDATE <table> SET column = parameter for each write column, with
            // identifiers delimited by the helper.
            sqlStringBuilder
                .Append("UPDATE ");

            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, name, schema);

            sqlStringBuilder
                .Append(" SET ")
                .AppendValues(
                    operations,
                    SqlGenerationHelper,
                    (sb, o, helper) =>
                    {
                        helper.DelimitIdentifier(sb, o.MappedColumn);
                        sb.Append(" = ");
                        helper.GenerateParameterName(sb, o.ParameterName);
                    });
        }

        protected override void AppendInsertSql(StringBuilder sqlStringBuilder, string name, string schema, IReadOnlyList<ColumnModification> writeOperations)
        {
            Check.NotNull(sqlStringBuilder, "sqlStringBuilder");
            Check.NotEmpty(name, "name");
            Check.NotNull(writeOperations, "writeOperations");

            AppendInsertHeader(sqlStringBuilder, name, schema, writeOperations);
            AppendValuesHeader(sqlStringBuilder, writeOperations);
            AppendValues(sqlStringBuilder, writeOperations);
        }

        protected override void AppendInsertHeader(StringBuilder sqlStringBuilder, string name, string schema, IReadOnlyList<ColumnModification> operations)
        {
            Check.NotNull(sqlStringBuilder, "sqlStringBuilder");
            Check.NotEmpty(name, "name");
            Check.NotNull(operations, "operations");

            sqlStringBuilder.Append("INSERT INTO ");

            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, name, schema);

            // With no write columns only INSERT INTO <table> is written, and the column list is
            // left out.
            if (operations.Count > 0)
            {
                // Operations can be 0 with store generated keys
                sqlStringBuilder
                    .Append(" (")
                    .AppendValues(operations, SqlGenerationHelper, (sb, o, helper) => helper.DelimitIdentifier(sb, o.MappedColumn))
                    .Append(")");
            }
        }

        /// <summary>
        /// Appends nothing, because counts come from the sql%rowcount assignment; only the mapping
        /// is returned.
        /// </summary>
        protected override ResultSetMapping AppendSelectAffectedCountSql(StringBuilder sqlStringBuilder, string name, string schema, int sqlPosition)
        {
            return ResultSetMapping.RowCountAndLastInResultSet;
        }

        /// <summary>
        /// Builds a clause listing the delimited read columns after " returning " and their output
        /// parameters after " into ", with the parameter identifier placed before each name.
        /// </summary>
        protected override ResultSetMapping AppendSelectAffectedSql(StringBuilder sqlStringBuilder, string name, string schema, IReadOnlyList<ColumnModification> readOperations, IReadOnlyList<ColumnModification> conditionOperations, int sqlPosition)
        {
            // Column names and parameter names are collected in two builders and joined
            // afterwards, so both lists keep the same order. A comma goes into both whenever the
            // column list already has an entry. Example: read columns Id (p0) and Ver (p1) yield
            // returning Id,Ver into p0,p1, with delimiters around the columns and the parameter
            // identifier before each parameter.
            var sqlReturningStringBuilder = new StringBuilder();
            var sqlIntoStringBuilder = new StringBuilder();

            _ = sqlStringBuilder.Append(" returning ");

            foreach (var o in readOperations)
            {
                if (sqlReturningStringBuilder.Length > 0)
                {
                    sqlReturningStringBuilder.Append(",");
                    sqlIntoStringBuilder.Append(",");
                }

                // Column names here are delimited, as in the SET and INSERT column lists.
                SqlGenerationHelper.DelimitIdentifier(sqlReturningStringBuilder, o.MappedColumn);
                sqlIntoStringBuilder
                    .Append(SqlGenerationHelper.ParameterIdentifier)
                    .Append(o.ParameterName);
            }

            sqlStringBuilder.Append(sqlReturningStringBuilder).Append(" into ").Append(sqlIntoStringBuilder).Append(SqlGenerationHelper.StatementTerminator);

            // The newline follows the terminator so the next statement starts on its own line.
            sqlStringBuilder.Append("\n");

            return ResultSetMapping.LastInResultSet;
        }

        protected override void AppendWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification, bool useOriginalValue)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotNull(columnModification, nameof(columnModification));

            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, columnModification.MappedColumn);

            // A null value never matches with =, so the test becomes column IS NULL AND parameter
            // IS NULL, and otherwise column = parameter. useOriginalValue picks both the value and
            // the parameter name, so the two always come from the same side.
            if ((useOriginalValue ? columnModification.OriginalValue : columnModification.CurrentValue) == null)
            {
                sqlStringBuilder.Append(" IS NULL");
                sqlStringBuilder.Append(" AND ");
                SqlGenerationHelper.GenerateParameterName(sqlStringBuilder, useOriginalValue ? columnModification.OriginalParameterName : columnModification.ParameterName);
                sqlStringBuilder.Append(" IS NULL");
            }
            else
            {
                sqlStringBuilder.Append(" = ");
                SqlGenerationHelper.GenerateParameterName(sqlStringBuilder, useOriginalValue ? columnModification.OriginalParameterName : columnModification.ParameterName);
            }
        }

        /// <summary>
        /// Adds nothing, so no identity condition appears in generated WHERE clauses.
        /// </summary>
        protected override void AppendIdentityWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification)
        {
        }

        /// <summary>
        /// Adds nothing; the row count is reported through the sql%rowcount output parameter
        /// instead.
        /// </summary>
        protected override void AppendRowsAffectedWhereCondition(StringBuilder sqlStringBuilder, int expectedRowsAffected)
        {
        }

        /// <summary>
        /// Writes &lt;identifier&gt;&lt;name&gt;:=sql%rowcount&lt;terminator&gt; and a newline. It
        /// must follow the DML statement, since sql%rowcount reflects the most recent one.
        /// </summary>
        private void AppendOutputParamerter(ModelUpdateInfo modelUpdateInfo, StringBuilder sqlStringBuilder)
        {
            var outputParameter = "";

            if (modelUpdateInfo is not null)
            {
                // The target is the first output parameter whose flag is false, after
                // BuildOutputParameters has filled the map.
                modelUpdateInfo.BuildOutputParameters();
                outputParameter = modelUpdateInfo.OutputParameters.Where(m => m.Value == false).FirstOrDefault().Key.ParameterName;
            }
            else
            {
                // Raw SQL has no model info, so the helper's placeholder name is used.
                outputParameter = SqlGenerationHelper.OutputParameterPlacehold;
            }

            sqlStringBuilder.Append(SqlGenerationHelper.ParameterIdentifier).Append(outputParameter)
                .Append(":=").Append("sql%rowcount").Append(SqlGenerationHelper.StatementTerminator).Append("\n");
        }
    }
}
