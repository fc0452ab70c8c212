/*
 * Prepares insert work for a model and the objects it cascades to. One constructor wraps a plain
 * model in a new stateful model marked NewModified and applies default values to it. The other
 * constructor takes an existing stateful model, which must be New or NewModified. When the base
 * class asks for updatables, BuildUpdateableModels appends the root first and then walks each
 * cascade-create property, recursing into children that have cascade-create properties of their
 * own.
 */
using System;
using System.Linq;
namespace RalmeLia.Data
{
    internal class CreateTracker<TModel> : ModelTracker<TModel>
    {
        /// <summary>
        /// Chains to the model constructor, which builds its own stateful model from Current, then
        /// replaces that with the supplied one. A New model is marked checked out before the state
        /// check, and any state other than New or NewModified throws InvalidOperationException.
        /// </summary>
        public CreateTracker(IMapperContext mapperContext, IStatefulModel statefulModel, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction) : this(mapperContext, (TModel)statefulModel.Current, beforeSaveAction, afterSaveAction)
        {
            _statefulModel = statefulModel;
            if (statefulModel.ModelState == ModelState.New)
            {
                _statefulModel.CheckedOut = true;
            }
            if (statefulModel.ModelState != ModelState.New && statefulModel.ModelState != ModelState.NewModified)
            {
                throw new InvalidOperationException("ModelState needs to be New or NewModified, current ModelState: " + statefulModel.ModelState.ToString());
            }
        }
        public CreateTracker(IMapperContext mapperContext, TModel model, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction) : base(mapperContext, model, beforeSaveAction, afterSaveAction)
        {
            _statefulModel = CreateStatefulModel(_model, ModelState.NewModified, ChangeTrackingStrategy.Snapshot);
            ((StatefulModel<TModel>)_statefulModel).ApplyDefaultValue(model);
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
            var meta = ModelMetaManager.GetModelMeta(model.GetType());
            var modelAccessor = _mapperContext.GetCompositeModelAccessor(model.GetType());
            // The root reuses the tracker's own stateful model so values set through it are saved.
            // Any other object, reached by recursion, gets a fresh NewModified stateful model that
            // carries this tracker's save callbacks.
            if ((_statefulModel != null) && (_statefulModel.Current == model))
            {
                _updateBuilder.Append(new UpdatableModel<TModel>(meta, ChangeTrackingStrategy.Snapshot, meta.UpdateWhereStrategy, _statefulModel, checkLastState: true, _beforeSaveAction, _afterSaveAction));
            }
            else
            {
                _updateBuilder.Append(model.GetType(), modelAccessor, meta, model, ModelState.NewModified, checkLastState: true, _beforeSaveAction, _afterSaveAction);
            }
            // handle CascadeCreate relations
            foreach (var property in meta.CascadeCreateProperties)
            {
                var propertyType = property.EmbeddedType;
                var propertyMeta = ModelMetaManager.GetModelMeta(propertyType);
                var propertyModelAccessor = _mapperContext.GetCompositeModelAccessor(propertyType);
                var value = modelAccessor.GetValue(model, property);
                if (value != null)
                {
                    if (property.IsContainerType)
                    {
                        // The collection must be castable to IEnumerable<object>, and ToList makes
                        // the loop walk a snapshot. Example: an order with two lines, whose type
                        // has no cascade-create properties, yields [order, line1, line2]. The
                        // lines are added without save callbacks.
                        foreach (var item in ((System.Collections.Generic.IEnumerable<object>)value).Cast<object>().ToList())
                        {
                            if (propertyMeta.HasCascadeCreateProperties)
                            {
                                BuildUpdateableModels(item);
                            }
                            else
                            {
                                _updateBuilder.Append(propertyType, propertyModelAccessor, item, ModelState.NewModified);
                            }
                        }
                    }
                    else
                    {
                        if (propertyMeta.HasCascadeCreateProperties)
                        {
                            BuildUpdateableModels(value);
                        }
                        else
                        {
                            _updateBuilder.Append(propertyType, propertyModelAccessor, value, ModelState.NewModified);
                        }
                    }
                }
            }
        }
    }
}
