/*
 * Gives typed and untyped read and write access to a model type and to values inside its embedded
 * sub-models. The constructor builds the model's factory and accessor once. It also caches one
 * factory for each embedded property whose type is itself a model. GetValue and SetValue forward
 * to the cached accessor. SetEmbeddedValue reads the embedded object through that accessor, looks
 * up the cached factory by property name, and writes into that object or into each element of an
 * embedded collection, optionally filtered by change state.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    internal class CompositeModelAccessor<TModel> : ICompositeModelAccessor<TModel>
    {
        private readonly IModelAccessor<TModel> _modelAccessor;
        /// <summary>
        /// Keyed by embedded property name ignoring case, so "Address" and "address" reach the same
        /// entry; two embedded properties whose names differ only in case make Add throw
        /// ArgumentException.
        /// </summary>
        private readonly IDictionary<string, IModelFactory> _embeddedModelFactorys = null!;

        public CompositeModelAccessor()
        {
            ModelFactory = ModelFactoryFactory.Create<TModel>();

            _modelAccessor = ModelFactory.GetAccessor();
            NonGenericModelFactory = new NoGenericModelFactory<TModel>(ModelFactory);

            var modelMeta = ModelMetaManager.GetModelMeta(typeof(TModel));
            _embeddedModelFactorys =
                new Dictionary<string, IModelFactory>(StringComparer.OrdinalIgnoreCase);
            // Embedded properties whose type is not a model get no entry, so
            // GetEmbeddedModelFactory returns null for them.
            foreach (var property in modelMeta.EmbeddedProperties)
            {
                if (property.EmbeddedType.IsModel())
                {
                    var factory = ModelFactoryFactory.Create(property.EmbeddedType);
                    _embeddedModelFactorys.Add(property.Name, factory);
                }
            }
        }

        public IModelMeta ModelMeta
        {
            get => _modelAccessor.ModelMeta;
        }

        public IModelFactory<TModel> ModelFactory { get; }
        public IModelFactory NonGenericModelFactory { get; }

        public IModelFactory? GetEmbeddedModelFactory(string name)
        {
            _embeddedModelFactorys.TryGetValue(name, out var factory);
            return factory;
        }

        public object? GetValue(TModel model,string name)
        {
            return _modelAccessor.GetValue(model,name);
        }

        public void SetValue(TModel model, string name,object? value)
        {
            _modelAccessor.SetValue(model, name, value);
        }

        public void SetEmbeddedValue(IEmbeddedStateTracker? embeddedStateTracker,ModelSelector modelSelector,object? model, IPocoProperty property,string name, object? value)
        {
            if (!property.IsEmbedded)
            {
                return;
            }

            // Reads the embedded object off the parent by the property's name; when it is null
            // there is nothing to write into, so the call ends.
            var embeddedModel = GetValue((TModel)model!,property.Name);
            if (embeddedModel == null)
            {
                return;
            }

            _embeddedModelFactorys.TryGetValue(property.Name,out var factory);
            var accessor = factory!.GetAccessor();

            // For a collection property, every element gets the same name and value write, each
            // filtered separately by its own tracked state.
            if (property.IsContainerType)
            {
                foreach (var eModel in (IEnumerable<object>)embeddedModel)
                {
                    SetEmbeddedValue(embeddedStateTracker, modelSelector, accessor, eModel, name, value);
                }
                return;
            }

            SetEmbeddedValue(embeddedStateTracker, modelSelector, accessor, embeddedModel,  name, value);
        }

        private void SetEmbeddedValue(IEmbeddedStateTracker? embeddedStateTracker, ModelSelector modelSelector,IModelAccessor embeddedAccessor,object model, string name, object? value)
        {
            // Filtering applies only when a tracker exists and the selector is not All; otherwise
            // the target is always written. With ChangedOnly, an element tracked as Modified is
            // written and one tracked as NotModified is skipped; UnchangedOnly does the reverse,
            // and New counts as unchanged.
            if (embeddedStateTracker != null && modelSelector != ModelSelector.All)
            {
                var modelState = embeddedStateTracker.GetEmbeddedState(model);
                if (
                    (modelSelector == ModelSelector.ChangedOnly && (modelState == ModelState.NewModified || modelState == ModelState.Modified)) ||
                    (modelSelector == ModelSelector.UnchangedOnly && (modelState == ModelState.New || modelState == ModelState.NotModified))
                    )
                {
                    embeddedAccessor.SetValue(model, name,value);
                }

                return;
            }

            embeddedAccessor.SetValue(model, name, value);
        }

        public object? GetValue(object model, IPocoProperty property)
        {
            // Non-embedded properties yield null rather than a value.
            if (!property.IsEmbedded)
            {
                return null;
            }

            return GetValue((TModel)model, property.Name);
        }
    }
}
