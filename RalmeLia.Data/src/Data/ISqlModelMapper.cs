using System.ComponentModel.DataAnnotations;


namespace RalmeLia.Data;

/// <summary>
/// Loads models, tracks their changes and writes them back in one save; tracked work stays pending
/// until a SaveChanges call.
/// </summary>
public interface ISqlModelMapper
{
    #region load public methods

    /// <summary>
    /// Values bind in order to the parameters the model's query declares.
    /// </summary>
    ILoadable<TModel> Load<TModel>(params object[] parameters);

    Task<ILoadable<TModel>> LoadAsync<TModel>(params object[] parameters);

    Task<ILoadable<TModel>> LoadAsync<TModel>(object[] parameters, CancellationToken cancellationToken);

    /// <summary>
    /// Returns one page of results; the page number and page size are passed as given.
    /// </summary>
    ILoadable<TModel> LoadByPage<TModel>(int currentIndex, int pageSize, params object[] parameters);

    Task<ILoadable<TModel>> LoadByPageAsync<TModel>(int currentIndex, int pageSize, params object[] parameters);

    Task<ILoadable<TModel>> LoadByPageAsync<TModel>(int currentIndex, int pageSize, object[] parameters, CancellationToken cancellationToken);

    /// <summary>
    /// Loads every row with no parameters.
    /// </summary>
    ILoadable<TModel> LoadAll<TModel>();

    Task<ILoadable<TModel>> LoadAllAsync<TModel>();

    Task<ILoadable<TModel>> LoadAllAsync<TModel>(CancellationToken cancellationToken);

    /// <summary>
    /// Paged form of LoadAll.
    /// </summary>
    ILoadable<TModel> LoadAllByPage<TModel>(int currentIndex, int pageSize);

    Task<ILoadable<TModel>> LoadAllByPageAsync<TModel>(int currentIndex, int pageSize);

    Task<ILoadable<TModel>> LoadAllByPageAsync<TModel>(int currentIndex, int pageSize, CancellationToken cancellationToken);

    /// <summary>
    /// Values bind to the model's key parameters.
    /// </summary>
    ILoadable<TModel> LoadByKey<TModel>(params object[] parameters);

    Task<ILoadable<TModel>> LoadByKeyAsync<TModel>(params object[] parameters);

    Task<ILoadable<TModel>> LoadByKeyAsync<TModel>(object[] parameters, CancellationToken cancellationToken);

    /// <summary>
    /// Loads embedded data into the model that is passed in.
    /// </summary>
    IEmbeddedLoadable<TModel> LoadEmbedded<TModel>(TModel model, params object[] parameters);
    #endregion load public methods

    #region track methods (begin track)

    /// <summary>
    /// Queues custom save logic to run during SaveChanges.
    /// </summary>
    ISqlModelMapper Track(Action<ISaveContext> saveAction); 

    /// <summary>
    /// The save parameters are passed on to the trackable object when it saves.
    /// </summary>
    ISqlModelMapper Track(IMapperTrackable mapperTrackable, params object[] saveParms);

    /// <summary>
    /// Tracks an entry and returns its model, which is the object to edit afterwards.
    /// </summary>
    TModel Track<TModel>(IModelEntry<TModel> modelEntry);

    /// <summary>
    /// The callback runs after this entry is saved.
    /// </summary>
    TModel Track<TModel>(IModelEntry<TModel> modelEntry, Action<ISaveContext> afterSaveAction);

    /// <summary>
    /// Returns the tracked models in the same order as the entries.
    /// </summary>
    IList<TModel> TrackRange<TModel>(IEnumerable<IModelEntry<TModel>> modelEntries);

    /// <summary>
    /// Returns a tracker to which detail entries of this master are added.
    /// </summary>
    IDetailTracker<TModel> TrackMaster<TModel>(IModelEntry<TModel> modelEntry);

    IDetailTracker<TModel> TrackMaster<TModel>(IModelEntry<TModel> modelEntry, Action<ISaveContext> afterSaveAction);

    /// <summary>
    /// Queues an insert of the model.
    /// </summary>
    ISqlModelMapper TrackCreate<TModel>(TModel model);

