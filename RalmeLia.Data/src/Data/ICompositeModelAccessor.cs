/*
 * Reads and writes model values by property or by name. The typed accessor adds model metadata and
 * a typed factory, and embedded models get their own factory looked up by name.
 */
namespace RalmeLia.Data;

public interface ICompositeModelAccessor
{
    IModelFactory NonGenericModelFactory { get; }

    IModelFactory GetEmbeddedModelFactory(string name);

    void SetEmbeddedValue(
        IEmbeddedStateTracker embeddedStateTracker,
        ModelSelector modelSelector,
        object model,
        IPocoProperty property,
        string name,
        object value);

    object? GetValue(object model, IPocoProperty property);
}

public interface ICompositeModelAccessor<TModel> : ICompositeModelAccessor
{
    IModelMeta ModelMeta { get; }

    IModelFactory<TModel> ModelFactory { get; }

    object? GetValue(TModel model, string name);

    void SetValue(TModel model, string name, object? value);
}
