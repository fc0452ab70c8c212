namespace RalmeLia.Data;

/// <summary>
/// ADO数据库Schema提供者抽象类
/// </summary>
internal abstract class AdoDbSchemaProvider : IAdoDbSchemaProvider
{
    /// <summary>
    /// DataContext对象
    /// </summary>
    protected readonly DataContext _dataContext;
    /// <summary>
    /// SQL列的Schema提供者
    /// </summary>
    private readonly SqlColumnSchemaProvider _sqlColumnSchemaProvider;
    /// <summary>
    /// 函数列的Schema提供者
    /// </summary>
    private readonly FunctionColumnSchemaProvider _functionColumnSchemaProvider;
    /// <summary>
    /// 存储过程列的Schema提供者
    /// </summary>
    private readonly ProcedureColumnSchemaProvider _procedureColumnSchemaProvider;
    /// <summary>
    /// 函数参数的Schema提供者
    /// </summary>
    private readonly RoutineParameterSchemaProvider _functionParameterSchemaProvider;
    /// <summary>
    /// 存储过程参数
    /// </summary>
    private readonly RoutineParameterSchemaProvider _procedureParameterSchemaProvider;
    /// <summary>
    /// 创建SQL列的Schema提供者
    /// </summary>
    /// <returns></returns>
    protected abstract SqlColumnSchemaProvider CreateSqlColumnSchemaProvider();

    /// <summary>
    /// 创建存储过程列的Schema提供者
    /// </summary>
    /// <returns></returns>
    protected abstract ProcedureColumnSchemaProvider CreateProcedureColumnSchemaProvider();

    /// <summary>
    /// 创建存储过程参数Schema提供者
    /// </summary>
    /// <returns></returns>
    protected abstract RoutineParameterSchemaProvider CreateProcedureParameterSchemaProvider();

    /// <summary>
    /// 创建函数列Schema提供者
    /// </summary>
    /// <returns></returns>
    protected abstract FunctionColumnSchemaProvider CreateFunctionColumnSchemaProvider();

    /// <summary>
    /// 创建函数参数Schema提供者
    /// </summary>
    /// <returns></returns>
    protected abstract RoutineParameterSchemaProvider CreateFunctionParameterSchemaProvider();

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="dataContext">DataContext实例对象</param>
    public AdoDbSchemaProvider(DataContext dataContext)
    {
        // The virtual Create methods run inside this constructor, so overrides execute before
        // derived constructors, and any fields they set, have run.
        _dataContext = dataContext;
        _sqlColumnSchemaProvider = CreateSqlColumnSchemaProvider();
        _procedureColumnSchemaProvider = CreateProcedureColumnSchemaProvider();
        _procedureParameterSchemaProvider = CreateProcedureParameterSchemaProvider();
        _functionColumnSchemaProvider = CreateFunctionColumnSchemaProvider();
        _functionParameterSchemaProvider = CreateFunctionParameterSchemaProvider();
    }

    /// <summary>
    /// 获取SQL列Schema
    /// </summary>
    /// <param name="sql">SQL索引</param>
    /// <param name="parameters">参数</param>
    /// <returns>SQL列Schema</returns>
    public virtual IReadOnlyList<DbColumnInfo> GetSqlColumnSchema(string sql, IEnumerable<IAdoDbParameter> parameters)
    {
        // Each public call forwards to one provider built at construction; override the Create
        // method to change behaviour for one kind of schema.
        return _sqlColumnSchemaProvider.GetColumnSchema(sql, parameters);
    }

