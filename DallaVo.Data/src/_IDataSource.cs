/*
 * Declares an internal, disposable data-source contract covering metadata and data context, row
 * buffers, import and export, filtering and sorting, several forms of retrieval, replacing the SQL
 * select, saving, and tracking of model objects. The four-value DataTextFormat enumeration is
 * declared alongside it. Most retrieve and save operations come in synchronous and Task-returning
 * pairs, and every async member except one SaveChangesAsync overload accepts a CancellationToken.
 */
using System.Linq.Expressions;
using RalmeLia.Data;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal enum DataTextFormat
{
    MSSimple,
    DSSimple,
    MSStandard,
    DSStandard
}

internal interface IDataSource : IDisposable
{
    #region Properties

    bool CanRetrieve { get; }
    string SqlSelectText { get; }
    IDwMeta DwMeta { get; set; }

    DataContext DataContext { get; set; }

    IDwDataBufferFactory Buffer { get; }

    IReadOnlyDictionary<string, object> Arguments { get; }

    IDataStoreBase DataStore { get; set; }

    #endregion

    #region Methods

    bool SetFilter(string expession);

    bool Filter(string expression);

    bool Filter<T>(Func<T, bool> predicate);

    bool SetFilter<T>(object predicate);

    bool FilterEx<T>(Expression<Func<T, bool>> predicate);

    IDwBufferImporter Importer { get; }

    IDwBufferExporter Exporter { get; }

    bool SetSort(string expression);

    bool Sort(string expression, Func<LambdaDelegate, IDwRow, object> func);

    int ReselectRow(int rowIndex);

    Task<int> ReselectRowAsync(int rowIndex, CancellationToken cancellationToken);

    int Retrieve(params object[] arguments);

    Task<int> RetrieveAsync(object[] arguments, CancellationToken cancellationToken);

    int RetrieveByKey(params object[] arguments);

    Task<int> RetrieveByKeyAsync(object[] arguments, CancellationToken cancellationToken);

    int RetrieveByKeyFromModel(object model);

    Task<int> RetrieveByKeyFromModelAsync(object model,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// The callback receives the parameters keyed by name and returns the argument array for the
    /// retrieve.
    /// </summary>
    int RetrieveNested(Func<IReadOnlyDictionary<string, ISqlParameter>, object[]>
        callback);

    Task<int> RetrieveNestedAsync(Func<IReadOnlyDictionary<string, ISqlParameter>, object[]>
        callback, CancellationToken cancellationToken = default);

    /// <summary>
    /// Paged retrieval takes the current index and page size before the retrieve arguments.
    /// </summary>
    int RetrieveByPage(int currentIndex, int pageSize, object[] arguments);

    Task<int> RetrieveByPageAsync(int currentIndex, int pageSize, object[] arguments,
        CancellationToken cancellationToken = default);

    bool SetSqlSelect(string statement, bool isValidation);

    UpdateResult SaveChanges(bool resetState = true);

    Task<UpdateResult> SaveChangesAsync(bool resetState = true);

    /// <summary>
    /// A call passing only a bool binds to the overload above, so this one is chosen only when a
    /// token is supplied.
    /// </summary>
    Task<UpdateResult> SaveChangesAsync(bool resetState, CancellationToken cancellationToken = default);

    int Track(IModelEntry modelEntry);

    int Track(IEnumerable<IModelEntry> modelEntries);

    int AddForUpdate(object model);

    int AddForDelete(object model);

    IDwRow GetDwRow(object model, out DwBuffer bufferType);
    
    /// <summary>
    /// Same lookup as the overload above, but it also reports the row's index along with the buffer
    /// that holds it.
    /// </summary>
    IDwRow GetDwRow(object model, out int index, out DwBuffer bufferType);

    void InitData();

    #endregion
}
