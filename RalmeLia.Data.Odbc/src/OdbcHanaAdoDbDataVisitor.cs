/*
 * Passes an ODBC command, its reader, the parameters and the context options straight to the base
 * visitor and adds no behavior of its own.
 */
using System.Collections.Generic;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    public class OdbcHanaAdoDbDataVisitor : AdoDbDataVisitor
    {
        public OdbcHanaAdoDbDataVisitor(OdbcCommand sqlCommand, OdbcDataReader sqlDataReader,
            IEnumerable<IAdoDbParameter> parameters, IDataContextOptions contextOptions) :
            base(sqlCommand, sqlDataReader, parameters, contextOptions)
        {
        }
    }
}
