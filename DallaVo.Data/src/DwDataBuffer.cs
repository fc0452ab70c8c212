/*
 * Keeps an ordered list of rows for one buffer kind, which the subclass names, and serves them
 * through index, row-id and predicate lookups, a non-generic list and its own enumerator. Every
 * read that returns a model hands back a clone made by the accessor, and every write goes through
 * the row's SetValue with the buffer type and the tracking flag. A change tracker holds row states
 * and original values. Rows get ids from the id generator and may be registered as new when they
 * are created. Moving rows into or out of the delete buffer marks or clears their deletion in the
 * tracker, and child-window and compute lookups are tried before stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DallaVo.Data.Properties;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// The buffer is its own enumerator: GetEnumerator returns this instance. Iteration state lives
    /// in _index and Current, so two loops over the same buffer at once share one position.
    /// </summary>
    internal abstract class DwDataBuffer<TModel> : IDwDataBuffer, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable, System.Collections.IEnumerator, IDisposable, IEnumerator<TModel>
    {
        /// <summary>
        /// Row order here is the buffer's order; every index parameter in this class is a position
        /// in this list.
        /// </summary>
        protected readonly List<DwDataRow<TModel>> _rows;
        protected readonly IModelFactory<TModel> _factory;
        protected readonly IModelAccessor<TModel> _accessor;
        protected readonly IDwBufferChangeTracker<TModel> _tracker;
        /// <summary>
        /// Ids come from here only when a row is created without a supplied id. They stay with the
        /// row through moves, so IndexOfRowId can find a row again after positions shift.
        /// </summary>
        protected readonly IDwDataRowIdGenerator _idGenerator;
        protected readonly IDwComputeAccessor _compute;
        protected readonly IDwChildWindowAccessor _childAccessor;

        #region constructor

        protected DwDataBuffer(IModelFactory<TModel> factory, IDwBufferChangeTracker<TModel> tracker, IDwComputeAccessor computer, IDwDataRowIdGenerator idGenerator, IDwChildWindowAccessor childAccessor)
        {
            _factory = factory;
            _tracker = tracker;
            _compute = computer;
            _idGenerator = idGenerator;
            _rows = new List<DwDataRow<TModel>>();
            // The accessor is taken once from the factory, so the factory must be non-null when
            // the buffer is built.
            _accessor = _factory.GetAccessor();
            this._childAccessor = childAccessor;
        }

        #endregion constructor

        #region IDwDataBuffer

        public abstract DwBuffer BufferType { get; }

        #endregion IDwDataBuffer

        #region BackingFieldStub

        public int Index => _index;
        public bool IsFixedSize { get; }
        public bool IsReadOnly { get; }
        public int Count => _rows.Count;
        public bool IsSynchronized { get; }
        public object SyncRoot { get; }
        public object Current { get; private set; }
        TModel System.Collections.Generic.IEnumerator<TModel>.Current => (TModel)Current;
        /// <summary>
        /// A value of -1 means the enumerator is positioned before the first row; Reset returns it
        /// here.
        /// </summary>
        protected int _index = -1;

        #endregion BackingFieldStub

        #region indexers

        /// <summary>
        /// Reading returns a clone, so changing it does not touch the buffer. Writing copies the
        /// given model's values into the existing row instead of replacing it.
        /// </summary>
        public object this[int index] {
            get => Get(index);
            set => Set(index, (TModel)value);
        }

        private TModel Get(int index)
        {
            var row = _rows[index];
            return this.CloneModel(row);
        }

        /// <summary>
        /// Copies only values that differ, so unchanged columns keep their property state. Identity
        /// and compute properties are skipped, as are properties whose metadata is not
        /// DwPropertyMeta.
        /// </summary>
        private void Set(int index, TModel model)
        {
            var row = _rows[index];
            var meta = _accessor.ModelMeta.Properties;
            for (var i = 0; i < meta.Count; i++)
            {
                DwPropertyMeta propMeta = meta[i] as DwPropertyMeta;
                if (propMeta != null)
                {
                    if (propMeta.IsIdentity) continue;
                    if (propMeta.IsDwCompute) continue;
                    //In memory compare value with row model value and than set
                    var modelValue = _accessor.GetValue(model, propMeta.Name);
                    var curValue = _accessor.GetValue(row.Value, propMeta.Name);
                    if (!ModelHelper.IsValueEquals(modelValue, curValue))
                        row.SetValue(propMeta.Name, modelValue, BufferType, CanTrackChanges);
                }
            }
        }
        #endregion indexers

        #region Clone

        /// <summary>
        /// A null row yields default(TModel). With calcCompute, report and compute properties of
        /// the clone are filled from the child-window or compute lookup. A property whose lookup
        /// finds nothing keeps the cloned stored value.
        /// </summary>
        private TModel CloneModel(DwDataRow<TModel> row, bool calcCompute = false)
        {
            if (row == null)
                return default(TModel);
            var model = _accessor.Clone(row.Value);
            if (calcCompute)
            {
                if (_accessor.ModelMeta is DwModelMeta meta)
                {
                    // The compute lookup addresses rows by position, so the row's current index is
                    // found from its id first.
                    var rowIndex = this.IndexOfRowId(row.Id);
                    foreach (var prop in meta.Properties.Where(m => ((DwPropertyMeta)m).IsReport || ((DwPropertyMeta)m).IsDwCompute))
                    {
                        object value;
                        if (TryGetComputeValue(rowIndex, prop.Index, false, true, out value))
                        {
                            _accessor.SetValue(model, prop.Index, value);
                        }
                    }
                }
            }
            return model;
        }

        #endregion Clone

        #region Creator

        /// <summary>
        /// Each call draws a fresh id, so callers that must keep an existing id use the private
        /// overload.
        /// </summary>
        protected virtual DwDataRow<TModel> CreateRow(TModel model, bool isTracking, bool isModified = true)
        {
            return this.CreateRow(model, isTracking, _idGenerator.NewID(), isModified);
        }
        /// <summary>
        /// The model is registered as new only when the caller asks, tracking is on and the tracker
        /// does not already know the model. Otherwise the row is created with no tracker call and
        /// no state assignment.
        /// </summary>
        private DwDataRow<TModel> CreateRow(TModel model, bool isTracking, int rowId, bool isModified = true)
        {
            var row = new DwDataRow<TModel>(_tracker, _accessor, rowId, model);
            if (isTracking && CanTrackChanges && !_tracker.IsTracked(model))
            {
                _tracker.TrackNew(row.Value, isModified);
                // A modified new row becomes NewModified. An unmodified one becomes New with
                // every property marked not modified, so a blank row counts as new without having
                // edited columns.
                if (isModified)
                    row.State = ModelState.NewModified;
                else
                {
                    row.State = ModelState.New;
                    _tracker.MarkAllPropertiesNotModified(model); 
                }
            }
            return row;
        }
        /// <summary>
        /// AddRow and InsertRow place an existing row as it is, with no tracking or new id. Moves
        /// between buffers rely on this so a row keeps its id and state.
        /// </summary>
        protected void AddRow(IDwDataRow row)
        {
            _rows.Add(row as DwDataRow<TModel>);
        }
        protected void InsertRow(int index, IDwDataRow row)
        {
            _rows.Insert(index, row as DwDataRow<TModel>);
        }
        /// <summary>
        /// Returns false when the buffer is empty or both bounds are at or past the end. Otherwise
        /// each bound is clamped into range; with 5 rows, start -1 and end 9 become 0 and 4.
        /// </summary>
        private bool CheckRow(ref int start, ref int end)
        {
            if ((start >= _rows.Count && end >= _rows.Count) || _rows.Count == 0) return false;
            start = CheckRow(start);
            end = CheckRow(end);
            return true;
        }

        private int CheckRow(int row)
        {
            if (row < 0) return 0;
            return row >= _rows.Count ? _rows.Count - 1 : row;
        }
        #endregion Creator

        #region Hibrid Value

        /// <summary>
        /// Yields the stored models themselves, not clones, and only when enumerated.
        /// </summary>
        public IEnumerable<T> GetValues<T>()
            => _rows.Select(m => m.Value).Cast<T>();
        #endregion Hibrid Value

        #region Left Buffer

        /// <summary>
        /// Returns -1 when no row has this id.
        /// </summary>
        public int IndexOfRowId(int rowid)
        {
            return _rows.FindIndex(m => m.Id == rowid);
        }

        public int IndexOf(IDwRow dwRow)
        {
            return _rows.IndexOf(dwRow as DwDataRow<TModel>);
        }

        public int GetRowIdFromIndex(int index)
        {
            return _rows[index].Id;
        }

        /// <summary>
        /// The end defaults to Count, which CheckRow clamps to the last index. The searched range
        /// is inclusive at both ends.
        /// </summary>
        public int FindIndex(Predicate<object> predicate, int start = -1, int end = -1)
        {
            start = start < 0 ? 0 : start;
            end = end < 0 ? _rows.Count : end;
            return SharedFindIndex(m => predicate(m.Value), start, end);
        }

        public int FindLastIndex(Predicate<object> predicate, int start = -1, int end = -1)
        {
            start = start < 0 ? 0 : start;
            end = end < 0 ? _rows.Count : end;
            // Start and end are passed swapped, so SharedFindIndex sees start greater than end and
            // searches backward from the end bound toward the start bound.
            return SharedFindIndex(m => predicate(m.Value), end, start);
        }

        public int FindIndexByRow(Predicate<IDwRow> predicate, int start = -1, int end = -1)
        {
            start = start < 0 ? 0 : start;
            end = end < 0 ? _rows.Count : end;
            return SharedFindIndex(row => predicate(row), start, end);
        }

        public void Add(object item, bool isTracking, bool isModified = true)
        {
            _rows.Add(this.CreateRow((TModel)item, isTracking, isModified));
        }

        /// <summary>
        /// The empty row is tracked as New, a new row with no modified columns.
        /// </summary>
        public void AddEmpty()
        {
            var model = _factory.Create();
            Add(model, true, false);
        }
        /// <summary>
        /// Unlike AddEmpty, the caller chooses whether the blank row is tracked and whether it
        /// counts as modified.
        /// </summary>
        public void InsertEmpty(int index, bool isTracking, bool isModified = true)
        {
            var model = _factory.Create();
            var row = this.CreateRow(model, isTracking, isModified);
            _rows.Insert(index, row);
        }
        public void Insert(int index, object item, bool isTracking, bool isModified = true)
        {
            _rows.Insert(index, CreateRow((TModel)item, isTracking, isModified));
        }
        /// <summary>
        /// Returns the position of the first added row, which is the count before adding. With 3
        /// rows, adding 2 returns 3 and the new rows sit at 3 and 4. Each row is tracked as
        /// modified when isTracking allows.
        /// </summary>
        public int AddRange(IEnumerable<object> items, bool isTracking)
        {
            var current = Count;
            _rows.AddRange(items.Select(m => CreateRow((TModel)m, isTracking)));
            return current;
        }
        /// <summary>
        /// Returns how many items were given, not a position.
        /// </summary>
        public int InsertRange(int index, IEnumerable<object> items, bool isTracking)
        {
            _rows.InsertRange(index, items.Select(m => CreateRow((TModel)m, isTracking)));
            return items.Count();
        }

        public void UpdateValidate(IDwColumn column)
        {
            _tracker.UpdateValidate(column);
        }
        public bool Exists(Predicate<object> predicate)
        {
            return _rows.Exists(m => predicate.Invoke(m.Value));
        }

        /// <summary>
        /// Both SetValue overloads always return true; a bad index surfaces as an exception from
        /// the list.
        /// </summary>
        public bool SetValue(int index, int propertyIndex, object value)
        {
            _rows[index].SetValue(propertyIndex, value, BufferType, CanTrackChanges);
            return true;
        }
        public bool SetValue(int index, string propertyName, object value)
        {
            _rows[index].SetValue(propertyName, value, BufferType, CanTrackChanges);
            return true;
        }
        public object GetValue(int index, string propertyName, bool isOriginal = false)
        {
            var propertyIndex = _accessor.IndexOf(propertyName);
            return GetValue(index, propertyIndex, isOriginal);
        }

        /// <summary>
        /// An original value is read only for tracked rows that did not start as new, because new
        /// rows have no original. In all other cases a child-window or compute value wins over the
        /// stored property value.
        /// </summary>
        public object GetValue(int index, int propertyIndex, bool isOriginal = false)
        {
            var model = _rows[index];
            bool isNew = this.IsNew(index);

            if (isOriginal && _tracker.IsTracked(model.Value) && (!isNew))
            {
                _tracker.TryGetOriginalValue(model.Value, propertyIndex, out object oldValue);
                return oldValue;
            }
            //Dynamic Compute
            object value;
            if (TryGetComputeValue(index, propertyIndex, isOriginal, false, out value)) return value;
            return model.GetValue(propertyIndex);
        }
        /// <summary>
        /// This overload applies the selector directly and never consults the child-window or
        /// compute lookups.
        /// </summary>
        public TValue GetValue<TValue>(int index, Func<object, TValue> selector, bool isOriginal = false)
        {
            var model = _rows[index];
            if ((isOriginal && _tracker.IsTracked(model.Value)) && (!IsNew(index)))
            {
                _tracker.TryGetOriginalValue(model.Value, (TModel m) => (object)selector(m), out object value);
                return (TValue)value;
            }
            return selector(model.Value);
        }
        /// <summary>
        /// Uses the original state, so a row that began as New or NewModified still counts as new
        /// after later edits.
        /// </summary>
        private bool IsNew(int index)
        {
            var oriState = _tracker.GetModelOriginalState(_rows[index].Value);
            return oriState == ModelState.NewModified || oriState == ModelState.New;
        }

        /// <summary>
        /// The child-window accessor is asked first and the compute accessor second; the first that
        /// reports a value wins. The isOriginal argument is not consulted by either lookup.
        /// </summary>
        private bool TryGetComputeValue(int index, int propertyIndex, bool isOriginal, bool calcCompute, out object value)
        {
            var propName = _accessor.ModelMeta.NameOf(propertyIndex);
            object childValue;
            if (_childAccessor.TryGetChildValue(propName, calcCompute, out childValue))
            {
                value = childValue;
                return true;
            }
            object compValue;
            if (_compute.TryGetValue(index, propName, _rows[index], calcCompute, out compValue))
            {
                value = compValue;
                return true;
            }
            value = null;
            return false;
        }

        #endregion Left Buffer

        #region ModelState

        /// <summary>
        /// Get Row State at specific index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ModelState GetRowState(int index)
        {
            return _tracker.GetModelState(_rows[index].Value);
        }
        public ModelState GetRowOriginalState(int index)
        {
            return _tracker.GetModelOriginalState(_rows[index].Value);
        }
        /// <summary>
        /// Returns false and changes nothing when tracking is off.
        /// </summary>
        public bool SetRowState(int index, ModelState state)
        {
            if (CanTrackChanges)
            {
                _tracker.SetModelState(_rows[index].Value, state, BufferType);
                return true;
            }
            return false;
        }

        public PropertyState GetPropertyState(int index, int propertyIndex)
        {
            return _tracker.GetPropertyState(_rows[index].Value, propertyIndex, false);
        }

        public PropertyState GetPropertyState(int index, string propertyName)
        {
            return _tracker.GetPropertyState(_rows[index].Value, _accessor.IndexOf(propertyName), false);
        }
        public bool SetPropertyState(int index, string propertyName, PropertyState state)
        {
            var propertyIndex = _accessor.IndexOf(propertyName);
            return SetPropertyState(index, propertyIndex, state);
        }

        /// <summary>
        /// After the property state is set, the row state is derived again from its properties.
        /// Deleted rows are excluded, so setting a property state does not lift a deletion.
        /// </summary>
        public bool SetPropertyState(int index, int propertyIndex, PropertyState state)
        {
            if (CanTrackChanges)
            {
                _tracker.SetPropertyState(_rows[index].Value, propertyIndex, state, BufferType);
                if (_tracker.GetModelState(_rows[index].Value) != ModelState.Deleted)
                    _tracker.SyncModelStateFromProperties(_rows[index].Value);
                return true;
            }
            return false;
        }

        #endregion ModelState

        #region Row Values

        /// <summary>
        /// Return model by row id.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="rowid"></param>
        /// <param name="calcCompute"></param>
        /// <returns></returns>
        public T GetByRowId<T>(int rowid, bool calcCompute = false)
        {
            // Returns default(T) when no row has the id; T must be TModel or a type it converts to
            // by cast.
            var row = _rows.FirstOrDefault(m => m.Id == rowid);
            if (row != null)
                return (T)(object)this.CloneModel(row, calcCompute);
            return default(T);
        }
        /// <summary>
        /// Return model by index.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="index"></param>
        /// <param name="calcCompute"></param>
        /// <returns></returns>
        public T GetModel<T>(int index, bool calcCompute = false)
        {
            DwDataRow<TModel> row = _rows[index];
            return (T)(object)this.CloneModel(row, calcCompute);
        }

        /// <summary>
        /// Return a list of model based on predicated condition
        /// </summary>
        /// <param name="predicate"></param>
        /// <param name="calcCompute"></param>
        /// <returns></returns>
        public System.Collections.IList GetModels(Predicate<object> predicate, bool calcCompute = false)
        {
            // A null predicate selects every row; the result is a new list of clones.
            IEnumerable<DwDataRow<TModel>> queryModel = _rows;
            if (predicate != null)
                queryModel = _rows.Where(m => predicate(m.Value));
            return queryModel.Select(m => this.CloneModel(m, calcCompute)).ToList();
        }

        /// <summary>
        /// With no match, CloneModel receives null and the result is default(T).
        /// </summary>
        public T Find<T>(Predicate<T> predicate, bool calcCompute = false)
        {
            var row = _rows.FirstOrDefault(m => predicate((T)(object)m.Value));
            return (T)(object)this.CloneModel(row, calcCompute);
        }
        public T FindLast<T>(Predicate<T> predicate, bool calcCompute = false)
        {
            var row = _rows.LastOrDefault(m => predicate((T)(object)m.Value));
            return (T)(object)this.CloneModel(row, calcCompute);
        }

        /// <summary>
        /// The comparer holds the searched value, so the item argument is null. Rows must already
        /// be sorted by the selector. An invalid index or a count of zero searches the whole list.
        /// As with List.BinarySearch, a negative result is the bitwise complement of the insertion
        /// point.
        /// </summary>
        public int BinarySearch<TValue>(int index, int count, Func<object, TValue> selector, TValue value)
        {
            var comparer = new DataRowComparer<TModel, TValue>(selector, value);
            if (index > -1 && count > 0)
                return _rows.BinarySearch(index, count, null, comparer);
            return _rows.BinarySearch(null, comparer);
        }
        #endregion Row Values

        #region Row

        public IDwDataRow GetRow(int index)
        {
            return _rows[index];
        }

        /// <summary>
        /// A null predicate returns a copy of all rows.
        /// </summary>
        public IReadOnlyList<IDwDataRow> FindRows(Predicate<IDwDataRow> predicate)
        {
            return _rows.Where(m => predicate == null || predicate(m)).ToList();
        }

        /// <summary>
        /// With a null predicate the row list itself is returned. The changedOnly argument is not
        /// read.
        /// </summary>
        public IEnumerable<IDwDataRow> FindRows(Predicate<object> predicate, bool changedOnly)
        {
            if (predicate == null) return _rows;
            return _rows.FindAll(m => predicate(m.Value));
        }

        /// <summary>
        /// Both bounds are inclusive: start 2 and end 4 give 3 rows. With a predicate, the range is
        /// taken from the matching rows, not from the whole list.
        /// </summary>
        public IEnumerable<IDwDataRow> FindRowRange(int start, int end, Predicate<object> predicate)
        {
            int range = end - start + 1;
            if (predicate == null) return _rows.GetRange(start, range);
            return _rows.FindAll(m => predicate(m.Value)).GetRange(start, range);
        }

        public void Reverse(int index, int count)
        {
            if (index == 0 && count == _rows.Count)
                _rows.Reverse();
            else
                _rows.Reverse(index, count);
        }
        /// <summary>
        /// Counts only rows that were present. With isDiscard the tracker forgets each removed
        /// model; otherwise its tracked state is left in place.
        /// </summary>
        public int RemoveRow(IEnumerable<IDwDataRow> items, bool isDiscard = false)
        {
            int result = 0;
            foreach (var model in items.Cast<DwDataRow<TModel>>())
            {
                if (_rows.Remove(model))
                {
                    if (isDiscard)
                        _tracker.CancelTrack(model.Value);
                    result++;
                }
            }
            return result;
        }
        /// <summary>
        /// True both when the row moved and when a new row was dropped, since SharedMoveTo returns
        /// 0 for a drop.
        /// </summary>
        public bool MoveTo(IDwDataBuffer target, int index, bool isDelete = false)
        {
            return SharedMoveTo(_rows[index], target, isDelete) > -1;
        }
        public int MoveTo(IDwDataBuffer target, Predicate<object> predicate = null, bool isDelete = false)
        {
            if (predicate != null)
                return SharedMoveTo(target, (m) => predicate(m.Value), isDelete);
            else
                return SharedMoveTo(target, isDelete: isDelete);
        }

        /// <summary>
        /// When inserting before a row, the range is walked in reverse. Each row then lands in
        /// front of the one moved before it: A, B, C inserted at 2 go in as C, then B, then A, and
        /// read A, B, C. No rows are dropped here, even new ones moving to the delete buffer.
        /// </summary>
        public int MoveTo(int startrow, int endrow, IDwDataBuffer target, int beforerow)
        {
            var result = 0;
            IEnumerable<IDwDataRow> moveRows = FindRowRange(startrow, endrow, null);
            if (beforerow > -1) moveRows = moveRows.Reverse();
            foreach (DwDataRow<TModel> dataRow in moveRows)
            {
                this.MoveTo(target, dataRow, beforerow);
                result++;
            }
            return result;
        }
        /// <summary>
        /// Always passes isDelete, so new rows bound for the delete buffer are dropped rather than
        /// moved.
        /// </summary>
        public int MoveToByRow(IDwDataBuffer target, Predicate<IDwRow> predicate = null)
        {
            if (predicate != null)
                return SharedMoveTo(target, (m) => predicate(m), true);
            else
                return SharedMoveTo(target, isDelete: true);
        }
        /// <summary>
        /// Primary or filter to delete marks the row deleted, and delete back to primary or filter
        /// cancels the deletion. Other pairs move without tracker changes. The target is cast to
        /// this generic type, so it must hold the same model type.
        /// </summary>
        private bool MoveTo(IDwDataBuffer target, DwDataRow<TModel> row, int beforerow = -1)
        {
            switch (BufferType)
            {
                case DwBuffer.Filter:
                case DwBuffer.Primary:
                    if (CanTrackChanges && target.BufferType == DwBuffer.Delete)
                    {
                        _tracker.TrackDeleted(row.Value);
                    }
                    break;
                case DwBuffer.Delete:
                    if (CanTrackChanges)
                    {
                        if (target.BufferType == DwBuffer.Primary || target.BufferType == DwBuffer.Filter)
                        {
                            _tracker.CancelTrackDeleted(row.Value, target.BufferType);
                        }
                    }
                    break;

            }
            // The row is removed here and appended or inserted in the target; if it was not in
            // this buffer, nothing is added to the target.
            if (_rows.Remove(row))
            {
                if (beforerow < 0)
                    ((DwDataBuffer<TModel>)target).AddRow(row);
                else
                    ((DwDataBuffer<TModel>)target).InsertRow(beforerow, row);
                return true;
            }
            return false;
        }
        /// <summary>
        /// The rows to move are gathered into a separate list first, so removing them from _rows
        /// during the loop is allowed. Only rows actually moved are counted; dropped new rows are
        /// not.
        /// </summary>
        private int SharedMoveTo(IDwDataBuffer target, Predicate<DwDataRow<TModel>> predicate = null, bool isDelete = false)
        {
            var result = 0;
            var moveRows = predicate != null ? _rows.FindAll(predicate) : _rows.ToList();
            foreach (DwDataRow<TModel> row in moveRows)
            {
                var moveResult = this.SharedMoveTo(row, target, isDelete);
                if (moveResult > 0) result++;
            }
            return result;
        }
        /// <summary>
        /// Returns 1 when moved, 0 when a new row was dropped and untracked, and -1 when the row
        /// was not in this buffer.
        /// </summary>
        private int SharedMoveTo(DwDataRow<TModel> row, IDwDataBuffer target, bool isDelete = false)
        {
            // Rows that are new to the tracker (NewModified or New) have nothing to delete at
            // the source. When deleting, they are dropped and untracked instead of being moved
            // into the delete buffer.
            if (isDelete && (target.BufferType == DwBuffer.Delete))
            {
                if (row.State == ModelState.NewModified || row.State == ModelState.New)
                {
                    if (_rows.Remove(row))
                    {
                        _tracker.CancelTrack(row.Value);
                        return 0;
                    }
                }
            }
            if (this.MoveTo(target, row))
            {
                return 1;
            }
            return -1;
        }
        /// <summary>
        /// The target performs the copy, so column matching uses the target's own metadata.
        /// </summary>
        public int CopyTo(int startRow, int endrow, IDwDataBuffer target, int beforerow)
        {
            IEnumerable<IDwDataRow> copyRows = FindRowRange(startRow, endrow, null);
            return target.CopyRows(copyRows, _accessor, beforerow);
        }

        /// <summary>
        /// Columns are matched by position among properties that are neither report nor compute,
        /// and the counts on both sides must be equal or an exception is thrown. Sources are walked
        /// in reverse and each copy is inserted at beforerow, which keeps their original order.
        /// List.Insert rejects positions outside 0..Count, and each copy gets a new id and is
        /// tracked as new modified.
        /// </summary>
        public int CopyRows<TSource>(IEnumerable<IDwDataRow> sources, IModelAccessor<TSource> sourceAccessor, int beforerow)
        {
            int result = 0;
            IEnumerable<IDwDataRow> copyRows = sources.Reverse();
            IReadOnlyList<IPropertyMeta> targetProperties = GetDwColumnProperty<TModel>(_accessor);
            IReadOnlyList<IPropertyMeta> srcProperties = GetDwColumnProperty<TSource>(sourceAccessor);

            if (targetProperties.Count != srcProperties.Count)
            {
                throw new Exception(Resource.ROWSCOPY_COLUMNCOUNTNOTEQUAL_EXCEPTION);
            }
            foreach (IDwRow copyRow in copyRows)
            {
                var model = _factory.Create();
                for (var i = 0; i < targetProperties.Count; i++)
                {
                    var value = copyRow.GetValue(srcProperties[i].Index);
                    _accessor.SetValue(model, targetProperties[i].Index, value);
                }
                DwDataRow<TModel> row = this.CreateRow(model, true);
                InsertRow(beforerow, row);
                result++;
            }
            return result;
        }

        /// <summary>
        /// Properties whose metadata is not DwPropertyMeta are kept in the list.
        /// </summary>
        private IReadOnlyList<IPropertyMeta> GetDwColumnProperty<T>(IModelAccessor<T> accessor)
        {
            return accessor.ModelMeta.Properties.Where(m =>
            {
                DwPropertyMeta dwProperty = m as DwPropertyMeta;
                if (dwProperty != null)
                {
                    if (dwProperty.IsReport || dwProperty.IsDwCompute) return false;
                }
                return true;
            }).ToList();
        }

        /// <summary>
        /// Counts every entry, since TrackRow always returns 1.
        /// </summary>
        public int Track(IEnumerable<IModelEntry> entries, DwBuffer buffer)
        {
            var result = 0;
            foreach (IModelEntry entry in entries)
            {
                this.TrackRow(entry, buffer);
                result++;
            }
            return result;
        }

        public int Track(IModelEntry entry, DwBuffer buffer, int row)
        {
            return TrackRow(entry, buffer, row);
        }

        public int Track(IEnumerable<KeyValuePair<int, IModelEntry>> entries, DwBuffer buffer)
        {
            var result = 0;
            foreach (var entry in entries)
            {
                this.TrackRow(entry.Value, buffer, rowId: entry.Key);
                result++;
            }
            return result;
        }

        /// <summary>
        /// The tracker registers the entry and returns the model, which for the delete buffer is
        /// also marked deleted. The row is then built with isTracking false because the tracker
        /// already holds it. A supplied rowId is reused instead of drawing a new one. An index
        /// outside the list appends: with 3 rows, index 5 adds at the end.
        /// </summary>
        private int TrackRow(IModelEntry entry, DwBuffer buffer, int? rowIndex = null, int rowId = -1)
        {
            var model = this._tracker.Track(entry as IModelEntry<TModel>, buffer);
            if (buffer == DwBuffer.Delete)
            {
                _tracker.TrackDeleted(model);
            }
            DwDataRow<TModel> row = null;
            if (rowId > -1)
            {
                row = this.CreateRow(model, isTracking: false, rowId);
            }
            else
            {
                row = this.CreateRow(model, isTracking: false);
            }
            if (rowIndex != null && (rowIndex >= 0 && rowIndex < _rows.Count))
                _rows.Insert((int)rowIndex, row);
            else
                _rows.Add(row);
            return 1;
        }
        #endregion Row

        #region IList

        /// <summary>
        /// Returns the new row's position, which is the count before adding; the row is tracked as
        /// modified.
        /// </summary>
        public int Add(object value)
        {
            int result = Count;
            Add(value, true);
            return result;
        }
        /// <summary>
        /// Only the delete buffer tells the tracker to forget its rows. Other buffers clear their
        /// rows but leave tracker state as it was.
        /// </summary>
        public void Clear()
        {
            if (BufferType == DwBuffer.Delete)
            {
                //Cancel track
                _rows.ForEach(m => _tracker.CancelTrack(m.Value));
            }
            _rows.Clear();

            //Reset current pointer
            Reset();
        }
        /// <summary>
        /// Compares against the stored models, not the clones the indexer returns.
        /// </summary>
        public bool Contains(object value)
        {
            return _rows.Exists(m => object.Equals(m.Value, value));
        }
        public int IndexOf(object value)
        {
            return _rows.FindIndex(m => object.Equals(m.Value, value));
        }

        public void Insert(int index, object value)
        {
            Insert(index, value, true);
        }

        /// <summary>
        /// Removing by index also cancels tracking, unlike IList.Remove below, which only drops the
        /// rows.
        /// </summary>
        public bool RemoveAt(int index)
        {
            var row = _rows[index];
            if (row != null)
            {
                if (_rows.Remove(row))
                {
                    _tracker.CancelTrack(row.Value);
                    return true;
                }
            }
            return false;
        }

        void System.Collections.IList.Remove(object value)
        {
            _rows.RemoveAll(m => object.Equals(m.Value, value));
        }

        void System.Collections.IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }
        /// <summary>
        /// Matches are copied to an array first, so removing from _rows during the loop is allowed.
        /// </summary>
        public int RemoveAll(Predicate<object> predicate)
        {
            var result = 0;
            foreach (var row in _rows.Where(m => predicate(m.Value)).ToArray())
            {
                if (_rows.Remove(row))
                {
                    _tracker.CancelTrack(row.Value);
                    result++;
                }
            }
            return result;
        }
        /// <summary>
        /// Copies clones only when the array is TModel[]; any other array type is left untouched.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            if (array is TModel[] result)
            {
                _rows.Select(m => this.CloneModel(m)).ToList().CopyTo(result, index);
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
           => this;

        /// <summary>
        /// Reaching the end resets the position, so the next loop over the buffer starts again at
        /// the first row.
        /// </summary>
        public bool MoveNext()
        {
            _index++;
            if (_index < _rows.Count)
            {
                var model = _rows[_index];
                Current = this.CloneModel(model);
                return true;
            }
            Reset();
            return false;
        }

        public void Reset()
        {
            _index = -1;
            Current = default(TModel);
        }

        #endregion IList

        #region IQueryable, IEnumerable

        public IQueryable<T> AsQueryable<T>()
        {
            return this.GetValues<T>().AsQueryable();
        }
        public IEnumerable<T> AsEnumerable<T>()
        {
            return _rows.Select(m => this.CloneModel(m)).Cast<T>().AsEnumerable<T>();
        }

        #endregion IQueryable, IEnumerable

        #region Validate 

        public IList<System.ComponentModel.DataAnnotations.ValidationResult> Validate(IDataStoreBase dataSource)
        {
            return _tracker.ValidateAll(dataSource);
        }

        #endregion Validate

        #region Validate Linked Model

        /// <summary>
        /// Finds the row holding this exact stored model by Equals and returns its position, or
        /// false with index -1.
        /// </summary>
        public bool TryGetDwRow(TModel model, out IDwRow dwRow, out int index)
        {
            dwRow = null;
            index = _rows.FindIndex(x => (x.Value == null && model == null) || x.Value.Equals(model));
            if (index == -1)
                return false;
            dwRow = _rows[index];
            return true;
        }

        #endregion Validate Linked Model

        #region Helpers

        /// <summary>
        /// Searches forward when start is at or before end, otherwise backward, and both bounds are
        /// inclusive. With start 4 and end 1, FindLastIndex(4, 4) covers positions 4 down to 1.
        /// </summary>
        private int SharedFindIndex(Predicate<DwDataRow<TModel>> match, int start = -1, int end = -1)
        {
            if (CheckRow(ref start, ref end))
            {
                if (start <= end)
                    return _rows.FindIndex(start, (end - start + 1), match);
                return _rows.FindLastIndex(start, (start - end + 1), match);
            }
            return -1;
        }

        #endregion Helpers

        #region IDisposable

        /// <summary>
        /// Disposing only rewinds the enumerator, so the end of a foreach leaves the buffer ready
        /// for the next loop.
        /// </summary>
        public void Dispose()
        {
            Reset();
        }

        #endregion IDisposable

        #region Row Operation

        /// <summary>
        /// Unlike AddEmpty, the blank row is not registered with the tracker and is returned to the
        /// caller.
        /// </summary>
        public IDwDataRow AddEmptyRow()
        {
            var model = _factory.Create();
            var row = this.CreateRow(model, isTracking: false, isModified: false);
            _rows.Add(row);
            return row;
        }
        #endregion Row Operation

        /// <summary>
        /// Tracking is off when the tracker's strategy is NotTrack. Every path that checks this flag then
        /// changes rows without recording states or original values.
        /// </summary>
        private bool CanTrackChanges => _tracker.ChangeTrackingStrategy != ChangeTrackingStrategy.NotTrack;

    }
}
