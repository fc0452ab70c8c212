/*
 * Gives trackers access to the owning mapper and to a per-context cache of composite model
 * accessors, one per model type, built on first request.
 */
using System;
using System.Collections.Generic;
namespace RalmeLia.Data
{
    internal class MapperContext : IMapperContext
    {
        private readonly SqlModelMapper _modelMapper;
        private readonly IDictionary<Type, ICompositeModelAccessor> _compositeModelAccessors;
        public MapperContext(SqlModelMapper modelMapper)
        {
            _modelMapper = modelMapper;
            _compositeModelAccessors = new Dictionary<Type, ICompositeModelAccessor>();
        }
        public ISqlModelMapper ModelMapper
        {
            get
            {
                return _modelMapper;
            }
        }

        public IModelEntry GetModelEntry(object model)
        {
            return _modelMapper.GetModelEntry<object>(model);
        }

        /// <summary>
        /// A type seen for the first time is built by the factory and stored. Later calls for that
        /// type return the same accessor instance.
        /// </summary>
        public ICompositeModelAccessor GetCompositeModelAccessor(Type modelType)
        {

            if (!_compositeModelAccessors.TryGetValue(modelType, out ICompositeModelAccessor modelAccessor))
            {
                modelAccessor = CompositeModelAccessorFactory.Create(modelType);
                _compositeModelAccessors.Add(modelType, modelAccessor);
            }

            return modelAccessor;
        }
    }
}
