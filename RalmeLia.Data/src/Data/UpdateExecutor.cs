/*
 * Holds the steps shared by executors that run a list of updatables. It adds a command's counters
 * to a running UpdateResult, hands other updatables to their own SaveChanges, and runs save hooks.
 * The hook helpers return whether the shared SaveContext was cancelled, which callers use to stop
 * processing.
 */
namespace RalmeLia.Data;

internal abstract class UpdateExecutor
{
    /// <summary>
    /// Adds to the totals already held in updateResult; the command's own counters are not reset
    /// here.
    /// </summary>
    protected void UpdateResult(ref UpdateResult updateResult, UpdateCommand updateCommand)
    {
        updateResult.InsertedCount += updateCommand.InsertedCount;
        updateResult.DeletedCount += updateCommand.DeletedCount;
        updateResult.ModifiedCount += updateCommand.ModifiedCount;
    }

    #region OtherUpdatable

    protected void ExecuteOtherUpdatable(DataContext dataContext, UpdatableObject updatableObject,
        ref UpdateResult updateResult)
    {
        // The updatable saves itself through its MapperTrackable with its own parameters, and only
        // the three counts are merged.
        IDbResult result = updatableObject.MapperTrackable.SaveChanges(dataContext, updatableObject.Parms);
        updateResult.InsertedCount += result.InsertedCount;
        updateResult.DeletedCount += result.DeletedCount;
        updateResult.ModifiedCount += result.ModifiedCount;
    }

    protected async Task<UpdateResult> ExecuteOtherUpdatableAsync(DataContext dataContext,
        UpdatableObject updatableObject, UpdateResult updateResult, CancellationToken cancellationToken)
    {
        IDbResult result = await updatableObject.MapperTrackable.SaveChangesAsync(dataContext,
            updatableObject.Parms, cancellationToken);
        updateResult.InsertedCount += result.InsertedCount;
        updateResult.DeletedCount += result.DeletedCount;
        updateResult.ModifiedCount += result.ModifiedCount;
        // UpdateResult is a class, so the same instance passed in is updated and returned; this
        // stands in for the ref parameter that async methods cannot take.
        return updateResult;
    }

    #endregion

    #region SaveAction

    protected bool ExecuteSaveAction(IUpdatableModel updatableModel, SaveActionBehavior saveAction,
        SaveContext saveContext)
    {
        // A model that does not implement ISaveAction, or lacks the requested hook, returns false,
        // which means not cancelled.
        if (updatableModel is not ISaveAction saveActionable)
        {
            return false;
        }

        if (saveAction == SaveActionBehavior.BeforeSave && saveActionable.HasBeforeAction == false)
        {
            return false;
        }

        if (saveAction == SaveActionBehavior.AfterSave && saveActionable.HasAfterAction == false)
        {
            return false;
        }

        if (saveAction == SaveActionBehavior.BeforeSave)
        {
            saveActionable.BeforeSaveAction.Invoke(saveContext);
        }
        else
        {
            saveActionable.AfterSaveAction.Invoke(saveContext);
        }

        // A hook signals cancellation by setting Cancelled on the SaveContext it was given.
        return saveContext.Cancelled;
    }

    protected bool ExecuteSaveAction(IUpdatableAction? updatableAction, SaveContext saveContext)
    {
        if (updatableAction == null)
        {
            return false;
        }

        updatableAction.SaveAction.Invoke(saveContext);
        return saveContext.Cancelled;
    }

    #endregion
}
