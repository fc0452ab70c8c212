/*
 * Enumerations and contracts for the ADO.NET layer. A connection is also a transaction manager and
 * hands out transactions. A provider runs SQL text or procedures and returns typed result sets,
 * row visitors, int results, scalars or nothing. A schema provider describes columns and
 * parameters for SQL, procedures and functions. Every provider call takes its parameters as an
 * IAdoDbParameter sequence, and the enums pick the database, command method, tracking strategy,
 * data format and function return kind.
 */
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data;

/// <summary>
/// Members take implicit values 0, 1 and 2 in declaration order, named after the DbCommand methods
/// ExecuteNonQuery, ExecuteScalar and ExecuteReader; inserting a member earlier shifts the numbers
/// of all that follow.
/// </summary>
public enum AdoDbCommandMethod
{
    ExecuteNonQuery,
    ExecuteScalar,
    ExecuteReader
}

/// <summary>
/// NotTrack is 0, so it is the value of any field of this type that is never assigned.
/// </summary>
public enum ChangeTrackingStrategy
{
    NotTrack,
    Snapshot,
    PropertyState
}

/// <summary>
/// Internal; values run 0 to 2 in declaration order.
/// </summary>
internal enum CreatorKind
{
    RalmeLia,
    PowerServer,
    // The SQL Server provider asks for this creator to fill in date parameter types.
    SqlSugarDb
}

/// <summary>
/// Text is 0 and therefore the default whenever a DataFormat is left unset.
/// </summary>
public enum DataFormat
{
    Text,
    Json,
    Xml,
    Html
}

internal enum DataNodeType
{
    Object,
    Array,
    Value
}

/// <summary>
/// Eleven kinds, numbered 0 (SqlServer) to 10 (SqlAnywhere); SqlServer is the default value.
/// </summary>
public enum DatabaseType
{
    SqlServer,
    Sqlite,
    Oracle,
    MySql,
    DB2,
    PostgreSql,
    Odbc,
    Informix,
    Ase,
    Hana,
    SqlAnywhere
}

internal enum FormatType
{
    Standard,
    Simple
}

/// <summary>
/// Scalar is 0 and Table is 1; Query is assigned Table, so it is also 1, and None, following Query,
/// takes Query + 1 = 2. Because Table and Query share a value, a switch cannot list both as case
/// labels, and turning 1 back into a name may give either.
/// </summary>
internal enum FunctionReturnType
{
    Scalar,
    Table,
    // Query is the providers' name for a function returning rows; None means not given.
    Query = Table,
    None
}

/// <summary>
/// Adds an IUpdatableAction to the members of IMapperTracker.
/// </summary>
internal interface IActionTracker : IMapperTracker
{
    IUpdatableAction UpdatableAction { get; }
}

/// <summary>
/// SQL text and command type are fixed, while command behaviour and parameters stay settable.
/// </summary>
public interface IAdoDbCommand
{
    string SqlText { get; }
    CommandType CommandType { get; }
    CommandBehavior CommandBehavior { get; set; }
    IEnumerable<IAdoDbParameter> Parameters { get; set; }
}

/// <summary>
/// Connection and transaction manager in one; Open, Close and their async forms report a bool, and
/// CurrentTransaction exposes the active IAdoDbTransaction.
/// </summary>
public interface IAdoDbConnection : IAdoDbTransactionManager, IDisposable
{
    string ConnectionString { get; }

    Guid ConnectionId { get; }

    DbConnection DbConnection { get; }

    IAdoDbTransaction CurrentTransaction { get; }

    bool Open();

    Task<bool> OpenAsync();

    Task<bool> OpenAsync(CancellationToken cancellationToken);

    bool Close();

    Task<bool> CloseAsync();

    /// <summary>
    /// Hidden from the editor and marked obsolete without the error flag, so calls still compile
    /// but raise a warning; callers use the parameterless CloseAsync.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("The method is deprecated, please use CloseAsync() instead.")]
    Task<bool> CloseAsync(CancellationToken cancellationToken);
}

/// <summary>
/// Cursor over results: MoveNext and its async forms step through rows, NextResult moves between
/// result sets, ReadData returns an IDataReader and GetOutputParameters returns output parameters.
/// </summary>
public interface IAdoDbDataVisitor : IDisposable
{
    int FieldCount { get; }

