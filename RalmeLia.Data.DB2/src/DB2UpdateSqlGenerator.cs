/*
 * Generates DB2 SQL for inserts, updates, deletes and raw statements so that each statement also
 * returns its affected count or read-back values. It wraps the data-change statement in a
 * data-change table reference: SELECT ... FROM final table(...) for inserts and updates, and
 * SELECT COUNT(1) FROM old table(...) for deletes. Each public method writes into its own
 * StringBuilder and appends it to the caller's batch at the end. This matters because the wrappers
 * insert their prefix at position 0 and would otherwise wrap every statement already in the batch.
 * The returned ResultSetMapping tells the caller what kind of result the statement produces.
 */
using IBM.Data.Db2;
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// IDB2connection  SQL Generator
    /// </summary>
    internal class DB2UpdateSqlGenerator : UpdateSqlGenerator
    {
        public DB2UpdateSqlGenerator(DB2SqlGenerationHelper sqlServerSqlGenerationHelper)
            : base(sqlServerSqlGenerationHelper)
        {

        }

        #region Implement IModificationCommandGenerator

        /// <summary>
        /// Chooses the wrapper by the first keyword of the trimmed text, ignoring case. DELETE FROM
        /// T becomes SELECT COUNT(1) FROM old table(DELETE FROM T) plus the terminator, INSERT and
        /// UPDATE use final table, and any other statement is passed through unchanged with
        /// NoResults.
        /// </summary>
        public override ResultSetMapping AppendRawUpdateSql(StringBuilder sqlStringBuilder, string rawUpdateSql, int sqlPosition)
        {
            var sqlBuilder = new StringBuilder();

            sqlBuilder.Append(rawUpdateSql);

            var resultSetMapping = ResultSetMapping.NoResults;
            if (rawUpdateSql.Trim().StartsWith("DELETE", StringComparison.OrdinalIgnoreCase))
            {
                resultSetMapping = AppendDeleteAffectedCountSql(sqlBuilder);
            }
            else if (rawUpdateSql.Trim().StartsWith("INSERT", StringComparison.OrdinalIgnoreCase)
                || rawUpdateSql.Trim().StartsWith("UPDATE", StringComparison.OrdinalIgnoreCase))
            {
                resultSetMapping = AppendSelectAffectedCountSql(sqlBuilder, null, null, 0);
            }

            sqlStringBuilder.Append(sqlBuilder);
            return resultSetMapping;
        }

        /// <summary>
        /// Lets the base build the insert into a fresh builder, so any text the overrides below
        /// insert at position 0 prefixes only this insert.
        /// </summary>
        public override ResultSetMapping AppendInsertSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            var sqlBuilder = new StringBuilder();
            var resultSetMapping = base.AppendInsertSql(sqlBuilder, modelUpdateInfo, sqlPosition);
            sqlStringBuilder.Append(sqlBuilder);
            return resultSetMapping;
        }

        public override ResultSetMapping AppendUpdateSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            var sqlBuilder = new StringBuilder();

            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotNull(modelUpdateInfo, nameof(modelUpdateInfo));

            string tableName = modelUpdateInfo.Table;
            string schemaName = modelUpdateInfo.Schema;

            // Columns are split by role: written columns form the SET list, condition columns the
            // WHERE clause, read columns the values selected back after the update, and key
            // columns the filter of that select.
            var operations = modelUpdateInfo.ColumnModifications;
            //Write operations only
            var writeOperations = operations.Where(o => o.IsWrite).ToList();
            if (writeOperations.Count > 0)
            {
                //Where operations 
                var conditionOperations = operations.Where(o => o.IsCondition).ToList();

                AppendUpdateSql(sqlBuilder, tableName, schemaName, writeOperations, conditionOperations);

                var readOperations = operations.Where(o => o.IsRead).ToList();
                if (readOperations.Count > 0)
                {
                    // The COUNT(1) wrapper must go on before the follow-up select is appended,
                    // because it wraps the whole builder; applied later, it would enclose the
                    // select too.
                    AppendSelectAffectedCountSql(sqlBuilder, tableName, schemaName, sqlPosition);

                    var keyOperations = operations.Where(o => o.IsKey).ToList();
                    // The result is SELECT COUNT(1) FROM final table(UPDATE ...) with its
                    // terminator, then a select of the read columns from the table filtered by key
                    // columns, mapped as RowCountAndNotLastInResultSet.
                    var resultSetMapping = AppendUpdateSelectAffectedSql(sqlBuilder, tableName, schemaName, readOperations, keyOperations, sqlPosition);
                    sqlStringBuilder.Append(sqlBuilder);
                    return resultSetMapping;
                }
            }

            // Reached when nothing is written or nothing is read back; the builder's contents are
            // wrapped in a count and AffectedCount is returned.
            var affectedCountMapping = AppendSelectAffectedCountSql(sqlBuilder, tableName, schemaName, sqlPosition);
            sqlStringBuilder.Append(sqlBuilder);
            return affectedCountMapping;
        }

        public override ResultSetMapping AppendDeleteSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            var tmpSqlBuilder = new StringBuilder();

            Check.NotNull(tmpSqlBuilder, nameof(tmpSqlBuilder));
            Check.NotNull(modelUpdateInfo, nameof(modelUpdateInfo));

            string tableName = modelUpdateInfo.Table;
            string schemaName = modelUpdateInfo.Schema;

            var operations = modelUpdateInfo.ColumnModifications;
            var conditionalOperations = operations.Where(o => o.IsCondition).ToList();
            // Deleted rows no longer exist after the statement, so the count is taken from DB2's
            // old table, which holds the rows as they were before the delete.
            AppendDeleteSql(tmpSqlBuilder, tableName, schemaName, conditionalOperations);

            var resultSetMapping = AppendDeleteAffectedCountSql(tmpSqlBuilder);
            sqlStringBuilder.Append(tmpSqlBuilder);

            return resultSetMapping;
        }

        #endregion Implement IModificationCommandGenerator

        #region Override UpdateSqlGenerator
        protected override void AppendDeleteSql(
            StringBuilder sqlStringBuilder,
            string name,
            string schema,
            IReadOnlyList<ColumnModification> conditionOperations)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotEmpty(name, nameof(name));
            Check.NotNull(conditionOperations, nameof(conditionOperations));

            AppendDeleteHeader(sqlStringBuilder, name, schema);
            AppendWhereClause(sqlStringBuilder, conditionOperations);
        }

        protected override void AppendUpdateSql(
            StringBuilder sqlStringBuilder,
            string name,
            string schema,
            IReadOnlyList<ColumnModification> writeOperations,
            IReadOnlyList<ColumnModification> conditionOperations)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotEmpty(name, nameof(name));
            Check.NotEmpty(writeOperations, nameof(writeOperations));
            Check.NotNull(conditionOperations, nameof(conditionOperations));

            AppendUpdateHeader(sqlStringBuilder, name, schema, writeOperations);
            AppendWhereClause(sqlStringBuilder, conditionOperations);
        }

        protected override ResultSetMapping AppendSelectAffectedSql(
            StringBuilder sqlStringBuilder,
            string name, string schema,
            IReadOnlyList<ColumnModification> readOperations,
            IReadOnlyList<ColumnModification> conditionOperations,
            int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotEmpty(name, nameof(name));
            Check.NotNull(readOperations, nameof(readOperations));
            Check.NotNull(conditionOperations, nameof(conditionOperations));

            // The select header is built separately and inserted at the front. This turns the
            // statement already in the builder into SELECT <read columns> from final table(...),
            // followed by the terminator and a blank line, so generated values can be read back.
            var headerBuilder = new StringBuilder();
            AppendSelectHeader(headerBuilder, readOperations);
            headerBuilder.Append(" from final table(");

            sqlStringBuilder.Insert(0, headerBuilder);

            sqlStringBuilder
                .Append(")")
                .Append(SqlGenerationHelper.StatementTerminator)
                .AppendLine().AppendLine();

            return ResultSetMapping.AffectedResultSet;
        }

        protected override void AppendInsertSql(
            StringBuilder sqlStringBuilder,
            string name,
            string schema,
            IReadOnlyList<ColumnModification> writeOperations)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotEmpty(name, nameof(name));
            Check.NotNull(writeOperations, nameof(writeOperations));

            // No terminator is written here; the wrappers above add one after their closing
            // parenthesis.
            AppendInsertHeader(sqlStringBuilder, name, schema, writeOperations);
            AppendValuesHeader(sqlStringBuilder, writeOperations);
            AppendValues(sqlStringBuilder, writeOperations);
            sqlStringBuilder.AppendLine();
        }

        /// <summary>
        /// Ignores name, schema and position and wraps everything currently in the builder, so it
        /// must run on a builder holding just one statement.
        /// </summary>
        protected override ResultSetMapping AppendSelectAffectedCountSql(StringBuilder sqlStringBuilder, string name, string schema, int sqlPosition)
        {
            sqlStringBuilder
                .Insert(0, "SELECT COUNT(1) FROM final table(")
                .Append(")")
                .Append(SqlGenerationHelper.StatementTerminator)
                .AppendLine();

            return ResultSetMapping.AffectedCount;
        }
        #endregion Override UpdateSqlGenerator

        #region Overwrite UpdateSqlGenerator
        /// <summary>
        /// Writes nothing, so a read key or identity column adds no text in AppendWhereCondition.
        /// </summary>
        protected override void AppendIdentityWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification)
        {
        }

        /// <summary>
        /// Writes nothing, so no rows-affected condition is added to the generated SQL.
        /// </summary>
        protected override void AppendRowsAffectedWhereCondition(StringBuilder sqlStringBuilder, int expectedRowsAffected)
        {
        }

        #endregion Overwrite UpdateSqlGenerator

        #region Private methods

        private ResultSetMapping AppendUpdateSelectAffectedSql(
            StringBuilder sqlStringBuilder,
            string name,
            string schema,
            IReadOnlyList<ColumnModification> readOperations,
            IReadOnlyList<ColumnModification> conditionOperations,
            int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotEmpty(name, nameof(name));
            Check.NotNull(readOperations, nameof(readOperations));
            Check.NotNull(conditionOperations, nameof(conditionOperations));

            // Appends a plain select after the wrapped update: the read columns from the table,
            // filtered by the conditions given, which the update path passes as its key columns.
            AppendSelectHeader(sqlStringBuilder, readOperations);
            AppendFromClause(sqlStringBuilder, name, schema);

            AppendUpdateSelectWhereAffectedClause(sqlStringBuilder, conditionOperations);

            sqlStringBuilder
                .Append(SqlGenerationHelper.StatementTerminator)
                .AppendLine();

            return ResultSetMapping.RowCountAndNotLastInResultSet;
        }
        private void AppendUpdateSelectWhereAffectedClause(StringBuilder sqlStringBuilder, IReadOnlyList<ColumnModification> operations)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotNull(operations, nameof(operations));

            // WHERE is written first; the conditions follow, joined with AND, only when the list
            // has entries.
            sqlStringBuilder
                .AppendLine()
                .Append("WHERE ");

            if (operations.Count > 0)
            {
                sqlStringBuilder.AppendValues(
                    operations,
                    (sb, v) =>
                        {
                            AppendWhereCondition(sb, v);
                        },
                    " AND ");
            }
        }

        /// <summary>
        /// Only key or identity columns give a condition. A read one goes to
        /// AppendIdentityWhereCondition; any other goes to AppendWhereAffectedCondition with a flag
        /// that is true when the column is not written.
        /// </summary>
        private void AppendWhereCondition(StringBuilder sb, ColumnModification columnModification)
        {
            if (columnModification.IsKey || columnModification.IsIdentity)
            {
                if (columnModification.IsRead)
                {
                    AppendIdentityWhereCondition(sb, columnModification);
                }
                else
                {
                    AppendWhereAffectedCondition(sb, columnModification, !columnModification.IsWrite);
                }
            }
        }

        protected ResultSetMapping AppendDeleteAffectedCountSql(StringBuilder sqlStringBuilder)
        {
            sqlStringBuilder
                .Insert(0, "SELECT COUNT(1) FROM old table(")
                .Append(")")
                .Append(SqlGenerationHelper.StatementTerminator)
                .AppendLine();

            return ResultSetMapping.AffectedCount;
        }
        #endregion Private methods
    }
}
