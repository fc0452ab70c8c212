/*
 * Maps each SqlStatementType to the MySQL builder parser, generator or statement parser that
 * handles it. Every call creates a new instance and passes it this factory, the shared helper and
 * the type mapper. Types with no case throw NotSupportedException carrying the type name;
 * Condition has a builder parser and a generator but no statement parser.
 */
using System;

namespace RalmeLia.Data.MySql
{
    internal class MySqlStatementFactory : SqlStatementFactory
    {
        public MySqlStatementFactory(ISqlGenerationHelper helper, ITypeMapper mapper)
            : base(helper, mapper)
        {
        }

        /// <summary>
        /// No instance is cached; each call builds a fresh builder parser from this factory, the
        /// helper and the mapper.
        /// </summary>
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType)
        {
            switch (statementType)
            {
                case SqlStatementType.Select:
                    return new MySqlQueryBuilderParser(this, _helper, _mapper);

                case SqlStatementType.Raw:
                    return new MySqlRawBuilderParser(this, _helper, _mapper);

                case SqlStatementType.Insert:
                    return new MySqlInsertBuilderParser(this, _helper, _mapper);

                case SqlStatementType.Update:
                    return new MySqlUpdateBuilderParser(this, _helper, _mapper);

                case SqlStatementType.Delete:
                    return new MySqlDeleteBuilderParser(this, _helper, _mapper);

                case SqlStatementType.Procedure:
                    return new MySqlProcedureBuilderParser(this, _helper, _mapper);

                case SqlStatementType.Condition:
                    return new MySqlConditionBuilderParser(this, _helper, _mapper);

                case SqlStatementType.Function:
                    return new MySqlFunctionBuilderParser(this, _helper, _mapper);
            }

            // Reached only when no case returned, for example an integer cast to SqlStatementType
            // outside the listed values; the message is the value's ToString text.
            throw new NotSupportedException(statementType.ToString());
        }

        /// <summary>
        /// Returns a fresh MySQL generator per call; Select and Update get subclasses here that
        /// override clause output, while the rest inherit base generation.
        /// </summary>
        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType)
        {
            // Starts null, but every path either assigns it or throws, so null is never returned.
            ISqlStatementGenerator result = null;
            switch (statementType)
            {
                case SqlStatementType.Select:
                    result = new MySqlSelectStatementGenerator(this, _helper, _mapper);
                    break;

                case SqlStatementType.Insert:
                    result = new MySqlInsertStatementGenerator(this, _helper, _mapper);
                    break;

                case SqlStatementType.Update:
                    result = new MySqlUpdateStatementGenerator(this, _helper, _mapper);
                    break;

                case SqlStatementType.Delete:
                    result = new MySqlDeleteStatementGenerator(this, _helper, _mapper);
                    break;

                case SqlStatementType.Procedure:
                    result = new MySqlProcedureStatementGenerator(this, _helper, _mapper);
                    break;

                case SqlStatementType.Condition:
                    result = new MySqlConditionStatementGenerator(this, _helper, _mapper);
                    break;

                case SqlStatementType.Raw:
                    result = new MySqlSqlRawStatementGenerator(this, _helper, _mapper);
                    break;

                case SqlStatementType.Function:
                    result = new MySqlFunctionStatementGenerator(this, _helper, _mapper);
                    break;

                default:
                    throw new NotSupportedException(statementType.ToString());
            }

            return result;
        }

        /// <summary>
        /// Returns a fresh MySQL statement parser per call, each tokenizing with MySqlTokenizer;
        /// Condition falls to the default branch and throws NotSupportedException.
        /// </summary>
        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType)
        {
            ISqlStatementParser result = null;
            switch (statementType)
            {
                case SqlStatementType.Select:
                    result = new MySqlSelectStatementParser(this, _helper);
                    break;

                case SqlStatementType.Delete:
                    result = new MySqlDeleteStatementParser(this, _helper);
                    break;

                case SqlStatementType.Update:
                    result = new MySqlUpdateStatementParser(this, _helper);
                    break;

                case SqlStatementType.Insert:
                    result = new MySqlInsertStatementParser(this, _helper);
                    break;

                case SqlStatementType.Procedure:
                    result = new MySqlProcedureStatementParser(this, _helper);
                    break;

                case SqlStatementType.Raw:
                    result = new MySqlSqlRawStatementParser(this, _helper);
                    break;

                case SqlStatementType.Function:
                    result = new MySqlFunctionStatementParser(this, _helper);
                    break;

                default:
                    throw new NotSupportedException(statementType.ToString());
            }

            return result;
        }
    }
}