    ISqlModelMapper TrackCreate<TModel>(TModel model, Action<ISaveContext> afterSaveAction);

    /// <summary>
    /// Queues an update of the model.
    /// </summary>
    ISqlModelMapper TrackUpdate<TModel>(TModel model);

    ISqlModelMapper TrackUpdate<TModel>(TModel model, Action<ISaveContext> afterSaveAction);

    /// <summary>
    /// Passing the original and modified models lets the update use the difference between them.
    /// </summary>
    ISqlModelMapper TrackUpdate<TModel>(TModel originalModel, TModel modifiedModel);

    ISqlModelMapper TrackUpdate<TModel>(TModel originalModel, TModel modifiedModel, Action<ISaveContext> afterSaveAction);

    /// <summary>
    /// Queues a delete of the model.
    /// </summary>
    ISqlModelMapper TrackDelete<TModel>(TModel model);

    ISqlModelMapper TrackDelete<TModel>(TModel model, Action<ISaveContext> afterSaveAction);

    /// <summary>
    /// Range forms queue one operation for each model.
    /// </summary>
    ISqlModelMapper TrackCreateRange<TModel>(IEnumerable<TModel> models);

    ISqlModelMapper TrackDeleteRange<TModel>(IEnumerable<TModel> models);

    ISqlModelMapper TrackUpdateRange<TModel>(IEnumerable<TModel> models);

    /// <summary>
    /// Deletes by key values without loading the model first.
    /// </summary>
    ISqlModelMapper TrackDeleteByKey<TModel>(params object[] parameters);

    #region sql execute track
    /// <summary>
    /// Track Sql Insert/Update/Delete operations.
    /// Parameters can be used as {sqlText} 
    /// </summary>
    ISqlModelMapper TrackSqlCUD(string sqlText, params object[] parameters);

    /// <summary>
    /// Track a {ISqlInsertBuilder } and its parameterValues
    /// </summary>
    ISqlModelMapper TrackSqlBuilder(ISqlInsertBuilder insertBuilder, params object[] parameters);

    /// <summary>
    /// Track a {ISqlDeleteBuilder } and its parameterValues
    /// </summary>
    ISqlModelMapper TrackSqlBuilder(ISqlDeleteBuilder deleteBuilder, params object[] parameters);

    /// <summary>
    /// Track a {ISqlUpdateBuilder } and its parameterValues
    /// </summary>
    ISqlModelMapper TrackSqlBuilder(ISqlUpdateBuilder updateBuilder, params object[] parameters);
    #endregion sql execute track

    #endregion track methods (begin track)

    #region exist / count methods

    /// <summary>
    /// {parameters} corresponds to SqlParameter in the Model,All is where condition
    /// </summary>
    bool Exists<TModel>(params object[] parameters);

    /// <summary>
    /// {parameters} corresponds to SqlKeyParameters in the Model, All is where(PrimaryKeys) condition
    /// </summary>
    bool KeyExists<TModel>(params object[] parameters);

    /// <summary>
    /// Type.{Model} corresponds to the ResultType of the statistical results
    /// </summary>
    int Count<TModel>(params object[] parameters);

    /// <summary>
    /// Type.{Model} corresponds to the ResultType of the statistical results
    /// {expression} can be ParamName | PropName
    /// </summary>
    int DistinctCount<TModel>(string expression, params object[] parameters);

    /// <summary>
    /// Returns an untyped object; the caller converts it to the column's type.
    /// </summary>
    object Max<TModel>(string expression, params object[] parameters);

    object Min<TModel>(string expression, params object[] parameters);

    object Avg<TModel>(string expression, params object[] parameters);

    object Sum<TModel>(string expression, params object[] parameters);

    /// <summary>
    /// Type.{TModel} Type.{TValue} correspond to results respectively
    /// </summary>
    /// <param name="expression">
    /// expressions can be of the form :expr1,expr2,expr3...
    /// expr format : cntExpr | cntExpr.alias.descending
    /// cntExpr: ParamName | PropName | SQL.Aggregate_Function({ParamName/PropName})
    /// parameters: The parameters needed in the expression need to be prefixed by ":"
    /// </param>
    TValue Scalar<TModel, TValue>(string expression, params object[] parameters);

