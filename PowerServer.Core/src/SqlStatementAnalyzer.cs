/*
 * Classifies and inspects SQL text. It sorts a statement into a SqlType by matching the start of
 * its normalized text against resolved prefixes, and checks a select-blob statement token by
 * token. It also finds the data type of the column an update-blob statement sets, and queries the
 * database owner in a way chosen by the context's database type. Procedure text passes through
 * PrepareProcedureText and is returned with its arguments.
 */
using PowerServer.Core;
using PowerServer.Shared;
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;

[Injection(typeof(ISqlStatementAnalyzer))]
internal sealed partial class SqlStatementAnalyzer : ISqlStatementAnalyzer
{
    private readonly bool blob;
    private readonly IList<string> useList;
    public SqlStatementAnalyzer()
    {
        // Texts that, matched in full, make GetSqlStatementType return Unknown instead of
        // StoredProcedure.
        useList = new List<string>() { StringResolver.Resolve(-1034321715), StringResolver.Resolve(-1034321863), StringResolver.Resolve(-1034321886), StringResolver.Resolve(-1034321903), StringResolver.Resolve(-1034321891), StringResolver.Resolve(-1034321916), StringResolver.Resolve(-1034321808), StringResolver.Resolve(-1034321794), StringResolver.Resolve(-1034321811), StringResolver.Resolve(-1034321832), StringResolver.Resolve(-1034321848), StringResolver.Resolve(-1034321479), StringResolver.Resolve(-1034321499), StringResolver.Resolve(-1034321516), StringResolver.Resolve(-1034321533), StringResolver.Resolve(-1034321424), StringResolver.Resolve(-1034315110), StringResolver.Resolve(-1034321409), StringResolver.Resolve(-1034321432), StringResolver.Resolve(-1034321452), StringResolver.Resolve(-1034321471), StringResolver.Resolve(-1034321462), StringResolver.Resolve(-1034321609), StringResolver.Resolve(-1034321632) };
    }
    #region ISqlStatementAnalyzer

