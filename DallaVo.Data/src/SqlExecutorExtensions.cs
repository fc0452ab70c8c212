/*
 * Obsolete extension methods that run a query through an ISqlExecutor and wrap the resulting rows
 * in an IModelStore. Each public SelectToStore overload produces SQL text and bound parameters in
 * its own way: from the model type's generated query, from parsed SQL text, or from an
 * ISqlQueryBuilder. All of them end in the private overload, which opens the current connection,
 * executes, reads every row and closes the connection. SelectProcedureToStore follows the same
 * open, execute and close pattern for a procedure, and CreateModelStore picks a store factory by
 * model type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    public static class SqlExecutorExtensions
    {
        [Obsolete("SelectToStore method is deprecated.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IModelStore<TModel> SelectToStore<TModel>(this ISqlExecutor sqlExecutor, params object[] parameters)
        {
            // The query is generated from TModel's type; the positional values are then bound to
            // that query's SQL parameters.
            var queryBuilder = new ModelSelectBuilder(sqlExecutor.DataContext).GetModelQueryBuilder(typeof(TModel));
            var sqlParameters = queryBuilder.GetSqlParameters();

            return SelectToStore<TModel>(sqlExecutor,
                queryBuilder.SqlQueryBuilder.ToSqlString(sqlExecutor.DataContext),
                ModelParameterHelper.BindParameters(sqlExecutor.DataContext, sqlParameters, parameters));
        }

        [Obsolete("SelectToStore method is deprecated.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IModelStore<TModel> SelectToStore<TModel>(this ISqlExecutor sqlExecutor, string sqlText, params object[] parameters)
        {
            var sqlSyntaxParser = new SqlSyntaxParser(sqlExecutor.DataContext.AdoDbSqlProvider.SqlGenerationHelper,
                sqlExecutor.DataContext.AdoDbSqlProvider.TypeMapper);
            // Parsing yields the statement that is actually run and the parameters found in the
            // text; the caller's values are matched to those parameters.
            sqlSyntaxParser.Parse(sqlText, null);

            var adoDbParameters =
                ParamValue.ConvertParameters(
                    sqlExecutor.DataContext.AdoDbSqlProvider.SqlGenerationHelper,
                    sqlSyntaxParser.SqlParameters,
                    parameters);

            return SelectToStore<TModel>(sqlExecutor, sqlSyntaxParser.SqlStatement, adoDbParameters);
        }

        [Obsolete("SelectToStore method is deprecated.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IModelStore<TModel> SelectToStore<TModel>(this ISqlExecutor sqlExecutor, ISqlQueryBuilder queryBuilder,
            params object[] parameters)
        {
            // The builder's UsedParameters supply the parameter list that the positional values
            // are bound against.
            var sqlText = queryBuilder.ToSqlString(sqlExecutor.DataContext);

            return SelectToStore<TModel>(sqlExecutor, sqlText,
                ModelParameterHelper.BindParameters(sqlExecutor.DataContext,
                    queryBuilder.UsedParameters.Values.ToList(), parameters));
        }

        private static IModelStore<TModel> SelectToStore<TModel>(ISqlExecutor sqlExecutor, string sqlText,
            IEnumerable<IAdoDbParameter> parameters)
        {
            // Opened before execution; the finally block closes it on both success and failure.
            sqlExecutor.DataContext.CurrentConnection.Open();

            try
            {
                var adoDbResultSet =
                    sqlExecutor.DataContext.AdoDbProviderFactory.GetAdoDbProvider().ExecuteSqlQuery<TModel>(sqlText,
                        parameters);

                // ToList reads all rows here, before the finally block closes the connection.
                return CreateModelStore(adoDbResultSet.ToList(), adoDbResultSet.ModelFactory);
            }
            catch
            {
                throw;
            }
            finally
            {
                sqlExecutor.DataContext.CurrentConnection.Close();
            }
        }

        [Obsolete("SelectProcedureToStore method is deprecated.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IModelStore<TModel> SelectProcedureToStore<TModel>(this ISqlExecutor sqlExecutor, string sqlText, params object[] parameters)
        {
            // Procedure parameters are built from the procedure text and the context before the
            // connection is opened.
            var adoDbParameters = ParamValue.CreateProcedureParameters(sqlText, sqlExecutor.DataContext, parameters);

            sqlExecutor.DataContext.CurrentConnection.Open();

            try
            {
                var adoDbResultSet =
                    sqlExecutor.DataContext.AdoDbProviderFactory.GetAdoDbProvider()
                        .ExecuteSqlProcedure<TModel>(sqlText, adoDbParameters);

                // All rows are read into a list while the connection is still open.
                return CreateModelStore(adoDbResultSet.ToList(), adoDbResultSet.ModelFactory);
            }
            catch
            {
                throw;
            }
            finally
            {
                sqlExecutor.DataContext.CurrentConnection.Close();
            }
        }

        private static IModelStore<TModel> CreateModelStore<TModel>(IList<TModel> modelList,
            IModelFactory<TModel> modelFactory, ChangeTrackingStrategy trackingStrategy = default)
        {
            return ModelStoreFactoryFactory.CreateModelStoreFactory(typeof(TModel))
                .Create<TModel>(modelList, modelFactory, trackingStrategy);
        }
    }
}
