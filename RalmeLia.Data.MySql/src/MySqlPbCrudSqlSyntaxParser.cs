/*
 * Adapts the shared CRUD syntax parser to MySQL by returning false for every top-expression
 * request, leaving all other parsing to the base.
 */
using System.Collections.Generic;

namespace RalmeLia.Data.MySql
{
    internal class MySqlPbCrudSqlSyntaxParser : PbCrudSqlSyntaxParser
    {
        public MySqlPbCrudSqlSyntaxParser(ISqlGenerationHelper helper, ITypeMapper typeMapper, IDataContextOptions contextOptions)
            : base(helper, typeMapper, contextOptions)
        {
        }

        protected override bool TryHandleTopExpression(IList<string> tokens, int tokenIndex, object value) => false;
    }
}