    public SqlType GetSqlStatementType(string sql)
    {
        // Null, empty or whitespace-only text is Unknown at once.
        if (string.IsNullOrWhiteSpace(sql)) { return SqlType.Unknown; }
        // Normalizes the text for matching: it is lower-cased, comments are removed, tabs and line
        // breaks become spaces, and outer whitespace is trimmed. The prefixes compared below are
        // matched against this lower-cased form.
        var sqlAnalysis = sql.ToLower().Trim();
        sqlAnalysis = RemoveComments(sqlAnalysis).Replace('\t', ' ');
        sqlAnalysis = sqlAnalysis.Replace('\r', ' ').Replace('\n', ' ').Trim();
        // Leading opening parentheses and spaces are stripped, so a statement in parentheses is
        // classified by what follows them. For example, (( x y) becomes x y).
        if (sqlAnalysis.Length > 0 && sqlAnalysis[0] == '(')
        {
            int i = 1;
            for (; sqlAnalysis.Length > i && (sqlAnalysis[i] == '(' || sqlAnalysis[i] == ' '); i++)
            {
                ;
            }
            sqlAnalysis = sqlAnalysis.Substring(i, sqlAnalysis.Length - i).Trim();
        }
        // Prefixes are tested in order and the first match decides. A text that matches more than
        // one gets the earlier type, and five different prefixes give Select.
        if (sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321620)) || sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321638)) || sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321659)) || sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321652)) || sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321545)))
        {
            return SqlType.Select;
        }
        else if (sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321565)))
        {
            return SqlType.Delete;
        }
        else if (sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321583)))
        {
            return SqlType.Insert;
        }
        else if (sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321569)))
        {
            return SqlType.Update;
        }
        else if (sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321587)))
        {
            return SqlType.UpdateBlob;
        }
        else if (sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321217)))
        {
            return SqlType.SelectBlob;
        }
        else if (sqlAnalysis.StartsWith(StringResolver.Resolve(-1034321263)))
        {
            return SqlType.Set;
        }

        // A text with no known prefix is Unknown only when it equals one of the listed texts or
        // one of the extra texts here. Anything else is taken as a stored procedure call.
        if (useList.Any(empty => sqlAnalysis.Equals(empty)) || sqlAnalysis.Equals(StringResolver.Resolve(-1034321516))
            || sqlAnalysis.Equals(StringResolver.Resolve(-1034321533)) || sqlAnalysis.Equals(StringResolver.Resolve(-1034321254)))
        {
            return SqlType.Unknown;
        }
        else
        {
            return SqlType.StoredProcedure;
        }
    }
    /// <summary>
    /// Walks the non-blank tokens and counts each case-insensitive match of one resolved token. If
    /// a second resolved token appears while that count is exactly 1, the check fails and a
    /// resolved token text is returned through token. Otherwise token is null and the check passes.
    /// </summary>
    public bool ValidSelectBlobStatement(DataContext ctx, string selectBlob, out string token)
    {
        var tokenizer = new SqlSyntaxTokenizer(selectBlob);

        int headCounter = 0;
        foreach (var str in tokenizer.Tokens)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                continue;
            }

            if (headCounter == 1 && str.Equals(StringResolver.Resolve(-1034321271), StringComparison.OrdinalIgnoreCase))
            {
                token = StringResolver.Resolve(-1034321167);
                return false;
            }

            if (str.Equals(StringResolver.Resolve(-1034321200), StringComparison.OrdinalIgnoreCase))
            {
                ++headCounter;
            }
        }
        token = null;
        return true;
    }
    public (string resultSql, object[] argument) ParseProcedure(DataContext ctx, string sqlText, object[] parameterValueArray, bool forSchema)
    {
        // Only the text passes through PrepareProcedureText; the parameter values come back as the
        // same array instance.
        var sqlTextToUpper = PrepareProcedureText(sqlText);

        return (sqlTextToUpper, parameterValueArray);
    }
    public Type ParseUpdateBlobColumn(DataContext ctx, string sql)
    {
        // The context's update parser must yield an update statement, or an exception naming the
        // SQL is thrown.
        if ((ctx.AdoDbSqlProvider.SqlStatementFactory.GetSqlParser(SqlStatementType.Update).Parse(sql) is not SqlUpdateStatement statementAnalyzer))
        {
            throw new Exception(String.Format(Messages.InvalidUpdateBlobStatement(), sql));
        }

        string columnName = string.Empty;
        // An Operator token ends the scan, and the last Identifier token before it is taken as the column,
        // so with several targets the last one wins.
        foreach (SqlToken token in statementAnalyzer.Set)
        {
            if (token.Type == SqlTokenType.Operator)
            {
                break;
            }

            if (token.Type == SqlTokenType.Identifier)
            {
                columnName = token.Text;
            }
        }
        // The table parts are joined with no separator, and an empty table list gives an empty
        // table name.
        string schemaExpTableName = statementAnalyzer.Table.Count > 0 ? string.Join(string.Empty, statementAnalyzer.Table) : string.Empty;
        // Builds a one-column query from a resolved prefix, the column, a resolved middle part and
        // the table, so only the schema of that column is read.
        string schemaExpr = StringResolver.Resolve(-1034321620) + columnName + StringResolver.Resolve(-1034321185) + schemaExpTableName;
        var desSchemas = ctx.AdoDbSchemaProvider.GetSqlColumnSchema(schemaExpr, new List<IAdoDbParameter>());
        // An empty schema gives null. Otherwise the type of the first column is returned.
        if (desSchemas.Count <= 0)
        {
            return null;
        }

        return desSchemas[0].DataType;
    }
    /// <summary>
    /// Picks an owner query for each database type; MySql takes the connection's current
    /// database name without running a query.
    /// </summary>
    public string GetDbOwner(DataContext ctx)
    {
        string execSql = string.Empty;
        switch (ctx.ContextOptions.DatabaseType)
        {
            case DatabaseType.SqlServer:
                execSql = StringResolver.Resolve(-1034321206);
                break;
            case DatabaseType.Oracle:
                execSql = StringResolver.Resolve(-1034321369);
                break;
            case DatabaseType.MySql:
                return ctx.CurrentConnection.DbConnection.Database;
            case DatabaseType.PostgreSql:
                execSql = StringResolver.Resolve(-1034321405);
                break;
            case DatabaseType.Informix:
                execSql = StringResolver.Resolve(-1034321281);
                break;
            case DatabaseType.DB2:
                execSql = StringResolver.Resolve(-1034321328);
                break;
            case DatabaseType.Odbc:
                // For Odbc the query depends on the secondary database type in
                // DataContextOptions.
                if (ctx.ContextOptions is DataContextOptions options && options.DatabaseType1 == DatabaseType.Hana)
                {
                    execSql = StringResolver.Resolve(-1034321023);
                }
                else
                {
                    execSql = StringResolver.Resolve(-1034320899);
                }
                break;
            default:
                break;
        }

        // Every database type except MySql reads the owner as a single string value from the
        // chosen query, run with no arguments.
        return ctx.SqlExecutor.Scalar<string>(execSql, Array.Empty<object>());
    }
    #endregion ISqlStatementAnalyzer
}
