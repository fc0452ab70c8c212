/*
 * Runs the batches built by BatchCommandBuilder on the context's connection and feeds each batch's
 * results back to its updatables. Execute and ExecuteAsync follow the same path: InitCommand, open
 * the connection, build batches, then for each batch with non-blank SQL wrap it in the provider's
 * SqlBegin and SqlEnd, execute it with its parameters, pass the visitor to ConsumeResults and
 * dispose it. The connection is closed in finally whether or not a batch fails.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal class BatchUpdateCommand : UpdateCommand
    {
        public BatchUpdateCommand(DataContext dataContext) : base(dataContext)
        {
        }

        public IAdoDbDataVisitor Execute(IReadOnlyList<IUpdatable> updatables)
        {
            InitCommand();

            _dataContext.CurrentConnection.Open();
            IAdoDbDataVisitor result = null;
            try
            {
                var batchCommandBuilder = new BatchCommandBuilder(_dataContext);
                var commands = batchCommandBuilder.BuildCommand(updatables);
                foreach (var command in commands)
                {
                    // Blank batches, such as an initial batch left empty or one whose updatables
                    // all produced nothing, are skipped without a round trip.
                    if (!string.IsNullOrWhiteSpace(command.BuiltSql))
                    {
                        var sql = _dataContext.AdoDbSqlProvider.SqlGenerationHelper.SqlBegin + command.BuiltSql + _dataContext.AdoDbSqlProvider.SqlGenerationHelper.SqlEnd;
                        result = _adoDbProvider.ExecuteSqlQuery(sql, command.AdoDbParameters);
                        ConsumeResults(command, result);
                        result?.Dispose();
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                result?.Dispose();
                _dataContext?.CurrentConnection?.Close();
            }
            // The returned value is the visitor of the last executed batch, on which Dispose has
            // already been called, or null when no batch ran.
            return result;
        }

        public async Task<IAdoDbDataVisitor> ExecuteAsync(IReadOnlyList<IUpdatable> updatables, CancellationToken cancellationToken)
        {
            InitCommand();

            await _dataContext.CurrentConnection.OpenAsync(cancellationToken);
            IAdoDbDataVisitor result = null;
            try
            {
                var batchCommandBuilder = new BatchCommandBuilder(_dataContext);
                var commands = batchCommandBuilder.BuildCommand(updatables);
                foreach (var command in commands)
                {
                    if (!string.IsNullOrWhiteSpace(command.BuiltSql))
                    {
                        var sql = _dataContext.AdoDbSqlProvider.SqlGenerationHelper.SqlBegin + command.BuiltSql + _dataContext.AdoDbSqlProvider.SqlGenerationHelper.SqlEnd;
                        result = await _adoDbProvider.ExecuteSqlQueryAsync(sql, command.AdoDbParameters, cancellationToken);
                        ConsumeResults(command, result);
                        if (result != null)
                        {
                            await result.DisposeAsync();
                        }
                    }
                }

            }
            catch
            {
                throw;
            }
            finally
            {
                if (result != null)
                {
                    await result.DisposeAsync();
                }

                if (_dataContext != null && _dataContext.CurrentConnection != null)
                {
                    await _dataContext.CurrentConnection.CloseAsync();
                }
            }
            return result;
        }

        /// <summary>
        /// Walks the batch's updatables in the order they were added: model updates are consumed
        /// through their ModelUpdateInfo, SQL updates through the IUpdatableSql itself. The visitor
        /// moves to the next result set only after an updatable whose mapping is not NoResultSet,
        /// so the SQL must emit result sets in the same order as the updatables, and updatables
        /// without one consume none.
        /// </summary>
        private void ConsumeResults(BatchCommandBuilderResult commandBuilderResult, IAdoDbDataVisitor dataVisitor)
        {
            foreach (var updatable in commandBuilderResult.Updatables)
            {
                if (updatable.Updatable.UpdateType == UpdateType.ModelUpdate)
                {
                    ConsumeResult(updatable.ModelUpdateInfo, updatable.ResultSetMapping, dataVisitor);
                }
                else
                {
                    ConsumeResult((IUpdatableSql)updatable.Updatable, updatable.ResultSetMapping, dataVisitor);
                }

                if (updatable.ResultSetMapping != ResultSetMapping.NoResultSet)
                {
                    dataVisitor.NextResult();
                }
            }
        }
    }
}
