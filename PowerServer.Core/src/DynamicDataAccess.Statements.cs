using System.Collections.Generic;
using System.Linq;
using System.Text;
using DallaVo.Data;
using PowerServer.Core;
using RalmeLia.Data;

internal sealed partial class DynamicDataAccess
{
    private SqlType ExecuteCommandType(string sql) => statementAnalyzer.GetSqlStatementType(sql);

    /// <summary>
    /// The values of a row, in column order; none for no row.
    /// </summary>
    private IList<object> ExecuteCommandDynamicModel(DynamicModel model)
    {
        var values = new List<object>();
        for (var i = 0; i < (model?.PropertyCount ?? 0); i++)
        {
            values.Add(model.GetValue(i));
        }
        return values;
    }

    /// <summary>
    /// The affected-row count a statement returned as its one value.
    /// </summary>
    private int ExecuteCommandCount(DynamicModel model) => model is null || model.PropertyCount == 0 ? 0 : (int)ValueConvert.Convert(model.GetValue(0), typeof(int));

    /// <summary>
    /// The columns an insert writes and those it returns, named as the table has them.
    /// </summary>
    private (string Table, IList<string> Written, IList<string> Returned) ExecuteCommandSchemaTools(IDataContextOptions options, string table, IList<SqlParameter> written, IList<SqlParameter> returned)
    {
        return (table, written.Select(p => p.ParameterName).ToList(), returned.Select(p => p.ParameterName).ToList());
    }

    private string CombinationHead(string name, IDataContextOptions options) => name;

    private sealed partial class QueryResult
    {
        public int GetCount() => count;

        public IList<object> GetValues() => values;
    }
}

/// <summary>
/// The insert of a SQL preview, written as the client sent it.
/// </summary>
internal static class UpdateSqlGeneratorExtensions
{
    /// <summary>
    /// The values an insert returns come back as output parameters, so no result set is read.
    /// </summary>
    public static ResultSetMapping AppendRawInsertSql(this IUpdateSqlGenerator generator, StringBuilder sqlStringBuilder, string rawInsertSql, (string Table, IList<string> Written, IList<string> Returned) columns, int sqlPosition)
    {
        return generator.AppendRawUpdateSql(sqlStringBuilder, rawInsertSql, sqlPosition);
    }
}

/// <summary>
/// The columns of each result set a procedure returned, taken from its first row.
/// </summary>
internal static class ProcedureExecuteResultExtensions
{
    extension(ProcedureExecuteResult<IList<IList<DynamicModel>>> result)
    {
        public IList<IReadOnlyList<IPropertyMeta>> Properties => result.Value.Select(PropertyMetaCache.GetProperties).ToList();
    }
}
