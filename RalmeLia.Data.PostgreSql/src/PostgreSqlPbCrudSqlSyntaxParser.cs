/*
 * Adjusts the shared CRUD syntax parser for PostgreSQL: top expressions are not handled here, and
 * string types get their own type name while other types are named by the base.
 */
using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace RalmeLia.Data.PostgreSql
{
    internal class PostgreSqlPbCrudSqlSyntaxParser : PbCrudSqlSyntaxParser
    {
        public PostgreSqlPbCrudSqlSyntaxParser(ISqlGenerationHelper helper, ITypeMapper typeMapper, IDataContextOptions contextOptions) : base(helper, typeMapper, contextOptions)
        {
        }

        protected override bool TryHandleTopExpression(IList<string> tokens, int tokenIndex, object value)
        {
            // Returning false reports that this parser did not handle the top expression.
            return false;
        }

        protected override string GetTypeName(Type type, object value)
        {
            if (type == null)
            {
                // A null type yields an empty name and never reaches the base.
                return string.Empty;
            }

            // Nullable value types are unwrapped first, so int? is named as int by the base call.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string))
            {
                // String is caught here, so the base never names it.
                return "unknowstring";
            }

            return base.GetTypeName(type, value);
        }
    }
}
