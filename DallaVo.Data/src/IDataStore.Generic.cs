/*
 * Declares the strongly typed data store: a list of TModel rows that also carries every untyped
 * store operation inherited from IDataStoreBase. On top of IList<TModel> and IReadOnlyList<TModel>
 * it adds cell access through column selectors, typed child and report stores, predicate search
 * over a chosen buffer, sorting and filtering, rows fetched for update, retrieval by a model's
 * key, and aggregates. The aggregate, All, Any and GroupBy members follow Enumerable's signatures.
 * C# prefers an applicable instance method over an extension method, so calls such as store.Sum(x
 * => x.Qty) bind here rather than to LINQ.
 */
namespace DallaVo.Data;

using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Threading;

public interface IDataStore<TModel> : IDataStoreBase, IList<TModel>, IReadOnlyList<TModel>
{
    /// <summary>
    /// Redeclared with new because IList&lt;TModel&gt; and IReadOnlyList&lt;TModel&gt; each inherit
    /// a Count property. Without this single member, reading Count through an
    /// IDataStore&lt;TModel&gt; reference would be ambiguous and would not compile.
    /// </summary>
    new int Count { get; }

    /// <summary>
    /// Same reason as Count: IList&lt;TModel&gt; brings a get/set indexer and
    /// IReadOnlyList&lt;TModel&gt; a get-only one, and this member gives callers one indexer to
    /// bind to.
    /// </summary>
    new TModel this[int index] { get; set; }

