/*
 * Turns one model's pending change into SQL text and matching parameters on the inherited command
 * builder. BuildCommand first calls Init. Then, only for a deleted model or one that has writes,
 * it asks the provider's update SQL generator for an insert, delete or update statement chosen by
 * the model state. It records the returned result-set mapping and adds the parameters. Parameters
 * go in a fixed order: current values, original values, then output parameters. GetParameterCount
 * counts the same three groups without building anything.
 */
using System;
using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data
{
    /// <summary>
    /// 根据model的保存状态，创建insert、update、delete的sql语句
    /// </summary>
    internal class ModelCommandBuilder : CommandBuilder
    {

        public ModelCommandBuilder(DataContext dataContext)
            : base(dataContext, new CommandBuilderContext())
        {
        }

        public ModelCommandBuilder(DataContext dataContext, CommandBuilderContext builderContext)
            : base(dataContext, builderContext)
        {
        }

        /// <summary>
        /// 生成保存model的sql
        /// </summary>
        public bool BuildCommand(ModelUpdateInfo modelUpdateInfo)
        {
            // Init is called before any SQL or parameter is added for this model.
            Init();

            // A deleted model always gets SQL even with no written columns, while any other state
            // needs HasWrite. Otherwise nothing is appended and false tells the caller there is
            // nothing to save.
            if (modelUpdateInfo.ModelState == ModelState.Deleted || modelUpdateInfo.HasWrite)
            {
                // The position argument is 0 here, the same value the public BuildSql overload
                // passes.
                var resultSetMapping = BuildSql(modelUpdateInfo, 0);
                AddResultSetMapping(resultSetMapping);

                BuildParameters(modelUpdateInfo);
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 生成保存model的sql
        /// </summary>
        public ResultSetMapping BuildSql(ModelUpdateInfo modelUpdateInfo)
        {
            return BuildSql(modelUpdateInfo, 0);
        }

        /// <summary>
        /// 生成保存model的参数列表
        /// </summary>
        public void BuildParameters(ModelUpdateInfo modelUpdateInfo)
        {
            // This order sets each parameter's place in the command. For example, two
            // current-value columns, one original-value column and one output parameter give four
            // parameters in that sequence.
            BuildUseCurrentValueParameters(modelUpdateInfo);
            BuildUseOriginalValueParameters(modelUpdateInfo);
            AddOutputParameters(modelUpdateInfo);
        }


        public int GetParameterCount(ModelUpdateInfo modelUpdateInfo)
        {
            // A column flagged for both current and original values is counted in both groups,
            // adding two.
            var currentValueCount = modelUpdateInfo.ColumnModifications.Count(m => m.UseCurrentValueParameter);
            var originalValueCount = modelUpdateInfo.ColumnModifications.Count(m => m.UseOriginalValueParameter);
            // A null OutputParameters counts as zero, matching AddOutputParameters, which skips
            // null or empty collections.
            var outputCount = modelUpdateInfo.OutputParameters == null ? 0 : modelUpdateInfo.OutputParameters.Count;

            return currentValueCount + originalValueCount + outputCount;
        }
        #region private


        private ResultSetMapping BuildSql(ModelUpdateInfo modelUpdateInfo, int sqlPosition)
        {
            // A state other than NewModified, Deleted or Modified appends no SQL and returns
            // NoResultSet.
            ResultSetMapping resultSetMapping = ResultSetMapping.NoResultSet;

            var sqlGeneratotor = _dataContext.AdoDbSqlProvider.UpdateSqlGenerator;
            if (modelUpdateInfo.ModelState == ModelState.NewModified)
            {
                resultSetMapping = sqlGeneratotor.AppendInsertSql(this.SqlBuilder, modelUpdateInfo, sqlPosition);
            }
            else if (modelUpdateInfo.ModelState == ModelState.Deleted)
            {
                resultSetMapping = sqlGeneratotor.AppendDeleteSql(this.SqlBuilder, modelUpdateInfo, sqlPosition);
            }
            else if (modelUpdateInfo.ModelState == ModelState.Modified)
            {
                resultSetMapping = sqlGeneratotor.AppendUpdateSql(this.SqlBuilder, modelUpdateInfo, sqlPosition);
            }

            return resultSetMapping;
        }

        private void AddOutputParameters(ModelUpdateInfo modelUpdateInfo)
        {
            if (modelUpdateInfo.OutputParameters?.Count > 0)
            {
                foreach (var kvp in modelUpdateInfo.OutputParameters)
                {
                    // Output parameters keep the key's own ParameterName without passing it
                    // through GenerateParameterName, and they get an empty type name. Casting the
                    // key to AdoDbParameter throws InvalidCastException for any other key type.
                    AddParameter(kvp.Key.ParameterName, kvp.Key.Value, kvp.Key.ClrType, kvp.Key.Direction, string.Empty, ((AdoDbParameter)kvp.Key).ValueConverter);
                }
            }
        }

        private void BuildUseCurrentValueParameters(ModelUpdateInfo modelUpdateInfo)
        {
            var sqlHelper = _dataContext.AdoDbSqlProvider.SqlGenerationHelper;

            foreach (var m in modelUpdateInfo.ColumnModifications.Where(m => m.UseCurrentValueParameter))
            {
                // The column's parameter name is turned into the provider's form by
                // GenerateParameterName before it is added as an input parameter.
                var parameterName = sqlHelper.GenerateParameterName(m.ParameterName);
                AddParameter(parameterName, m.CurrentValue, m.Property.DataType, System.Data.ParameterDirection.Input, m.Property.TypeName, m.Property.ValueConverter);
            }
        }

        private void BuildUseOriginalValueParameters(ModelUpdateInfo modelUpdateInfo)
        {
            var sqlHelper = _dataContext.AdoDbSqlProvider.SqlGenerationHelper;

            foreach (var m in modelUpdateInfo.ColumnModifications.Where(m => m.UseOriginalValueParameter))
            {
                // Original values are bound under OriginalParameterName, so a column can carry
                // both its current and original value as separate parameters.
                var originalParameterName = sqlHelper.GenerateParameterName(m.OriginalParameterName);
                AddParameter(originalParameterName, m.OriginalValue, m.Property.DataType, System.Data.ParameterDirection.Input, m.Property.TypeName, m.Property.ValueConverter);
            }
        }



        #endregion


    }
}
