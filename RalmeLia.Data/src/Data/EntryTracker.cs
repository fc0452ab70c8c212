/*
 * Adapts a model entry to the tracking pipeline. The constructor wraps the entry in a snapshot
 * stateful model. It then uses the entry's state and the changedOnly flag to pick a create, update
 * or delete tracker to do the work. Property queries go to the stateful model, while updatables,
 * validation, value writes and the change event go to that inner tracker.
 */
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
namespace RalmeLia.Data
{
    internal class EntryTracker<TModel> : IModelTracker, IMapperTracker, IModelEntry
    {
        private readonly IMapperContext _mapperContext;
        /// <summary>
        /// Null when the constructor picks no tracker. GetUpdateableModels then returns an empty
        /// list and GetMasterModel returns null.
        /// </summary>
        private readonly ModelTracker<TModel> _modelTracker;
        private readonly IStatefulModel _statefulModel;
        public EntryTracker(IMapperContext mapperContext, IModelEntry<TModel> modelEntry, bool changedOnly, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction)
        {
            _mapperContext = mapperContext;
            // Fetched once from the context's per-type cache and cast to the generic accessor for
            // TModel.
            CompositeModelAccessor = (ICompositeModelAccessor<TModel>)_mapperContext.GetCompositeModelAccessor(typeof(TModel));
            _statefulModel = EntryStatefulModelFactory.Create(CompositeModelAccessor, modelEntry, ChangeTrackingStrategy.Snapshot);
            // Without changedOnly, each state tested below gets its tracker. With changedOnly,
            // NewModified, Modified and Deleted still get one, and NotModified gets an update
            // tracker built with true. A New entry gets none.
            if (!changedOnly || modelEntry.ModelState == ModelState.NewModified || modelEntry.ModelState == ModelState.Modified 
                || modelEntry.ModelState == ModelState.Deleted)
            {
                if (modelEntry.ModelState == ModelState.NewModified || modelEntry.ModelState == ModelState.New)
                {
                    _modelTracker = new CreateTracker<TModel>(mapperContext, _statefulModel, beforeSaveAction, afterSaveAction);
                }
                else if (modelEntry.ModelState == ModelState.Modified || modelEntry.ModelState == ModelState.NotModified)
                {
                    _modelTracker = new UpdateTracker<TModel>(mapperContext, _statefulModel, beforeSaveAction, afterSaveAction, false);
                }
                else if (modelEntry.ModelState == ModelState.Deleted)
                {
                    _modelTracker = new DeleteTracker<TModel>(mapperContext, _statefulModel, beforeSaveAction, afterSaveAction);
                }
            }
            else if (modelEntry.ModelState == ModelState.NotModified)
            {
                _modelTracker = new UpdateTracker<TModel>(mapperContext, _statefulModel, beforeSaveAction, afterSaveAction, true);
            }
        }
        /// <summary>
        /// Subscriptions are stored on the inner tracker, so a tracker must have been chosen for
        /// them to attach.
        /// </summary>
        public event Action<string, object> CurrentValueChanged 
        { 
            add => _modelTracker.CurrentValueChanged += value; 
                               
            remove => _modelTracker.CurrentValueChanged -= value;
        }
        public TrackerType TrackerType
        {
            get
            {
                return TrackerType.ModelEntry;
            }
        }
        public TModel Current
        {
            get
            {
                return (TModel)_statefulModel.Current;
            }
        }
        public PocoModelMeta ModelMeta
        {
            get
            {
                return (PocoModelMeta)CompositeModelAccessor.ModelMeta;
            }
        }
        public ModelState ModelState
        {
            get
            {
                return _statefulModel.LatestModelState;
            }
        }
        public ICompositeModelAccessor<TModel> CompositeModelAccessor { get; }
 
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
            return _statefulModel.GetPropertyState(position);
        }

        public object GetOriginalValue(string name)
        {
            return _statefulModel.GetOriginalValue(name);
        }
        public object GetCurrentValue(string name)
        {
            return _statefulModel.GetCurrentValue(name);
        }

        /// <summary>
        /// Writes onto Current through the composite accessor rather than the inner tracker, so
        /// CurrentValueChanged is not raised.
        /// </summary>
        public void SetEmbeddedValue(string name, object value)
        {
            CompositeModelAccessor.SetValue(Current, name, value);
        }
        public IReadOnlyList<IUpdatableModel> GetUpdateableModels()
        {
            if (_modelTracker != null)
            {
                return _modelTracker.GetUpdateableModels();
            }
            else
            {
                return new List<IUpdatableModel>();
            }
        }
        public IUpdatableModel GetMasterModel()
        {
           return _modelTracker?.GetMasterModel();
        }
        public virtual IList<ValidationResult> Validate()
        {
            return _modelTracker.Validate();
        }

        /// <summary>
        /// Goes through the inner tracker, which raises CurrentValueChanged before updating the
        /// stateful model.
        /// </summary>
        public void SetCurrentValue(string name, object value)
        {
            _modelTracker.SetCurrentValue(name, value);
        }
    }
}
