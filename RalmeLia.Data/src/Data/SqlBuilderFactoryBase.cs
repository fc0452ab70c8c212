/*
 * Turns a requested builder interface into a concrete builder instance. Create compares the
 * generic type argument against six builder interfaces by exact type equality. It calls the
 * matching protected virtual factory method with the given name and casts the result back to the
 * requested type. A subclass can override any single factory method to supply its own builder
 * while keeping the dispatch in Create.
 */
using System;

namespace RalmeLia.Data
{
    public class SqlBuilderFactoryBase : ISqlBuilderFactory
    {
        public virtual TSqlBuilder Create<TSqlBuilder>(string name = "") where TSqlBuilder : ISqlBuilder
        {
            ISqlBuilder builder;
            // The comparison is exact type equality, not assignability. A concrete class such as
            // SqlQueryBuilder, or any other interface, passed as TSqlBuilder matches no branch and
            // reaches the NotSupportedException even though it meets the constraint.
            if (typeof(TSqlBuilder) == typeof(ISqlQueryBuilder))
            {
                builder = CreateQueryBuilder(name);
            }
            else if (typeof(TSqlBuilder) == typeof(ISqlInsertBuilder))
            {
                builder = CreateInsertBuilder(name);
            }
            else if (typeof(TSqlBuilder) == typeof(ISqlDeleteBuilder))
            {
                builder = CreateDeleteBuilder(name);
            }
            else if (typeof(TSqlBuilder) == typeof(ISqlUpdateBuilder))
            {
                builder = CreateUpdateBuilder(name);
            }
            else if (typeof(TSqlBuilder) == typeof(ISqlProcedureBuilder))
            {
                builder = CreateProcedureBuilder(name);
            }
            else if (typeof(TSqlBuilder) == typeof(ISqlRawBuilder))
            {
                builder = CreateRawBuilder(name);
            }
            else
            {
                // The exception message carries the full name of the requested type that matched
                // no branch.
                throw new NotSupportedException(typeof(TSqlBuilder).FullName);
            }
            return (TSqlBuilder)builder;
        }

        /// <summary>
        /// Each factory method passes the name through unchanged. An override must return an object
        /// that implements the matching interface, or the cast at the end of Create throws
        /// InvalidCastException.
        /// </summary>
        protected virtual ISqlBuilder CreateQueryBuilder(string name)
        {
            return new SqlQueryBuilder(name);
        }
        protected virtual ISqlBuilder CreateInsertBuilder(string name)
        {
            return new SqlInsertBuilder(name);
        }
        protected virtual ISqlBuilder CreateDeleteBuilder(string name)
        {
            return new SqlDeleteBuilder(name);
        }
        protected virtual ISqlBuilder CreateUpdateBuilder(string name)
        {
            return new SqlUpdateBuilder(name);
        }
        protected virtual ISqlBuilder CreateProcedureBuilder(string name)
        {
            return new SqlProcedureBuilder(name);
        }
        protected virtual ISqlBuilder CreateRawBuilder(string name)
        {
            return new SqlRawBuilder(name);
        }
    }
}
