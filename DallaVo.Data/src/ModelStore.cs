/*
 * Model store for ordinary TModel types: any value is accepted, and sibling stores are created
 * with the same factory and tracking strategy. Snapshot tracking is the default.
 */
using System.Collections.Generic;

using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// モデルストアの実装クラスです。
    /// </summary>
    public partial class ModelStore<TModel> : ModelStoreBase<TModel>
    {
        /// <summary>
        /// A call with no arguments binds here rather than to the optional-parameter overload, and
        /// both end with snapshot tracking.
        /// </summary>
        public ModelStore()
            : this(ChangeTrackingStrategy.Snapshot)
        { 
        }

        public ModelStore(ChangeTrackingStrategy strategy = ChangeTrackingStrategy.Snapshot)
            : this(new List<TModel>(), strategy)
        {
        }

        /// <summary>
        /// A fresh model factory for TModel is obtained for each store built this way.
        /// </summary>
        public ModelStore(IEnumerable<TModel> models, ChangeTrackingStrategy strategy = ChangeTrackingStrategy.Snapshot)
            : this(models, ModelFactoryFactory.Create<TModel>(), strategy)
        {
        }

        protected override IModelStore<TModel> CreateModelStore(IEnumerable<TModel> models, IModelFactory<TModel> factory, ChangeTrackingStrategy changeTrackingStrategy)
        {
            return new ModelStore<TModel>(models, factory, changeTrackingStrategy);
        }

        protected override bool IsCompatiableModel(TModel model)
        {
            return true;
        }

        protected override IModelStore<TModel> CurrentModelStore => this;
    }
}
