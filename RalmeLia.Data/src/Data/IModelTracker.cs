/*
 * Tracker for a model. Being both a tracker and a model entry, it exposes the entry's state and
 * values. It also gives the updatable models it covers, the master model among them, and their
 * validation results.
 */
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal interface IModelTracker : IMapperTracker, IModelEntry
    {
        IReadOnlyList<IUpdatableModel> GetUpdateableModels();
        
        IUpdatableModel GetMasterModel();
        
        IList<ValidationResult> Validate();
    }     
}
