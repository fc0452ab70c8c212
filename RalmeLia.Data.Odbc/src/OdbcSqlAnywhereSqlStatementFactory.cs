/*
 * Chooses the SQL Anywhere flavour of each ODBC statement component by mapping a SqlStatementType
 * to a new builder parser, SQL generator or statement parser, and supplies the tokenizer used for
 * SQL Anywhere text. Every component gets this factory plus the helper and, except the statement
 * parsers, the type mapper. Each call builds a fresh instance, so callers do not share component
 * state through the factory.
 */
using System;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcSqlAnywhereSqlStatementFactory : SqlStatementFactory, IOdbcSqlStatementFactory
    {
        public OdbcSqlAnywhereSqlStatementFactory(ISqlGenerationHelper helper, ITypeMapper mapper)
            : base(helper, mapper)
        { }

        /// <summary>
        /// Covers all eight statement types handled here; any other value throws
        /// NotSupportedException carrying the enum name, for example "Merge" if such a member
        /// existed.
        /// </summary>
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType)
        {
            return statementType switch
            {
                SqlStatementType.Query      => new OdbcQueryBuilderParser(this, _helper, _mapper),
                SqlStatementType.Raw        => new OdbcRawBuilderParser(this, _helper, _mapper),
                SqlStatementType.Insert     => new OdbcInsertBuilderParser(this, _helper, _mapper),
                SqlStatementType.Update     => new OdbcUpdateBuilderParser(this, _helper, _mapper),
                SqlStatementType.Delete     => new OdbcDeleteBuilderParser(this, _helper, _mapper),
                SqlStatementType.Procedure  => new OdbcProcedureBuilderParser(this, _helper, _mapper),
                SqlStatementType.Condition  => new OdbcConditionBuilderParser(this, _helper, _mapper),
                SqlStatementType.Function   => new OdbcFunctionBuilderParser(this, _helper, _mapper),

                _                            => throw new NotSupportedException(statementType.ToString())
            };
        }
        /// <summary>
        /// Only the Query case uses a SQL Anywhere-specific generator; the other types use the
        /// general ODBC generators, so SELECT syntax is the one dialect difference this factory
        /// introduces at generation time.
        /// </summary>
        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType)
        {
            return statementType switch
            {
                SqlStatementType.Query     => new OdbcSqlAnywhereSqlSelectStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Insert    => new OdbcSqlInsertStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Update    => new OdbcSqlUpdateStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Delete    => new OdbcSqlDeleteStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Procedure => new OdbcSqlProcedureStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Condition => new OdbcSqlConditionStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Raw       => new OdbcSqlRawStatementGenerator(this, _helper, _mapper),
                SqlStatementType.Function  => new OdbcSqlFunctionStatementGenerator(this, _helper, _mapper),

                _                          => throw new NotSupportedException(statementType.ToString())
            };
        }
        /// <summary>
        /// Unlike the other two switches this one has no Condition case, so asking for a Condition
        /// parser ends in NotSupportedException; the parsers also receive no type mapper.
        /// </summary>
        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType)
        {
            return statementType switch
            {
                SqlStatementType.Query     => new OdbcSqlSelectStatementParser(this, _helper),
                SqlStatementType.Delete    => new OdbcSqlDeleteStatementParser(this, _helper),
                SqlStatementType.Update    => new OdbcSqlUpdateStatementParser(this, _helper),
                SqlStatementType.Insert    => new OdbcSqlInsertStatementParser(this, _helper),
                SqlStatementType.Procedure => new OdbcSqlProcedureStatementParser(this, _helper),
                SqlStatementType.Raw       => new OdbcSqlRawStatementParser(this, _helper),
                SqlStatementType.Function  => new OdbcSqlFunctionStatementParser(this, _helper),

                _                          => throw new NotSupportedException(statementType.ToString())
            };
        }
        /// <summary>
        /// Not an override of the base factory; it uses the helper passed in rather than the stored
        /// one, so a caller can tokenize with a different helper.
        /// </summary>
        public ISqlTokenizer GetSqlTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new OdbcSqlAnywhereSqlTokenizer(sqlText, helper);
        }
    }
}
