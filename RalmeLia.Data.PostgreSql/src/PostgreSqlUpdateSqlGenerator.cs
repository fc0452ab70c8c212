/*
 * Generates PostgreSQL insert, update and delete SQL into a shared StringBuilder. Updates and
 * deletes are wrapped as "WITH rows AS(<statement> RETURNING 1) SELECT CAST(count(*) AS INTEGER)
 * FROM rows ;", so each one yields a single integer row holding its affected-row count.
 * AppendSqlHeader opens that wrapper and AppendSqlTail closes it, so every path that writes the
 * header must also write the tail. Inserts instead get a RETURNING list for columns that must be
 * read back. The delete and rows-affected paths read the text already in the builder and rewrite
 * the builder in place.
 */
using Npgsql;
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace RalmeLia.Data.PostgreSql
{
    /// <summary>
    /// PostgreSQL 更新SQL生成器类
    /// </summary>
    internal class PostgreSqlUpdateSqlGenerator : UpdateSqlGenerator
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="postgreSqlSqlGenerationHelper"></param>
        public PostgreSqlUpdateSqlGenerator(PostgreSqlSqlGenerationHelper postgreSqlSqlGenerationHelper)
            : base(postgreSqlSqlGenerationHelper)
        { }

        /// <summary>
        /// 追加SQL头部
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns></returns>
        public StringBuilder AppendSqlHeader(StringBuilder sql) => sql.Append("WITH rows AS(");

        /// <summary>
        /// 追加SQL尾部
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns></returns>
        public StringBuilder AppendSqlTail(StringBuilder sql) => sql.Append(" RETURNING 1) SELECT CAST(count(*) AS INTEGER) FROM rows ;");

        /// <summary>
        /// 追加SQL更新语句
        /// </summary>
        /// <param name="sqlStringBuilder"></param>
        /// <param name="rawUpdateSql"></param>
        /// <param name="sqlPosition"></param>
        /// <returns></returns>
        public override ResultSetMapping AppendRawUpdateSql(StringBuilder sqlStringBuilder, string rawUpdateSql, int sqlPosition)
        {
            // The keyword test ignores case but does not trim, so text starting with a space or a
            // comment, or any other statement such as SELECT, is appended unchanged by the else
            // branch.
            if (rawUpdateSql.StartsWith("insert", StringComparison.OrdinalIgnoreCase) ||
                rawUpdateSql.StartsWith("update", StringComparison.OrdinalIgnoreCase) ||
                rawUpdateSql.StartsWith("delete", StringComparison.OrdinalIgnoreCase))
            {
                // Each piece becomes its own wrapped statement. For example, "update a set
                // x=1;delete from b" yields two WITH rows AS(...) blocks, one count row per piece.
                string[] subParts = rawUpdateSql.Split(';');
                // A trailing semicolon leaves an empty last piece, and that piece is skipped.
                for (int i = 0; i < subParts.Length; i++)
                {
                    if (string.IsNullOrWhiteSpace(subParts[i]))
                    {
                        continue;
                    }
                    AppendSqlHeader(sqlStringBuilder);
                    sqlStringBuilder.Append(subParts[i]);
                    AppendSqlTail(sqlStringBuilder);
                }
            }
            else
            {
                sqlStringBuilder.Append(rawUpdateSql);
            }
            return ResultSetMapping.NoResults;
        }

        /// <summary>
        /// 追加SQL受影响计数
        /// </summary>
        /// <param name="sqlStringBuilder"></param>
        /// <param name="name"></param>
        /// <param name="schema"></param>
        /// <param name="sqlPosition"></param>
        /// <returns></returns>
        protected override ResultSetMapping AppendSelectAffectedCountSql(StringBuilder sqlStringBuilder, string name, string? schema, int sqlPosition)
        {
            // Appends nothing and reports NoResults, so no separate count query is emitted on this
            // path.
            return ResultSetMapping.NoResults;
        }

        /// <summary>
        /// 追加SQL受影响的行
        /// </summary>
        /// <param name="sqlStringBuilder"></param>
        /// <param name="name"></param>
        /// <param name="schema"></param>
        /// <param name="readOperations"></param>
        /// <param name="conditionOperations"></param>
        /// <param name="sqlPosition"></param>
        /// <returns></returns>
        protected override ResultSetMapping AppendSelectAffectedSql(StringBuilder sqlStringBuilder, string name, string? schema, IReadOnlyList<ColumnModification> readOperations, IReadOnlyList<ColumnModification> conditionOperations, int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotEmpty(name, nameof(name));
            Check.NotNull(readOperations, nameof(readOperations));
            Check.NotNull(conditionOperations, nameof(conditionOperations));
            var readColSb = new StringBuilder();
            // Produces " returning " followed by the comma-separated delimited column names, then
            // the terminator. AppendInsertSql calls this only when at least one read column
            // exists, so the list is never empty on that path.
            sqlStringBuilder.Append(" returning ");
            foreach (var item in readOperations)
            {
                if (readColSb.Length > 0)
                {
                    readColSb.Append(',');
                }
                var columnName = SqlGenerationHelper.DelimitIdentifier(item.MappedColumn);
                readColSb.Append(columnName);
            }
            sqlStringBuilder.Append(readColSb)
                        .Append(SqlGenerationHelper.StatementTerminator)
                        .AppendLine();
            // AppendLine has already ended the line, so this extra "\n" leaves each returning
            // statement followed by two line breaks.
            sqlStringBuilder.Append("\n");
            
            return ResultSetMapping.LastInResultSet;
        }

        /// <summary>
        /// Appends nothing, so no identity condition text is added by this generator.
        /// </summary>
        protected override void AppendIdentityWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification)
        {
        }

        protected override void AppendRowsAffectedWhereCondition(StringBuilder sqlStringBuilder, int expectedRowsAffected)
        {
            // The whole builder, not just the latest statement, is captured and wrapped. Remove
            // returns the same instance, so the caller's builder is the one rewritten. For
            // example, "UPDATE t SET a = 1 WHERE id = 2" becomes "WITH rows AS(UPDATE t SET a = 1
            // WHERE id = 2 RETURNING 1) SELECT CAST(count(*) AS INTEGER) FROM rows ;".
            var setSql = sqlStringBuilder.ToString();
            sqlStringBuilder = sqlStringBuilder.Remove(0, sqlStringBuilder.Length);
            AppendSqlHeader(sqlStringBuilder);
            sqlStringBuilder.Append(setSql);
            AppendSqlTail(sqlStringBuilder);
        }

        /// <summary>
        /// 追加插入SQL
        /// </summary>
        /// <param name="sqlStringBuilder"></param>
        /// <param name="modelUpdateInfo"></param>
        /// <param name="sqlPosition"></param>
        /// <returns></returns>
        public override ResultSetMapping AppendInsertSql(StringBuilder sqlStringBuilder,ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotNull(modelUpdateInfo, nameof(modelUpdateInfo));
            // The table is turned into text with ToString. The schema passes through the
            // null-forgiving operator, and the AppendInsertSql overload it reaches accepts a null
            // schema.
            var name = modelUpdateInfo.Table.ToString();
            string schema = modelUpdateInfo.Schema!;
            var operations = modelUpdateInfo.ColumnModifications;
            var writeOperations = operations.Where(o => o.IsWrite).ToList();
            var readOperations = operations.Where(o => o.IsRead).ToList();
            // The INSERT is written without a terminator; either the returning clause or the
            // terminator below completes it.
            AppendInsertSql(sqlStringBuilder, name, schema!, writeOperations);

            // Any read column switches the statement to RETURNING and LastInResultSet. With none,
            // the INSERT is simply terminated and reports NoResults.
            if (readOperations.Count > 0)
            {
                var conditionOperations = operations.Where(o => o.IsKey).ToList();
                return AppendSelectAffectedSql(sqlStringBuilder, name, schema,
                    readOperations, conditionOperations, sqlPosition);
            }

            sqlStringBuilder.Append(SqlGenerationHelper.StatementTerminator)
                            .AppendLine();
            return ResultSetMapping.NoResults;
        }

        /// <summary>
        /// 追加删除SQL
        /// </summary>
        /// <param name="sqlStringBuilder"></param>
        /// <param name="modelUpdateInfo"></param>
        /// <param name="sqlPosition"></param>
        /// <returns></returns>
        public override ResultSetMapping AppendDeleteSql(StringBuilder sqlStringBuilder,ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotNull(modelUpdateInfo, nameof(modelUpdateInfo));

            var name = modelUpdateInfo.Table.ToString();
            string? schema = modelUpdateInfo.Schema;
            var conditionOperations = modelUpdateInfo.ColumnModifications.Where(o => o.IsCondition).ToList();
            // When earlier statements are already in the builder, they are kept in front unchanged
            // and only the new DELETE is wrapped. For example, "INSERT ...;\n" is followed by
            // "WITH rows AS(DELETE ... RETURNING 1) SELECT CAST(count(*) AS INTEGER) FROM rows ;".
            if (!string.IsNullOrWhiteSpace(sqlStringBuilder.ToString()))
            {
                var setSql = sqlStringBuilder.ToString();
                sqlStringBuilder.Remove(0, sqlStringBuilder.Length);
                // The DELETE is built in its own builder so that the wrapper surrounds it alone
                // and not the earlier text.
                var deleteSql = new StringBuilder();
                AppendDeleteHeader(deleteSql, name, schema);
                AppendWhereClause(deleteSql, conditionOperations);
                sqlStringBuilder.Append(setSql);
                AppendSqlHeader(sqlStringBuilder);
                sqlStringBuilder.Append(deleteSql);
                AppendSqlTail(sqlStringBuilder);
            }
            else
            {
                // With a blank builder, the DELETE is written directly into it, then the whole
                // buffer is read back and rebuilt inside the wrapper.
                AppendDeleteHeader(sqlStringBuilder, name, schema);
                AppendWhereClause(sqlStringBuilder, conditionOperations);
                var deleteSql = sqlStringBuilder.ToString();
                sqlStringBuilder.Remove(0, sqlStringBuilder.Length);
                AppendSqlHeader(sqlStringBuilder);
                sqlStringBuilder.Append(deleteSql);
                AppendSqlTail(sqlStringBuilder);
            }


            // Both branches end with the count query, so every delete reports
            // RowCountAndLastInResultSet.
            return ResultSetMapping.RowCountAndLastInResultSet;
        }

        /// <summary>
        /// 追加插入SQL
        /// </summary>
        /// <param name="sqlStringBuilder"></param>
        /// <param name="name"></param>
        /// <param name="schema"></param>
        /// <param name="writeOperations"></param>
        protected override void AppendInsertSql(StringBuilder sqlStringBuilder,string name,string? schema,IReadOnlyList<ColumnModification> writeOperations)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotEmpty(name, nameof(name));
            Check.NotNull(writeOperations, nameof(writeOperations));
            // The table and column list, then the values header, then the values are written in
            // that order. AppendValuesHeader and AppendValues are not overridden in this class.
            AppendInsertHeader(sqlStringBuilder, name, schema, writeOperations);
            AppendValuesHeader(sqlStringBuilder, writeOperations);
            AppendValues(sqlStringBuilder, writeOperations);
        }

        /// <summary>
        /// 追加插入头部SQL
        /// </summary>
        /// <param name="sqlStringBuilder"></param>
        /// <param name="name"></param>
        /// <param name="schema"></param>
        /// <param name="operations"></param>
        protected override void AppendInsertHeader(StringBuilder sqlStringBuilder,string name,string? schema,IReadOnlyList<ColumnModification> operations)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotEmpty(name, nameof(name));
            Check.NotNull(operations, nameof(operations));
            // Writes INSERT INTO and the delimited table name. A parenthesised list of delimited
            // column names follows only when operations is non-empty; with zero operations, no
            // column list is written at all.
            sqlStringBuilder.Append("INSERT INTO ");
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, name, schema);

            if (operations.Count > 0)
            {
                sqlStringBuilder
                    .Append(" (")
                    .AppendValues(
                        operations,
                        SqlGenerationHelper,
                        (sb, o, helper) =>
                        {
                            helper.DelimitIdentifier(sb, o.MappedColumn);
                        })
                    .Append(")");
            }
        }

        /// <summary>
        /// 追加更新SQL
        /// </summary>
        /// <param name="sqlStringBuilder"></param>
        /// <param name="modelUpdateInfo"></param>
        /// <param name="sqlPosition"></param>
        /// <returns></returns>
        public override ResultSetMapping AppendUpdateSql(StringBuilder sqlStringBuilder,ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotNull(modelUpdateInfo, nameof(modelUpdateInfo));
            string? schema = modelUpdateInfo.Schema;
            string name = modelUpdateInfo.Table;
            var ops = modelUpdateInfo.ColumnModifications;
            var writeOperations = ops.Where(o => o.IsWrite).ToList();
            var conditionOperations = ops.Where(o => o.IsCondition).ToList();
            var readOperations = ops.Where(o => o.IsRead).ToList();

            // This guard keeps an empty write list away from the overload below, which checks
            // writeOperations with Check.NotEmpty. With nothing to write, no SQL is appended and
            // NoResults is returned.
            if (writeOperations.Count > 0)
            {
                AppendUpdateSql(sqlStringBuilder, name, schema, writeOperations, conditionOperations);
            }

            return writeOperations.Count > 0 ? ResultSetMapping.RowCountAndLastInResultSet : ResultSetMapping.NoResults;
        }


        /// <summary>
        /// 追加更新SQL
        /// </summary>
        /// <param name="sqlStringBuilder"></param>
        /// <param name="name"></param>
        /// <param name="schema"></param>
        /// <param name="writeOperations"></param>
        /// <param name="conditionOperations"></param>
        protected override void AppendUpdateSql(
                        StringBuilder sqlStringBuilder,
            string name,
            string? schema,
            IReadOnlyList<ColumnModification> writeOperations,
            IReadOnlyList<ColumnModification> conditionOperations)
        {

            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotEmpty(name, nameof(name));
            Check.NotEmpty(writeOperations, nameof(writeOperations));
            Check.NotNull(conditionOperations, nameof(conditionOperations));

            // The header opens the WITH rows AS( wrapper and the tail closes it after the WHERE
            // clause, giving "WITH rows AS(UPDATE <table> SET <col> = <param> WHERE ... RETURNING
            // 1) SELECT CAST(count(*) AS INTEGER) FROM rows ;", after which the statement
            // terminator is appended.
            AppendUpdateHeader(sqlStringBuilder, name, schema, writeOperations);
            AppendWhereClause(sqlStringBuilder, conditionOperations);
            sqlStringBuilder.Append(" ");
            AppendSqlTail(sqlStringBuilder);
            sqlStringBuilder
                        .Append(SqlGenerationHelper.StatementTerminator)
                        .AppendLine();
        }

        /// <summary>
        /// 追加更新头部SQL
        /// </summary>
        /// <param name="sqlStringBuilder"></param>
        /// <param name="name"></param>
        /// <param name="schema"></param>
        /// <param name="operations"></param>
        protected override void AppendUpdateHeader(StringBuilder sqlStringBuilder, string name, string? schema, IReadOnlyList<ColumnModification> operations)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotEmpty(name, nameof(name));
            Check.NotNull(operations, nameof(operations));
            // Unlike AppendInsertHeader, this header opens the count wrapper itself, so it must
            // only be used where AppendSqlTail follows, as AppendUpdateSql does.
            AppendSqlHeader(sqlStringBuilder).Append("UPDATE ");
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, name, schema);
            // Each write column becomes its delimited name, " = ", and the parameter generated
            // from its ParameterName.
            sqlStringBuilder.Append(" SET ")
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


        protected override void AppendWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification, bool useOriginalValue)
        {
            Check.NotNull(sqlStringBuilder, nameof(sqlStringBuilder));
            Check.NotNull(columnModification, nameof(columnModification));
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, columnModification.MappedColumn);

            // useOriginalValue selects OriginalParameterName together with OriginalValue;
            // otherwise it selects ParameterName with CurrentValue. The name and the value
            // therefore always come from the same side.
            var parameterName = useOriginalValue
                ? columnModification.OriginalParameterName
                : columnModification.ParameterName;

            var value = useOriginalValue
                ? columnModification.OriginalValue
                : columnModification.CurrentValue;

            // A null value yields "<column> IS NULL" with no parameter reference, because "= NULL"
            // never matches in SQL. Only a C# null takes this path; DBNull.Value is an object and
            // goes on to the parameter comparison.
            if (value == null)
            {
                sqlStringBuilder.Append(" IS NULL");
                return;
            }

            sqlStringBuilder.Append(" = ");
            SqlGenerationHelper.GenerateParameterName(sqlStringBuilder, parameterName);
        }

    }
}