    /// <summary>
    /// 获取SQL列Schema
    /// </summary>
    /// <param name="sql">SQL索引</param>
    /// <param name="parameters">参数</param>
    /// <param name="cancellationToken">取消操作令牌</param>
    /// <returns>SQL列Schema</returns>
    public virtual Task<IReadOnlyList<DbColumnInfo>> GetSqlColumnSchemaAsync(string sql, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
    {
        return _sqlColumnSchemaProvider.GetColumnSchemaAsync(sql, parameters, cancellationToken);
    }

    /// <summary>
    /// 获取存储过程参数Schema
    /// </summary>
    /// <param name="procedure">存储过程名称</param>
    /// <returns>存储过程参数Schema</returns>
    public virtual IReadOnlyList<ProcedureSchema> GetProcedureParameterSchema(string procedure)
    {
        // Procedures and functions use separate parameter providers built by different factory
        // methods, even though they share a type.
        return _procedureParameterSchemaProvider.GetParameterSchema(procedure);
    }
    /// <summary>
    /// 获取存储过程参数Schema
    /// </summary>
    /// <param name="procedure">存储过程名称</param>
    /// <param name="cancellationToken">取消操作令牌</param>
    /// <returns>存储过程参数Schema</returns>
    public virtual Task<IReadOnlyList<ProcedureSchema>> GetProcedureParameterSchemaAsync(string procedure, CancellationToken cancellationToken)
    {
        return _procedureParameterSchemaProvider.GetParameterSchemaAsync(procedure, cancellationToken);
    }
    /// <summary>
    /// 获取存储过程列Schema
    /// </summary>
    /// <param name="procedure">存储过程名称</param>
    /// <param name="parameters">参数</param>
    /// <returns>存储过程列Schema</returns>
    public virtual IReadOnlyList<IReadOnlyList<DbColumnInfo>> GetProcedureColumnSchema(string procedure, IEnumerable<IAdoDbParameter> parameters)
    {
        return _procedureColumnSchemaProvider.GetColumnSchema(procedure, parameters);
    }

    /// <summary>
    /// 获取存储过程列Schema
    /// </summary>
    /// <param name="procedure">存储过程名称</param>
    /// <param name="parameters">参数</param>
    /// <param name="cancellationToken">取消操作令牌</param>
    /// <returns>存储过程列Schema</returns>
    public virtual Task<IReadOnlyList<IReadOnlyList<DbColumnInfo>>> GetProcedureColumnSchemaAsync(string procedure, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
    {
        return _procedureColumnSchemaProvider.GetColumnSchemaAsync(procedure, parameters, cancellationToken);
    }
    /// <summary>
    /// 获取函数参数Schema
    /// </summary>
    /// <param name="function">函数名称</param>
    /// <returns>函数参数Schema</returns>
    public virtual IReadOnlyList<ProcedureSchema> GetFunctionParameterSchema(string function)
    {
        return _functionParameterSchemaProvider.GetParameterSchema(function);
    }
    /// <summary>
    /// 获取函数参数Schema
    /// </summary>
    /// <param name="function">函数名称</param>
    /// <param name="cancellationToken">取消操作令牌</param>
    /// <returns>函数参数Schema</returns>
    public virtual Task<IReadOnlyList<ProcedureSchema>> GetFunctionParameterSchemaAsync(string function, CancellationToken cancellationToken)
    {
        return _functionParameterSchemaProvider.GetParameterSchemaAsync(function, cancellationToken);
    }
    /// <summary>
    /// 获取函数列Schema
    /// </summary>
    /// <param name="function">函数名称</param>
    /// <param name="functionReturnType"></param>
    /// <param name="parameters">参数</param>
    /// <returns>函数列的Schema</returns>
    public virtual IReadOnlyList<IReadOnlyList<DbColumnInfo>> GetFunctionColumnSchema(string function, FunctionReturnType functionReturnType, IEnumerable<IAdoDbParameter> parameters)
    {
        // functionReturnType is passed through so the function provider can tell how the
        // function's result columns are produced.
        return _functionColumnSchemaProvider.GetColumnSchema(function, functionReturnType, parameters);
    }

    /// <summary>
    /// 获取函数列Schema
    /// </summary>
    /// <param name="function">函数名称</param>
    /// <param name="functionReturnType"></param>
    /// <param name="parameters">参数</param>
    /// <param name="cancellationToken">取消操作令牌</param>
    /// <returns>函数列的Schema</returns>
    public virtual Task<IReadOnlyList<IReadOnlyList<DbColumnInfo>>> GetFunctionColumnSchemaAsync(string function, FunctionReturnType functionReturnType, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
    {
        return _functionColumnSchemaProvider.GetColumnSchemaAsync(function, functionReturnType, parameters, cancellationToken);
    }

    /// <summary>
    /// 获取SQL参数Schema
    /// </summary>
    /// <param name="sqlText">SQL语句</param>
    /// <returns>参数Schema</returns>
    public virtual IReadOnlyList<IAdoDbParameter> GetSqlParameterSchema(string sqlText)
    {
        return _sqlColumnSchemaProvider.GetSqlParameterSchema(sqlText);
    }

    /// <summary>
    /// 获取SQL参数Schema
    /// </summary>
    /// <param name="sqlText">SQL语句</param>
    /// <param name="cancellationToken">取消操作令牌</param>
    /// <returns>参数Schema</returns>
    public virtual Task<IReadOnlyList<IAdoDbParameter>> GetSqlParameterSchemaAsync(string sqlText, CancellationToken cancellationToken)
    {
        return _sqlColumnSchemaProvider.GetSqlParameterSchemaAsync(sqlText, cancellationToken);
    }
}
