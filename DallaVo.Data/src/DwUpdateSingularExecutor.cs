/*
 * Saves a list of updatables one at a time, with the same steps in synchronous and asynchronous
 * form. Each model runs its model update command, then any extra SQL statements a DataWindow model
 * carries, and the per-model counts are added into one result. Models flagged to skip saving only
 * have their pending value operations applied. A failure during execution is wrapped together with
 * the model's current object. Any updatable that is not a model update stops the loop with
 * NotSupportedException, after earlier items have already been executed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwUpdateSingularExecutor : UpdateSingularExecutor
    {
        /// <summary>
        /// Builds a new executor on every access, so no instance is shared.
        /// </summary>
        public static DwUpdateSingularExecutor Current => new();

        public override UpdateResult Update(DataContext dataContext, IReadOnlyList<IUpdatable> updatables)
        {
            UpdateResult result = new();
            SaveContext saveContext = new();

            ModelUpdateCommand modelUpdateCommand = new ModelUpdateCommand(dataContext);

            foreach (IUpdatable item in updatables)
            {
                if (item.UpdateType == UpdateType.ModelUpdate)
                {
                    UpdateResult actionResult = new();
                    IUpdatableModel model = (IUpdatableModel)item;

                    // Skipped models still get their queued value operations applied but add
                    // nothing to the counts.
                    if (model.IgnoreSave)
                    {
                        model.PerformSetValueOperations();
                    }
                    else
                    {
                        // The model command and the follow-up SQL both run inside the try, so an
                        // error in either becomes a ModelUpdateException carrying the model's
                        // Current value; the cast assumes every ModelUpdate item is an
                        // UpdatableModel.
                        try
                        {
                            modelUpdateCommand.Execute(model);
                            actionResult = ExecuteUpdatableSql(model, dataContext, modelUpdateCommand);
                        }
                        catch (Exception ex)
                        {
                            throw new ModelUpdateException(ex.Message, ex, ((UpdatableModel)item).Current);
                        }

                        saveContext.LastDbResult = actionResult;
                        // Value operations run only after the database work succeeds, because an
                        // exception leaves the loop first.
                        model.PerformSetValueOperations();
                        // Counts from each saved model are combined into the running total
                        // returned at the end.
                        result += actionResult;
                    }
                    continue;
                }

                // Reached only for updatables that are not model updates; items before it have
                // already been sent to the database.
                throw new NotSupportedException();
            }

            return result;
        }

        public override async Task<UpdateResult> UpdateAsync(DataContext dataContext, IReadOnlyList<IUpdatable> updatables, CancellationToken cancellationToken)
        {
            UpdateResult result = new();
            SaveContext saveContext = new();

            ModelUpdateCommand modelUpdateCommand = new ModelUpdateCommand(dataContext);

            foreach (IUpdatable item in updatables)
            {
                if (item.UpdateType == UpdateType.ModelUpdate)
                {
                    UpdateResult actionResult = new();
                    IUpdatableModel model = (IUpdatableModel)item;

                    if (model.IgnoreSave)
                    {
                        model.PerformSetValueOperations();
                    }
                    else
                    {
                        try
                        {
                            await modelUpdateCommand.ExecuteAsync(model, cancellationToken);
                            actionResult = await ExecuteUpdatableSqlAsync(model, dataContext, modelUpdateCommand, cancellationToken);
                        }
                        catch (Exception ex)
                        {
                            throw new ModelUpdateException(ex.Message, ex, ((UpdatableModel)item).Current);
                        }

                        saveContext.LastDbResult = actionResult;
                        model.PerformSetValueOperations();
                        result += actionResult;
                    }
                    continue;
                }

                throw new NotSupportedException();
            }

            return result;
        }

        private UpdateResult ExecuteUpdatableSql(IUpdatableModel updatableModel, DataContext dataContext, ModelUpdateCommand modelUpdateCommand)
        {
            UpdateResult actionResult = new();
            // Seeds the result from the model command that has just executed, so this method must
            // be called after Execute on that same command.
            UpdateResult(ref actionResult, modelUpdateCommand);

            if (updatableModel is DwUpdatableModel model && model.UpdatableSql.Count > 0)
            {
                SqlUpdateCommand sqlUpdateCommand = new SqlUpdateCommand(dataContext);

                foreach (IUpdatableSql item in model.UpdatableSql)
                {
                    // One SqlUpdateCommand is reused for every statement of the model, in list
                    // order.
                    sqlUpdateCommand.Execute(item);

                    // The SQL command's counts are read only while no modification has been
                    // recorded. If the model command reported zero modified rows, the first
                    // statement is consulted. Once ModifiedCount reaches 1 or more, later
                    // statements still run but their counts are not read.
                    if (actionResult.ModifiedCount < 1)
                    {
                        UpdateResult(ref actionResult, sqlUpdateCommand);
                    }
                }
            }
            return actionResult;
        }

        private async Task<UpdateResult> ExecuteUpdatableSqlAsync(IUpdatableModel updatableModel, DataContext dataContext, ModelUpdateCommand modelUpdateCommand, CancellationToken cancellationToken)
        {
            UpdateResult actionResult = new();
            UpdateResult(ref actionResult, modelUpdateCommand);

            if (updatableModel is DwUpdatableModel model && model.UpdatableSql.Count > 0)
            {
                SqlUpdateCommand sqlUpdateCommand = new SqlUpdateCommand(dataContext);

                foreach (IUpdatableSql item in model.UpdatableSql)
                {
                    // Same sequence as the synchronous path, with the token passed to each
                    // statement.
                    await sqlUpdateCommand.ExecuteAsync(item, cancellationToken);

                    if (actionResult.ModifiedCount < 1)
                    {
                        UpdateResult(ref actionResult, sqlUpdateCommand);
                    }
                }
            }

            return actionResult;
        }
    }
}
