/*
 * Declares the untyped data store, whose row type the interface does not fix: typed members take
 * TModel as a method type argument at each call. Alongside these it offers cell access by column
 * name or number, string expressions for filter, sort, find and evaluate, grouping by key, level
 * or none, validation rules, and row add, insert and delete. Where TModel appears only as a
 * delegate's parameter, C# cannot infer it from an untyped lambda. Callers either name it, as
 * Find<TRow>(r => ...), or give the lambda parameter a declared type.
 */
namespace DallaVo.Data;

using RalmeLia.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

public interface IDataStore : IDataStoreBase
{
    object Current { get; }

    object this[int index] { get; set; }

    /// <summary>
    /// Marked obsolete without the error flag, so existing calls still compile but with a warning.
    /// EditorBrowsableState.Never hides the member from completion lists in editors that honor that
    /// attribute. The same pairing marks the other deprecated members of this interface.
    /// </summary>
    [Obsolete("Object property is deprecated, please use DwMeta instead."), EditorBrowsable(EditorBrowsableState.Never)]
    IDwMeta Object { get; }


    [Obsolete("SetDataContext method is deprecated, please use DataContext property instead."), EditorBrowsable(EditorBrowsableState.Never)]
    bool SetDataContext(DataContext context);

    string DataObject { get; set; }

    void Add<TModel>(TModel item);

    bool Contains<TModel>(TModel item);

    void CopyTo<TModel>(TModel[] array, int arrayIndex);

    bool Remove<TModel>(TModel item);

    int RemoveAll<TModel>(Predicate<TModel> predicate);

    void RemoveAt(int index);

    int IndexOf<TModel>(TModel item);

    void Insert<TModel>(int index, TModel item);

    int InsertRow(int row);

    int AddRow();

    /// <summary>
    /// Redeclares IDataStoreBase.GetChild(string) with the narrower IDataStore return type. Calls
    /// through an IDataStore reference bind here, calls through IDataStoreBase bind to the base
    /// member, and an implementing class has to provide both.
    /// </summary>
    IDataStore GetChild(string name);

    bool GetChild(string name, out IDataStore child);

    bool SetFilter(string format);

    bool Filter(string format);

    bool Filter<TModel>(Func<TModel, bool> predicate);

    bool FilterEx<TModel>(Expression<Func<TModel, bool>> expression);

    TValue Evaluate<TValue>(string expression);

    TValue Evaluate<TValue>(string expression, int row);

    int FindIndex(string expression, int start, int end, DwBuffer bufferType = DwBuffer.Primary);

    int FindIndex<TModel>(Predicate<TModel> predicate, int start, int end, DwBuffer bufferType = DwBuffer.Primary);

    int FindIndex(string expression, DwBuffer bufferType = DwBuffer.Primary);

    int FindIndex<TModel>(Predicate<TModel> predicate, DwBuffer bufferType = DwBuffer.Primary);

    TModel Find<TModel>(string expression, int start, int end, DwBuffer bufferType = DwBuffer.Primary);

    TModel Find<TModel>(Predicate<TModel> predicate, int start, int end, DwBuffer bufferType = DwBuffer.Primary);

    TModel Find<TModel>(string expression, DwBuffer bufferType = DwBuffer.Primary);

    TModel Find<TModel>(Predicate<TModel> predicate, DwBuffer bufferType = DwBuffer.Primary);

    [Obsolete("OrderBy method is deprecated, please use SortBy method instead."), EditorBrowsable(EditorBrowsableState.Never)]
    IOrderable<TModel> OrderBy<TModel>(Func<TModel, object> keySelector);

    [Obsolete("OrderByDescending method is deprecated, please use SortByDescending method instead."), EditorBrowsable(EditorBrowsableState.Never)]
    IOrderable<TModel> OrderByDescending<TModel>(Func<TModel, object> keySelector);

    IOrderable<TModel> SortBy<TModel>(Func<TModel, object> keySelector);

    IOrderable<TModel> SortByDescending<TModel>(Func<TModel, object> keySelector);

    bool SetSort(string format);

    /// <summary>
    /// The optional format lets Sort() match with no arguments. A zero-argument call through
    /// IDataStore therefore binds here with format null rather than to IDataStoreBase.Sort(),
    /// because C# removes base-interface candidates when a derived one applies.
    /// </summary>
    bool Sort(string format = null);

    bool Exists<TModel>(Predicate<TModel> predicate);

    IEnumerable<TModel> AsEnumerable<TModel>(DwBuffer bufferType = DwBuffer.Primary);

    TModel FirstOrDefault<TModel>();

    TModel FirstOrDefault<TModel>(Predicate<TModel> predicate);

    TModel LastOrDefault<TModel>();

    TModel LastOrDefault<TModel>(Predicate<TModel> predicate);

    decimal Sum<TModel>(Func<TModel, decimal> selector);

    decimal Sum<TModel>(Func<TModel, decimal> selector, Predicate<TModel> predicate);

