/*
 * Internal record of pending work for a mapper. It can hold models to create, update or delete,
 * raw SQL or builder-made insert, update and delete statements, other trackable objects, and plain
 * save actions. Update or UpdateAsync then takes a DataContext and returns an IDbResult.
 * Before-save and after-save callbacks receive an ISaveContext. ValidateAll gathers
 * ValidationResult items across what is tracked. RemoveTrackedModel and RemoveAllTracked take
 * entries back out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal interface IMapperChangeTracker
    {
        IModelEntry GetModelEntry(object model);

        void Track(Action<ISaveContext> saveAction);

        void Track(IMapperTrackable mapperTrackable, params object[] saveParms);

        /// <summary>
        /// Tracks a model through its entry and returns a TModel. changedOnly defaults to false,
        /// and both callbacks are optional.
        /// </summary>
        TModel Track<TModel>(IModelEntry<TModel> modelEntry, bool changedOnly = false, Action<ISaveContext> beforeSaveAction = null, Action<ISaveContext> afterSaveAction = null);        

        void AddTracker<TModel>(TModel model, IMapperTracker tracker, bool isCascadeModel = false);

        void TrackCreate<TModel>(TModel model, Action<ISaveContext> beforeSaveAction = null, Action<ISaveContext> afterSaveAction = null);

        void TrackUpdate<TModel>(TModel model, Action<ISaveContext> beforeSaveAction = null, Action<ISaveContext> afterSaveAction = null);

        /// <summary>
        /// Takes the original and the modified version of a model as two separate instances, rather
        /// than one changed instance.
        /// </summary>
        void TrackUpdate<TModel>(TModel originalModel, TModel modifiedModel, Action<ISaveContext> beforeSaveAction = null, Action<ISaveContext> afterSaveAction = null);

        void TrackDelete<TModel>(TModel model, Action<ISaveContext> beforeSaveAction = null, Action<ISaveContext> afterSaveAction = null);

        /// <summary>
        /// Raw SQL text with its parameters. The overloads below take an insert, delete or update
        /// builder instead, together with the DataContext it belongs to.
        /// </summary>
        void TrackSqlCUD(string sqlText, params object[] parameters);

        void TrackSqlCUD(DataContext context, ISqlInsertBuilder insertBuilder, params object[] parameters);

        void TrackSqlCUD(DataContext context, ISqlDeleteBuilder deleteBuilder, params object[] parameters);
        
        void TrackSqlCUD(DataContext context, ISqlUpdateBuilder updateBuilder, params object[] parameters);

        IDbResult Update(DataContext context);

        Task<IDbResult> UpdateAsync(DataContext context, CancellationToken cancellationToken);

        IList<ValidationResult> ValidateAll();

        bool RemoveTrackedModel<TModel>(TModel model);

        void RemoveAllTracked();
    }
}
