/*
 * Answers function result-column requests by forwarding them to the procedure-column provider
 * given at construction, so Informix functions and procedures share one column-discovery path; the
 * return type argument is not passed along.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.Informix
{
    internal class InformixFunctionColumnSchemaProvider : FunctionColumnSchemaProvider
    {
        private readonly ProcedureColumnSchemaProvider _columnSchemaProvider;

        public InformixFunctionColumnSchemaProvider(DataContext dataContext, ProcedureColumnSchemaProvider columnSchemaProvider) : base(dataContext)
        {
            // Stored as given; both GetColumnSchema overloads dereference it, so it must not be
            // null.
            _columnSchemaProvider = columnSchemaProvider;
        }

        public override IReadOnlyList<IReadOnlyList<DbColumnInfo>> GetColumnSchema(string function, FunctionReturnType returnType, IEnumerable<IAdoDbParameter> parameters)
        {
            return _columnSchemaProvider.GetColumnSchema(function, parameters);
        }

        public override Task<IReadOnlyList<IReadOnlyList<DbColumnInfo>>> GetColumnSchemaAsync(string function, FunctionReturnType returnType, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
        {
            return _columnSchemaProvider.GetColumnSchemaAsync(function, parameters, cancellationToken);
        }

        protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
        {
            int ordinal = ColumnOrdinal(row, reader);

            // Yields null when no reader is open or the ordinal lies outside the reader's fields;
            // otherwise the provider-reported type name.
            if (reader != null && ordinal > -1 && ordinal < reader.FieldCount)
            {
                return reader.GetDataTypeName(ordinal);
            }

            return null;
        }
    }
}
