/*
 * A deleted-row buffer. Rows are created with the base's tracking switched off, then, when
 * tracking is asked for, registered with the tracker here.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwDataDeleteBuffer<TModel> : DwDataBuffer<TModel>
    {
        public DwDataDeleteBuffer(
            IModelFactory<TModel> factory,
            IDwBufferChangeTracker<TModel> tracker,
            IDwDataRowIdGenerator idGenerator,
            IDwComputeAccessor compute,
            IDwChildWindowAccessor childAccessor
        ) : base(factory, tracker, compute, idGenerator, childAccessor)
        {

        }

        public override DwBuffer BufferType => DwBuffer.Delete;

        protected override DwDataRow<TModel> CreateRow(TModel model, bool isTracking, bool isModified = true)
        {
            var row = base.CreateRow(model, false, false);
            // If isModified is false, only TrackDeleted runs. If both flags are true, TrackNew
            // comes first and the deleted mark follows it.
            if (isTracking & isModified) _tracker.TrackNew(row.Value, false);
            if (isTracking) _tracker.TrackDeleted(row.Value);

            return row;
        }
    }
}
