/*
 * Gives a chainable query API for one model type by forwarding every call to one SQL query builder
 * resolved for TModel, and to a loader created over that same builder. Condition methods record a
 * clause on the builder and return this object, so filters are set first and a Load method is
 * called last. Where calls go straight to the builder, while AndWhere and OrWhere calls first go
 * through its AsWhere view. The object keeps no other state, so all calls on one instance act on
 * the same builder.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal class QueryBuilder<TModel> : IQueryBuilder<TModel>
    {
        /// <summary>
        /// Built in the constructor with the same builder instance that the condition methods
        /// change; every Load call in this class is delegated here.
        /// </summary>
        private readonly ISqlBuilderLoader<TModel> _loader;
        /// <summary>
        /// The query builder for TModel; every Where, AndWhere, OrWhere and RemoveWhere call in
        /// this class is applied to this one instance.
        /// </summary>
        private readonly ISqlQueryBuilder _queryBuilder;

        /// <summary>
        /// When removeWhereCluase is true, RemoveWhere runs once here, before any condition can be
        /// added through this object.
        /// </summary>
        public QueryBuilder(DataContext context, bool removeWhereCluase)
        {
            ModelSelectBuilder mModelSelectBuilder = new(context);
            // The second argument is passed as null, and only the SqlQueryBuilder of the returned
            // model query builder is kept.
            _queryBuilder = mModelSelectBuilder.GetModelQueryBuilder(typeof(TModel), null)
                .SqlQueryBuilder;
            // The loader is handed the same reference stored in _queryBuilder, so later condition
            // calls and the RemoveWhere below act on the builder the loader was given.
            _loader = new SqlBuilderLoader<TModel>(context, _queryBuilder);

            // Runs after the loader is created, but on the shared builder instance, not on a
            // separate one.
            if (removeWhereCluase)
            {
                _queryBuilder.RemoveWhere();
            }
        }

        #region "I Q U E R Y  B U I L D E R"

        /// <summary>
        /// Parameters are passed through unchanged; when none are given, C# supplies an empty array
        /// for the params parameter, not null.
        /// </summary>
        public ILoadable<TModel> Load(params object[] parameters)
        {
            return _loader.Load(parameters);
        }

        /// <summary>
        /// Passes Array.Empty&lt;object&gt;() so the loader gets an empty parameter list rather
        /// than null; a call with only a token binds here, not to the params overload.
        /// </summary>
        public Task<ILoadable<TModel>> LoadAsync(CancellationToken cancellationToken)
        {
            return _loader.LoadAsync(Array.Empty<object>(), cancellationToken);
        }

        public Task<ILoadable<TModel>> LoadAsync(object[] parameters, CancellationToken cancellationToken)
        {
            return _loader.LoadAsync(parameters, cancellationToken);
        }

        /// <summary>
        /// Forwards to the loader overload without a token; LoadAsync(a, b) with plain values lands
        /// here through the expanded params form.
        /// </summary>
        public Task<ILoadable<TModel>> LoadAsync(params object[] parameters)
        {
            return _loader.LoadAsync(parameters);
        }

        /// <summary>
        /// Loads wiith a specific parameter
        /// </summary>
        /// <param name="currentIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public ILoadable<TModel> LoadByPage(int currentIndex, int pageSize,
            params object[] parameters)
        {
            // currentIndex and pageSize are not checked in this class; how they map to rows is
            // decided by the loader.
            return _loader.LoadByPage(currentIndex, pageSize, parameters);
        }

        /// <summary>
        /// Loads wiith a specific parameter
        /// </summary>
        /// <param name="currentIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadByPageAsync(int currentIndex, int pageSize,
            CancellationToken cancellationToken)
        {
            // Sends an empty parameter array, e.g. LoadByPageAsync(2, 20, token) reaches the
            // loader as (2, 20, an empty array, token).
            return _loader.LoadByPageAsync(currentIndex, pageSize, Array.Empty<object>(),
                cancellationToken);
        }

        /// <summary>
        /// Loads wiith a specific parameter
        /// </summary>
        /// <param name="currentIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadByPageAsync(int currentIndex, int pageSize,
            params object[] parameters)
        {
            return _loader.LoadByPageAsync(currentIndex, pageSize, parameters);
        }

        /// <summary>
        /// Loads wiith a specific parameter
        /// </summary>
        /// <param name="currentIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="parameters"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadByPageAsync(int currentIndex, int pageSize,
            object[] parameters, CancellationToken cancellationToken)
        {
            // All four values reach the loader exactly as given.
            return _loader.LoadByPageAsync(currentIndex, pageSize, parameters,
                cancellationToken);
        }

        #endregion

        #region "I Q U E R Y W H E R E  A N D O R  B U I L D E R "

        /// <summary>
        /// The AndWhere overloads differ only in the right-hand side, which is an ISqlParameter, a
        /// string, a nested ISqlBuilder, or a whole ISqlWhereCondition; the operator overloads add
        /// an explicit SqlBinaryOperator.
        /// </summary>
        public IQueryAndOrBuilder<TModel> AndWhere(string left, ISqlParameter parameter)
        {
            // Goes through AsWhere() before adding, unlike the Where methods, which call the
            // builder directly; returning this lets calls chain, e.g.
            // Where(x).AndWhere(y).OrWhere(z) all land on one builder.
            _queryBuilder.AsWhere().AndWhere(left, parameter);
            return this;
        }

        public IQueryAndOrBuilder<TModel> AndWhere(string left, SqlBinaryOperator sqlOperator,
            ISqlParameter parameter)
        {
            _queryBuilder.AsWhere().AndWhere(left, sqlOperator, parameter);
            return this;
        }

        public IQueryAndOrBuilder<TModel> AndWhere(string left, string right)
        {
            _queryBuilder.AsWhere().AndWhere(left, right);
            return this;
        }

        public IQueryAndOrBuilder<TModel> AndWhere(string left, SqlBinaryOperator sqlOperator,
            string right)
        {
            _queryBuilder.AsWhere().AndWhere(left, sqlOperator, right);
            return this;
        }

        public IQueryAndOrBuilder<TModel> AndWhere(string left, ISqlBuilder sqlBuilder)
        {
            _queryBuilder.AsWhere().AndWhere(left, sqlBuilder);
            return this;
        }

        public IQueryAndOrBuilder<TModel> AndWhere(string left, SqlBinaryOperator sqlOperator,
            ISqlBuilder sqlBuilder)
        {
            _queryBuilder.AsWhere().AndWhere(left, sqlOperator, sqlBuilder);
            return this;
        }

        public IQueryAndOrBuilder<TModel> AndWhere(ISqlWhereCondition condition)
        {
            _queryBuilder.AsWhere().AndWhere(condition);
            return this;
        }

        /// <summary>
        /// The Exists and NotExists variants take a whole subquery builder and no left-hand
        /// expression.
        /// </summary>
        public IQueryAndOrBuilder<TModel> AndWhereExists(ISqlBuilder sqlBuilder)
        {
            _queryBuilder.AsWhere().AndWhereExists(sqlBuilder);
            return this;
        }

        /// <summary>
        /// The null checks take only the left expression and no parameter or value.
        /// </summary>
        public IQueryAndOrBuilder<TModel> AndWhereIsNotNull(string left)
        {
            _queryBuilder.AsWhere().AndWhereIsNotNull(left);
            return this;
        }

        public IQueryAndOrBuilder<TModel> AndWhereIsNull(string left)
        {
            _queryBuilder.AsWhere().AndWhereIsNull(left);
            return this;
        }

        public IQueryAndOrBuilder<TModel> AndWhereNotExists(ISqlBuilder sqlBuilder)
        {
            _queryBuilder.AsWhere().AndWhereNotExists(sqlBuilder);
            return this;
        }

        /// <summary>
        /// The clause text goes to the builder as written, with its parameters passed alongside; if
        /// none are given, the array is empty rather than null.
        /// </summary>
        public IQueryAndOrBuilder<TModel> AndWhereRaw(string clause,
            params ISqlParameter[] parameters)
        {
            _queryBuilder.AsWhere().AndWhereRaw(clause, parameters);
            return this;
        }

        /// <summary>
        /// The Value variants take a plain object instead of an ISqlParameter; how it is bound is
        /// up to the builder.
        /// </summary>
        public IQueryAndOrBuilder<TModel> AndWhereValue(string left, object value)
        {
            _queryBuilder.AsWhere().AndWhereValue(left, value);
            return this;
        }

        public IQueryAndOrBuilder<TModel> AndWhereValue(string left,
            SqlBinaryOperator sqlOperator, object value)
        {
            _queryBuilder.AsWhere().AndWhereValue(left, sqlOperator, value);
            return this;
        }

        /// <summary>
        /// OR WHERE enhanced sql clause taker
        /// if this method is called to instance
        /// then this will add OR hence the sql syntax
        /// will be like WHERE a = 1 OR b = 2
        /// and so on
        /// </summary>
        /// <param name="left"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public IQueryAndOrBuilder<TModel> OrWhere(string left, ISqlParameter parameter)
        {
            // Mirrors the matching AndWhere overload but calls OrWhere on the AsWhere view.
            _queryBuilder.AsWhere().OrWhere(left, parameter);
            return this;
        }

        /// <summary>
        /// Each OrWhere overload takes the same arguments as its AndWhere counterpart and returns
        /// this for chaining.
        /// </summary>
        public IQueryAndOrBuilder<TModel> OrWhere(string left, SqlBinaryOperator sqlOperator,
            ISqlParameter parameter)
        {
            _queryBuilder.AsWhere().OrWhere(left, sqlOperator, parameter);
            return this;
        }

        public IQueryAndOrBuilder<TModel> OrWhere(string left, string right)
        {
            _queryBuilder.AsWhere().OrWhere(left, right);
            return this;
        }

        public IQueryAndOrBuilder<TModel> OrWhere(string left, SqlBinaryOperator sqlOperator,
            string right)
        {
            _queryBuilder.AsWhere().OrWhere(left, sqlOperator, right);
            return this;
        }

        public IQueryAndOrBuilder<TModel> OrWhere(string left, ISqlBuilder sqlBuilder)
        {
            _queryBuilder.AsWhere().OrWhere(left, sqlBuilder);
            return this;
        }

        public IQueryAndOrBuilder<TModel> OrWhere(string left, SqlBinaryOperator sqlOperator,
            ISqlBuilder sqlBuilder)
        {
            _queryBuilder.AsWhere().OrWhere(left, sqlOperator, sqlBuilder);
            return this;
        }

        /// <summary>
        /// Adds a prebuilt condition as an OR term through the AsWhere view.
        /// </summary>
        public IQueryAndOrBuilder<TModel> OrWhere(ISqlWhereCondition condition)
        {
            _queryBuilder.AsWhere().OrWhere(condition);
            return this;
        }

        public IQueryAndOrBuilder<TModel> OrWhereExists(ISqlBuilder sqlBuilder)
        {
            _queryBuilder.AsWhere().OrWhereExists(sqlBuilder);
            return this;
        }

        public IQueryAndOrBuilder<TModel> OrWhereIsNotNull(string left)
        {
            _queryBuilder.AsWhere().OrWhereIsNotNull(left);
            return this;
        }

        public IQueryAndOrBuilder<TModel> OrWhereIsNull(string left)
        {
            _queryBuilder.AsWhere().OrWhereIsNull(left);
            return this;
        }

        public IQueryAndOrBuilder<TModel> OrWhereNotExists(ISqlBuilder sqlBuilder)
        {
            _queryBuilder.AsWhere().OrWhereNotExists(sqlBuilder);
            return this;
        }

        /// <summary>
        /// Like AndWhereRaw, the clause and its parameters go through unchanged.
        /// </summary>
        public IQueryAndOrBuilder<TModel> OrWhereRaw(string clause,
            params ISqlParameter[] parameters)
        {
            _queryBuilder.AsWhere().OrWhereRaw(clause, parameters);
            return this;
        }

        public IQueryAndOrBuilder<TModel> OrWhereValue(string left, object value)
        {
            _queryBuilder.AsWhere().OrWhereValue(left, value);
            return this;
        }

        public IQueryAndOrBuilder<TModel> OrWhereValue(string left, SqlBinaryOperator sqlOperator,
            object value)
        {
            _queryBuilder.AsWhere().OrWhereValue(left, sqlOperator, value);
            return this;
        }

        #endregion

        #region "I Q U E R Y W H E R E B U I L D E R "

        /// <summary>
        /// Can be called anywhere in a chain and performs the same call the constructor flag
        /// triggers; it returns the IQueryWhereBuilder view of this object.
        /// </summary>
        public IQueryWhereBuilder<TModel> RemoveWhere()
        {
            _queryBuilder.RemoveWhere();
            return this;
        }

        public IQueryAndOrBuilder<TModel> Where(string left, ISqlParameter parameter)
        {
            // The Where methods call the builder itself, not its AsWhere view, and return
            // IQueryAndOrBuilder so that AndWhere or OrWhere can follow.
            _queryBuilder.Where(left, parameter);
            return this;
        }

        public IQueryAndOrBuilder<TModel> Where(string left, SqlBinaryOperator sqlOperator,
            ISqlParameter parameter)
        {
            _queryBuilder.Where(left, sqlOperator, parameter);
            return this;
        }

        public IQueryAndOrBuilder<TModel> Where(string left, string right)
        {
            _queryBuilder.Where(left, right);
            return this;
        }

        public IQueryAndOrBuilder<TModel> Where(string left, SqlBinaryOperator sqlOperator,
            string right)
        {
            _queryBuilder.Where(left, sqlOperator, right);
            return this;
        }

        public IQueryAndOrBuilder<TModel> Where(string left, ISqlBuilder sqlBuilder)
        {
            _queryBuilder.Where(left, sqlBuilder);
            return this;
        }

        public IQueryAndOrBuilder<TModel> Where(string left, SqlBinaryOperator sqlOperator,
            ISqlBuilder sqlBuilder)
        {
            _queryBuilder.Where(left, sqlOperator, sqlBuilder);
            return this;
        }

        /// <summary>
        /// Takes a prebuilt condition whole, with no separate left side or operator.
        /// </summary>
        public IQueryAndOrBuilder<TModel> Where(ISqlWhereCondition condition)
        {
            _queryBuilder.Where(condition);
            return this;
        }

        public IQueryAndOrBuilder<TModel> WhereExists(ISqlBuilder sqlBuilder)
        {
            _queryBuilder.WhereExists(sqlBuilder);
            return this;
        }

        public IQueryAndOrBuilder<TModel> WhereIsNotNull(string left)
        {
            _queryBuilder.WhereIsNotNull(left);
            return this;
        }

        public IQueryAndOrBuilder<TModel> WhereIsNull(string left)
        {
            _queryBuilder.WhereIsNull(left);
            return this;
        }

        public IQueryAndOrBuilder<TModel> WhereNotExists(ISqlBuilder sqlBuilder)
        {
            _queryBuilder.WhereNotExists(sqlBuilder);
            return this;
        }

        /// <summary>
        /// The raw clause and its parameters are handed to the builder unchanged.
        /// </summary>
        public IQueryAndOrBuilder<TModel> WhereRaw(string whereClause,
            params ISqlParameter[] parameters)
        {
            _queryBuilder.WhereRaw(whereClause, parameters);
            return this;
        }

        /// <summary>
        /// The value overloads pass an object straight through; with the operator overload, the
        /// caller picks the comparison instead of the builder's default.
        /// </summary>
        public IQueryAndOrBuilder<TModel> WhereValue(string left, object value)
        {
            _queryBuilder.WhereValue(left, value);
            return this;
        }

        public IQueryAndOrBuilder<TModel> WhereValue(string left, SqlBinaryOperator sqlOperator,
            object value)
        {
            // Like every condition method here, it returns this so a Load call can end the chain.
            _queryBuilder.WhereValue(left, sqlOperator, value);
            return this;
        }

        #endregion
    }
}
