/*
 * Result of SQL generation, holding the text, a case-insensitive parameter-name map, and a
 * procedure flag that defaults to false.
 */
using System;
using System.Collections.Generic;
using static RalmeLia.Data.SqlStatementParser;

namespace RalmeLia.Data
{
    public class SqlSyntaxDescription
    {
        public SqlSyntaxDescription(string sqlText, IDictionary<string, string> parameterNames, bool isProcedure = false)
        {
            // A copy, so later changes to the caller's dictionary do not show here; keys equal
            // ignoring case make the constructor throw.
            Parameters = new Dictionary<string, string>(parameterNames, StringComparer.OrdinalIgnoreCase);
            SqlText = sqlText;
            IsProcedure = isProcedure;
        }
        public IReadOnlyDictionary<string, string> Parameters {
            get;
        }
        public bool IsProcedure {
            get;
        }
        public string SqlText { get; }
    }

}
