/*
 * Reads the result columns of a database function by calling it. An invocation SQL string is
 * generated from the function name, the return type and the input parameters, and it is run with
 * clones of the parameters. The returned reader is passed to the base GetDbColumnInfo. The
 * connection is opened before each call and closed after it, with the data visitor disposed first.
 * The flag overrides replace schema-table values with fixed answers: every column is kept and
 * marked nullable, and none is treated as an identity, expression, timestamp, read-only or aliased
 * column.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;

namespace RalmeLia.Data
{
    internal abstract class FunctionColumnSchemaProvider : ColumnSchemaProvider
    {
        public FunctionColumnSchemaProvider(DataContext dataContext) : base(dataContext) { }

        public virtual IReadOnlyList<IReadOnlyList<DbColumnInfo>> GetColumnSchema(string function, FunctionReturnType returnType, IEnumerable<IAdoDbParameter> parameters)
        {
            // Open happens outside the try, so a failed open skips the finally and no Close is
            // attempted; a null parameter list is treated as empty.
            _dataContext.CurrentConnection.Open();
            IAdoDbDataVisitor dataVisitor = null;
            try
            {
                IAdoDbProvider provider = _dataContext.AdoDbProviderFactory.GetAdoDbProvider();
                parameters ??= new List<IAdoDbParameter>();
                var sql = this.GetFunctionSql(function, returnType, parameters);
                var clonedParamter = this.CloneAdoDbParameter(parameters);
                // All cloned parameters, output ones included, go to the command, while the SQL
                // text names only the input ones.
                dataVisitor = provider.ExecuteSqlQuery(sql, clonedParamter, this.GetCommandBehavior());
                var reader = dataVisitor.ReadData();
                return GetDbColumnInfo(reader);
            }
            finally
            {
                // The visitor is disposed first and the connection is closed afterwards; both
                // steps run even when reading the schema throws.
                dataVisitor?.Dispose();
                _dataContext.CurrentConnection.Close();
            }
        }

        public virtual async Task<IReadOnlyList<IReadOnlyList<DbColumnInfo>>> GetColumnSchemaAsync(string function, FunctionReturnType returnType, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
        {
            // Same sequence as GetColumnSchema with the open, execution, disposal and close
            // awaited; the token reaches only the open and the execution.
            await _dataContext.CurrentConnection.OpenAsync(cancellationToken);
            IAdoDbDataVisitor dataVisitor = null;
            try
            {
                IAdoDbProvider provider = _dataContext.AdoDbProviderFactory.GetAdoDbProvider();
                parameters ??= new List<IAdoDbParameter>();
                var sql = this.GetFunctionSql(function, returnType, parameters);
                var clonedParamter = this.CloneAdoDbParameter(parameters);
                dataVisitor = await provider.ExecuteSqlQueryAsync(sql, clonedParamter, this.GetCommandBehavior(), cancellationToken);
                var reader = dataVisitor.ReadData();
                return GetDbColumnInfo(reader);
            }
            finally
            {
                if (dataVisitor != null)
                    await dataVisitor.DisposeAsync();
                await _dataContext.CurrentConnection.CloseAsync();
            }
        }

        /// <summary>
        /// Default instead of SchemaOnly means the function is executed, so any work it does
        /// happens during schema discovery.
        /// </summary>
        protected override CommandBehavior GetCommandBehavior()
        {
            return CommandBehavior.Default;
        }

        protected override bool AllowDbNull(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            return true;
        }

        protected override bool IsAliased(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            return false;
        }

        protected override bool IsTimestamp(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            return false;
        }

        protected override bool IsIdentity(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            return false;
        }

        protected override bool IsReadOnly(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            return false;
        }

        protected override bool IsExpression(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            return false;
        }

        protected override bool IsHidden(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            return false;
        }

        private string GetFunctionSql(string function, FunctionReturnType returnType, IEnumerable<IAdoDbParameter> parameters)
        {
            List<ISqlParameter> sqlParameters = [];

            var helper = _dataContext.AdoDbSqlProvider.SqlGenerationHelper;
            foreach (var item in parameters)
            {
                if (item.Direction == System.Data.ParameterDirection.Input)
                {
                    var name = item.ParameterName;
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        if (name.StartsWith(helper.ParameterIdentifier.ToString()))
                            name = name.Substring(1);
                    }
                    sqlParameters.Add(SqlBuilder.Parameter(item.ClrType, name));
                }
            }

            SqlFunctionBuilder sql = new SqlFunctionBuilder("");
            sql.Function(function, returnType, sqlParameters.ToArray());

            return sql.ToSqlString(_dataContext);
        }
    }
}
