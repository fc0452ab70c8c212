/*
 * Saves a list of updatables in batches, keeping them in list order. Ordinary models that are not
 * marked IgnoreSave pile up in a shared batch. A DwUpdatableModel that is not ignored and carries
 * UpdatableSql first flushes the pending batch and then runs alone. Each batch gets a fresh
 * BatchUpdateCommand, and its counts are added into one running UpdateResult. The synchronous and
 * asynchronous paths follow the same steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal class DwUpdateBatchExecutor : UpdateBatchExecutor
    {
        // Properties and Indexer(Declaration)
        public static new DwUpdateBatchExecutor Current => new DwUpdateBatchExecutor();

        public override UpdateResult Update(DataContext dataContext, IReadOnlyList<IUpdatable> updatables)
        {
            var updateResult = new UpdateResult();
            var updateableBatch = new List<IUpdatable>();

            foreach (var updatable in updatables)
            {
                // Flushing before the SQL-bearing model keeps save order; for A, B, D, C with D
                // such a model, the batches are [A, B], [D], [C].
                if (updatable is DallaVo.Data.DwUpdatableModel dwUpdateable && dwUpdateable.IgnoreSave == false && dwUpdateable.UpdatableSql.Count > 0)
                {
                    if (0 < updateableBatch.Count)
                    {
                        updateResult = UpdateBatch(dataContext, updateResult, updateableBatch);
                        updateableBatch.Clear();
                    }

                    updateableBatch.Add(dwUpdateable); updateResult = UpdateBatch(dataContext, updateResult, updateableBatch);
                    updateableBatch.Clear();
                }
                else if (((IUpdatableModel)updatable).IgnoreSave == false)
                {
                    updateableBatch.Add(updatable);
                }
            }

            // Flushes trailing items; an empty batch returns the result unchanged, so this call is
            // harmless when nothing is pending.
            updateResult = UpdateBatch(dataContext, updateResult, updateableBatch);
            return updateResult;
        }

        public override async Task<UpdateResult> UpdateAsync(DataContext dataContext, IReadOnlyList<IUpdatable> updatables, CancellationToken cancellationToken)
        {
            var updateResult = new UpdateResult();
            var updateableBatch = new List<IUpdatable>();

            foreach (var updatable in updatables)
            {
                // Same grouping rule as Update, with each batch awaited in turn under the same
                // token.
                if (updatable is DallaVo.Data.DwUpdatableModel dwUpdateable && dwUpdateable.IgnoreSave == false && dwUpdateable.UpdatableSql.Count > 0)
                {
                    if (0 < updateableBatch.Count)
                    {
                        updateResult = await UpdateBatchAsync(dataContext, updateResult, updateableBatch, cancellationToken);
                        updateableBatch.Clear();
                    }

                    updateableBatch.Add(updatable);
                    updateResult = await UpdateBatchAsync(dataContext, updateResult, updateableBatch, cancellationToken);
                    updateableBatch.Clear();
                }
                else if (((IUpdatableModel)updatable).IgnoreSave == false)
                {
                    updateableBatch.Add(updatable);
                }
            }

            updateResult = await UpdateBatchAsync(dataContext, updateResult, updateableBatch, cancellationToken);
            return updateResult;
        }

        private UpdateResult UpdateBatch(DataContext dataContext, UpdateResult result, IReadOnlyList<IUpdatable> updatables)
        {
            // Returning early lets callers flush without checking for pending items first.
            if (updatables.Count == 0)
            {
                return result;
            }

            var batchUpdateCommand = new BatchUpdateCommand(dataContext);
            batchUpdateCommand.Execute(updatables);

            var tempResult = new UpdateResult();
            // tempResult is filled here, before the SQL statements run, so its AffectedCount
            // covers only the model pass.
            UpdateResult(ref tempResult, batchUpdateCommand);

            // 단건 업데이트일 경우 Sql 테이블 입력 처리
            if (updatables.Count == 1)
            {
                // Given the grouping in Update, only a single-item batch can hold a
                // DwUpdatableModel with SQL.
                if (updatables[0] is DallaVo.Data.DwUpdatableModel dwUpdateable && dwUpdateable.UpdatableSql.Count > 0)
                {
                    batchUpdateCommand.Execute(dwUpdateable.UpdatableSql);

                    // SqlPerformer 에서 AffectedCount가 Master 연산의 횟수만 잡는 문제가 있음 (Master 연산 시 Child는 AffectedCount가 증가 안함)
                    // 그래서 Modified Count에 따라 따로 처리 필요함
                    if (tempResult.AffectedCount < 1 && batchUpdateCommand.ModifiedCount > 0)
                    {
                        // For example, a model pass with AffectedCount 0 followed by SQL that
                        // modifies 3 rows records ModifiedCount 1, so the model is counted once.
                        tempResult.ModifiedCount = 1;
                    }
                }
            }

            // Adds this batch's counts onto the totals from earlier batches.
            result += tempResult;

            return result;
        }

        private async Task<UpdateResult> UpdateBatchAsync(DataContext dataContext, UpdateResult result, IReadOnlyList<IUpdatable> updatables, CancellationToken cancellationToken)
        {
            if (updatables.Count == 0)
            {
                return result;
            }

            var batchUpdateCommand = new BatchUpdateCommand(dataContext);
            // The model pass is awaited before tempResult is read.
            await batchUpdateCommand.ExecuteAsync(updatables, cancellationToken);

            var tempResult = new UpdateResult();
            UpdateResult(ref tempResult, batchUpdateCommand);

            // 단건 업데이트일 경우 Sql 테이블 입력 처리
            if (updatables.Count == 1)
            {
                if (updatables[0] is DallaVo.Data.DwUpdatableModel dwUpdateable && dwUpdateable.UpdatableSql.Count > 0)
                {
                    // Runs on the same command as the model pass, so its ModifiedCount is checked
                    // right below.
                    await batchUpdateCommand.ExecuteAsync(dwUpdateable.UpdatableSql, cancellationToken);

                    // SqlPerformer 에서 AffectedCount가 Master 연산의 횟수만 잡는 문제가 있음 (Master 연산 시 Child는 AffectedCount가 증가 안함)
                    // 그래서 Modified Count에 따라 따로 처리 필요함
                    if (tempResult.AffectedCount < 1 && batchUpdateCommand.ModifiedCount > 0)
                    {
                        tempResult.ModifiedCount = 1;
                    }
                }
            }

            result += tempResult;
            return result;
        }
    }
}
