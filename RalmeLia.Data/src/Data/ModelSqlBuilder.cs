/*
 * Public entry point that exposes the SQL for one model type: select text or a select builder,
 * optionally for a named select, and delete text or a delete builder. Every property and method
 * creates a new ModelSelectBuilder or ModelDeleteBuilder on each call, so nothing built here is
 * cached between calls.
 */
using System;

namespace RalmeLia.Data
{
    public class ModelSqlBuilder
    {
        private readonly DataContext _context;
        private readonly Type _modelType;

        /// <summary>
        /// The constructor is private, so instances come only from GetBuilder, which fixes the
        /// model type through its type argument.
        /// </summary>
        private ModelSqlBuilder(DataContext context, Type modelType)
        {
            _context = context;
            _modelType = modelType;
        }

        public static ModelSqlBuilder GetBuilder<TModel>(DataContext context)
        {
            return new ModelSqlBuilder(context, typeof(TModel));
        }

        /// <summary>
        /// The getter builds a new query builder on every access. A caller that wants to adjust the
        /// builder should keep the returned instance in a variable.
        /// </summary>
        public ISqlQueryBuilder QueryBuilder
        {
            get
            {
                var builder = new ModelSelectBuilder(_context).GetModelQueryBuilder(_modelType);
                return builder.SqlQueryBuilder;
            }
        }

        public ISqlQueryBuilder GetQueryBuilder(string selectName = null)
        {
            var builder = new ModelSelectBuilder(_context).GetModelQueryBuilder(_modelType, selectName);
            return builder.SqlQueryBuilder;
        }

        public string QuerySql
        {
            get
            {
                return QueryBuilder.ToSqlString(_context);
            }
        }

        public string GetQuerySql(string selectName)
        {
            return GetQueryBuilder(selectName).ToSqlString(_context);
        }

        public ISqlDeleteBuilder DeleteBuilder
        {
            get
            {
                var builder = new ModelDeleteBuilder(_context, _modelType);
                return builder.GetDeleteBuilder();
            }
        }

        public string DeleteSql
        {
            get
            {
                return DeleteBuilder.ToSqlString(_context);
            }
        }
    }
}
