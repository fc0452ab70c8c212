using System.Collections.Generic;
using RalmeLia.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System;

namespace DallaVo.Data
{
    /// <summary>
    /// Saves models through the procedures or functions declared for insert, update and delete, one
    /// call per model.
    /// </summary>
    internal class ProcedureUpdateExecutor
    {
        public static ProcedureUpdateExecutor Current => new();

        public UpdateResult Update(DataContext adoDbContext, IReadOnlyList<IUpdatableModel> updateableModels, ProcedureUpdateOptions options)
        {
            UpdateResult result = new();

            foreach (var updateModel in updateableModels)
            {
                // A provider is requested for each model rather than once for the loop.
                var provider = adoDbContext.AdoDbProviderFactory.GetAdoDbProvider();

                //execute main proc or function
                string sqlText = options.Procedures[updateModel.ModelState].ToSqlString(adoDbContext);
                var parameters = options.GetParameters(updateModel, adoDbContext);

                provider.ExecuteSqlProcedureCommand(sqlText, parameters);

                //set output parameters value to current entity
                var arguments = options.ArgStrategies[updateModel.ModelState];
                // Output values must be copied before the follow-up SQL runs, so later statements
                // see keys the procedure generated.
                SetValueForOutputColumn(parameters, arguments, updateModel, adoDbContext.AdoDbSqlProvider.SqlGenerationHelper);

                //consume result
                ConsumeResult(updateModel.ModelState, result);

                //execute secondary update commands
                if (updateModel is DwUpdatableModel model && model.UpdatableSql.Count > 0)
                {
                    // The returned counts are not added, so follow-up SQL never changes this
                    // method's result.
                    DwUpdateSingularExecutor.Current.Update(adoDbContext, model.UpdatableSql);
                }
            }

            return result;
        }

        public async Task<UpdateResult> UpdateAsync(DataContext adoDbContext, IReadOnlyList<IUpdatableModel> updateableModels, ProcedureUpdateOptions options, CancellationToken cancellationToken = default)
        {
            UpdateResult result = new();

            foreach (var updateModel in updateableModels)
            {
                var provider = adoDbContext.AdoDbProviderFactory.GetAdoDbProvider();

                //execute main proc or function
                string sqlText = options.Procedures[updateModel.ModelState].ToSqlString(adoDbContext);
                var parameters = await options.GetParametersAsync(updateModel, adoDbContext, cancellationToken);

                await provider.ExecuteSqlProcedureCommandAsync(sqlText, parameters, cancellationToken);

                //set output parameters value to current entity
                var arguments = options.ArgStrategies[updateModel.ModelState];
                SetValueForOutputColumn(parameters, arguments, updateModel, adoDbContext.AdoDbSqlProvider.SqlGenerationHelper);

                //execute secondary update commands
                if (updateModel is DwUpdatableModel model && model.UpdatableSql.Count > 0)
                {
                    await DwUpdateSingularExecutor.Current.UpdateAsync(adoDbContext, model.UpdatableSql, cancellationToken);
                }

                // Unlike the sync path, the count is taken after the follow-up SQL, so it is
                // skipped when that SQL throws.
                ConsumeResult(updateModel.ModelState, result);
            }

            return result;
        }

        /// <summary>
        /// Set value for output parameter
        /// </summary>
        /// <param name="parameters">parameters return from database's procedure or function</param>
        /// <param name="arguments">pb proecdure or function arguements</param>
        /// <param name="updatableModel">the entity to which the parameter value is set</param>
        /// <param name="helper">the provider's helper that built the parameter names</param>
        private void SetValueForOutputColumn(IReadOnlyList<IAdoDbParameter> parameters, IReadOnlyDictionary<string, IDwReadOnlyArgument> arguments, IUpdatableModel updatableModel, ISqlGenerationHelper helper)
        {
            // Takes every argument whose direction is not plain Input, including Output,
            // InputOutput and ReturnValue.
            var unusedArguments = arguments.Where(m => m.Value.Direction != System.Data.ParameterDirection.Input).ToList();

            if (updatableModel is UpdatableModel model && unusedArguments.Count > 0)
            {
                foreach (var argument in unusedArguments)
                {
                    // Only POCO properties are matched, by mapped column name, ignoring case;
                    // arguments with no matching property are skipped.
                    var prop = model.ModelMeta.Properties.FirstOrDefault(m => m is PocoPropertyMeta pm && pm.MappedColumn.Equals(argument.Value.ColumnName, StringComparison.OrdinalIgnoreCase));

                    if (prop is not null)
                    {
                        // Matched by the parameter name the helper builds from the argument name,
                        // ignoring case; a missing database parameter leaves the property unchanged.
                        var parameter = parameters.FirstOrDefault(m => m.Direction != System.Data.ParameterDirection.Input && m.ParameterName.Equals(helper.GenerateParameterName(argument.Key), StringComparison.OrdinalIgnoreCase));
                        if (parameter is not null)
                        {
                            model.SetPropertyValue(prop, parameter.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// consume update or delete result
        /// </summary>
        private void ConsumeResult(ModelState modelState, UpdateResult result)
        {
            // Unchanged and plain New states add nothing to any count.
            if (modelState == ModelState.NewModified)
            {
                result.InsertedCount++;
            }
            else if (modelState == ModelState.Modified)
            {
                result.ModifiedCount++;
            }
            else if (modelState == ModelState.Deleted)
            {
                result.DeletedCount++;
            }
        }
    }
}
