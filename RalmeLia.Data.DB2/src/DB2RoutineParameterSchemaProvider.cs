/*
 * Shared base for the DB2 function and procedure parameter providers. Each subclass supplies the
 * catalog query text, and this class runs it through the context's SQL executor, synchronously or
 * asynchronously, returning the rows as dynamic models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.DB2
{
    internal abstract class DB2RoutineParameterSchemaProvider : RoutineParameterSchemaProvider
    {
        protected abstract bool IsProcedure { get; }

        public DB2RoutineParameterSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }

        /// <summary>
        /// Return-type rows from the catalog query are kept rather than skipped.
        /// </summary>
        protected override bool SkipReturnParameter => false;

        protected override IList<DynamicModel> QueryParameters(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            var queryString = GetQueryString(nameInfo, helper);
            return _dataContext.SqlExecutor.Select<DynamicModel>(queryString);
        }

        protected override async Task<IList<DynamicModel>> QueryParametersAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            var queryString = GetQueryString(nameInfo, helper);
            return await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(queryString, cancellationToken);
        }

        protected abstract string GetQueryString(RoutineNameInfo nameInfo, ISqlGenerationHelper helper);
    }
}
