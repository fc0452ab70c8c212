/*
 * Internal context that gives access to the ISqlModelMapper. It also finds the IModelEntry for a
 * model and the composite model accessor for a model type.
 */
using System;

namespace RalmeLia.Data
{
    internal interface IMapperContext
    {
        ISqlModelMapper ModelMapper { get; }

        IModelEntry GetModelEntry(object model);

        ICompositeModelAccessor GetCompositeModelAccessor(Type modelType);
    }
}
