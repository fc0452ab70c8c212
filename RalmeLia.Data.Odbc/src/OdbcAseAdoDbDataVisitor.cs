/*
 * Data visitor for ASE over ODBC that adds nothing of its own. It passes the ODBC command, reader,
 * parameters and context options to AdoDbDataVisitor.
 */
using System.Collections.Generic;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    public class OdbcAseAdoDbDataVisitor : AdoDbDataVisitor
    {
        public OdbcAseAdoDbDataVisitor(OdbcCommand sqlCommand, OdbcDataReader sqlDataReader, IEnumerable<IAdoDbParameter> parameters, IDataContextOptions contextOptions)
            : base(sqlCommand, sqlDataReader, parameters, contextOptions)
        {
        }
    }
}