    /// <summary>
    /// C# infers all type arguments or none, so with an untyped lambda both must be written, as
    /// Max&lt;TRow, decimal&gt;(...). A lambda whose parameter has a declared type lets both be
    /// inferred. Min, Sum and Avg follow the same rule for TModel.
    /// </summary>
    TResult Max<TModel, TResult>(Func<TModel, TResult> selector);

    TResult Max<Tmodel, TResult>(Func<Tmodel, TResult> selector, Predicate<Tmodel> predicate);

    TResult Min<TModel, TResult>(Func<TModel, TResult> selector);

    TResult Min<TModel, TResult>(Func<TModel, TResult> selector, Predicate<TModel> predicate);

    decimal Avg<TModel>(Func<TModel, decimal> selector);

    decimal Avg<TModel>(Func<TModel, decimal> selector, Predicate<TModel> predicate);

    int Count<TModel>(Predicate<TModel> predicate);

    IEnumerable<IGrouping<object, TModel>> GroupBy<TModel>(Func<TModel, object> selectorKey);

    IEnumerable<IGrouping<object, TModel>> GroupBy<TModel>(Func<TModel, object> selectorKey, bool isneighbor);

    IEnumerable<IGrouping<object, TModel>> GroupBy<TModel>(string selectorKey, string sortKey = null);

    /// <summary>
    /// These non-generic GroupBy overloads yield IModelGetter or IGroupingGetter elements, for
    /// callers with no model type to name.
    /// </summary>
    IEnumerable<IGrouping<object, IModelGetter>> GroupBy(string selectorKey, string sortKey = null);

    IEnumerable<IGrouping<object, TModel>> GroupBy<TModel>(int level, string sortKey = null);

    IEnumerable<IGrouping<object, IModelGetter>> GroupBy(int level, string sortKey = null);

    IEnumerable<IGrouping<object, IGroupingGetter<TModel>>> GroupBy<TModel>();

    IEnumerable<IGrouping<object, IGroupingGetter>> GroupBy();

    string GetValidate(short column);

    string GetValidate(string column);

    IQueryable<TModel> AsQueryable<TModel>();

    /// <summary>
    /// Column-number overloads take short. An int constant in range converts implicitly, but an int
    /// variable needs an explicit cast, or the call matches no overload and does not compile.
    /// </summary>
    object GetItem(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    object GetItem(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    TimeSpan? GetItemTime(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    TimeSpan? GetItemTime(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    DateTime? GetItemDate(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    DateTime? GetItemDate(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    DateTime? GetItemDateTime(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    DateTime? GetItemDateTime(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    decimal? GetItemDecimal(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    decimal? GetItemDecimal(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    double? GetItemNumber(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    double? GetItemNumber(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    string GetItemString(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    string GetItemString(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    bool? GetItemBoolean(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    bool? GetItemBoolean(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    bool SetValidate(short column, string rule);

    bool SetValidate(string column, string rule);

    PropertyState GetItemStatus<TModel>(int row, Expression<Func<TModel, object>> selector, DwBuffer bufferType = DwBuffer.Primary);

    /// <summary>
    /// Models can be fetched by row number through GetModel or by row id here. IDataStoreBase
    /// declares GetRowFromRowId and GetRowIdFromRow, each taking a buffer, for moving between the
    /// two.
    /// </summary>
    TModel GetModelByRowId<TModel>(int rowid);

    TModel GetModelByRowId<TModel>(int rowid, bool calcCompute);

    TModel GetModel<TModel>(int row);

    TModel GetModel<TModel>(int row, bool calcCompute);

    [Obsolete("GetValues method is deprecated, please use GetItems instead."), EditorBrowsable(EditorBrowsableState.Never)]
    IEnumerable<object> GetValues(short column, DwBuffer bufferType = DwBuffer.Primary);

    [Obsolete("GetValues method is deprecated, please use GetItems instead."), EditorBrowsable(EditorBrowsableState.Never)]
    IEnumerable<object> GetValues(string column, DwBuffer bufferType = DwBuffer.Primary);

    void SetModel<TModel>(int row, TModel model);

    int InsertRow<TModel>(int row, TModel model);

    int AddRow<TModel>(TModel model);

    /// <summary>
    /// A List&lt;T&gt; argument binds to AddRow&lt;TModel&gt;(TModel) with TModel inferred as
    /// List&lt;T&gt;, because its identity conversion beats the conversion to IEnumerable&lt;T&gt;.
    /// Typing the argument as IEnumerable&lt;T&gt; reaches this overload instead.
    /// </summary>
    int AddRow<TModel>(IEnumerable<TModel> list);

    bool DeleteRow(int row);

    bool DeleteRow<TModel>(TModel model);

    bool DeleteRow<TModel>(Predicate<TModel> predicate);

    TModel GetForUpdate<TModel>(int index);

    TModel GetForUpdate<TModel>(Predicate<TModel> predicate);

    IEnumerable<TModel> GetForUpdateList<TModel>(Predicate<TModel> predicate);

    IDataStore GetReport(int row, string name);
}
