/*
 * Describes the result columns of a DB2 function by handing both the sync and async calls to the
 * procedure column provider it is given. It passes on the function name and parameters but not the
 * return type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.DB2
{
    internal class DB2FunctionColumnSchemaProvider : FunctionColumnSchemaProvider
    {
        private readonly ProcedureColumnSchemaProvider _columnSchemaProvider;

        public DB2FunctionColumnSchemaProvider(DataContext dataContext, ProcedureColumnSchemaProvider columnSchemaProvider) : base(dataContext)
        {
            _columnSchemaProvider = columnSchemaProvider;
        }

        public override IReadOnlyList<IReadOnlyList<DbColumnInfo>> GetColumnSchema(string function, FunctionReturnType returnType, IEnumerable<IAdoDbParameter> parameters)
        {
            return _columnSchemaProvider.GetColumnSchema(function, parameters);
        }

        public override async Task<IReadOnlyList<IReadOnlyList<DbColumnInfo>>> GetColumnSchemaAsync(string function, FunctionReturnType returnType, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
        {
            return await _columnSchemaProvider.GetColumnSchemaAsync(function, parameters, cancellationToken);
        }

        /// <summary>
        /// Same rule as the other DB2 column providers: the reader's type name for an ordinal
        /// inside the field range, otherwise null, including when no reader is open.
        /// </summary>
        protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
        {
            var columnOrdinal = ColumnOrdinal(row, reader);
            if (reader != null && columnOrdinal > -1 && columnOrdinal < reader.FieldCount)
                return reader.GetDataTypeName(columnOrdinal);
            return null;
        }
    }
}
