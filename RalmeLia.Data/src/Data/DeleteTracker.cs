/*
 * Prepares delete work for a model and the objects it cascades to. A plain model is wrapped in a
 * new stateful model marked Deleted, while a supplied stateful model must already be Deleted.
 * BuildUpdateableModels appends the cascade-delete children first and the model itself last. It
 * recurses into children that cascade further, so dependents appear before their parent in the
 * list.
 */
using System;
using System.Linq;
namespace RalmeLia.Data
{
    internal class DeleteTracker<TModel> : ModelTracker<TModel>
    {
        /// <summary>
        /// Overwrites the stateful model built by the chained constructor with the supplied one.
        /// Throws InvalidOperationException unless its state is Deleted.
        /// </summary>
        public DeleteTracker(IMapperContext mapperContext, IStatefulModel statefulModel, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction) : this(mapperContext, (TModel)statefulModel.Current, beforeSaveAction, afterSaveAction)
        {
            _statefulModel = statefulModel;
            if (statefulModel.ModelState != ModelState.Deleted)
            {
                throw new InvalidOperationException("ModelState needs to be Deleted, current ModelState: " + statefulModel.ModelState.ToString());
            }
        }
        public DeleteTracker(IMapperContext mapperContext, TModel model, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction) : base(mapperContext, model, beforeSaveAction, afterSaveAction)
        {
            _statefulModel = CreateStatefulModel(_model, ModelState.Deleted, ChangeTrackingStrategy.Snapshot);
        }
        protected override IStatefulModel StatefulModel
        {
            get
            {
                return _statefulModel;
            }
        }
        protected override void BuildUpdateableModels(object model)
        {
            // Metadata and accessor come from the runtime type, so a recursed item is walked by
            // its own type's cascade-delete properties.
            var meta = ModelMetaManager.GetModelMeta(model.GetType());
            var modelAccessor = _mapperContext.GetCompositeModelAccessor(model.GetType());
            // handle CascadeDelete relations
            foreach (var property in meta.CascadeDeleteProperties)
            {
                var propertyType = property.EmbeddedType;
                var propertyMeta = ModelMetaManager.GetModelMeta(propertyType);
                var propertyModelAccessor = _mapperContext.GetCompositeModelAccessor(propertyType);
                var value = modelAccessor.GetValue(model, property);
                if (value != null)
                {
                    if (property.IsContainerType)
                    {
                        // Walks a ToList snapshot of the collection. Example: a customer with two
                        // addresses, whose type has no cascade-delete properties, yields
                        // [address1, address2, customer].
                        foreach (var item in ((System.Collections.Generic.IEnumerable<object>)value).Cast<object>().ToList())
                        {
                            if (propertyMeta.HasCascadeDeleteProperties)
                            {
                                BuildUpdateableModels(item);
                            }
                            else
                            {
                                _updateBuilder.Append(propertyType, propertyModelAccessor, item, ModelState.Deleted);
                            }
                        }
                    }
                    else
                    {
                        if (propertyMeta.HasCascadeDeleteProperties)
                        {
                            BuildUpdateableModels(value);
                        }
                        else
                        {
                            _updateBuilder.Append(propertyType, propertyModelAccessor, value, ModelState.Deleted);
                        }
                    }
                }
            }
            // Appended only after all children. Unlike the create path, checkLastState is false.
            // The root uses the tracker's stateful model, and a recursed child gets a new Deleted
            // one carrying this tracker's save callbacks.
            if ((_statefulModel != null) && (_statefulModel.Current == model))
            {
                _updateBuilder.Append(new UpdatableModel<TModel>(meta, ChangeTrackingStrategy.Snapshot, meta.UpdateWhereStrategy, _statefulModel, checkLastState: false, _beforeSaveAction, _afterSaveAction));
            }
            else
            {
                _updateBuilder.Append(model.GetType(), modelAccessor, meta, model, ModelState.Deleted, false, _beforeSaveAction, _afterSaveAction);
            }
        }
    }
}
