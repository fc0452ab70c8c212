/*
 * Gets and sets one property on a model passed as object. The Try forms report success as a bool,
 * with the read value in an out parameter.
 */
namespace RalmeLia.Data
{
    internal interface IPropertyAccessor
    {
        object GetValue(object model);

        void SetValue(object model, object value);
        
        bool TryGetValue(object model, out object value);

        bool TrySetValue(object model, object value);
    }
}
