namespace RalmeLia.Data;

/// <summary>
/// Sends the models and SQL updatables of one save to the database in batches. The before-save
/// actions run first, then the batches, then the value operations and after-save actions.
/// </summary>
internal class UpdateBatchExecutor : UpdateExecutor
{
    /// <summary>
    /// Each access makes a new instance, so no state is shared between calls.
    /// </summary>
    public static UpdateBatchExecutor Instance => new();

    public virtual UpdateResult Update(DataContext dataContext, IReadOnlyList<IUpdatable> updatables)
    {
        var updateResult = new UpdateResult();
        var saveContext = new SaveContext();
        var batch = new List<IUpdatable>();

        if (this.Prepare(dataContext, updatables, batch, saveContext, ref updateResult))
        {
            return updateResult;
        }

        var command = new BatchUpdateCommand(dataContext);
        command.Execute(batch);
        this.UpdateResult(ref updateResult, command);

        this.Finish(batch, saveContext, ref updateResult);
        return updateResult;
    }

    public virtual async Task<UpdateResult> UpdateAsync(DataContext dataContext, IReadOnlyList<IUpdatable> updatables,
        CancellationToken cancellationToken)
    {
        var updateResult = new UpdateResult();
        var saveContext = new SaveContext();
        var batch = new List<IUpdatable>();

        foreach (var updatable in updatables.Where(m => m.UpdateType == UpdateType.OtherUpdatable))
        {
            updateResult = await ExecuteOtherUpdatableAsync(dataContext, (UpdatableObject)updatable, updateResult,
                cancellationToken);
        }

        if (this.Prepare(null, updatables, batch, saveContext, ref updateResult))
        {
            return updateResult;
        }

        var command = new BatchUpdateCommand(dataContext);
        await command.ExecuteAsync(batch, cancellationToken);
        this.UpdateResult(ref updateResult, command);

        this.Finish(batch, saveContext, ref updateResult);
        return updateResult;
    }

    /// <summary>
    /// Collects what goes into the batches and runs the before-save and plain actions. Returns true
    /// when an action cancelled the save, before anything was sent. Other updatables are saved
    /// here when a context is given.
    /// </summary>
    private bool Prepare(DataContext? dataContext, IReadOnlyList<IUpdatable> updatables, List<IUpdatable> batch,
        SaveContext saveContext, ref UpdateResult updateResult)
    {
        foreach (var updatable in updatables)
        {
            switch (updatable.UpdateType)
            {
                case UpdateType.ModelUpdate:
                    var updatableModel = (IUpdatableModel)updatable;
                    if (updatableModel.IgnoreSave)
                    {
                        updatableModel.PerformSetValueOperations();
                        break;
                    }

                    if (this.ExecuteSaveAction(updatableModel, SaveActionBehavior.BeforeSave, saveContext))
                    {
                        updateResult.Cancelled = true;
                        return true;
                    }

                    batch.Add(updatable);
                    break;
                case UpdateType.SqlUpdate:
                case UpdateType.SqlBuilder:
                    batch.Add(updatable);
                    break;
                case UpdateType.Action:
                    if (this.ExecuteSaveAction((IUpdatableAction)updatable, saveContext))
                    {
                        updateResult.Cancelled = true;
                        return true;
                    }

                    break;
                case UpdateType.OtherUpdatable:
                    if (dataContext != null)
                    {
                        this.ExecuteOtherUpdatable(dataContext, (UpdatableObject)updatable, ref updateResult);
                    }

                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// After the batches: generated values reach the models, then the after-save actions see the
    /// counts of the whole save; a cancel there stops the remaining actions.
    /// </summary>
    private void Finish(List<IUpdatable> batch, SaveContext saveContext, ref UpdateResult updateResult)
    {
        saveContext.LastDbResult = updateResult;
        foreach (var updatableModel in batch.OfType<IUpdatableModel>())
        {
            updatableModel.PerformSetValueOperations();
            if (this.ExecuteSaveAction(updatableModel, SaveActionBehavior.AfterSave, saveContext))
            {
                updateResult.Cancelled = true;
                break;
            }
        }
    }
}
