/*
 * Runs the SQL produced by an ISqlQueryBuilder against the data context and wraps the resulting
 * models in a ModelLoadable, either in full or one page at a time, synchronously or
 * asynchronously. Every load converts the caller's positional values into ADO parameters, renders
 * the SQL from the builder, executes it through a new ModelSqlExecutor, and passes the models and
 * the bound parameter list on with the shared select builder. Overloads without values pass an
 * empty array and those without a token pass default(CancellationToken), so each async call ends
 * in the overload that takes both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal class SqlBuilderLoader<TModel> : ISqlBuilderLoader<TModel>
    {
        private readonly DataContext _dataContext;
        /// <summary>
        /// Created once per loader and handed to every ModelLoadable it returns.
        /// </summary>
        private readonly ModelSelectBuilder _modelSelectBuilder;
        private readonly ISqlQueryBuilder _queryBuilder;

        public SqlBuilderLoader(DataContext dataContext, ISqlQueryBuilder queryBuilder)
        {
            _dataContext = dataContext;
            _modelSelectBuilder = new ModelSelectBuilder(dataContext);
            _queryBuilder = queryBuilder;
        }

        public ILoadable<TModel> Load(params object[] parameters)
        {
            IList<IAdoDbParameter> adoDbParameters = GetAdoDbParmeters(parameters);
            ModelSqlExecutor sqlExecutor = new ModelSqlExecutor(_dataContext);
            var models = sqlExecutor.Select<TModel>(_queryBuilder.ToSqlString(_dataContext), adoDbParameters);

            return new ModelLoadable<TModel>(_dataContext, _modelSelectBuilder, models, adoDbParameters.ToList());
        }

        public Task<ILoadable<TModel>> LoadAsync(CancellationToken cancellationToken)
        {
            return LoadAsync(new object[0], cancellationToken);
        }

        public Task<ILoadable<TModel>> LoadAsync(params object[] parameters)
        {
            return LoadAsync(parameters, default(CancellationToken));
        }

        public async Task<ILoadable<TModel>> LoadAsync(object[] parameters, CancellationToken cancellationToken)
        {
            IList<IAdoDbParameter> adoDbParameters = GetAdoDbParmeters(parameters);
            ModelSqlExecutor sqlExecutor = new ModelSqlExecutor(_dataContext);
            var models = await sqlExecutor.SelectAsync<TModel>(_queryBuilder.ToSqlString(_dataContext), adoDbParameters, cancellationToken);

            return new ModelLoadable<TModel>(_dataContext, _modelSelectBuilder, models, adoDbParameters.ToList());
        }

        public ILoadable<TModel> LoadByPage(int currentIndex, int pageSize, params object[] parameters)
        {
            IList<IAdoDbParameter> adoDbParameters = GetAdoDbParmeters(parameters);
            ModelSqlExecutor sqlExecutor = new ModelSqlExecutor(_dataContext);
            var models = sqlExecutor.SelectPage<TModel>(_queryBuilder.ToSqlString(_dataContext), currentIndex, pageSize, adoDbParameters);

            return new ModelLoadable<TModel>(_dataContext, _modelSelectBuilder, models, adoDbParameters.ToList());
        }

        public Task<ILoadable<TModel>> LoadByPageAsync(int currentIndex, int pageSize, CancellationToken cancellationToken)
        {
            return LoadByPageAsync(currentIndex, pageSize, new object[0], cancellationToken);
        }

        public Task<ILoadable<TModel>> LoadByPageAsync(int currentIndex, int pageSize, params object[] parameters)
        {
            return LoadByPageAsync(currentIndex, pageSize, parameters, default(CancellationToken));
        }

        public async Task<ILoadable<TModel>> LoadByPageAsync(int currentIndex, int pageSize, object[] parameters, CancellationToken cancellationToken)
        {
            IList<IAdoDbParameter> adoDbParameters = GetAdoDbParmeters(parameters);
            ModelSqlExecutor sqlExecutor = new ModelSqlExecutor(_dataContext);
            var models = await sqlExecutor.SelectPageAsync<TModel>(_queryBuilder.ToSqlString(_dataContext), currentIndex, pageSize, adoDbParameters, cancellationToken);

            return new ModelLoadable<TModel>(_dataContext, _modelSelectBuilder, models, adoDbParameters.ToList());
        }

        /// <summary>
        /// Returns an empty list without touching the builder when no values are given. When the
        /// count matches the builder's declared parameters, those are bound in declared order; for
        /// example, two declared and two passed binds to BuilderParameters, while one passed binds
        /// to UsedParameters instead. The cast requires the builder to derive from SqlBuilderBase.
        /// </summary>
        private IList<IAdoDbParameter> GetAdoDbParmeters(object[] parameters)
        {
            IList<IAdoDbParameter> adoDbParameters = new List<IAdoDbParameter>();
            if (parameters == null || parameters.Length < 1)
            {
                return adoDbParameters;
            }

            SqlBuilderBase builderBase = (SqlBuilderBase)_queryBuilder;
            IReadOnlyList<ISqlParameter> usedSqlParameters;
            if (parameters.Length == builderBase.BuilderParameters.Length) //Use builder parameters as much as possible
            {
                usedSqlParameters = builderBase.BuilderParameters;
            }
            else
            {
                // The rendered SQL is discarded; the call is made for its effect on the builder
                // before UsedParameters is read.
                _queryBuilder.ToSqlString(_dataContext);
                usedSqlParameters = builderBase.UsedParameters.Values.ToList();
            }

            adoDbParameters = ModelParameterHelper.BindParameters(_dataContext, usedSqlParameters, parameters);

            return adoDbParameters;
        }
    }
}
