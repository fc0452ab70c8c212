/*
 * Generates Informix UPDATE batches for model changes. AppendUpdateSql writes the UPDATE when any
 * column is written, then, if columns must be read back, a rows-affected SELECT followed by a
 * SELECT of the read columns filtered by the key columns; otherwise it writes only the
 * rows-affected SELECT. Affected counts and generated serial values come from dbinfo, queried
 * against the single systables row with tabid 1. Where clauses send key or identity columns that
 * are read back to a dbinfo subquery and other key or identity columns to value comparisons.
 */
using RalmeLia.Commons;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeLia.Data.Informix
{
    internal class InformixUpdateSqlGenerator : UpdateSqlGenerator
    {
        public InformixUpdateSqlGenerator(InformixSqlGenerationHelper sqlServerSqlGenerationHelper) : base(sqlServerSqlGenerationHelper)
        {
        }

        public override ResultSetMapping AppendUpdateSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, "sqlStringBuilder");
            Check.NotNull(modelUpdateInfo, "modelUpdateInfo");

            string name = modelUpdateInfo.Table;
            string schema = modelUpdateInfo.Schema;
            IReadOnlyList<ColumnModification> columnModifications = modelUpdateInfo.ColumnModifications;
            // Only columns flagged as writes go into the SET list; with none, no UPDATE is emitted
            // at all.
            List<ColumnModification> writeOperations = columnModifications.Where((ColumnModification o) => o.IsWrite).ToList();

            if (writeOperations.Count > 0)
            {
                List<ColumnModification> conditionOperations = columnModifications.Where((ColumnModification o) => o.IsCondition).ToList();
                AppendUpdateSql(sqlStringBuilder, name, schema, writeOperations, conditionOperations);

                List<ColumnModification> readOperations = columnModifications.Where((ColumnModification o) => o.IsRead).ToList();
                if (readOperations.Count > 0)
                {
                    // The count SELECT is placed ahead of the read-back SELECT in the batch.
                    AppendSelectAffectedCountSql(sqlStringBuilder, name, schema, sqlPosition);

                    List<ColumnModification> keyOperations = columnModifications.Where((ColumnModification o) => o.IsKey).ToList();
                    // Key columns, not the condition columns, filter the read-back SELECT; its
                    // mapping is returned instead of the count's.
                    return AppendUpdateSelectAffectedSql(sqlStringBuilder, name, schema, readOperations, keyOperations, sqlPosition);
                }
            }

            // Reached when nothing is written or nothing is read back; with no writes the batch
            // holds only this count query.
            return AppendSelectAffectedCountSql(sqlStringBuilder, name, schema, sqlPosition);
        }

        protected override ResultSetMapping AppendSelectAffectedCountSql(StringBuilder sqlStringBuilder, string name, string schema, int sqlPosition)
        {
            // dbinfo('sqlca.sqlerrd2') reports the rows processed by the preceding statement;
            // tabid=1 limits the SELECT to one catalog row so exactly one value comes back.
            sqlStringBuilder
            .Append("SELECT dbinfo('sqlca.sqlerrd2') from systables where tabid=1")
            .Append(SqlGenerationHelper.StatementTerminator)
            .AppendLine().AppendLine();

            return ResultSetMapping.ResultSetWithRowsAffectedOnly;
        }

        protected override void AppendIdentityWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification)
        {
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, columnModification.MappedColumn);

            sqlStringBuilder.Append(" = ");

            // The generated-value subquery is written only when the column is a key, an identity
            // and read back.
            if (columnModification.IsKey && columnModification.IsIdentity && columnModification.IsRead)
            {
                if (columnModification.Property is IPocoProperty)
                {
                    IPocoProperty pocoProperty = columnModification.Property as IPocoProperty;

                    // Type name precedence: the mapped SQL column's TypeName, then the attribute
                    // column's TypeName, then 'default'; lowercased, so 'SERIAL8' selects the
                    // serial8 case.
                    switch ((pocoProperty.SqlColumn == null || pocoProperty.SqlColumn.TypeName == null ? 
                        (pocoProperty.Attribute.Column == null || pocoProperty.Attribute.Column.TypeName == null ? "default" : pocoProperty.Attribute.Column.TypeName) :
                        pocoProperty.SqlColumn.TypeName).ToLower())
                    {
                        case "serial8":
                            sqlStringBuilder
                            .Append("(select dbinfo('serial8') from systables where tabid=1)")
                            .AppendLine();
                            break;
                        case "bigserial":
                            sqlStringBuilder
                            .Append("(select dbinfo('bigserial') from systables where tabid=1)")
                            .AppendLine();
                            break;
                        // Any other type, including 'default', reads the serial value through
                        // sqlca.sqlerrd1.
                        default:
                            sqlStringBuilder
                            .Append("(select dbinfo('sqlca.sqlerrd1') from systables where tabid=1)")
                            .AppendLine();
                            break;
                    }
                }
                else
                {
                    // Properties that are not IPocoProperty always use sqlca.sqlerrd1.
                    sqlStringBuilder
                    .Append("(select dbinfo('sqlca.sqlerrd1') from systables where tabid=1)")
                    .AppendLine();
                }
            }
        }

        protected override void AppendWhereAffectedClause(StringBuilder sqlStringBuilder, IReadOnlyList<ColumnModification> operations)
        {
            Check.NotNull(sqlStringBuilder, "sqlStringBuilder");
            Check.NotNull(operations, "operations");

            sqlStringBuilder.AppendLine().Append("WHERE ");

            if (operations.Count > 0)
            {
                sqlStringBuilder.AppendValues(operations, (StringBuilder sb, ColumnModification v) =>
                {
                    // Only key or identity columns add a condition; read-back ones compare against
                    // the generated value, others against the parameter chosen by
                    // UseOriginalValueParameter.
                    if (v.IsKey || v.IsIdentity)
                    {
                        if (v.IsRead)
                        {
                            AppendIdentityWhereCondition(sb, v);
                        }
                        else
                        {
                            AppendWhereAffectedCondition(sb, v, v.UseOriginalValueParameter);
                        }
                    }
                }, " AND ");
            }
        }

        private ResultSetMapping AppendUpdateSelectAffectedSql(StringBuilder sqlStringBuilder, string name, string schema, IReadOnlyList<ColumnModification> readOperations, IReadOnlyList<ColumnModification> conditionOperations, int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, "sqlStringBuilder");
            Check.NotEmpty(name, "name");
            Check.NotNull(readOperations, "readOperations");
            Check.NotNull(conditionOperations, "conditionOperations");

            AppendSelectHeader(sqlStringBuilder, readOperations);
            AppendFromClause(sqlStringBuilder, name, schema);
            // The conditionOperations passed here are the key columns collected in
            // AppendUpdateSql.
            AppendUpdateSelectWhereAffectedClause(sqlStringBuilder, conditionOperations);

            sqlStringBuilder
                .Append(SqlGenerationHelper.StatementTerminator)
                .AppendLine().AppendLine();

            // Returned in place of the count mapping for batches that read columns back.
            return ResultSetMapping.RowCountAndNotLastInResultSet;
        }

        private void AppendUpdateSelectWhereAffectedClause(StringBuilder sqlStringBuilder, IReadOnlyList<ColumnModification> operations)
        {
            Check.NotNull(sqlStringBuilder, "sqlStringBuilder");
            Check.NotNull(operations, "operations");

            sqlStringBuilder.AppendLine().Append("WHERE ");

            // The override below writes nothing, so the key conditions follow WHERE directly.
            AppendRowsAffectedWhereCondition(sqlStringBuilder, 1);

            if (operations.Count > 0)
            {
                sqlStringBuilder.AppendValues(operations, (StringBuilder sb, ColumnModification v) =>
                {
                    AppendWhereCondition(sb, v);
                }, " AND ");
            }
        }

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
                    // Unlike AppendWhereAffectedClause, the original-value choice here is true
                    // exactly when the column is not written.
                    AppendWhereAffectedCondition(sb, columnModification, !columnModification.IsWrite);
                }
            }
        }

        /// <summary>
        /// Adds no rows-affected predicate to any WHERE clause built here.
        /// </summary>
        protected override void AppendRowsAffectedWhereCondition(StringBuilder sqlStringBuilder, int expectedRowsAffected)
        {

        }
    }
}
