/*
 * Named store of SQL builders. Set stores one as read-only unless told otherwise, Get returns a
 * read-only view, and GetModifiable returns it as a requested builder type that can still be
 * changed.
 */
using System.Collections.Concurrent;

namespace RalmeLia.Data
{
    public interface ISqlBuilderCache
    {
        void Set(string sqlBuilderName, ISqlBuilder sqlBuilder, bool readOnly = true);

        ISqlReadOnlyBuilder Get(string sqlBuilderName);

        TSqlBuilder GetModifiable<TSqlBuilder>(string sqlBuilderName)
            where TSqlBuilder : ISqlBuilder;
    }
}
