/*
 * Change tracking for models of one type. It records each model's ModelState and each property's
 * PropertyState, with properties addressed by their integer index. Models can be registered as
 * tracked, new, deleted or checked out, and properties can be marked modified or not. Original
 * values can be looked up, models validated, and changes written through a DataContext by Update
 * or UpdateAsync, which take an SQL strategy and a WHERE strategy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    public interface IModelChangeTracker<TModel>
    {        
        int Count(StateTrackable stateTrackable);

        void CancelTrack(TModel model);

        void Reset(ChangeTrackingStrategy changeTrackingStrategy);

        void ResetState(StateTrackable stateTrackable);

        ModelState GetModelState(TModel model);

        void SetModelState(TModel model, ModelState modelState);

        PropertyState GetPropertyState(TModel model, int propertyIndex);

        /// <summary>
        /// Same lookup as the two-argument form, with the extra ignoreDefaultValue switch.
        /// </summary>
        PropertyState GetPropertyState(TModel model, int propertyIndex, bool ignoreDefaultValue);

        void SetPropertyState(TModel model, int index, PropertyState propertyState);

        bool IsTracked(TModel model);
        
        TModel Track(IModelEntry<TModel> modelEntry);
        
        /// <summary>
        /// Takes a whole list in one call; the overload below takes a single model.
        /// </summary>
        bool TrackDeleted(IList<TModel> models);
        
        bool TrackDeleted(TModel model);
        
        bool TrackNew(TModel model, bool modified = false);
        
        void TrackCheckOut(TModel model);
        
        void MarkPropertyModified(TModel model, int propertyIndex);
        
        void MarkAllPropertiesModified(TModel model);

        void MarkAllPropertiesNotModified(TModel model);
        
        /// <summary>
        /// Try-style lookup: it returns a bool and hands the value back through the out parameter.
        /// The overloads find the property by index, by name, or by a selector delegate typed to
        /// TValue.
        /// </summary>
        bool TryGetOriginalValue(TModel model, int propertyIndex, out object value);
        
        bool TryGetOriginalValue(TModel model, string propertyName, out object value);
        
        bool TryGetOriginalValue<TValue>(TModel model, Func<TModel, TValue> selector, out TValue value);
        
        IList<ValidationResult> Validate(TModel model);
        
        IList<ValidationResult> ValidateAll();
        
        UpdateResult Update(
            DataContext dataContext,
            UpdateSqlStrategy updateSqlStrategy,
            UpdateWhereStrategy updateWhereStrategy,
            bool resetState = true);
        
        /// <summary>
        /// resetState defaults to true, so UpdateAsync(context, sqlStrategy, whereStrategy) binds
        /// here.
        /// </summary>
        Task<UpdateResult> UpdateAsync(
            DataContext dataContext,
            UpdateSqlStrategy updateSqlStrategy,
            UpdateWhereStrategy updateWhereStrategy,
            bool resetState = true);

        /// <summary>
        /// resetState must be given here. If it were optional too, a call with only three arguments
        /// would match both async overloads.
        /// </summary>
        Task<UpdateResult> UpdateAsync(
            DataContext dataContext,
            UpdateSqlStrategy updateSqlStrategy,
            UpdateWhereStrategy updateWhereStrategy,
            bool resetState,
            CancellationToken cancellationToken = default);

        void SyncModelStateFromProperties(TModel model);
    }
}
