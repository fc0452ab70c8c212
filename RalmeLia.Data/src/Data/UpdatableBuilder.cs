/*
 * Accumulates the updatable models that one tracker produces for a save. Trackers call Reset, then
 * Append for each model in order. UpdatableModels exposes the live list, which the next Reset
 * clears.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class UpdatableBuilder
    {
        protected readonly IMapperContext _mapperContext;
        private readonly IList<IUpdatableModel> _updatableModels;

        public UpdatableBuilder(IMapperContext mapperContext)
        {
            _mapperContext = mapperContext;
            _updatableModels = new List<IUpdatableModel>();
        }
        public IReadOnlyList<IUpdatableModel> UpdatableModels
        {
            get
            {
                return _updatableModels as IReadOnlyList<IUpdatableModel>;
            }
        }
        public void Reset()
        {
            _updatableModels.Clear();
        }

        /// <summary>
        /// Wraps the object in a new snapshot stateful model. It then builds
        /// UpdatableModel&lt;T&gt; for the runtime type by reflection, because the type is only
        /// known as a Type value here. The save callbacks are attached, and the trailing argument
        /// is passed as null.
        /// </summary>
        public void Append(Type modelType, ICompositeModelAccessor compositeModelAccessor, PocoModelMeta modelMeta, object model, ModelState modelState, bool checkLastState, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction)
        {
            IStatefulModel statefulModel = null;
            statefulModel = PocoStatefulModelFactory.Create(modelType, compositeModelAccessor, model, modelState, ChangeTrackingStrategy.Snapshot);
            var keyUpdatableModel = (IUpdatableModel)Activator.CreateInstance(typeof(UpdatableModel<>).MakeGenericType(modelType), modelMeta, ChangeTrackingStrategy.Snapshot, modelMeta.UpdateWhereStrategy, statefulModel, checkLastState, beforeSaveAction, afterSaveAction, null);
            _updatableModels.Add(keyUpdatableModel);
        }
        /// <summary>
        /// Looks up the metadata itself and builds a non-generic UpdatableModel with checkLastState
        /// true and no save callbacks. Cascade children without cascades of their own are added
        /// this way.
        /// </summary>
        public void Append(Type modelType, ICompositeModelAccessor compositeModelAccessor, object model, ModelState modelState)
        {
            var modelMeta = ModelMetaManager.GetModelMeta(modelType);
            var statefulModel = PocoStatefulModelFactory.Create(modelType, compositeModelAccessor, model, modelState, ChangeTrackingStrategy.Snapshot);
            _updatableModels.Add(new UpdatableModel(modelMeta, ChangeTrackingStrategy.Snapshot, modelMeta.UpdateWhereStrategy, statefulModel, checkLastState: true));
        }
        public void Append(IUpdatableModel updatableModel)
        {
            _updatableModels.Add(updatableModel);
        }
        public void Append(IReadOnlyList<IUpdatableModel> updatableModels)
        {
            foreach (var updatableModel in updatableModels)
            {
                _updatableModels.Add(updatableModel);
            }
        }
    }
}
