/*
 * Runs a list of updatables one at a time, in list order, with synchronous and asynchronous
 * versions that follow the same steps. One model command, one SQL command and one SaveContext are
 * shared by every item, and the counts go into a single UpdateResult. Model updates run the
 * before-save hook, then the command, then the after-save hook; SQL items go through the SQL
 * command. Action and other updatables go through the UpdateExecutor helpers. Processing stops at
 * the first item that sets Cancelled.
 */
namespace RalmeLia.Data;

/// <summary>
///     UpdateSingularExecutor This class enables to execute sql queries to update rdbms
/// </summary>
internal class UpdateSingularExecutor : UpdateExecutor
{
    /// <summary>
    /// Each access returns a new executor, not a shared one.
    /// </summary>
    public static UpdateSingularExecutor Instance => new();

    public virtual UpdateResult Update(DataContext dataContext, IReadOnlyList<IUpdatable> updatables)
    {
        var updateResult = new UpdateResult();
        var saveContext = new SaveContext();
        var modelUpdateCommand = new ModelUpdateCommand(dataContext);
        var sqlUpdateCommand = new SqlUpdateCommand(dataContext);

        foreach (var updatable in updatables)
        {
            switch (updatable.UpdateType)
            {
                case UpdateType.ModelUpdate:
                    var lastResult = new UpdateResult();
                    var updatableModel = (IUpdatableModel)updatable;

                    // Models marked IgnoreSave skip the database and both hooks but still apply
                    // their pending set-value operations.
                    if (updatableModel.IgnoreSave)
                    {
                        updatableModel.PerformSetValueOperations();
                        break;
                    }

                    // A before-save cancellation stops the run before anything for this model is
                    // written.
                    if (this.ExecuteSaveAction(updatableModel, SaveActionBehavior.BeforeSave, saveContext))
                    {
                        updateResult.Cancelled = true;
                        break;
                    }

                    try
                    {
                        modelUpdateCommand.Execute(updatableModel);
                    }
                    catch (Exception ex)
                    {
                        // Any failure is rethrown as ModelUpdateException carrying the model's
                        // Current value; the cast expects the updatable to be an UpdatableModel.
                        throw new ModelUpdateException(ex.Message, ex, ((UpdatableModel)updatable).Current);
                    }

                    // lastResult holds only this model's counts, so the after-save hook can see
                    // them through SaveContext.LastDbResult.
                    this.UpdateResult(ref lastResult, modelUpdateCommand);
                    saveContext.LastDbResult = lastResult;
                    updatableModel.PerformSetValueOperations();

                    // If the after-save hook cancels, this model's counts are left out of the
                    // returned totals even though its statements have already run.
                    if (this.ExecuteSaveAction(updatableModel, SaveActionBehavior.AfterSave, saveContext))
                    {
                        updateResult.Cancelled = true;
                        break;
                    }

                    this.UpdateResult(ref updateResult, modelUpdateCommand);
                    break;
                case UpdateType.SqlUpdate:
                case UpdateType.SqlBuilder:
                    // SqlUpdate and SqlBuilder items both take this path, so both must be
                    // IUpdatableSql.
                    sqlUpdateCommand.Execute((IUpdatableSql)updatable);
                    this.UpdateResult(ref updateResult, sqlUpdateCommand);
                    break;
                case UpdateType.Action:
                    if (this.ExecuteSaveAction((IUpdatableAction)updatable, saveContext))
                    {
                        updateResult.Cancelled = true;
                    }

                    break;
                case UpdateType.OtherUpdatable:
                    this.ExecuteOtherUpdatable(dataContext, (UpdatableObject)updatable, ref updateResult);
                    break;
            }

            // Either save-action path can set Cancelled, which ends the loop with the totals
            // gathered so far.
            if (updateResult.Cancelled)
            {
                break;
            }
        }

        return updateResult;
    }

    public virtual async Task<UpdateResult> UpdateAsync(DataContext dataContext, IReadOnlyList<IUpdatable> updatables,
        CancellationToken cancellationToken)
    {
        var result = new UpdateResult();
        var saveContext = new SaveContext();
        var modelUpdateCommand = new ModelUpdateCommand(dataContext);
        var sqlUpdateCommand = new SqlUpdateCommand(dataContext);

        foreach (var updatable in updatables)
        {
            switch (updatable.UpdateType)
            {
                case UpdateType.ModelUpdate:
                    var lastResult = new UpdateResult();
                    var updatableModel = (IUpdatableModel)updatable;
                    if (updatableModel.IgnoreSave)
                    {
                        updatableModel.PerformSetValueOperations();
                        break;
                    }

                    if (this.ExecuteSaveAction(updatableModel, SaveActionBehavior.BeforeSave, saveContext))
                    {
                        result.Cancelled = true;
                        break;
                    }

                    try
                    {
                        // The same exception wrapping as in Update applies to the asynchronous
                        // model command.
                        await modelUpdateCommand.ExecuteAsync(updatableModel, cancellationToken);
                    }
                    catch (Exception ex)
                    {
                        throw new ModelUpdateException(ex.Message, ex, ((UpdatableModel)updatable).Current);
                    }

                    this.UpdateResult(ref lastResult, modelUpdateCommand);
                    saveContext.LastDbResult = lastResult;

                    updatableModel.PerformSetValueOperations();
                    if (this.ExecuteSaveAction(updatableModel, SaveActionBehavior.AfterSave, saveContext))
                    {
                        result.Cancelled = true;
                        break;
                    }

                    this.UpdateResult(ref result, modelUpdateCommand);
                    break;
                case UpdateType.SqlUpdate:
                case UpdateType.SqlBuilder:
                    await sqlUpdateCommand.ExecuteAsync((IUpdatableSql)updatable, cancellationToken);
                    this.UpdateResult(ref result, sqlUpdateCommand);
                    break;
                case UpdateType.Action:
                    if (this.ExecuteSaveAction((IUpdatableAction)updatable, saveContext))
                    {
                        result.Cancelled = true;
                    }

                    break;
                case UpdateType.OtherUpdatable:
                    // The helper updates and returns the same instance, so reassigning result
                    // keeps the same reference.
                    result = await ExecuteOtherUpdatableAsync(dataContext, (UpdatableObject)updatable,
                        result, cancellationToken);
                    break;
            }

            if (result.Cancelled)
            {
                break;
            }
        }

        return result;
    }
}
