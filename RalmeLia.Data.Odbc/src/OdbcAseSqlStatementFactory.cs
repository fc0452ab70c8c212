/*
 * Maps each SqlStatementType to the ODBC classes that build, generate and parse SQL for this
 * dialect, and creates a new instance on every call. Every created object receives this factory
 * plus the _helper and _mapper set through the base constructor, except the statement parsers,
 * which take only the helper. Select generation is the only case that uses an ASE-named generator;
 * the other statement kinds use the shared Odbc classes. Tokenizing goes through GetSqlTokenizer,
 * which yields the ASE tokenizer.
 */
using RalmeLia.Data;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcAseSqlStatementFactory: SqlStatementFactory, IOdbcSqlStatementFactory
    {
        /// <summary>
        /// Both dependencies are handed to the base class, which exposes them as _helper and
        /// _mapper to every object created below.
        /// </summary>
        public OdbcAseSqlStatementFactory(ISqlGenerationHelper helper, ITypeMapper mapper): base(helper, mapper)
        {
        }

        /// <summary>
        /// Returns a fresh builder parser for the given statement kind; the eight listed kinds are
        /// covered, and any other value throws NotSupportedException carrying the enum name.
        /// </summary>
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType)
        {
            switch(statementType)
            {
                case SqlStatementType.Select:
                    return new OdbcQueryBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Raw:
                    return new OdbcRawBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Insert:
                    return new OdbcInsertBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Update:
                    return new OdbcUpdateBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Delete:
                    return new OdbcDeleteBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Procedure:
                    return new OdbcProcedureBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Condition:
                    return new OdbcConditionBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Function:
                    return new OdbcFunctionBuilderParser(this, _helper, _mapper);
                default:
                    throw new System.NotSupportedException(statementType.ToString());
            }
        }

        /// <summary>
        /// Uses the same mapping pattern for generators, again creating a new object per call and
        /// throwing NotSupportedException for unlisted kinds.
        /// </summary>
        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType)
        {
            switch(statementType)
            {
                case SqlStatementType.Select:
                    return new OdbcAseSqlSelectStatementGenerator(this, _helper, _mapper);
                case SqlStatementType.Insert:
                    return new OdbcSqlInsertStatementGenerator(this, _helper, _mapper);
                case SqlStatementType.Update:
                    return new OdbcSqlUpdateStatementGenerator(this, _helper, _mapper);
                case SqlStatementType.Delete:
                    return new OdbcSqlDeleteStatementGenerator(this, _helper, _mapper);
                case SqlStatementType.Procedure:
                    return new OdbcSqlProcedureStatementGenerator(this, _helper, _mapper);
                case SqlStatementType.Condition:
                    return new OdbcSqlConditionStatementGenerator(this, _helper, _mapper);
                case SqlStatementType.Raw:
                    return new OdbcSqlRawStatementGenerator(this, _helper, _mapper);
                case SqlStatementType.Function:
                    return new OdbcSqlFunctionStatementGenerator(this, _helper, _mapper);
                default:
                    throw new System.NotSupportedException(statementType.ToString());
            }
        }

        /// <summary>
        /// Statement parsers are given no type mapper. Condition has no case here, so asking for a
        /// Condition parser falls to the default and throws NotSupportedException, unlike the two
        /// methods above.
        /// </summary>
        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType)
        {
            switch(statementType)
            {
                case SqlStatementType.Select:
                    return new OdbcSqlSelectStatementParser(this, _helper);
                case SqlStatementType.Delete:
                    return new OdbcSqlDeleteStatementParser(this, _helper);
                case SqlStatementType.Update:
                    return new OdbcSqlUpdateStatementParser(this, _helper);
                case SqlStatementType.Insert:
                    return new OdbcSqlInsertStatementParser(this, _helper);
                case SqlStatementType.Procedure:
                    return new OdbcSqlProcedureStatementParser(this, _helper);
                case SqlStatementType.Raw:
                    return new OdbcSqlRawStatementParser(this, _helper);
                case SqlStatementType.Function:
                    return new OdbcSqlFunctionStatementParser(this, _helper);
                default:
                    throw new System.NotSupportedException(statementType.ToString());
            }
        }

        #region IOdbcSqlStatementFactory Members

        /// <summary>
        /// Uses the helper passed in rather than the factory's own _helper, so the caller decides
        /// which helper the tokenizer sees; a new tokenizer is built for each SQL text.
        /// </summary>
        public ISqlTokenizer GetSqlTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new OdbcAseSqlTokenizer(sqlText, helper);
        }

        #endregion
    }
}
