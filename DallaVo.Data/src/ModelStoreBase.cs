using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// A list of models with change tracking: adding tracks a new model, removing tracks a
    /// deleted one, GetForUpdate checks a model out for update, and SaveChanges writes what the
    /// tracker holds. The store is also its own enumerator (Current, MoveNext, Reset).
    /// </summary>
    public abstract class ModelStoreBase<TModel> : IModelStore<TModel>
    {
        /// <summary>
        /// The store keeps its own list, so reordering or removing here never touches the caller's
        /// collection.
        /// </summary>
        private readonly List<TModel> _models;
        private readonly IModelChangeTracker<TModel> _tracker;
        private readonly IModelAccessor<TModel> _accessor;
        /// <summary>
        /// Position for the store's own enumerator; -1 means before the first MoveNext.
        /// </summary>
        private int _position = -1;

        protected readonly IModelFactory<TModel> _factory;

        protected ModelStoreBase(IEnumerable<TModel> models, IModelFactory<TModel> factory,
            IModelChangeTracker<TModel> tracker, ChangeTrackingStrategy strategy)
        {
            _factory = factory;
            // The accessor is fetched once and used for every value read, write, clone and
            // property lookup.
            _accessor = factory.GetAccessor();
            _tracker = tracker;
            ChangeTrackingStrategy = strategy;
            // A null collection gives an empty store. The models are copied into a new list, so
            // later changes to the source collection are not seen.
            _models = new List<TModel>(models ?? Enumerable.Empty<TModel>());
        }

        protected abstract IModelStore<TModel> CreateModelStore(IEnumerable<TModel> models, IModelFactory<TModel> factory, ChangeTrackingStrategy changeTrackingStrategy);

        /// <summary>
        /// Whether the model may be held by this store.
        /// </summary>
        protected abstract bool IsCompatiableModel(TModel model);

        protected abstract IModelStore<TModel> CurrentModelStore { get; }

        internal IModelFactory<TModel> GetModelFactory() => _factory;

        internal IModelFactory<TModel> ModelFactory => _factory;

        internal IModelChangeTracker<TModel> ChangeTracker => _tracker;

        internal IList<TModel> ModelList => _models;

        public ChangeTrackingStrategy ChangeTrackingStrategy { get; }

        /// <summary>
        /// The new store holds the same model instances under a new tracker, so states tracked here
        /// are not carried over.
        /// </summary>
        public IModelStore<TModel> TrackChanges(ChangeTrackingStrategy changeTrackingStrategy)
        {
            return CreateModelStore(_models, _factory, changeTrackingStrategy);
        }

        #region Models

        public TModel Get(int index) => _models[index];

        /// <summary>
        /// Unlike Get, this checks the model out with the tracker before handing it back; writes in
        /// this class go through it for that reason.
        /// </summary>
        public TModel GetForUpdate(int index)
        {
            var model = _models[index];
            _tracker.TrackCheckOut(model);
            return model;
        }

        public IList<TModel> GetRange(int index, int count) => _models.GetRange(index, count);

        public TModel Clone(int index) => _accessor.Clone(_models[index]);

        public IList<TModel> CloneRange(int index, int count) => _models.GetRange(index, count).Select(_accessor.Clone).ToList();

        public void CopyValuesFrom(int index, TModel model)
        {
            // The target is checked out before its values are overwritten.
            var target = GetForUpdate(index);
            _accessor.CopyModel(target, model);
        }

        /// <summary>
        /// The cast unboxes, so a null value with a non-nullable TValue throws
        /// NullReferenceException.
        /// </summary>
        public TValue GetValue<TValue>(int index, int propertyIndex, bool bOriginalValue = false)
            => (TValue)GetValue(index, propertyIndex, bOriginalValue);

        public TValue GetValue<TValue>(int index, string propertyName, bool bOriginalValue = false)
            => (TValue)GetValue(index, propertyName, bOriginalValue);

        public object GetValue(int index, int propertyIndex, bool bOriginalValue = false)
        {
            var model = _models[index];
            // The original value is used only when asked for and only when the tracker holds one;
            // otherwise the current value is returned.
            if (bOriginalValue && _tracker.TryGetOriginalValue(model, propertyIndex, out object original))
            {
                return original;
            }

            return _accessor.GetValue(model, propertyIndex);
        }

        public object GetValue(int index, string propertyName, bool bOriginalValue = false)
            => GetValue(index, _accessor.IndexOf(propertyName), bOriginalValue);

        public void SetValue(int index, int propertyIndex, object value)
        {
            // The order is fixed: check out, then set, then mark modified.
            var model = GetForUpdate(index);
            _accessor.SetValue(model, propertyIndex, value);
            _tracker.MarkPropertyModified(model, propertyIndex);
        }

        public void SetValue(int index, string propertyName, object value)
            => SetValue(index, _accessor.IndexOf(propertyName), value);

        public TModel AddEmpty()
        {
            // Goes through Add, so the new model is checked for compatibility and tracked as new.
            var model = _factory.Create();
            Add(model);
            return model;
        }

        public TModel InsertEmpty(int index)
        {
            var model = _factory.Create();
            Insert(index, model);
            return model;
        }

        public void Replace(int index, TModel model)
        {
            // Compatibility is checked before any tracking, so a rejected model leaves both list
            // and tracker unchanged.
            CheckModel(model);
            _tracker.TrackDeleted(_models[index]);
            _tracker.TrackNew(model);
            _models[index] = model;
        }

        public void AddRange(IEnumerable<TModel> models)
        {
            foreach (var model in models)
            {
                Add(model);
            }
        }

        public void InsertRange(int index, IEnumerable<TModel> models)
        {
            foreach (var model in models)
            {
                // The index is advanced after each insert, which keeps input order: inserting [a,
                // b] at 2 puts a at 2 and b at 3.
                Insert(index++, model);
            }
        }

        public void RemoveRange(int index, int count)
        {
            // GetRange throws on a bad range before anything is tracked. The models are tracked as
            // deleted while they are still in the list.
            _tracker.TrackDeleted(_models.GetRange(index, count));
            _models.RemoveRange(index, count);
        }

        #endregion

        #region States

        public PropertyState GetPropertyState(int index, int propertyIndex) => _tracker.GetPropertyState(_models[index], propertyIndex);

        public PropertyState GetPropertyState(int index, string propertyName) => GetPropertyState(index, _accessor.IndexOf(propertyName));

        public PropertyState GetPropertyState(int index, Expression<Func<TModel, object>> selector)
        {
            // A selector such as m => m.Age on a value type is wrapped in a Convert node, which is
            // unwrapped here. A body that is not a member access throws InvalidCastException.
            var body = selector.Body is UnaryExpression unary ? unary.Operand : selector.Body;
            return GetPropertyState(index, ((MemberExpression)body).Member.Name);
        }

        public void SetPropertyState(int index, int propertyIndex, PropertyState propertyState)
            => _tracker.SetPropertyState(_models[index], propertyIndex, propertyState);

        public void SetPropertyState(int index, string propertyName, PropertyState propertyState)
            => SetPropertyState(index, _accessor.IndexOf(propertyName), propertyState);

        public ModelState GetModelState(int index) => _tracker.GetModelState(_models[index]);

        public void SetModelState(int index, ModelState modelState) => _tracker.SetModelState(_models[index], modelState);

        public void ResetState(StateTrackable stateTrackable) => _tracker.ResetState(stateTrackable);

        public int TrackedCount(StateTrackable stateTrackable) => _tracker.Count(stateTrackable);

        public bool Validate() => Validate(out _);

        public bool Validate(out List<ValidationResult> result)
        {
            // Validation covers what the tracker holds; an empty result list means valid.
            result = _tracker.ValidateAll().ToList();
            return result.Count == 0;
        }

        #endregion

        #region Database

        /// <summary>
        /// All Retrieve forms go through Load, which replaces the list without tracking deletes.
        /// </summary>
        public int Retrieve(DataContext context, params object[] parameters)
            => Load(context.SqlModelMapper.Load<TModel>(parameters).ToList());

        public int Retrieve(DataContext context, ISqlQueryBuilder sqlBuilder, params object[] parameters)
            => Load(context.SqlExecutor.Select<TModel>(sqlBuilder, parameters));

        public int RetrieveByKey(DataContext context, params object[] parameters)
            => Load(context.SqlModelMapper.LoadByKey<TModel>(parameters).ToList());

        public int RetrieveAll(DataContext context)
            => Load(context.SqlModelMapper.LoadAll<TModel>().ToList());

        public IDbResult SaveChanges(DataContext context) => SaveChanges(context, UpdateSqlStrategy.Update);

        /// <summary>
        /// The WHERE strategy for updates always comes from the model metadata, not from the
        /// caller.
        /// </summary>
        public IDbResult SaveChanges(DataContext context, UpdateSqlStrategy updateSqlStrategy)
            => _tracker.Update(context, updateSqlStrategy, _accessor.ModelMeta.UpdateWhereStrategy);

        /// <summary>
        /// Retrieved models replace the list without being tracked; they are tracked once
        /// changed through the store.
        /// </summary>
        private int Load(IList<TModel> models)
        {
            // Clear also resets the store's enumerator position.
            Clear(true);
            _models.AddRange(models);
            return models.Count;
        }

        #endregion

        #region Queries

        public IList<TModel> ToList(bool enforceCopy = false)
            => enforceCopy ? _models.Select(_accessor.Clone).ToList() : new List<TModel>(_models);

        public int RemoveAll(Predicate<TModel> match)
        {
            // The predicate runs twice for each model, once here and once in RemoveAll, so it must
            // give the same answer both times.
            var removed = _models.FindAll(match);
            _tracker.TrackDeleted(removed);
            return _models.RemoveAll(match);
        }

        public bool TrueForAll(Predicate<TModel> match) => _models.TrueForAll(match);

        public bool Exists(Predicate<TModel> match) => _models.Exists(match);

        public TModel Find(Predicate<TModel> match) => _models.Find(match);

        public TModel FindLast(Predicate<TModel> match) => _models.FindLast(match);

        public int FindIndex(Predicate<TModel> match) => _models.FindIndex(match);

        public int FindLastIndex(Predicate<TModel> match) => _models.FindLastIndex(match);

        public IModelStore<TModel> FindAll(Predicate<TModel> match) => CreateModelStore(_models.FindAll(match), _factory, ChangeTrackingStrategy);

        /// <summary>
        /// The list must be sorted by the searched property; returns the index found, or the
        /// bitwise complement of the insertion point.
        /// </summary>
        public int BinarySearch(Func<TModel, object> searchProperty, object propertyValue)
        {
            // low + (high - low) / 2 cannot overflow the way low + high can. For keys 10, 20, 30
            // and value 25 the loop ends with low 2, so the result is ~2 = -3.
            int low = 0, high = _models.Count - 1;
            while (low <= high)
            {
                int middle = low + ((high - low) / 2);
                // Comparer.Default needs the property values to be mutually comparable; otherwise
                // it throws.
                int compare = Comparer.Default.Compare(searchProperty(_models[middle]), propertyValue);
                if (compare == 0) return middle;
                if (compare < 0) low = middle + 1;
                else high = middle - 1;
            }

            return ~low;
        }

        public void Reverse() => _models.Reverse();

        public void Reverse(int index, int count) => _models.Reverse(index, count);

        public void Sort<TKey>(Func<TModel, TKey> keySelector, bool descending = false)
        {
            // The sorted copy is built before Clear because OrderBy reads _models lazily; clearing
            // first would sort an empty list. Reordering is not tracked.
            var sorted = descending ? _models.OrderByDescending(keySelector).ToList() : _models.OrderBy(keySelector).ToList();
            _models.Clear();
            _models.AddRange(sorted);
        }

        public IOrderable<TModel> OrderBy<TKey>(Func<TModel, TKey> keySelector)
            => new ModelStoreOrderable<TModel>(_models, Reorder).Create(keySelector, true);

        public IOrderable<TModel> OrderByDescending<TKey>(Func<TModel, TKey> keySelector)
            => new ModelStoreOrderable<TModel>(_models, Reorder).Create(keySelector, false);

        private void Reorder(IEnumerable<TModel> sorted)
        {
            // The sequence is made into a list before Clear, since it may be a lazy query over
            // _models.
            var list = sorted.ToList();
            _models.Clear();
            _models.AddRange(list);
        }

        /// <summary>
        /// Returns the models that pass; with removeFiltered the others are taken out of this
        /// store (without being tracked as deleted).
        /// </summary>
        public IModelStore<TModel> Filter(Func<TModel, bool> predicate, bool removeFiltered = false)
        {
            // The kept models are gathered before RemoveAll changes the list, and the predicate
            // runs again there.
            var kept = _models.Where(predicate).ToList();
            if (removeFiltered)
            {
                _models.RemoveAll(m => !predicate(m));
            }

            return CreateModelStore(kept, _factory, ChangeTrackingStrategy);
        }

        public IModelStore<TModel> Skip(int count) => CreateModelStore(_models.Skip(count).ToList(), _factory, ChangeTrackingStrategy);

        public IModelStore<TModel> SkipWhile(Func<TModel, bool> predicate) => CreateModelStore(_models.SkipWhile(predicate).ToList(), _factory, ChangeTrackingStrategy);

        public IModelStore<TModel> Take(int count) => CreateModelStore(_models.Take(count).ToList(), _factory, ChangeTrackingStrategy);

        public IModelStore<TModel> TakeWhile(Func<TModel, bool> predicate) => CreateModelStore(_models.TakeWhile(predicate).ToList(), _factory, ChangeTrackingStrategy);

        public IDictionary<TKey, IModelStore<TModel>> GroupAll<TKey>(Func<TModel, TKey> groupBy, bool sortByKey = false, bool decending = false)
        {
            IEnumerable<IGrouping<TKey, TModel>> groups = _models.GroupBy(groupBy);
            if (sortByKey)
            {
                // Without sortByKey, groups keep the order in which their keys first appear.
                groups = decending ? groups.OrderByDescending(m => m.Key) : groups.OrderBy(m => m.Key);
            }

            // A null group key, which GroupBy allows, makes Add throw ArgumentNullException.
            var result = new Dictionary<TKey, IModelStore<TModel>>();
            foreach (var group in groups)
            {
                result.Add(group.Key, CreateModelStore(group.ToList(), _factory, ChangeTrackingStrategy));
            }

            return result;
        }

        public void CopyTo(TModel[] array) => _models.CopyTo(array);

        public void CopyTo(int index, TModel[] array, int arrayIndex, int count) => _models.CopyTo(index, array, arrayIndex, count);

        #endregion

        #region Import

        public int ImportEntry(IModelEntry modelEntry)
        {
            // The cast throws InvalidCastException for entries of another model type. The tracker
            // returns the model that is added.
            var model = _tracker.Track((IModelEntry<TModel>)modelEntry);
            _models.Add(model);
            return 1;
        }

        public int ImportEntry(IEnumerable<IModelEntry> modelEntries)
        {
            // Each entry counts as 1, so the result is the number of entries.
            return modelEntries.Sum(ImportEntry);
        }

        #endregion

        #region IList<TModel>

        public TModel this[int index]
        {
            get => _models[index];
            // Assigning through the indexer tracks the old model as deleted and the new one as
            // new.
            set => Replace(index, value);
        }

        public int Count => _models.Count;

        public bool IsReadOnly => false;

        public void Add(TModel item)
        {
            CheckModel(item);
            _tracker.TrackNew(item);
            _models.Add(item);
        }

        public void Insert(int index, TModel item)
        {
            CheckModel(item);
            _tracker.TrackNew(item);
            _models.Insert(index, item);
        }

        public void Clear() => Clear(false);

        /// <summary>
        /// Unless noChangeTracking, every model is tracked as deleted before the list is emptied.
        /// </summary>
        public void Clear(bool noChangeTracking)
        {
            if (!noChangeTracking)
            {
                _tracker.TrackDeleted(_models.ToList());
            }

            _models.Clear();
            Reset();
        }

        public bool Contains(TModel item) => _models.Contains(item);

        public void CopyTo(TModel[] array, int arrayIndex) => _models.CopyTo(array, arrayIndex);

        public int IndexOf(TModel item) => _models.IndexOf(item);

        public bool Remove(TModel item)
        {
            // A model that is not in the list is not tracked as deleted.
            if (!_models.Remove(item))
            {
                return false;
            }

            _tracker.TrackDeleted(item);
            return true;
        }

        public void RemoveAt(int index)
        {
            // The indexer throws on a bad index before anything is tracked.
            _tracker.TrackDeleted(_models[index]);
            _models.RemoveAt(index);
        }

        /// <summary>
        /// Returns the list's own enumerator, which is separate from the store's Current and
        /// MoveNext.
        /// </summary>
        public IEnumerator<TModel> GetEnumerator() => _models.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion

        #region IEnumerator<TModel>

        /// <summary>
        /// Reading Current before MoveNext or past the end throws ArgumentOutOfRangeException.
        /// </summary>
        public TModel Current => _models[_position];

        object IEnumerator.Current => Current;

        /// <summary>
        /// The position keeps rising past the end; only Reset or Clear brings it back to -1.
        /// </summary>
        public bool MoveNext() => ++_position < _models.Count;

        public void Reset() => _position = -1;

        public void Dispose()
        {
        }

        #endregion

        private void CheckModel(TModel model)
        {
            if (!IsCompatiableModel(model))
            {
                throw new InvalidOperationException("The model is not compatible with this model store.");
            }
        }
    }

    /// <summary>
    /// The constructors that take a model factory (the store factories call them by reflection)
    /// and the one that takes model entries.
    /// </summary>
    public partial class ModelStore<TModel>
    {
        public ModelStore(IEnumerable<TModel> models, IModelFactory<TModel> factory, ChangeTrackingStrategy strategy)
            : base(models, factory, ModelChangeTrackerFactory.Create<TModel>(strategy), strategy)
        {
        }

        internal ModelStore(IEnumerable<TModel> models, PocoModelFactory<TModel> factory, ChangeTrackingStrategy strategy)
            : this(models, (IModelFactory<TModel>)factory, strategy)
        {
        }

        public ModelStore(IEnumerable<IModelEntry<TModel>> modelEntries, ChangeTrackingStrategy strategy)
            : this(strategy)
        {
            ImportEntry(modelEntries.Cast<IModelEntry>());
        }
    }
}
