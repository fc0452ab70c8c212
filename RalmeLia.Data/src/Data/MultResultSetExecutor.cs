using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DallaVo.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Runs a statement, procedure or function that returns several result sets and maps every set
    /// to its own list of models. The procedure and function forms also hand back the caller's
    /// ParamValue arguments that received output values.
    /// </summary>
    internal class MultResultSetExecutor
    {
        private readonly DataContext _context;
        private readonly IAdoDbProvider _provider;

        public MultResultSetExecutor(DataContext context)
        {
            _context = context;
            // The provider is taken once and used by every call on this executor.
            _provider = context.AdoDbProviderFactory.GetAdoDbProvider();
        }

        public IList<IList<TModel>> Select<TModel>(string sqlText, object[] parameters)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            // Opened before the try and closed in finally, so a failed query or bind still
            // releases the connection.
            _context.CurrentConnection.Open();
            try
            {
                using var visitor = _provider.ExecuteSqlQuery(sql, adoParameters);
                return ReadAll<TModel>(visitor);
            }
            finally
            {
                _context.CurrentConnection.Close();
            }
        }

        public async Task<IList<IList<TModel>>> SelectAsync<TModel>(string sqlText, object[] parameters, CancellationToken cancellationToken)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            await _context.CurrentConnection.OpenAsync(cancellationToken);
            try
            {
                var visitor = await _provider.ExecuteSqlQueryAsync(sql, adoParameters, cancellationToken);
                try
                {
                    return await ReadAllAsync<TModel>(visitor, cancellationToken);
                }
                finally
                {
                    await visitor.DisposeAsync();
                }
            }
            finally
            {
                await _context.CurrentConnection.CloseAsync();
            }
        }

        public IList<IList<TModel>> SelectProcedure<TModel>(string procedureName, object[] parameters)
        {
            // RPC form: an input parameter without an argument is left out and the database
            // default applies.
            var adoParameters = ParamValue.CreateProcedureParameters(procedureName, _context, parameters, true);
            _context.CurrentConnection.Open();
            try
            {
                // No using here. Output values are read after the visitor is disposed, because
                // ADO.NET fills output parameters only once the reader is closed.
                var visitor = _provider.ExecuteSqlProcedure(procedureName, adoParameters);
                try
                {
                    return ReadAll<TModel>(visitor);
                }
                finally
                {
                    visitor.Dispose();
                    // Runs even when reading throws. The caller's ParamValue objects are updated
                    // in place, and the returned list is not used here.
                    SetOutputValues(visitor.GetOutputParameters(), parameters);
                }
            }
            finally
            {
                _context.CurrentConnection.Close();
            }
        }

        public async Task<ProcedureExecuteResult<IList<IList<TModel>>>> SelectProcedureAsync<TModel>(string procedureName, object[] parameters,
            CancellationToken cancellationToken)
        {
            var adoParameters = ParamValue.CreateProcedureParameters(procedureName, _context, parameters, true);
            // The lambda defers execution until SelectWithOutputsAsync has opened the connection.
            return await SelectWithOutputsAsync<TModel>(() => _provider.ExecuteSqlProcedureAsync(procedureName, adoParameters, cancellationToken),
                parameters, cancellationToken);
        }

        public IList<IList<TModel>> SelectFunction<TModel>(string functionName, object[] parameters)
        {
            // Not RPC, so argument types come from the values and not from the function's schema.
            var (sqlText, adoParameters) = BuildFunction(functionName, parameters, false);
            _context.CurrentConnection.Open();
            try
            {
                using var visitor = _provider.ExecuteSqlQuery(sqlText, adoParameters);
                return ReadAll<TModel>(visitor);
            }
            finally
            {
                _context.CurrentConnection.Close();
            }
        }

        public async Task<ProcedureExecuteResult<IList<IList<TModel>>>> SelectFunctionAsync<TModel>(string functionName, object[] parameters,
            CancellationToken cancellationToken)
        {
            var (sqlText, adoParameters) = BuildFunction(functionName, parameters, true);
            return await SelectWithOutputsAsync<TModel>(() => _provider.ExecuteSqlQueryAsync(sqlText, adoParameters, cancellationToken),
                parameters, cancellationToken);
        }

        /// <summary>
        /// Reads every result set, then hands back the arguments that received output values.
        /// </summary>
        private async Task<ProcedureExecuteResult<IList<IList<TModel>>>> SelectWithOutputsAsync<TModel>(Func<Task<IAdoDbDataVisitor>> execute,
            object[] parameters, CancellationToken cancellationToken)
        {
            await _context.CurrentConnection.OpenAsync(cancellationToken);
            try
            {
                var visitor = await execute();
                IList<IList<TModel>> value;
                try
                {
                    value = await ReadAllAsync<TModel>(visitor, cancellationToken);
                }
                finally
                {
                    await visitor.DisposeAsync();
                }

                // The visitor is already disposed here, which is when output values become
                // readable.
                return new ProcedureExecuteResult<IList<IList<TModel>>>(value, SetOutputValues(visitor.GetOutputParameters(), parameters));
            }
            finally
            {
                await _context.CurrentConnection.CloseAsync();
            }
        }

        private (string, IEnumerable<IAdoDbParameter>) ParseSql(string sqlText, object[] parameters)
        {
            var parser = new SqlSyntaxParser(_context.AdoDbSqlProvider.SqlGenerationHelper, _context.AdoDbSqlProvider.TypeMapper);
            parser.Parse(sqlText, null, parameters);
            return (parser.SqlStatement, parser.SqlParameters.Values);
        }

        private (string, IEnumerable<IAdoDbParameter>) BuildFunction(string functionName, object[] parameters, bool isRpc)
        {
            var sqlBuilder = new SqlFunctionBuilder("");
            // CreateSqlParameter and CreateFunctionParameters name arguments the same way, so the
            // call text and the command parameters match.
            sqlBuilder.Function(functionName, FunctionReturnType.Table, ParamValue.CreateSqlParameter(_context, parameters).ToArray());
            var adoParameters = ParamValue.CreateFunctionParameters(functionName, _context, parameters, isRpc);
            return (sqlBuilder.ToSqlString(_context), adoParameters);
        }

        private IList<IList<TModel>> ReadAll<TModel>(IAdoDbDataVisitor visitor)
        {
            var result = new List<IList<TModel>>();
            var first = true;
            // After execution the first result set is already current. NextResult is called only
            // to move to later sets, so the first set is never skipped.
            while (first || visitor.NextResult())
            {
                // A new binder for every set, since each set may have its own columns.
                var binder = CreateBinder<TModel>(visitor, first);
                first = false;
                var models = new List<TModel>();
                while (visitor.MoveNext())
                {
                    models.Add(binder.BindModel(visitor.ReadData(), _context.ContextOptions.TrimSpaces));
                }

                // An empty set still adds an empty list, so list positions follow result set
                // positions.
                result.Add(models);
            }

            return result;
        }

        private async Task<IList<IList<TModel>>> ReadAllAsync<TModel>(IAdoDbDataVisitor visitor, CancellationToken cancellationToken)
        {
            var result = new List<IList<TModel>>();
            var first = true;
            while (first || await visitor.NextResultAsync(cancellationToken))
            {
                var binder = CreateBinder<TModel>(visitor, first);
                first = false;
                var models = new List<TModel>();
                while (await visitor.MoveNextAsync(cancellationToken))
                {
                    models.Add(binder.BindModel(visitor.ReadData(), _context.ContextOptions.TrimSpaces));
                }

                result.Add(models);
            }

            return result;
        }

        /// <summary>
        /// The visitor keeps the schema of the first result set only, so the later ones are read
        /// from the reader itself.
        /// </summary>
        private IDataModelBinder<TModel> CreateBinder<TModel>(IAdoDbDataVisitor visitor, bool first)
        {
            // Only valid for the first set. Later sets are described from the reader.
            IList<DbColumnInfo> columns = visitor.GetColumnSchema();
            if (!first)
            {
                var reader = visitor.ReadData();
                columns = new List<DbColumnInfo>();
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    // Only ordinal, name, CLR type and type name are known here. The other schema
                    // fields are left at defaults.
                    columns.Add(new DbColumnInfo(i, reader.GetName(i), reader.GetFieldType(i), false, false, false, false,
                        null, null, false, reader.GetDataTypeName(i), 0, null, false, false, 0, 0, false));
                }
            }

            return DataModelBinderFactory.Current.GetBinder<TModel>(columns, _context.AdoDbSqlProvider.TypeMapper);
        }

        /// <summary>
        /// Copies the values the database returned into the caller's non-input ParamValue
        /// arguments, matched by the provider's parameter name, and returns those arguments.
        /// </summary>
        private IList<ParamValue> SetOutputValues(IReadOnlyList<IAdoDbParameter> outputParameters, object[] parameters)
        {
            var helper = _context.AdoDbSqlProvider.SqlGenerationHelper;
            var result = new List<ParamValue>();
            // Null arguments give an empty list.
            foreach (var param in (parameters ?? new object[0]).OfType<ParamValue>())
            {
                // Output, input-output and return-value arguments are kept.
                if (param.Direction == ParameterDirection.Input)
                {
                    continue;
                }

                // This is an exact, case-sensitive match. When nothing matches, the argument's
                // Value becomes null.
                var adoParameter = outputParameters.FirstOrDefault(a => a.ParameterName == helper.GenerateParameterName(param.Name));
                param.Value = adoParameter?.Value;
                result.Add(param);
            }

            return result;
        }
    }
}
