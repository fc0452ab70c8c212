/*
 * Owns the three row buffers of one data set (primary, filter, delete). They are built over a
 * single model factory, change tracker and row-id generator, so all three share one change record
 * and one id counter. Row-id lookups search the buffers in turn. The Track methods turn incoming
 * model entries into models, sending deleted ones to the delete buffer and all others to the
 * primary buffer. Every reset or clear resets the tracker first and restarts id numbering last.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwDataBufferFactory<TModel> : IDwDataBufferFactory
    {
        private readonly IDwModelFactory<TModel>        _modelFactory;
        private readonly IDwBufferChangeTracker<TModel> _tracker;
        private readonly IDwDataRowIdGenerator          _idGenerator;

        public IDwDataBuffer Primary { get; }
        public IDwDataBuffer Filter { get; }
        public IDwDataBuffer Delete { get; }

        /// <summary>
        /// Property-level tracking is the default. The constructor can lower it, and every later
        /// tracker reset reuses the value held here.
        /// </summary>
        private readonly ChangeTrackingStrategy _changeTrackingStrategy = ChangeTrackingStrategy.PropertyState;

        public DwDataBufferFactory(IDwMeta dwMeta, IDwComputeAccessor computeAccessor, IDwChildWindowAccessor childAccessor)
        {
            _modelFactory = new DwModelFactory<TModel>(dwMeta);

            // Composite data windows get a tracker that does not track. This must be decided
            // before the tracker factory call below, which takes the strategy.
            if (dwMeta.DataWindow.Processing == DwStyle.Composite)
            {
                _changeTrackingStrategy = ChangeTrackingStrategy.NotTrack;
            }

            _tracker      = DwBufferChangeTrackerFactory.Create<TModel>(_modelFactory, _changeTrackingStrategy);
            _idGenerator  = new DwDataRowIdGenerator();

            // All three buffers receive the same factory, tracker and id generator instances
            // rather than each getting its own.
            Primary       = new DwDataPrimaryBuffer<TModel> (_modelFactory, _tracker, _idGenerator, computeAccessor, childAccessor);
            Filter        = new DwDataFilterBuffer<TModel>  (_modelFactory, _tracker, _idGenerator, computeAccessor, childAccessor);
            Delete        = new DwDataDeleteBuffer<TModel>  (_modelFactory, _tracker, _idGenerator, computeAccessor, childAccessor);
        }

        public IModelMeta GetModelMeta()
        {
            return _modelFactory.GetAccessor().ModelMeta;
        }

        /// <summary>
        /// Looks in primary, then filter, then delete, and stops at the first non-null result. A
        /// row id found in none of them throws KeyNotFoundException instead of returning null.
        /// </summary>
        public T GetByRowID<T>(int rowid, bool calcCompute = false)
        {
            var model = Primary.GetByRowId<T>(rowid, calcCompute);
            if (model == null)
            {
                model = Filter.GetByRowId<T>(rowid, calcCompute);
                if (model == null)
                {
                    model = Delete.GetByRowId<T>(rowid, calcCompute);
                }
            }

            if (model == null)
            {
                throw new KeyNotFoundException("No specified rowid data found.");
            }
            
            return model;
        }

        public int ModifiedCount()
        {
            return _tracker.ModifiedCount();
        }

        /// <summary>
        /// Order matters here: the tracker reset also empties the delete buffer, then each buffer
        /// is reset, and the id counter goes back to 0 only after that. ClearBuffers follows the
        /// same order but calls Clear on the buffers.
        /// </summary>
        public void ResetBuffers()
        {
            ResetChangeTracker();
            Primary.Reset();
            Filter.Reset();
            Delete.Reset();

            _idGenerator.Reset();
        }

        /// <summary>
        /// The delete buffer is emptied together with the tracker, so a tracker reset also drops
        /// every pending deleted row.
        /// </summary>
        public void ResetChangeTracker()
        {
            _tracker.Reset(_changeTrackingStrategy);
            Delete.Clear();
        }

        public void ClearBuffers()
        {
            ResetChangeTracker();
            Primary.Clear();
            Filter.Clear();
            Delete.Clear();

            _idGenerator.Reset();
        }

        /// <summary>
        /// Only entries in the NewModified, Modified or Deleted state pass through the tracker.
        /// Deleted entries are bound to the delete buffer and the other two to the primary buffer.
        /// Any other state returns false with a default model, leaving conversion to the caller.
        /// The entry must be an IModelEntry&lt;TModel&gt;, or the cast throws.
        /// </summary>
        private bool TryTrack<T>(IModelEntry entry, out T model)
        {
            if (entry.ModelState == ModelState.NewModified ||
                entry.ModelState == ModelState.Modified ||
                entry.ModelState == ModelState.Deleted)
            {
                var bufferState = entry.ModelState == ModelState.Deleted ? DwBuffer.Delete : DwBuffer.Primary;
                var result = _tracker.Track((IModelEntry<TModel>)entry, bufferState);

                model = (T)(object)result;
                return true;
            }

            model = default;
            return false;
        }

        public T Track<T>(IModelEntry entry)
        {
            var accessor = _modelFactory.GetAccessor();

            T model;
            if (TryTrack(entry, out model))
            {
                if (entry.ModelState == ModelState.Deleted) Delete.Add(model, false, true);
                else Primary.Add(model, false, true);
            }
            else
            {
                // Untracked entries are converted by the accessor and always join the primary
                // buffer.
                model = (T)(object)accessor.ToModel((IModelEntry<TModel>)entry, true);
                Primary.Add(model, false, true);
            }

            return model;
        }

        /// <summary>
        /// Models are gathered first and added in at most two AddRange calls, delete buffer before
        /// primary. The result lists primary-bound models first and deleted ones after. For inputs
        /// A (Modified), B (Deleted) and C (untracked state), it yields A, C, B.
        /// </summary>
        public IEnumerable<T> Track<T>(IEnumerable<IModelEntry> entries)
        {
            var deleteModels = new List<object>();
            var results = new List<object>();

            IModelAccessor<TModel> accessor = _modelFactory.GetAccessor();
            foreach (var entry in entries)
            {
                T model;
                if (TryTrack(entry, out model))
                {
                    if (entry.ModelState == ModelState.Deleted) deleteModels.Add(model);
                    else results.Add(model);
                }
                else
                {
                    model = (T)(object)accessor.ToModel((IModelEntry<TModel>)entry, true);
                    results.Add(model);
                }
            }

            if (deleteModels.Count > 0) Delete.AddRange(deleteModels, false);
            if (results.Count > 0) Primary.AddRange(results, false);

            results.AddRange(deleteModels);
            return results.Cast<T>();
        }

        public IDwDataBuffer GetDataBuffer(DwBuffer buffer)
        {
            switch (buffer)
            {
                case DwBuffer.Primary:
                    return Primary;
                case DwBuffer.Delete:
                    return Delete;
                case DwBuffer.Filter:
                    return Filter;
                default:
                    throw new KeyNotFoundException(buffer.ToString());
            }
        }

        /// <summary>
        /// The as cast gives null when T is not the factory's model type; the same holds for
        /// GetModelFactory.
        /// </summary>
        public IDwBufferChangeTracker<T> GetChangeTracker<T>()
        {
            return _tracker as IDwBufferChangeTracker<T>;
        }

        public IDwModelFactory<T> GetModelFactory<T>()
        {
            return _modelFactory as IDwModelFactory<T>;
        }

        public void Dispose()
        {
            ClearBuffers();
        }
    }
}
