/*
 * Reads the result columns of a stored procedure by executing it by name with cloned parameters
 * and handing the returned reader to the base GetDbColumnInfo. The connection is opened for each
 * call and closed in finally after the data visitor is disposed. The flag overrides fix every
 * column as visible and nullable, with no identity, expression, timestamp, read-only or alias
 * marking. IsNotInWhere is forced to true, so the not-in-where type list is never consulted here.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal abstract class ProcedureColumnSchemaProvider : ColumnSchemaProvider
    {
        public ProcedureColumnSchemaProvider(DataContext dataContext) : base(dataContext) { }

        public virtual IReadOnlyList<IReadOnlyList<DbColumnInfo>> GetColumnSchema(string procedure, IEnumerable<IAdoDbParameter> parameters)
        {
            _dataContext.CurrentConnection.Open();
            IAdoDbDataVisitor dataVisitor = null;
            try
            {
                IAdoDbProvider provider = _dataContext.AdoDbProviderFactory.GetAdoDbProvider();
                parameters ??= new List<IAdoDbParameter>();
                var clonedParamter = this.CloneAdoDbParameter(parameters);
                // No SQL is built here; the procedure name and the full cloned parameter list,
                // outputs included, go straight to ExecuteSqlProcedure.
                dataVisitor = provider.ExecuteSqlProcedure(procedure, clonedParamter, this.GetCommandBehavior());
                var reader = dataVisitor.ReadData();
                return GetDbColumnInfo(reader);
            }
            finally
            {
                dataVisitor?.Dispose();
                _dataContext.CurrentConnection.Close();
            }
        }

        /// <summary>
        /// Awaited form of GetColumnSchema; the token is passed only to the open and the execution.
        /// </summary>
        public virtual async Task<IReadOnlyList<IReadOnlyList<DbColumnInfo>>> GetColumnSchemaAsync(string procedure, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
        {
            await _dataContext.CurrentConnection.OpenAsync(cancellationToken);
            IAdoDbDataVisitor dataVisitor = null;
            try
            {
                IAdoDbProvider provider = _dataContext.AdoDbProviderFactory.GetAdoDbProvider();
                parameters ??= new List<IAdoDbParameter>();
                var clonedParamter = this.CloneAdoDbParameter(parameters);
                dataVisitor = await provider.ExecuteSqlProcedureAsync(procedure, clonedParamter, this.GetCommandBehavior(), cancellationToken);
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
        /// Default rather than SchemaOnly, so the procedure really runs while its schema is read.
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

        /// <summary>
        /// Every procedure result column is marked as unusable in a WHERE clause, whatever its
        /// type.
        /// </summary>
        protected override bool IsNotInWhere(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            return true;
        }
    }
}