    bool HasRows { get; }

    bool IsClosed { get; }

    IList<DbColumnInfo> GetColumnSchema();

    bool MoveNext();

    Task<bool> MoveNextAsync();

    Task<bool> MoveNextAsync(CancellationToken cancellationToken);

    IDataReader ReadData();

    bool NextResult();

    Task<bool> NextResultAsync(CancellationToken cancellationToken = default);

    IReadOnlyList<IAdoDbParameter> GetOutputParameters();

    Task DisposeAsync();
}

/// <summary>
/// Type is given both as a CLR Type and as a type name string, alongside direction, nullability and
/// whether a default exists.
/// </summary>
public interface IAdoDbParameter
{
    string ParameterName { get; }

    object Value { get; }

    bool Nullable { get; }

    bool HasDefaultValue { get; }

    Type ClrType { get; }

    ParameterDirection Direction { get; }

    string TypeName { get; }
}

/// <summary>
/// Each sync method has async counterparts taking a CancellationToken. Generic ExecuteSqlQuery and
/// ExecuteSqlProcedure return typed result sets, and the non-generic ones return an
/// IAdoDbDataVisitor.
/// </summary>
public interface IAdoDbProvider
{
    IAdoDbResultSet<TElement> ExecuteSqlQuery<TElement>(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior = CommandBehavior.Default);

    /// <summary>
    /// With only a token, no CommandBehavior is passed; to choose one, use the overload that
    /// follows.
    /// </summary>
    Task<IAdoDbResultSet<TElement>> ExecuteSqlQueryAsync<TElement>(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = default);

    Task<IAdoDbResultSet<TElement>> ExecuteSqlQueryAsync<TElement>(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior,
        CancellationToken cancellationToken = default);

    IAdoDbResultSet<TElement> ExecuteSqlProcedure<TElement>(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior = CommandBehavior.Default);

    Task<IAdoDbResultSet<TElement>> ExecuteSqlProcedureAsync<TElement>(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = default);

    Task<IAdoDbResultSet<TElement>> ExecuteSqlProcedureAsync<TElement>(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns an int, as ExecuteSqlProcedureCommand does; ExecuteSqlScalar instead returns one
    /// value typed as TValue.
    /// </summary>
    int ExecuteSqlCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters);

    Task<int> ExecuteSqlCommandAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken = default);

    int ExecuteSqlProcedureCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters);

    Task<int> ExecuteSqlProcedureCommandAsync(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = default);

    TValue ExecuteSqlScalar<TValue>(string sqlText, IEnumerable<IAdoDbParameter> parameters);

    Task<TValue> ExecuteSqlScalarAsync<TValue>(string sqlText, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken = default);

    IAdoDbDataVisitor ExecuteSqlQuery(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior = CommandBehavior.Default);

    Task<IAdoDbDataVisitor> ExecuteSqlQueryAsync(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = default);

    Task<IAdoDbDataVisitor> ExecuteSqlQueryAsync(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior,
        CancellationToken cancellationToken = default);

    IAdoDbDataVisitor ExecuteSqlProcedure(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior = CommandBehavior.Default);

    Task<IAdoDbDataVisitor> ExecuteSqlProcedureAsync(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = default);

    Task<IAdoDbDataVisitor> ExecuteSqlProcedureAsync(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Unlike the other execution methods, validation returns no value.
    /// </summary>
    void ExecuteSqlValidation(string sqlText, IEnumerable<IAdoDbParameter> parameters);

    Task ExecuteSqlValidationAsync(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = default);
}

public interface IAdoDbProviderFactory
{
    IAdoDbProvider GetAdoDbProvider();
}

/// <summary>
/// Both a sync and an async enumerator over TModel, and an IListSource for data binding. GetList
/// and GetListAsync take a start index and a size, and this MoveNextAsync adds a token overload
/// beside IAsyncEnumerator's parameterless one.
/// </summary>
public interface IAdoDbResultSet<TModel> : IEnumerable<TModel>, IEnumerator<TModel>, IListSource, IAsyncEnumerable<TModel>, IAsyncEnumerator<TModel>
{
    IList<DbColumnInfo> GetColumnSchema();

    IList<TModel> GetList(int currentIndex, int size);

    Task<IList<TModel>> GetListAsync(int currentIndex, int size, CancellationToken cancellationToken = default);

