/*
 * Derives the ODBC ASE CRUD syntax parser, passing helper, type mapper and context options
 * unchanged to its base.
 */
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    class OdbcAsePbCrudSqlSyntaxParser : PbCrudSqlSyntaxParser
    {
        public OdbcAsePbCrudSqlSyntaxParser(ISqlGenerationHelper helper, ITypeMapper typeMapper, IDataContextOptions contextOptions)
            : base(helper, typeMapper, contextOptions)
        {
        }
    }
}
