/*
 * Creates DynamicModel instances for a fixed set of named properties given either as CLR types or
 * as column info. The constructor builds the metadata first, then the storage factory from it,
 * then the accessor. Create pairs fresh storage from that storage factory with its accessor and
 * this factory, so models from one factory share its metadata.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace RalmeLia.Data
{
    internal class DynamicModelFactory : IModelFactory<DynamicModel>
    {
        private readonly DynamicModelAccessor _dynamicModelAccessor;

        public DynamicModelFactory(IDictionary<string,Type> properties)
        {
            ModelMeta = CreateModelMeta(properties);
            DynamicModelBaseFactory = new DynamicModelBaseFactory(ModelMeta);
            _dynamicModelAccessor = CreateModelAccessor();
        }

        public DynamicModelFactory(IDictionary<string, DbColumnInfo> properties)
        {
            ModelMeta = CreateModelMeta(properties);
            DynamicModelBaseFactory = new DynamicModelBaseFactory(ModelMeta);
            _dynamicModelAccessor = CreateModelAccessor();
        }

        public DynamicModel Create()
        {
            return new DynamicModel(DynamicModelBaseFactory.Create(), DynamicModelBaseFactory.GetAccessor(), this);
        }

        public DynamicModelBaseFactory DynamicModelBaseFactory { get; }

        public DynamicModelMeta ModelMeta { get; }

        public IModelAccessor<DynamicModel> GetAccessor()
        {
            return _dynamicModelAccessor;
        }

        public IModelValidator<DynamicModel> GetValidator()
        {
            return new DynamicModelValidator();
        }

        /// <summary>
        /// Virtual and called from the constructor, so an override runs before any derived
        /// constructor body and cannot rely on fields a derived constructor sets.
        /// </summary>
        protected virtual DynamicModelAccessor CreateModelAccessor()
        {
            return new DynamicModelAccessor(this);
        }

        protected virtual DynamicModelMeta CreateModelMeta(IDictionary<string, Type> properties)
        {
            return new DynamicModelMeta(properties);
        }

        protected virtual DynamicModelMeta CreateModelMeta(IDictionary<string, DbColumnInfo> properties)
        {
            return new DynamicModelMeta(properties);
        }
    }
}