    IModelFactory<TModel> ModelFactory { get; }

    IModelAccessor<TModel> ModelAccessor { get; }

    ValueTask<bool> MoveNextAsync(CancellationToken cancellationToken);
}

/// <summary>
/// Procedure and function column schemas come back as a list of column lists, so one call can
/// describe more than one set of columns.
/// </summary>
internal interface IAdoDbSchemaProvider
{
    IReadOnlyList<DbColumnInfo> GetSqlColumnSchema(string sqlText, IEnumerable<IAdoDbParameter> parameters);

    Task<IReadOnlyList<DbColumnInfo>> GetSqlColumnSchemaAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken);

    IReadOnlyList<ProcedureSchema> GetProcedureParameterSchema(string procedure);

    Task<IReadOnlyList<ProcedureSchema>> GetProcedureParameterSchemaAsync(
        string procedure,
        CancellationToken cancellationToken);

    IReadOnlyList<IReadOnlyList<DbColumnInfo>> GetProcedureColumnSchema(string procedure, IEnumerable<IAdoDbParameter> parameters);

    Task<IReadOnlyList<IReadOnlyList<DbColumnInfo>>> GetProcedureColumnSchemaAsync(
        string procedure,
        IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken);

    IReadOnlyList<ProcedureSchema> GetFunctionParameterSchema(string function);

    Task<IReadOnlyList<ProcedureSchema>> GetFunctionParameterSchemaAsync(
        string function,
        CancellationToken cancellationToken);

    /// <summary>
    /// functionReturnType separates Scalar from Table; Query is the same value as Table.
    /// </summary>
    IReadOnlyList<IReadOnlyList<DbColumnInfo>> GetFunctionColumnSchema(
        string function,
        FunctionReturnType functionReturnType,
        IEnumerable<IAdoDbParameter> parameters);

    Task<IReadOnlyList<IReadOnlyList<DbColumnInfo>>> GetFunctionColumnSchemaAsync(
        string function,
        FunctionReturnType functionReturnType,
        IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken);

    IReadOnlyList<IAdoDbParameter> GetSqlParameterSchema(string sqlText);

    Task<IReadOnlyList<IAdoDbParameter>> GetSqlParameterSchemaAsync(
        string sqlText,
        CancellationToken cancellationToken);
}

/// <summary>
/// Groups the SQL generation helper, update SQL generator, statement factory and type mapper behind
/// one provider.
/// </summary>
internal interface IAdoDbSqlProvider
{
    ISqlGenerationHelper SqlGenerationHelper { get; }
    IUpdateSqlGenerator UpdateSqlGenerator { get; }
    ISqlStatementFactory SqlStatementFactory { get; }
    ITypeMapper TypeMapper { get; }
}

/// <summary>
/// Each transaction carries a Guid and its DbTransaction; commit and rollback come in sync and
/// async forms, with or without a token.
/// </summary>
public interface IAdoDbTransaction : IDisposable
{
    Guid TransactionId { get; }

    DbTransaction DbTransaction { get; }

    void Commit();

    void Rollback();

    Task CommitAsync();

    Task CommitAsync(CancellationToken cancellationToken);

    Task RollbackAsync();

    Task RollbackAsync(CancellationToken cancellationToken);
}

/// <summary>
/// BeginTransaction starts a transaction, optionally at a given isolation level; UseTransaction
/// takes an existing DbTransaction and returns an IAdoDbTransaction for it.
/// </summary>
public interface IAdoDbTransactionManager
{
    IAdoDbTransaction BeginTransaction();

    IAdoDbTransaction BeginTransaction(IsolationLevel isolationLevel);

    Task<IAdoDbTransaction> BeginTransactionAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Unlike the single-argument overload above, the token here is optional.
    /// </summary>
    Task<IAdoDbTransaction> BeginTransactionAsync(IsolationLevel isolationLevel, CancellationToken cancellationToken = default);

    IAdoDbTransaction UseTransaction(DbTransaction transaction);
}

/// <summary>
/// IsBindable is read-only, while HasConversion and the nullable ValueConverter can be set after
/// creation.
/// </summary>
public interface IBindableProperty : IPropertyMeta
{
    bool IsBindable { get; }

    bool HasConversion { get; set; }

    ValueConverter? ValueConverter { get; set; }
}
