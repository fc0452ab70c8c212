/*
 * Stores the metadata, child-window accessor, buffer factory and model factory for import
 * subclasses and declares the CanSupport, Import and ImportRow members each one implements. It has
 * no import logic of its own.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal abstract class DwBufferImportProvider<TModel> : IDwBufferImportProvider
    {
        protected readonly IDwMeta _dwMeta;
        protected readonly IDwChildWindowAccessor _childAccessor;
        protected readonly IDwDataBufferFactory _bufferFactory;
        protected readonly IDwModelFactory<TModel> _modelFactory;

        public abstract bool CanSupport(string raw, bool isRow, DataFormat format, DataFormatSetting setting);
        public abstract int Import(string raw, DataFormat format, DataFormatSetting setting, DwBuffer? dwbuffer = null);
        public abstract int ImportRow(string raw, int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary);

        /// <summary>
        /// The constructor only stores its arguments; nothing here checks them for null.
        /// </summary>
        public DwBufferImportProvider(
            IDwMeta dwMeta,
            IDwChildWindowAccessor childAccessor,
            IDwDataBufferFactory bufferFactory,
            IDwModelFactory<TModel> modelFactory)
        {
            _dwMeta = dwMeta;
            _childAccessor = childAccessor;
            _bufferFactory = bufferFactory;
            _modelFactory = modelFactory;
        }
    }
}
