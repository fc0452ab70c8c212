/*
 * Splits a list of updatables into batches of SQL text and parameters, starting a new batch
 * whenever the configured parameter limit would be passed. BuildCommand keeps the batch being
 * filled in a BuilderResult and routes each updatable by its UpdateType to BuildModelUpdatable or
 * BuildSqlUpdatable. Both check IsParameterExceedLimit before appending and call Reset on
 * overflow. The returned list holds every distinct batch in the order it was started.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class BatchCommandBuilder
    {
        /// <summary>
        /// Holds the batch being filled. Both builders are built over the CommandBuilderContext
        /// that the BatchCommandBuilderResult reads, so what they write shows up in that result.
        /// Reset replaces these four together but keeps the name generators, so parameter names
        /// keep counting across batches within one BuildCommand call.
        /// </summary>
        class BuilderResult
        {
            public IUpdatable Updatable { get; set; }
            public BatchCommandBuilderResult BatchCommandBuilderResult { get; set; }
            public CommandBuilderContext CommandBuilderContext { get; set; }
            public ModelCommandBuilder ModelCommandBuilder { get; set; }
            public SqlCommandBuilder SqlCommandBuilder { get; set; }
            public ParameterNameGenerator NameGeneratorForSql { get; set; }
            public ParameterNameGenerator NameGeneratorForModel { get; set; }

            public void Reset(DataContext dataContext)
            {
                CommandBuilderContext = new CommandBuilderContext();
                BatchCommandBuilderResult = new BatchCommandBuilderResult(CommandBuilderContext);
                ModelCommandBuilder = new ModelCommandBuilder(dataContext, CommandBuilderContext);
                SqlCommandBuilder = new SqlCommandBuilder(dataContext, CommandBuilderContext);
            }
        }

        private readonly DataContext _dataContext;

        public BatchCommandBuilder(DataContext dataContext)
        {
            this._dataContext = dataContext;
        }

        public IReadOnlyList<BatchCommandBuilderResult> BuildCommand(IReadOnlyList<IUpdatable> updatables)
        {
            BuilderResult builderResult = new BuilderResult();
            builderResult.CommandBuilderContext = new CommandBuilderContext();
            builderResult.BatchCommandBuilderResult = new BatchCommandBuilderResult(builderResult.CommandBuilderContext);
            builderResult.NameGeneratorForModel = new ParameterNameGenerator("p_model");
            builderResult.NameGeneratorForSql = new ParameterNameGenerator("p_sql_");
            builderResult.ModelCommandBuilder = new ModelCommandBuilder(_dataContext, builderResult.CommandBuilderContext);
            builderResult.SqlCommandBuilder = new SqlCommandBuilder(_dataContext, builderResult.CommandBuilderContext);

            var batchCommandBuilderResults = new List<BatchCommandBuilderResult>();
            // The first batch is listed before any work, so empty input still returns one result
            // with blank SQL, and this batch stays empty if the first updatable triggers a reset;
            // the executor skips blank SQL.
            batchCommandBuilderResults.Add(builderResult.BatchCommandBuilderResult);

            foreach (var updatable in updatables)
            {
                builderResult.Updatable = updatable;
                if (updatable.UpdateType == UpdateType.ModelUpdate)
                {
                    BuildModelUpdatable(builderResult);
                }
                else
                {
                    BuildSqlUpdatable(builderResult);
                }

                // After a Reset the holder points at a new result; Contains compares references
                // here, so each new batch is added once and in order.
                if (!batchCommandBuilderResults.Contains(builderResult.BatchCommandBuilderResult))
                {
                    batchCommandBuilderResults.Add(builderResult.BatchCommandBuilderResult);
                }
            }

            return batchCommandBuilderResults;
        }

        private void BuildModelUpdatable(BuilderResult builderResult)
        {
            ModelUpdateInfo modelUpdateInfo = null;

            var model = (UpdatableModel)builderResult.Updatable;
            modelUpdateInfo = new ModelUpdateInfo(
                model.ModelMeta.MappedTable,
                model.ModelMeta.MappedSchema,
                model,
                builderResult.NameGeneratorForModel.GenerateNext,
                ((DataContextOptions)_dataContext.ContextOptions).DisableBind);

            // A NewModified or Modified model whose HasWrite is false returns early, producing no
            // SQL, no parameters and no UpdatableInfo.
            if (modelUpdateInfo.ModelState == ModelState.NewModified || modelUpdateInfo.ModelState == ModelState.Modified)
            {
                if (!modelUpdateInfo.HasWrite)
                {
                    return;
                }
            }

            //parameter count
            var parameterCount = builderResult.ModelCommandBuilder.GetParameterCount(modelUpdateInfo);
            // The count is checked before SQL is built, so all parameters of one updatable land in
            // the same batch; one that alone exceeds the limit still goes into a fresh batch.
            if (IsParameterExceedLimit(builderResult.BatchCommandBuilderResult, parameterCount))
            {
                builderResult.Reset(_dataContext);
            }

            var resultSetMapping = builderResult.ModelCommandBuilder.BuildSql(modelUpdateInfo);
            builderResult.ModelCommandBuilder.BuildParameters(modelUpdateInfo);

            builderResult.BatchCommandBuilderResult.AddUpdatable(builderResult.Updatable,
                modelUpdateInfo, resultSetMapping);
        }

        private void BuildSqlUpdatable(BuilderResult builderResult)
        {
            SqlSyntaxParser sqlSyntaxParser = null;

            // The parser is built before the limit check because its parameter count decides the
            // split, and it is then reused by BuildCommand even when Reset has replaced the
            // builder.
            sqlSyntaxParser = builderResult.SqlCommandBuilder.GetSqlParser((IUpdatableSql)builderResult.Updatable,
                builderResult.NameGeneratorForSql.GenerateNext);

            int parameterCount = sqlSyntaxParser.SqlParameters.Count;

            if (IsParameterExceedLimit(builderResult.BatchCommandBuilderResult, parameterCount))
            {
                builderResult.Reset(_dataContext);
            }

            var resultSetMapping = builderResult.SqlCommandBuilder.BuildCommand((IUpdatableSql)builderResult.Updatable,
                sqlSyntaxParser,
                builderResult.NameGeneratorForSql.GenerateNext);

            builderResult.BatchCommandBuilderResult.AddUpdatable(builderResult.Updatable,
                null, resultSetMapping);
        }

        private bool IsParameterExceedLimit(BatchCommandBuilderResult batchCommandBuilder, int parameterCount)
        {
            // Only DataContextOptions carry a limit; any other options type never splits.
            if (_dataContext.ContextOptions is DataContextOptions dataContextOptions)
            {
                var maxParameterCount = dataContextOptions.MaxParameterCountWhenBatchExecuting;
                var nextCount = batchCommandBuilder.AdoDbParameters.Count + parameterCount;

                // A limit of zero or less disables splitting. Example: limit 2100, batch holding
                // 2090, updatable needing 15 gives 2105 > 2100, so a new batch starts; needing 10
                // gives exactly 2100 and stays.
                if (maxParameterCount > 0 && nextCount > maxParameterCount)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
