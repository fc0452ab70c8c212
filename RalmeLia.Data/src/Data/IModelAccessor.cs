/*
 * Reads and writes a model's properties, either by integer position or by name; IndexOf turns a
 * name into the position that the indexed methods take. It also works on whole models: building
 * one from an IModelEntry, cloning, copying values across and comparing by value. The non-generic
 * IModelAccessor fixes TModel to object, for callers that know the type only at run time.
 */
namespace RalmeLia.Data
{
    public interface IModelAccessor<TModel>
    {
        IModelMeta ModelMeta { get; }

        int IndexOf(string name);
        
        object GetValue(TModel model, int index);

        void SetValue(TModel model, int index, object value);
        
        object GetValue(TModel model, string name);

        void SetValue(TModel model, string name, object value);

        TModel ToModel(IModelEntry<TModel> modelEntry, bool current = true);

        TModel Clone(TModel model);
        
        /// <summary>
        /// The target model comes first and the source second, which is the reverse of the usual
        /// from-to reading.
        /// </summary>
        void CopyModel(TModel toModel, TModel fromModel);
        	
        bool ValueEquals(TModel model1, TModel model2);
    }

    /// <summary>
    /// Object-typed accessor, for callers that know the model type only at run time.
    /// </summary>
    public interface IModelAccessor : IModelAccessor<object>
    {
    }
}