    /// <summary>
    /// The column is picked by a compiled delegate, which can only be run against a model. Default
    /// argument values are taken at the call site from the static type, so calls through this
    /// interface get DwBuffer.Primary and false whatever defaults an implementation declares.
    /// </summary>
    TValue GetItem<TValue>(int row, Func<TModel, TValue> columnSelector, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    /// <summary>
    /// Without an explicit type argument, TChildModel cannot be inferred. A plain
    /// store.GetChild(name) on this interface therefore binds to IDataStoreBase.GetChild and
    /// returns the untyped base store.
    /// </summary>
    IDataStore<TChildModel> GetChild<TChildModel>(string name);

    /// <summary>
    /// The selector arrives as an expression tree, as in GetItemStatus, SetItem and SetItemStatus
    /// below, so the member it selects can be read rather than run. When that member is a value
    /// type, the tree wraps it in a Convert to object, which has to be unwrapped to reach the
    /// member.
    /// </summary>
    IDataStore<TChildModel> GetChild<TChildModel>(Expression<Func<TModel, object>> columnSelector);

    bool GetChild<TChildModel>(string name, out IDataStore<TChildModel> child);

    bool GetChild<TChildModel>(Expression<Func<TModel, object>> columnSelector, out IDataStore<TChildModel> child);

    TModel GetModel(int row, bool calcCompute = false);

    void SetModel(int row, TModel model);

    int RemoveAll(Predicate<TModel> predicate);

    bool Exists(Predicate<TModel> predicate, DwBuffer bufferType = DwBuffer.Primary);

    TModel Find(Predicate<TModel> predicate, DwBuffer bufferType = DwBuffer.Primary);

    TModel FindLast(Predicate<TModel> predicate, DwBuffer bufferType = DwBuffer.Primary);

    /// <summary>
    /// Only the calcCompute flag separates these from the overloads above. Because the flag comes
    /// before the optional buffer, a call such as Find(p, buffer) still resolves to the shorter
    /// form.
    /// </summary>
    TModel Find(Predicate<TModel> predicate, bool calcCompute, DwBuffer bufferType = DwBuffer.Primary);

    TModel FindLast(Predicate<TModel> predicate, bool calcCompute, DwBuffer bufferType = DwBuffer.Primary);

    int FindIndex(Predicate<TModel> predicate);

    int FindLastIndex(Predicate<TModel> predicate);

    IList<TModel> FindAll(Predicate<TModel> predicate);

    IList<TModel> FindAll(Predicate<TModel> predicate, bool calcCompute);

    int BinarySearch<TValue>(Func<TModel, TValue> searchProperty, TValue propertyValue);

    void Reverse();

    void Reverse(int index, int count);

    void Sort<TKey>(Func<TModel, TKey> keySelector, bool descending = false);

    bool Filter(Predicate<TModel> predicate, bool removeFiltered = false);

    IOrderable<TModel> SortBy<TKey>(Func<TModel, TKey> keySelector);

    IOrderable<TModel> SortByDescending<TKey>(Func<TModel, TKey> keySelector);

    TModel GetForUpdate(int index);

    TModel GetForUpdate(Predicate<TModel> predicate);

    IEnumerable<TModel> GetListForUpdate(Predicate<TModel> predicate);

    /// <summary>
    /// With a TModel argument, a call through this interface binds here rather than to
    /// IDataStoreBase.RetrieveByKey(params object[]). C# drops base-interface candidates once a
    /// method of the derived interface applies.
    /// </summary>
    int RetrieveByKey(TModel model);

    Task<int> RetrieveByKeyAsync(TModel model);

    Task<int> RetrieveByKeyAsync(TModel model, CancellationToken calcenlationToken);

    /// <summary>
    /// Return types match Enumerable.Average for each selector type: int and long average to
    /// double, float stays float, decimal stays decimal, and nullable selectors give nullable
    /// results. Each second overload adds a predicate argument.
    /// </summary>
    double Average(Func<TModel, long> selector);
    double Average(Func<TModel, long> selector, Predicate<TModel> predicate);
    decimal? Average(Func<TModel, decimal?> selector);
    decimal? Average(Func<TModel, decimal?> selector, Predicate<TModel> predicate);
    double? Average(Func<TModel, double?> selector);
    double? Average(Func<TModel, double?> selector, Predicate<TModel> predicate);
    float Average(Func<TModel, float> selector);
    float Average(Func<TModel, float> selector, Predicate<TModel> predicate);
    double? Average(Func<TModel, long?> selector);
    double? Average(Func<TModel, long?> selector, Predicate<TModel> predicate);
    float? Average(Func<TModel, float?> selector);
    float? Average(Func<TModel, float?> selector, Predicate<TModel> predicate);
    double Average(Func<TModel, int> selector);
    double Average(Func<TModel, int> selector, Predicate<TModel> predicate);
    double? Average(Func<TModel, int?> selector);
    double? Average(Func<TModel, int?> selector, Predicate<TModel> predicate);
    double Average(Func<TModel, double> selector);
    double Average(Func<TModel, double> selector, Predicate<TModel> predicate);
    decimal Average(Func<TModel, decimal> selector);
    decimal Average(Func<TModel, decimal> selector, Predicate<TModel> predicate);

    /// <summary>
    /// Min, Max and Sum return the selector's own type, nullability included. For example, Sum over
    /// Func&lt;TModel, int&gt; returns int, and over Func&lt;TModel, int?&gt; returns int?.
    /// </summary>
    long Min(Func<TModel, long> selector);
    long Min(Func<TModel, long> selector, Predicate<TModel> predicate);
    decimal? Min(Func<TModel, decimal?> selector);
    decimal? Min(Func<TModel, decimal?> selector, Predicate<TModel> predicate);
    double? Min(Func<TModel, double?> selector);
    double? Min(Func<TModel, double?> selector, Predicate<TModel> predicate);
    float Min(Func<TModel, float> selector);
    float Min(Func<TModel, float> selector, Predicate<TModel> predicate);
    long? Min(Func<TModel, long?> selector);
    long? Min(Func<TModel, long?> selector, Predicate<TModel> predicate);
    float? Min(Func<TModel, float?> selector);
    float? Min(Func<TModel, float?> selector, Predicate<TModel> predicate);
    int Min(Func<TModel, int> selector);
    int Min(Func<TModel, int> selector, Predicate<TModel> predicate);
    int? Min(Func<TModel, int?> selector);
    int? Min(Func<TModel, int?> selector, Predicate<TModel> predicate);
    double Min(Func<TModel, double> selector);
    double Min(Func<TModel, double> selector, Predicate<TModel> predicate);
    decimal Min(Func<TModel, decimal> selector);
    decimal Min(Func<TModel, decimal> selector, Predicate<TModel> predicate);

    long Max(Func<TModel, long> selector);
    long Max(Func<TModel, long> selector, Predicate<TModel> predicate);
    decimal? Max(Func<TModel, decimal?> selector);
    decimal? Max(Func<TModel, decimal?> selector, Predicate<TModel> predicate);
    double? Max(Func<TModel, double?> selector);
    double? Max(Func<TModel, double?> selector, Predicate<TModel> predicate);
    float Max(Func<TModel, float> selector);
    float Max(Func<TModel, float> selector, Predicate<TModel> predicate);
    long? Max(Func<TModel, long?> selector);
    long? Max(Func<TModel, long?> selector, Predicate<TModel> predicate);
    float? Max(Func<TModel, float?> selector);
    float? Max(Func<TModel, float?> selector, Predicate<TModel> predicate);
    int Max(Func<TModel, int> selector);
    int Max(Func<TModel, int> selector, Predicate<TModel> predicate);
    int? Max(Func<TModel, int?> selector);
    int? Max(Func<TModel, int?> selector, Predicate<TModel> predicate);
    double Max(Func<TModel, double> selector);
    double Max(Func<TModel, double> selector, Predicate<TModel> predicate);
    decimal Max(Func<TModel, decimal> selector);
    decimal Max(Func<TModel, decimal> selector, Predicate<TModel> predicate);

    long Sum(Func<TModel, long> selector);
    long Sum(Func<TModel, long> selector, Predicate<TModel> predicate);
    decimal? Sum(Func<TModel, decimal?> selector);
    decimal? Sum(Func<TModel, decimal?> selector, Predicate<TModel> predicate);
    double? Sum(Func<TModel, double?> selector);
    double? Sum(Func<TModel, double?> selector, Predicate<TModel> predicate);
    float Sum(Func<TModel, float> selector);
    float Sum(Func<TModel, float> selector, Predicate<TModel> predicate);
    long? Sum(Func<TModel, long?> selector);
    long? Sum(Func<TModel, long?> selector, Predicate<TModel> predicate);
    float? Sum(Func<TModel, float?> selector);
    float? Sum(Func<TModel, float?> selector, Predicate<TModel> predicate);
    int Sum(Func<TModel, int> selector);
    int Sum(Func<TModel, int> selector, Predicate<TModel> predicate);
    int? Sum(Func<TModel, int?> selector);
    int? Sum(Func<TModel, int?> selector, Predicate<TModel> predicate);
    double Sum(Func<TModel, double> selector);
    double Sum(Func<TModel, double> selector, Predicate<TModel> predicate);
    decimal Sum(Func<TModel, decimal> selector);
    decimal Sum(Func<TModel, decimal> selector, Predicate<TModel> predicate);

    /// <summary>
    /// All and Any take Func&lt;TModel, bool&gt; where the search members take
    /// Predicate&lt;TModel&gt;. A lambda converts to either, but an existing delegate of one type
    /// does not convert to the other.
    /// </summary>
    bool All(Func<TModel, bool> predicate);

    bool Any(Func<TModel, bool> predicate);

    IEnumerable<IGrouping<TKey, TModel>> GroupBy<TKey>(Func<TModel, TKey> keySelector);

    IEnumerable<IGrouping<TKey, TModel>> GroupBy<TKey>(Func<TModel, TKey> keySelector, IEqualityComparer<TKey> comparer);

    IEnumerable<IGrouping<TKey, TElement>> GroupBy<TKey, TElement>(Func<TModel, TKey> keySelector, Func<TModel, TElement> elementSelector);

    PropertyState GetItemStatus(int row, Expression<Func<TModel, object>> selector, DwBuffer bufferType = DwBuffer.Primary);

    bool SetItem(int row, Expression<Func<TModel, object>> columnSelector, object value);

    bool SetItemStatus(int row, Expression<Func<TModel, object>> columnSelector, DwBuffer bufferType, PropertyState status);

    IDataStore<TReportModel> GetReport<TReportModel>(int row, string name);
}
