/*
 * Builds SQL Server update batches as text: for one row's column changes it writes an UPDATE, then
 * a SELECT @@ROWCOUNT, and, when some columns must be read back, a SELECT of those columns
 * filtered by the key columns. The public AppendUpdateSql chooses the path and returns the
 * ResultSetMapping the caller uses to read the result sets. The private helpers and the SQL Server
 * overrides for the count, identity and rows-affected conditions supply the pieces.
 * AppendBatchHeader writes SET NOCOUNT ON at the start of a batch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using RalmeLia.Commons;

namespace RalmeLia.Data.SqlServer;

/// <summary>
/// Genera comandos sql de actualizacion para la base de datos SQL Server
/// </summary>
internal class SqlServerUpdateSqlGenerator : UpdateSqlGenerator
{
    #region Constructors

    public SqlServerUpdateSqlGenerator(SqlServerSqlGenerationHelper sqlServerSqlGenerationHelper) : base(sqlServerSqlGenerationHelper)
    {
    }

    #endregion

    #region Methods

    public override ResultSetMapping AppendUpdateSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition)
    {
        Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
        Check.NotNull(modelUpdateInfo, nameof(modelUpdateInfo));

        string name = modelUpdateInfo.Table;
        string schema = modelUpdateInfo.Schema;
        var operations = modelUpdateInfo.ColumnModifications;

        List<ColumnModification> writeOperations = operations.Where(o => o.IsWrite).ToList();
        // With no write columns no UPDATE is written, and only the count query at the end is
        // appended.
        if (writeOperations.Count > 0)
        {
            List<ColumnModification> conditionOperations = operations.Where(o => o.IsCondition).ToList();
            AppendUpdateSql(sqlStringBuilder, name, schema, writeOperations, conditionOperations);

            List<ColumnModification> readOperations = operations.Where(o => o.IsRead).ToList();
            if (readOperations.Count > 0)
            {
                AppendSelectAffectedCountSql(sqlStringBuilder, name, schema, sqlPosition);
                // The re-read is filtered by the key columns, not by the update's condition
                // columns.
                List<ColumnModification> keyOperations = operations.Where(o => o.IsKey).ToList();
                return AppendUpdateSelectAffectedSql(sqlStringBuilder, name, schema, readOperations, keyOperations, sqlPosition);
            }
        }

        // Reached when there are no writes, or writes without read-back columns; the mapping is
        // then RowsAffectedOnly.
        return AppendSelectAffectedCountSql(sqlStringBuilder, name, schema, sqlPosition);
    }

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

        this.AppendSelectHeader(sqlStringBuilder, readOperations);
        this.AppendFromClause(sqlStringBuilder, name, schema);
        this.AppendUpdateSelectWhereAffectedClause(sqlStringBuilder, conditionOperations);
        // Each statement ends with the helper's terminator and a blank line, so the next command
        // in the batch starts on a fresh line.
        sqlStringBuilder
                .Append(this.SqlGenerationHelper.StatementTerminator)
                .AppendLine()
                .AppendLine();
        // The count comes first and the re-read SELECT after it, as the last result set this
        // command adds to the batch.
        return ResultSetMapping.RowCountAndNotLastInResultSet;
    }

    protected override ResultSetMapping AppendSelectAffectedCountSql(StringBuilder sqlStringBuilder, string name, string schema, int sqlPosition)
    {
        // The row count comes back as a one-row result set rather than as a server message.
        sqlStringBuilder
            .Append("SELECT @@ROWCOUNT")
            .Append(this.SqlGenerationHelper.StatementTerminator)
            .AppendLine()
            .AppendLine();
        return ResultSetMapping.RowsAffectedOnly;
    }

    public override void AppendBatchHeader(StringBuilder sqlStringBuilder)
    {
        // SQL Server then sends no per-statement row-count messages, so the counts reach the
        // caller only through the SELECT @@ROWCOUNT result sets.
        sqlStringBuilder.Append("SET NOCOUNT ON")
                            .Append(this.SqlGenerationHelper.StatementTerminator)
                            .AppendLine();
    }

    /// <summary>
    /// Matches the column against the identity value SQL Server generated in the current scope.
    /// </summary>
    protected override void AppendIdentityWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification)
    {
        this.SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, columnModification.MappedColumn);
        sqlStringBuilder.Append(" = ");
        sqlStringBuilder.Append("scope_identity()");
    }

    protected override void AppendRowsAffectedWhereCondition(StringBuilder sqlStringBuilder, int expectedRowsAffected)
    {
        // The invariant culture keeps the number's text independent of the thread's culture
        // settings.
        sqlStringBuilder
            .Append("@@ROWCOUNT = ")
            .Append(
                expectedRowsAffected.ToString(
                    System.Globalization.CultureInfo.InvariantCulture));
    }

    private void AppendUpdateSelectWhereAffectedClause(StringBuilder sqlStringBuilder, IReadOnlyList<ColumnModification> operations)
    {
        Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
        Check.NotNull(operations, nameof(operations));

        sqlStringBuilder
                .AppendLine()
                .Append("WHERE ");

        // The row-count test always comes first; each key condition after it is joined with AND.
        this.AppendRowsAffectedWhereCondition(sqlStringBuilder, expectedRowsAffected: 1);

        if (operations.Count > 0)
        {
            sqlStringBuilder.Append(" AND ").AppendValues(operations, (sb, v) =>
            {
                this.AppendWhereCondition(sb, v);
            }, " AND ");
        }
    }

    private void AppendWhereCondition(StringBuilder sb, ColumnModification columnModification)
    {
        // Columns that are neither key nor identity add no text. Read-back columns compare with
        // scope_identity(); the others go to the base AppendWhereAffectedCondition with the
        // inverse of IsWrite.
        if (columnModification.IsKey || columnModification.IsIdentity)
        {
            if (columnModification.IsRead)
            {
                this.AppendIdentityWhereCondition(sb, columnModification);
            }
            else
            {
                this.AppendWhereAffectedCondition(sb, columnModification, !columnModification.IsWrite);
            }
        }
    }

    #endregion
}
