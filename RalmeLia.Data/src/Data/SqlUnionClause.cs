/*
 * Maps each SELECT in a union to its union type. Clone copies the map with every key statement
 * cloned and the union types kept as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    public class SqlUnionClause : Dictionary<SqlSelectStatement, SqlUnionType>, ICloneable<SqlUnionClause>
    {
        internal SqlUnionClause()
        {
        }

        internal SqlUnionClause(IDictionary<SqlSelectStatement, SqlUnionType> collection) : base(collection)
        {
        }
        
        public SqlUnionClause Clone() => new SqlUnionClause(this.ToDictionary(m => (SqlSelectStatement)m.Key.Clone(), m => m.Value));
    }
}
