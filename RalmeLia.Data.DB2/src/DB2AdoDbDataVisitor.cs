/*
 * DB2-specific data visitor that takes the DB2 command and reader types and passes them, with the
 * parameters and context options, unchanged to AdoDbDataVisitor.
 */
using IBM.Data.Db2;
using System.Collections.Generic;
using System.Data.Common;

namespace RalmeLia.Data.DB2
{
    public class DB2AdoDbDataVisitor : AdoDbDataVisitor
    {
        public DB2AdoDbDataVisitor(DB2Command sqlCommand, 
            DB2DataReader sqlDataReader, 
            IEnumerable<IAdoDbParameter> parameters, 
            IDataContextOptions contextOptions)
            : base(sqlCommand, sqlDataReader, parameters, contextOptions)
        {

        }
    }
}
