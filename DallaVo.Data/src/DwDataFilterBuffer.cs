/*
 * A buffer with the shared base behaviour, differing only in reporting DwBuffer.Filter as its
 * type.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwDataFilterBuffer<TModel> : DwDataBuffer<TModel>
    {
        public DwDataFilterBuffer(
            IModelFactory<TModel> factory,
            IDwBufferChangeTracker<TModel> tracker,
            IDwDataRowIdGenerator idGenerator,
            IDwComputeAccessor compute,
            IDwChildWindowAccessor childAccessor
        ) : base(factory, tracker, compute, idGenerator, childAccessor)
        {

        }

        public override DwBuffer BufferType => DwBuffer.Filter;
    }
}
