/*
 * Declares builders for model stores, either from models plus a model factory or from model
 * entries, each with a change-tracking strategy.
 */
using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
    public interface IModelStoreFactory
    {
        IModelStore<TModel> Create<TModel>(IEnumerable<TModel> modelList, IModelFactory<TModel> factory, ChangeTrackingStrategy strategy);
        IModelStore<TModel> Create<TModel>(IEnumerable<IModelEntry<TModel>> modelEntries, ChangeTrackingStrategy strategy);
        /// <summary>
        /// The non-generic variant returns Object, so callers must cast the result.
        /// </summary>
        Object CreateNoGeneric(IEnumerable<IModelEntry> modelEntries, ChangeTrackingStrategy strategy);
    }
}