    /// <summary>
    /// Type.{TModel} Type.{TValue} correspond to results respectively
    /// </summary>
    /// <param name="expression">
    /// expressions can be of the form :expr1,expr2,expr3...
    /// expr format : cntExpr | cntExpr.alias.descending
    /// cntExpr: ParamName | PropName | SQL.Aggregate_Function({ParamName/PropName})
    /// parameters: The parameters needed in the expression need to be prefixed by ":"
    /// </param>
    Task<TValue> ScalarAsync<TModel, TValue>(string expression, params object[] parameters);

    /// <summary>
    /// Type.{TModel} Type.{TValue} correspond to results respectively
    /// </summary>
    /// <param name="expression">
    /// expressions can be of the form :expr1,expr2,expr3...
    /// expr format : cntExpr | cntExpr.alias.descending
    /// cntExpr: ParamName | PropName | SQL.Aggregate_Function({ParamName/PropName})
    /// parameters: The parameters needed in the expression need to be prefixed by ":"
    /// </param>
    Task<TValue> ScalarAsync<TModel, TValue>(string expression, object[] parameters, CancellationToken cancellationToken);


    /// <summary>
    /// Type.{TModel} Type.{TValue} correspond to results respectively
    /// </summary>
    /// <param name="expression">
    /// expressions can be of the form :expr1,expr2,expr3...
    /// expr format : cntExpr | cntExpr.alias.descending
    /// cntExpr: ParamName | PropName | SQL.Aggregate_Function({ParamName/PropName})
    /// parameters: The parameters needed in the expression need to be prefixed by ":"
    /// </param>
    TValue ScalarByKey<TModel, TValue>(string expression, params object[] parameters);

    /// <summary>
    /// Type.{TModel} Type.{TValue} correspond to results respectively
    /// </summary>
    /// <param name="expression">
    /// expressions can be of the form :expr1,expr2,expr3...
    /// expr format : cntExpr | cntExpr.alias.descending
    /// cntExpr: ParamName | PropName | SQL.Aggregate_Function({ParamName/PropName})
    /// parameters: The parameters needed in the expression need to be prefixed by ":"
    /// </param>
    Task<TValue> ScalarByKeyAsync<TModel, TValue>(string expression, params object[] parameters);

    /// <summary>
    /// Type.{TModel} Type.{TValue} correspond to results respectively
    /// </summary>
    /// <param name="expression">
    /// expressions can be of the form :expr1,expr2,expr3...
    /// expr format : cntExpr | cntExpr.alias.descending
    /// cntExpr: ParamName | PropName | SQL.Aggregate_Function({ParamName/PropName})
    /// parameters: The parameters needed in the expression need to be prefixed by ":"
    /// </param>
    Task<TValue> ScalarByKeyAsync<TModel, TValue>(string expression, object[] parameters, CancellationToken cancellationToken);

    #endregion exist / count methods
    #region save changes

    /// <summary>
    /// Writes all pending tracked work in one step and reports the outcome.
    /// </summary>
    IDbResult SaveChanges();

    Task<IDbResult> SaveChangesAsync();

    /// <summary>
    /// Cancelable form of SaveChanges.
    /// </summary>
    Task<IDbResult> SaveChangesAsync(CancellationToken cancellationToken);

    // The verified data type must be {IModelEntry} items
    bool ValidateTrackedModels();

    // The verified data type must be {IModelEntry} items
    bool ValidateTrackedModels(out List<ValidationResult> ValidationResults);

    /// <summary>
    /// Stops tracking one model; the result tells whether it was being tracked.
    /// </summary>
    bool RemoveTrackedModel<TModel>(TModel model);

    // 重置ModelMapper
    void ClearTracked();

    #endregion save changes
    #region query builder

    /// <summary>
    /// Pass true to get a builder for the model's query without its where clause.
    /// </summary>
    IQueryBuilder<TModel> GetQueryBuilder<TModel>(bool removeWhereClause = false);

    #endregion
}
