/*
 * Maps each SqlStatementType to the SQL Server classes that handle it: a builder parser, a
 * statement generator and a statement parser. The three methods are separate lookups that share no
 * state beyond the inherited _helper and _mapper fields. Every call builds a new object and passes
 * it this factory, so the created object can reach back into the same factory. A value a method
 * does not map raises NotSupportedException.
 */
using System;
using RalmeLia.Data.SqlServer;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// Provides the SQL Server factory for creating and parsing sql statements
    /// </summary>
    internal class SqlServerSqlStatementFactory : SqlStatementFactory
    {
        /// <summary>
        /// Initialize a new instance of <see cref="SqlServerSqlStatementFactory"/>
        /// </summary>
        /// <param name="helper">The <see cref="ISqlGenerationHelper"/></param>
        /// <param name="mapper">The <see cref="ITypeMapper"/></param>
        public SqlServerSqlStatementFactory(ISqlGenerationHelper helper, ITypeMapper mapper) : base(helper, mapper) { }

        /// <summary>
        /// Returns a new SQL Server builder parser for the requested type on each call, so callers
        /// do not share parser instances. This method maps eight statement types, Condition and
        /// Function included.
        /// </summary>
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType)
        {
            // Any value outside these arms, such as an integer cast to SqlStatementType that names
            // no member, falls to the discard and throws NotSupportedException. Its message is
            // only the value's text, which for such a value is its number, for example "99".
            return statementType switch
            {
                SqlStatementType.Select => new SqlServerQueryBuilderParser(this, _helper, _mapper),
                SqlStatementType.Raw => new SqlServerRawBuilderParser(this, _helper, _mapper),
                SqlStatementType.Insert => new SqlServerInsertBuilderParser(this, _helper, _mapper),
                SqlStatementType.Update => new SqlServerUpdateBuilderParser(this, _helper, _mapper),
                SqlStatementType.Delete => new SqlServerDeleteBuilderParser(this, _helper, _mapper),
                SqlStatementType.Procedure => new SqlServerProcedureBuilderParser(this, _helper, _mapper),
                SqlStatementType.Condition => new SqlServerConditionBuilderParser(this, _helper, _mapper),
                SqlStatementType.Function => new SqlServerFunctionBuilderParser(this, _helper, _mapper),
                _ => throw new NotSupportedException($"{statementType}")
            };
        }

        /// <summary>
        /// Covers the same eight types as GetBuilderParser, so any type that gets a builder parser
        /// also gets a generator. Each generator receives this factory, _helper and _mapper.
        /// </summary>
        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType)
        {
            return statementType switch
            {
                SqlStatementType.Select => new SqlServerSqlSelectStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Insert => new SqlServerSqlInsertStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Update => new SqlServerSqlUpdateStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Delete => new SqlServerSqlDeleteStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Procedure => new SqlServerSqlProcedureStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Condition => new SqlServerSqlConditionStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Raw => new SqlServerSqlRawStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Function => new SqlServerSqlFunctionStatementGenerator(this, _helper, _mapper),
                _ => throw new NotSupportedException($"{statementType}")
            };
        }

        /// <summary>
        /// Statement parsers are built from this factory and _helper only; _mapper is not passed to
        /// them.
        /// </summary>
        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType)
        {
            // Seven types are mapped here and Condition has no arm.
            // GetSqlParser(SqlStatementType.Condition) therefore reaches the discard and throws
            // NotSupportedException with message "Condition", even though the other two methods
            // accept that type.
            return statementType switch
            {
                SqlStatementType.Select => new SqlServerSqlSelectStatementParser(this, _helper),
                SqlStatementType.Delete => new SqlServerSqlDeleteStatementParser(this, _helper),
                SqlStatementType.Update => new SqlServerSqlUpdateStatementParser(this, _helper),
                SqlStatementType.Insert => new SqlServerSqlInsertStatementParser(this, _helper),
                SqlStatementType.Procedure => new SqlServerSqlProcedureStatementParser(this, _helper),
                SqlStatementType.Raw => new SqlServerSqlRawStatementParser(this, _helper),
                SqlStatementType.Function => new SqlServerSqlFunctionStatementParser(this, _helper),
                _ => throw new NotSupportedException($"{statementType}")
            };
        }
    }
}
