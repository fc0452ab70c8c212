/*
 * Holds DynamicModel instances tied to one DynamicModelFactory, and every model the store accepts
 * must report IsCreatedFrom that factory. The public constructor builds the factory from a map of
 * property names to types. CreateFrom and CreateModelStore produce sibling stores that share this
 * factory, so models stay compatible across them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using RalmeLia.Data;

namespace DallaVo.Data
{
    public class DynamicModelStore : ModelStoreBase<DynamicModel>
    {
        /// <summary>
        /// The factory returned by ModelFactoryFactory.Create is cast directly, so an
        /// InvalidCastException surfaces here if it is not a DynamicModelFactory.
        /// </summary>
        public DynamicModelStore(IDictionary<string, Type> modelProperties, ChangeTrackingStrategy strategy)
            : this((DynamicModelFactory)ModelFactoryFactory.Create(modelProperties), strategy)
        {
        }

        internal DynamicModelStore(DynamicModelFactory factory, ChangeTrackingStrategy strategy)
            : this(new List<DynamicModel>(), factory, strategy)
        {
        }

        /// <summary>
        /// The change tracker is built from the same factory and strategy as the store.
        /// </summary>
        internal DynamicModelStore(IEnumerable<DynamicModel> models, DynamicModelFactory factory, ChangeTrackingStrategy strategy)
            : base(models, factory, ModelChangeTrackerFactory.Create(factory, strategy), strategy)
        {
        }


        protected override IModelStore<DynamicModel> CreateModelStore(IEnumerable<DynamicModel> models, IModelFactory<DynamicModel> factory, ChangeTrackingStrategy changeTrackingStrategy)
        {
            return new DynamicModelStore(models, (DynamicModelFactory)factory, changeTrackingStrategy);
        }

        public DynamicModelStore CreateFrom(IEnumerable<DynamicModel> dynamicModels, ChangeTrackingStrategy strategy)
        {
            // All models are checked before any store is built, so one foreign model rejects the
            // whole list and no partial store is created.
            foreach (var dynamicModel in dynamicModels)
            {
                if (!dynamicModel.IsCreatedFrom((DynamicModelFactory)_factory))
                {
                    throw new InvalidOperationException("The DynamicModel list is invalid.");
                }
            }

            return new DynamicModelStore(dynamicModels, (DynamicModelFactory)_factory, strategy);
        }

        protected override bool IsCompatiableModel(DynamicModel model)
        {
            return model.IsCreatedFrom((DynamicModelFactory)_factory);
        }

        protected override IModelStore<DynamicModel> CurrentModelStore => this;
    }
}
