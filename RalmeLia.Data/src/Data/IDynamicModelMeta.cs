/*
 * Model metadata for dynamic models, giving their dynamic properties both by name and as a list of
 * key properties.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal interface IDynamicModelMeta : IModelMeta
    {
        IReadOnlyDictionary<string, IDynamicProperty> PropertyMap { get; }

        IReadOnlyList<IDynamicProperty> KeyProperties { get; }
    }
}
