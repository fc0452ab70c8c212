using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeLia.Data
{
    /// <summary>
    /// Base of every provider's save SQL: INSERT, UPDATE and DELETE statements with parameters,
    /// keyed by the model's condition columns, and a re-read of generated values where a column
    /// is read back. Providers add how the affected count and generated values are fetched.
    /// </summary>
    internal abstract class UpdateSqlGenerator : IUpdateSqlGenerator
    {
        protected UpdateSqlGenerator(ISqlGenerationHelper sqlGenerationHelper)
        {
            SqlGenerationHelper = sqlGenerationHelper;
        }

        protected ISqlGenerationHelper SqlGenerationHelper { get; }

        /// <summary>
        /// The raw statement goes into the batch as written, on its own line.
        /// </summary>
        public virtual ResultSetMapping AppendRawUpdateSql(StringBuilder sqlStringBuilder, string rawUpdateSql, int sqlPosition)
        {
            // No terminator is added here, so the raw text must end itself where the batch needs
            // one.
            sqlStringBuilder.Append(rawUpdateSql).AppendLine();
            return ResultSetMapping.NoResultSet;
        }

        /// <summary>
        /// INSERT of the written columns; read columns are selected back by key.
        /// </summary>
        public virtual ResultSetMapping AppendInsertSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            var name = modelUpdateInfo.Table;
            var schema = modelUpdateInfo.Schema;
            var operations = modelUpdateInfo.ColumnModifications;

            // One column may be both written and read; the two lists are filtered independently.
            var writeOperations = operations.Where(o => o.IsWrite).ToList();
            var readOperations = operations.Where(o => o.IsRead).ToList();

            AppendInsertSql(sqlStringBuilder, name, schema, writeOperations);

            if (readOperations.Count > 0)
            {
                // The re-read matches on key columns, while UPDATE and DELETE match on condition
                // columns.
                var keyOperations = operations.Where(o => o.IsKey).ToList();
                return AppendSelectAffectedSql(sqlStringBuilder, name, schema, readOperations, keyOperations, sqlPosition);
            }

            // NoResultSet tells the caller this insert yields nothing to read back.
            return ResultSetMapping.NoResultSet;
        }

        /// <summary>
        /// UPDATE of the written columns where the condition columns match, then the affected
        /// count (or the read columns, selected back by key).
        /// </summary>
        public virtual ResultSetMapping AppendUpdateSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            var name = modelUpdateInfo.Table;
            var schema = modelUpdateInfo.Schema;
            var operations = modelUpdateInfo.ColumnModifications;

            var writeOperations = operations.Where(o => o.IsWrite).ToList();
            var conditionOperations = operations.Where(o => o.IsCondition).ToList();
            var readOperations = operations.Where(o => o.IsRead).ToList();

            AppendUpdateSql(sqlStringBuilder, name, schema, writeOperations, conditionOperations);

            if (readOperations.Count > 0)
            {
                var keyOperations = operations.Where(o => o.IsKey).ToList();
                return AppendSelectAffectedSql(sqlStringBuilder, name, schema, readOperations, keyOperations, sqlPosition);
            }

            // The base adds nothing here and returns NoResultSet; providers decide how the count
            // comes back.
            return AppendSelectAffectedCountSql(sqlStringBuilder, name, schema, sqlPosition);
        }

        /// <summary>
        /// DELETE where the condition columns match, then the affected count.
        /// </summary>
        public virtual ResultSetMapping AppendDeleteSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            var name = modelUpdateInfo.Table;
            var schema = modelUpdateInfo.Schema;
            // Only condition columns matter for a delete; nothing is read back.
            var conditionOperations = modelUpdateInfo.ColumnModifications.Where(o => o.IsCondition).ToList();

            AppendDeleteSql(sqlStringBuilder, name, schema, conditionOperations);

            return AppendSelectAffectedCountSql(sqlStringBuilder, name, schema, sqlPosition);
        }

        public virtual string GenerateNextSequenceValueSql(string name, string schema)
        {
            // A fresh builder holds only the sequence query, with no terminator.
            var sqlStringBuilder = new StringBuilder();
            AppendNextSequenceValueSql(sqlStringBuilder, name, schema);
            return sqlStringBuilder.ToString();
        }

        public virtual void AppendNextSequenceValueSql(StringBuilder sqlStringBuilder, string name, string schema)
        {
            sqlStringBuilder.Append("SELECT NEXT VALUE FOR ");
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, name, schema);
        }

        /// <summary>
        /// The base batch has no header; providers that need one override this.
        /// </summary>
        public virtual void AppendBatchHeader(StringBuilder sqlStringBuilder)
        {
        }

        protected virtual void AppendInsertSql(StringBuilder sqlStringBuilder, string name, string schema, IReadOnlyList<ColumnModification> writeOperations)
        {
            // Order matters: header with column list, then VALUES or DEFAULT VALUES, then the
            // tuple, then the terminator.
            AppendInsertHeader(sqlStringBuilder, name, schema, writeOperations);
            AppendValuesHeader(sqlStringBuilder, writeOperations);
            AppendValues(sqlStringBuilder, writeOperations);
            sqlStringBuilder.Append(SqlGenerationHelper.StatementTerminator).AppendLine();
        }

        protected virtual void AppendUpdateSql(StringBuilder sqlStringBuilder, string name, string schema,
            IReadOnlyList<ColumnModification> writeOperations, IReadOnlyList<ColumnModification> conditionOperations)
        {
            AppendUpdateHeader(sqlStringBuilder, name, schema, writeOperations);
            AppendWhereClause(sqlStringBuilder, conditionOperations);
            sqlStringBuilder.Append(SqlGenerationHelper.StatementTerminator).AppendLine();
        }

        protected virtual void AppendDeleteSql(StringBuilder sqlStringBuilder, string name, string schema,
            IReadOnlyList<ColumnModification> conditionOperations)
        {
            AppendDeleteHeader(sqlStringBuilder, name, schema);
            AppendWhereClause(sqlStringBuilder, conditionOperations);
            sqlStringBuilder.Append(SqlGenerationHelper.StatementTerminator).AppendLine();
        }

        /// <summary>
        /// The statement that reports the affected row count; the base adds none.
        /// </summary>
        protected virtual ResultSetMapping AppendSelectAffectedCountSql(StringBuilder sqlStringBuilder, string name, string schema, int sqlPosition)
            => ResultSetMapping.NoResultSet;

        /// <summary>
        /// SELECT of the read columns from the row just written, found by the condition columns.
        /// </summary>
        protected virtual ResultSetMapping AppendSelectAffectedSql(StringBuilder sqlStringBuilder, string name, string schema,
            IReadOnlyList<ColumnModification> readOperations, IReadOnlyList<ColumnModification> conditionOperations, int sqlPosition)
        {
            AppendSelectHeader(sqlStringBuilder, readOperations);
            AppendFromClause(sqlStringBuilder, name, schema);
            AppendWhereAffectedClause(sqlStringBuilder, conditionOperations);
            // The extra blank line separates the re-read from the next statement in the batch.
            sqlStringBuilder.Append(SqlGenerationHelper.StatementTerminator).AppendLine().AppendLine();

            return ResultSetMapping.SelectAndLastInResultSet;
        }

        protected virtual void AppendInsertHeader(StringBuilder sqlStringBuilder, string name, string schema, IReadOnlyList<ColumnModification> operations)
        {
            sqlStringBuilder.Append("INSERT INTO ");
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, name, schema);

            // With no columns the list is left out, matching the DEFAULT VALUES form chosen for
            // the same case.
            if (operations.Count > 0)
            {
                sqlStringBuilder
                    .Append(" (")
                    .AppendValues(operations, SqlGenerationHelper, (sb, o, helper) => helper.DelimitIdentifier(sb, o.MappedColumn))
                    .Append(")");
            }
        }

        protected virtual void AppendDeleteHeader(StringBuilder sqlStringBuilder, string name, string schema)
        {
            sqlStringBuilder.Append("DELETE FROM ");
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, name, schema);
        }

        protected virtual void AppendUpdateHeader(StringBuilder sqlStringBuilder, string name, string schema, IReadOnlyList<ColumnModification> operations)
        {
            sqlStringBuilder.Append("UPDATE ");
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, name, schema);
            sqlStringBuilder
                .Append(" SET ")
                .AppendValues(operations, SqlGenerationHelper, (sb, o, helper) =>
                {
                    helper.DelimitIdentifier(sb, o.MappedColumn);
                    sb.Append(" = ");
                    helper.GenerateParameterName(sb, o.ParameterName);
                });
        }

        protected virtual void AppendSelectHeader(StringBuilder sqlStringBuilder, IReadOnlyList<ColumnModification> operations)
        {
            sqlStringBuilder
                .Append("SELECT ")
                .AppendValues(operations, SqlGenerationHelper, (sb, o, helper) => helper.DelimitIdentifier(sb, o.MappedColumn));
        }

        protected virtual void AppendFromClause(StringBuilder sqlStringBuilder, string name, string schema)
        {
            sqlStringBuilder
                .AppendLine()
                .Append("FROM ");
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, name, schema);
        }

        /// <summary>
        /// Without written columns the row takes its defaults.
        /// </summary>
        protected virtual void AppendValuesHeader(StringBuilder sqlStringBuilder, IReadOnlyList<ColumnModification> operations)
        {
            sqlStringBuilder.AppendLine();
            // "VALUES " keeps a trailing space for the tuple; "DEFAULT VALUES" has none because
            // AppendValues writes nothing when the list is empty.
            sqlStringBuilder.Append(operations.Count > 0 ? "VALUES " : "DEFAULT VALUES");
        }

        protected virtual void AppendValues(StringBuilder sqlStringBuilder, IReadOnlyList<ColumnModification> operations)
        {
            if (operations.Count > 0)
            {
                sqlStringBuilder
                    .Append("(")
                    .AppendValues(operations, SqlGenerationHelper, (sb, o, helper) =>
                    {
                        // Non-written columns take DEFAULT so each value lines up with its column.
                        if (o.IsWrite)
                        {
                            helper.GenerateParameterName(sb, o.ParameterName);
                        }
                        else
                        {
                            sb.Append("DEFAULT");
                        }
                    })
                    .Append(")");
            }
        }

        protected virtual void AppendWhereClause(StringBuilder sqlStringBuilder, IReadOnlyList<ColumnModification> operations)
        {
            // With no condition columns no WHERE clause is written at all.
            if (operations.Count > 0)
            {
                sqlStringBuilder
                    .AppendLine()
                    .Append("WHERE ")
                    .AppendValues(operations, (sb, v) => AppendWhereCondition(sb, v, v.UseOriginalValueParameter), " AND ");
            }
        }

        /// <summary>
        /// WHERE for the re-read: one row affected, and each key matched (a read key by the value
        /// the database generated).
        /// </summary>
        protected virtual void AppendWhereAffectedClause(StringBuilder sqlStringBuilder, IReadOnlyList<ColumnModification> operations)
        {
            sqlStringBuilder
                .AppendLine()
                .Append("WHERE ");

            // The provider's rows-affected test, with an expected count of 1, comes first, ahead
            // of the key conditions.
            AppendRowsAffectedWhereCondition(sqlStringBuilder, 1);

            if (operations.Count > 0)
            {
                sqlStringBuilder
                    .Append(" AND ")
                    .AppendValues(operations, (sb, v) =>
                    {
                        // Read columns are matched by the provider's identity condition; the rest
                        // use the normal WHERE form.
                        if (v.IsRead)
                        {
                            AppendIdentityWhereCondition(sb, v);
                        }
                        else
                        {
                            AppendWhereAffectedCondition(sb, v, v.UseOriginalValueParameter);
                        }
                    }, " AND ");
            }
        }

        protected abstract void AppendRowsAffectedWhereCondition(StringBuilder sqlStringBuilder, int expectedRowsAffected);

        protected abstract void AppendIdentityWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification);

        /// <summary>
        /// column = parameter, with the original value's parameter when asked; a null value gives
        /// column IS NULL.
        /// </summary>
        protected virtual void AppendWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification, bool useOriginalValue)
        {
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, columnModification.MappedColumn);

            var value = useOriginalValue ? columnModification.OriginalValue : columnModification.CurrentValue;
            // In SQL, = NULL never matches a row, so a null value needs IS NULL and no parameter
            // is referenced.
            if (value == null)
            {
                sqlStringBuilder.Append(" IS NULL");
                return;
            }

            sqlStringBuilder.Append(" = ");
            SqlGenerationHelper.GenerateParameterName(sqlStringBuilder,
                useOriginalValue ? columnModification.OriginalParameterName : columnModification.ParameterName);
        }

        /// <summary>
        /// A key condition of the re-read, written like a WHERE condition.
        /// </summary>
        protected virtual void AppendWhereAffectedCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification, bool useOriginalValue)
            => AppendWhereCondition(sqlStringBuilder, columnModification, useOriginalValue);
    }
}
