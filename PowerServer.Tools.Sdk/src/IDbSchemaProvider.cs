using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 库架构提供类
/// </summary>
public interface IDbSchemaProvider
{
    /// <summary>
    /// 默认的 Schema 名称
    /// </summary>
    string DefaultSchemaName { get; }

    /// <summary>
    /// 获取数据库集合
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IDatabaseSchema>> GetDatabasesAsync(CancellationToken cancellationToken);

    /// <summary>
    /// 获取数据库集合
    /// 主要包括 Tables Views Procedures Functions Triggers 
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IDatabaseSchema>> GetDatabasesWithAllDataAsync(CancellationToken cancellationToken);

    /// <summary>
    /// 获取数据库
    /// </summary>
    /// <param name="databaseName"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IDatabaseSchema> GetDatabaseAsync(string databaseName, CancellationToken cancellationToken);

    /// <summary>
    /// 获取数据库
    /// </summary>
    /// <param name="databaseName"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IDatabaseSchema> GetDatabaseWithAllDataAsync(string databaseName, CancellationToken cancellationToken);

    /// <summary>
    /// 获取表
    /// </summary>
    /// <param name="database"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<ITableSchema>> GetTablesAsync(string database, CancellationToken cancellationToken);

    /// <summary>
    /// 获取表
    /// 主要包括 Columns ForeignKeys Indexes Constraints
    /// </summary>
    /// <param name="database"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<ITableSchema>> GetTablesWithAllDataAsync(string database, CancellationToken cancellationToken);

    /// <summary>
    /// 获取视图
    /// </summary>
    /// <param name="database"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IViewSchema>> GetViewsAsync(string database, CancellationToken cancellationToken);

    /// <summary>
    /// 获取视图
    /// 主要包括 Columns ForeignKeys Indexes Constraints
    /// </summary>
    /// <param name="database"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IViewSchema>> GetViewsWithAllDataAsync(string database, CancellationToken cancellationToken);

    /// <summary>
    /// 获取存储过程
    /// </summary>
    /// <param name="database"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IProcedureSchema>> GetProceduresAsync(string database, CancellationToken cancellationToken);

    /// <summary>
    /// 获取存储过程
    /// 主要包括 Parameters
    /// </summary>
    /// <param name="database"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IProcedureSchema>> GetProceduresWithAllDataAsync(string database,
        CancellationToken cancellationToken);

    /// <summary>
    /// 获取函数列表
    /// </summary>
    /// <param name="database"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IFunctionSchema>> GetFunctionsAsync(string database, CancellationToken cancellationToken);

    /// <summary>
    /// 获取函数列表
    /// 主要包括 Parameters
    /// </summary>
    /// <param name="database"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IFunctionSchema>> GetFunctionsWithAllDataAsync(string database,
        CancellationToken cancellationToken);

    /// <summary>
    /// 获取指定存储过程或函数的参数
    /// </summary>
    /// <param name="schema"></param>
    /// <param name="objectName"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IParameterSchema>> GetParameterSchemasAsync(string schema, string objectName,
        CancellationToken cancellationToken);

    /// <summary>
    /// 获取触发器
    /// </summary>
    /// <param name="database"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<ITriggerSchema>> GetTriggersAsync(string database, CancellationToken cancellationToken);

    /// <summary>
    /// 指定数据库中的指定表对应的列集合
    /// </summary>
    /// <param name="database"></param>
    /// <param name="table"></param>
    /// <param name="schema"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IColumnSchema>> GetColumnsAsync(string database, string table, string schema,
        CancellationToken cancellationToken);
        
    /// <summary>
    /// 指定数据库中的指定表对应及列的默认值集合
    /// </summary>
    /// <param name="database"></param>
    /// <param name="table"></param>
    /// <param name="schema"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<IColumnSchema>> GetDefaultValueColumnsAsync(string database, string table, string schema,
        CancellationToken cancellationToken);
}
