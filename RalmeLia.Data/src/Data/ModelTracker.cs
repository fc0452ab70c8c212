/*
 * Base for trackers that save one model. It holds the model, the save callbacks, a builder that
 * collects updatables, and the stateful model that subclasses set up in their constructors.
 * GetUpdateableModels resets the builder and lets the subclass fill it from the model. Validate
 * checks the model and, unless the root is Modified, every embedded model beneath it.
 * SetCurrentValue raises the change event and then writes to the stateful model.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
namespace RalmeLia.Data
{
    internal abstract class ModelTracker<TModel> : IModelTracker, IMapperTracker, IModelEntry
    {
        protected readonly IMapperContext _mapperContext;
        protected readonly TModel _model;
        protected readonly UpdatableBuilder _updateBuilder;
        protected readonly Action<ISaveContext> _beforeSaveAction;
        protected readonly Action<ISaveContext> _afterSaveAction;
        /// <summary>
        /// Set by CreateStatefulModel or directly by subclass constructors. GetMasterModel,
        /// Validate and SetCurrentValue read this field rather than the StatefulModel property.
        /// </summary>
        protected IStatefulModel _statefulModel;
        public ModelTracker(IMapperContext mapperContext, TModel model, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction)
        {
            _mapperContext = mapperContext;
            _model = model;
            _updateBuilder = new UpdatableBuilder(mapperContext);
            _beforeSaveAction = beforeSaveAction;
            _afterSaveAction = afterSaveAction;
        }

        public event Action<string, object> CurrentValueChanged;

        protected abstract IStatefulModel StatefulModel { get; }
        public TrackerType TrackerType
        {
            get
            {
                return TrackerType.Model;
            }
        }
        public ModelState ModelState
        {
            get
            {
                return StatefulModel.LatestModelState;
            }
        }
        private PocoModelMeta ModelMeta
        {
            get
            {
                return ModelMetaManager.GetModelMeta(typeof(TModel));
            }
        }

        public string[] Properties
        {
            get
            {
                return ModelMeta.Properties.Select(o => o.Name).ToArray();
            }
        }
        public PropertyState GetPropertyState(string name)
        {
            var position = ModelMeta.IndexOf(name);
            return StatefulModel.GetPropertyState(position);
        }
        public object GetOriginalValue(string name)
        {
            return StatefulModel.GetOriginalValue(name);
        }
        public object GetCurrentValue(string name)
        {
            return StatefulModel.GetCurrentValue(name);
        }

        protected abstract void BuildUpdateableModels(object model);
        /// <summary>
        /// Stores the new stateful model in _statefulModel as well as returning it, so a subclass
        /// calling this in its constructor has already set the field.
        /// </summary>
        protected virtual IStatefulModel CreateStatefulModel(TModel model, ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy = ChangeTrackingStrategy.Snapshot)
        {
            var modelAccessors = _mapperContext.GetCompositeModelAccessor(typeof(TModel));
            _statefulModel = PocoStatefulModelFactory.Create(typeof(TModel), modelAccessors, model, modelState, changeTrackingStrategy);
            return _statefulModel;
        }
        /// <summary>
        /// Returns the builder's own list, not a copy. Each call clears and refills it, so a list
        /// obtained from an earlier call changes too.
        /// </summary>
        public IReadOnlyList<IUpdatableModel> GetUpdateableModels()
        {
            _updateBuilder.Reset();
            BuildUpdateableModels(_model);
            return _updateBuilder.UpdatableModels;
        }
        /// <summary>
        /// Builds a fresh UpdatableModel over the current stateful model on each call, with
        /// checkLastState true and the model's runtime-type metadata. It is not one of the objects
        /// held in the builder.
        /// </summary>
        public IUpdatableModel GetMasterModel()
        {
              var meta = ModelMetaManager.GetModelMeta(_model.GetType());
            return  new UpdatableModel<TModel>(meta, ChangeTrackingStrategy.Snapshot, meta.UpdateWhereStrategy, _statefulModel, checkLastState: true, _beforeSaveAction, _afterSaveAction);

        }
        public virtual IList<ValidationResult> Validate()
        {
            var validationResults = new List<ValidationResult>();
            Validate(_model, validationResults);
            return validationResults;
        }

        /// <summary>
        /// Runs the runtime type's validator and appends its errors. Example: a new order with two
        /// lines validates the order, then each line through the IEnumerable branch, then recurses
        /// into the lines' own embedded models.
        /// </summary>
        private void Validate(object model, List<ValidationResult> validationResults)
        {
            var modelAccessors = _mapperContext.GetCompositeModelAccessor(model.GetType());
            modelAccessors.NonGenericModelFactory.GetValidator().IsValid(model, out List<ValidationResult> errors);
            var modelAccessor = modelAccessors.NonGenericModelFactory.GetAccessor();
            if (errors.Count > 0)
            {
                validationResults.AddRange(errors);
            }
            // Reads the tracker's root stateful model, not the current object's, so for a Modified
            // root only the root itself is validated.
            if (_statefulModel.LatestModelState == ModelState.Modified)
            {
                return;
            }
            if (modelAccessor.ModelMeta is IPocoModelMeta pocoMeta)
            {
                foreach (var embeddedProperty in pocoMeta.EmbeddedProperties)
                {
                    // Only embedded properties whose type is a model are followed, and null values
                    // are skipped.
                    if (embeddedProperty.EmbeddedType.IsModel())
                    {
                        var embeddedModelFactory = modelAccessors.GetEmbeddedModelFactory(embeddedProperty.Name);
                        var embeddedModelValidator = embeddedModelFactory.GetValidator();
                        var embeddedValue = ((IModelAccessor<object>)modelAccessor).GetValue(model, embeddedProperty.Name);
                        if (embeddedValue != null)
                        {
                            if (embeddedValue is System.Collections.IEnumerable enumerable)
                            {
                                foreach (var item in enumerable)
                                {
                                    Validate(item, validationResults);
                                }
                            }
                            else
                            {
                                Validate(embeddedValue, validationResults);
                            }
                        }
                    }
                }
            }
        }

        public void SetCurrentValue(string name, object value)
        {
            // The event fires before the write, so a handler that reads the stateful model still
            // sees the previous value.
            CurrentValueChanged?.Invoke(name, value);
            _statefulModel.SetCurrentValue(name, value);
        }
    }
}
