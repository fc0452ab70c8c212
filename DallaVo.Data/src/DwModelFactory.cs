/*
 * Provides model creation, a field accessor and a validator for one model type, all built from
 * data window metadata. The accessor is fetched once and reused for every call.
 */
using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwModelFactory<TModel> : IDwModelFactory<TModel>
    {
        private readonly IModelFactory<TModel>      _factory;
        private readonly IModelAccessor<TModel>     _accessor;
        private readonly IModelValidator<TModel>    _validator;

        public DwModelFactory(IDwMeta dwMeta)
        {
            _factory   = GetModelFactory(dwMeta);
            _accessor  = _factory.GetAccessor();
            _validator = new DwDataModelValidator<TModel>(dwMeta);
        }

        public TModel Create()
        {
            return _factory.Create();
        }

        public IModelAccessor<TModel> GetAccessor()
        {
            return _accessor;
        }

        public IModelValidator<TModel> GetValidator()
        {
            return _validator;
        }

        /// <summary>
        /// The metadata must be a DwMeta whose ModelFactory builds TModel. Anything else throws
        /// NullReferenceException, which stops the constructor.
        /// </summary>
        private IModelFactory<TModel> GetModelFactory(IDwMeta dwMeta)
        {
            if (dwMeta is DwMeta meta)
            {
                if (meta.ModelFactory != null)
                {
                    if (meta.ModelFactory is IModelFactory<TModel> factory)
                    {
                        return factory;
                    }
                }
            }

            throw new NullReferenceException();
        }
    }
}
