/*
 * An ordered list of SQL tokens making up one clause; Clone builds a new list that holds the same
 * token objects.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    public class SqlClause : List<SqlToken>, ICloneable<SqlClause>
    {
        internal SqlClause()
        { }

        private SqlClause(IEnumerable<SqlToken> collection)
            : base(collection)
        { }

        public SqlClause Clone()
        {
            return new SqlClause(this);
        }
    }
}
