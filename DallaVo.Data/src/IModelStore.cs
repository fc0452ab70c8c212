/*
 * Declares the contract for a typed, change-tracked collection of models that is both an IList and
 * an IEnumerator, so one object is the list and its own cursor. Rows are addressed by index, and
 * properties by index, by name or by selector expression. Per-row and per-property states are kept
 * alongside the values. Retrieve and SaveChanges exchange rows with a DataContext, and the
 * query-style members return further stores or an IOrderable rather than plain sequences.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using RalmeLia.Data;

namespace DallaVo.Data
{
    public interface IModelStore<TModel> : IList<TModel>, IEnumerator<TModel>
    {
        /// <summary>
        /// The strategy currently in force; TrackChanges below returns a store, so a call can be
        /// chained straight after switching strategy.
        /// </summary>
        ChangeTrackingStrategy ChangeTrackingStrategy { get; }

		IModelStore<TModel> TrackChanges(ChangeTrackingStrategy changeTrackingStrategy);

        TModel Get(int index);
        /// <summary>
        /// Get and GetForUpdate take the same index, so the change-tracking contract is what sets
        /// them apart for a caller.
        /// </summary>
        TModel GetForUpdate(int index);
        IList<TModel> GetRange(int index, int count);
        TModel Clone(int index);
        void Clear(bool noChangeTracking);
        IList<TModel> CloneRange(int index, int count);
        void CopyValuesFrom(int index, TModel model);

        /// <summary>
        /// Each GetValue overload takes a bOriginalValue flag that defaults to false, so callers
        /// get the current value unless they ask for the original one.
        /// </summary>
        TValue GetValue<TValue>(int index, int propertyIndex, Boolean bOriginalValue = false);
        TValue GetValue<TValue>(int index, String propertyName, Boolean bOriginalValue = false);
        Object GetValue(int index, int propertyIndex, Boolean bOriginalValue = false);
        Object GetValue(int index, String propertyName, Boolean bOriginalValue = false);

        void SetValue(int index, int propertyIndex, Object value);
        void SetValue(int index, String propertyName, Object value);

        TModel AddEmpty();
        TModel InsertEmpty(int index);

        void Replace(int index, TModel model);

        void AddRange(IEnumerable<TModel> models);
        void InsertRange(int index, IEnumerable<TModel> models);
        void RemoveRange(int index, int count);

        /// <summary>
        /// The three GetPropertyState overloads address the same property by position, by name or
        /// by a lambda over TModel.
        /// </summary>
        PropertyState GetPropertyState(int index, int propertyIndex);
        PropertyState GetPropertyState(int index, string propertyName);
        PropertyState GetPropertyState(int index, Expression<Func<TModel, Object>> selector);

        void SetPropertyState(int index, int propertyIndex, PropertyState propertyState);
        void SetPropertyState(int index, string propertyName, PropertyState propertyState);

        ModelState GetModelState(int index);
        void SetModelState(int index, ModelState modelState);

        /// <summary>
        /// ResetState and TrackedCount take a StateTrackable argument, so both work on the kinds of
        /// state that argument selects.
        /// </summary>
        void ResetState(StateTrackable stateTrackable);
        int TrackedCount(StateTrackable stateTrackable);

        bool Validate();
        bool Validate(out List<ValidationResult> result);

        /// <summary>
        /// Each Retrieve variant needs a DataContext and returns an int; extra arguments go through
        /// params object[] and may be empty.
        /// </summary>
        int Retrieve(DataContext context, params object[] parameters);

        int Retrieve(DataContext context, ISqlQueryBuilder sqlBuilder, params object[] parameters);
        int RetrieveByKey(DataContext context, params object[] parameters);
        int RetrieveAll(DataContext context);

        /// <summary>
        /// Saving returns an IDbResult rather than a count; the second overload lets the caller
        /// pick an UpdateSqlStrategy.
        /// </summary>
        IDbResult SaveChanges(DataContext context);
        IDbResult SaveChanges(DataContext context, UpdateSqlStrategy updateSqlStrategy);
        IList<TModel> ToList(bool enforceCopy = false);

        int RemoveAll(Predicate<TModel> match);
        bool TrueForAll(Predicate<TModel> match);
        bool Exists(Predicate<TModel> match);
        TModel Find(Predicate<TModel> match);
        TModel FindLast(Predicate<TModel> match);
        int FindIndex(Predicate<TModel> match);
        int FindLastIndex(Predicate<TModel> match);
        IModelStore<TModel> FindAll(Predicate<TModel> match);

        int BinarySearch(Func<TModel, Object> searchProperty, Object propertyValue);
        void Reverse();
        void Reverse(int index, int count);
        void Sort<TKey>(Func<TModel, TKey> keySelector, bool descending = false);

        /// <summary>
        /// Ordering returns an IOrderable so further keys can be added with ThenBy before its Sort
        /// is called.
        /// </summary>
        IOrderable<TModel> OrderBy<TKey>(Func<TModel, TKey> keySelector);
        IOrderable<TModel> OrderByDescending<TKey>(Func<TModel, TKey> keySelector);
        /// <summary>
        /// Filter returns a new store; removeFiltered defaults to false.
        /// </summary>
        IModelStore<TModel> Filter(Func<TModel, bool> predicate, bool removeFiltered = false);
        IModelStore<TModel> Skip(int count);
        IModelStore<TModel> SkipWhile(Func<TModel, bool> predicate);
        IModelStore<TModel> Take(int count);
        IModelStore<TModel> TakeWhile(Func<TModel, bool> predicate);
        /// <summary>
        /// Groups rows into sub-stores keyed by the groupBy result; sortByKey and decending both
        /// default to false.
        /// </summary>
        IDictionary<TKey, IModelStore<TModel>> GroupAll<TKey>(Func<TModel, TKey> groupBy, bool sortByKey = false, bool decending = false);

        void CopyTo(TModel[] array);
        void CopyTo(int index, TModel[] array, int arrayIndex, int count);

        /// <summary>
        /// Add entry to the modelStore.
        /// </summary>
        int ImportEntry(IModelEntry modelEntry);

        /// <summary>
        /// Add entries to the modelsStore.
        /// </summary>
        int ImportEntry(IEnumerable<IModelEntry> modelEntries);
    }
}
