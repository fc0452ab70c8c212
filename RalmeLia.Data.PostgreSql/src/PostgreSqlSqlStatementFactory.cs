/*
 * Maps a statement type to its PostgreSQL-specific builder parser, SQL generator or SQL parser,
 * constructing a new object on every call. Each object receives this factory and the shared
 * helper, and builder parsers and generators also receive the type mapper. Any type that has no
 * case throws NotSupportedException, with the type's name as the message.
 */
using System;

namespace RalmeLia.Data.PostgreSql
{
    class PostgreSqlSqlStatementFactory : SqlStatementFactory
    {
        public PostgreSqlSqlStatementFactory(ISqlGenerationHelper helper, ITypeMapper mapper)
            : base(helper, mapper)
        {
        }

        /// <summary>
        /// Handles eight types: Query, Raw, Insert, Update, Delete, Procedure, Condition and
        /// Function. For example, Delete returns a new PostgreSqlDeleteBuilderParser built from
        /// this factory, the helper and the mapper.
        /// </summary>
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType)
        {
            switch (statementType)
            {
                case SqlStatementType.Query:
                    return new PostgreSqlQueryBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Raw:
                    return new PostgreSqlRawBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Insert:
                    return new PostgreSqlInsertBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Update:
                    return new PostgreSqlUpdateBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Delete:
                    return new PostgreSqlDeleteBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Procedure:
                    return new PostgreSqlProcedureBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Condition:
                    return new PostgreSqlConditionBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Function:
                    return new PostgreSqlFunctionBuilderParser(this, _helper, _mapper);
                default:
                    // Any other value lands here, including an integer cast to the enum that names
                    // no member. ToString then gives that number rather than a name, so the number
                    // becomes the exception message.
                    throw new NotSupportedException(statementType.ToString());
            }
        }

        /// <summary>
        /// Covers the same eight types as GetBuilderParser. The switch assigns the generator to a
        /// local, which is returned after the switch, so the default case is the only path that
        /// skips the return.
        /// </summary>
        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType)
        {
            ISqlStatementGenerator statementGenerator;
            switch (statementType)
            {
                case SqlStatementType.Query:
                    statementGenerator = new PostgreSqlSqlSelectStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Insert:
                    statementGenerator = new PostgreSqlSqlInsertStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Update:
                    statementGenerator = new PostgreSqlSqlUpdateStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Delete:
                    statementGenerator = new PostgreSqlSqlDeleteStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Procedure:
                    statementGenerator = new PostgreSqlSqlProcedureStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Condition:
                    statementGenerator = new PostgreSqlSqlConditionStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Raw:
                    statementGenerator = new PostgreSqlSqlRawStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Function:
                    statementGenerator = new PostgreSqlSqlFunctionStatementGenerator(this, _helper, _mapper);
                    break;
                default:
                    throw new NotSupportedException(statementType.ToString());
            }
            return statementGenerator;
        }

        /// <summary>
        /// Parsers take only the factory and helper, with no type mapper. Seven types are handled
        /// here. Condition has no case, so a request for a Condition parser reaches the default and
        /// throws NotSupportedException.
        /// </summary>
        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType)
        {
            ISqlStatementParser statementParser;
            switch (statementType)
            {
                case SqlStatementType.Query:
                    statementParser = new PostgreSqlSqlSelectStatementParser(this, _helper);
                    break;
                case SqlStatementType.Delete:
                    statementParser = new PostgreSqlSqlDeleteStatementParser(this, _helper);
                    break;
                case SqlStatementType.Update:
                    statementParser = new PostgreSqlSqlUpdateStatementParser(this, _helper);
                    break;
                case SqlStatementType.Insert:
                    statementParser = new PostgreSqlSqlInsertStatementParser(this, _helper);
                    break;
                case SqlStatementType.Procedure:
                    statementParser = new PostgreSqlSqlProcedureStatementParser(this, _helper);
                    break;
                case SqlStatementType.Raw:
                    statementParser = new PostgreSqlSqlRawStatementParser(this, _helper);
                    break;
                case SqlStatementType.Function:
                    statementParser = new PostgreSqlSqlFunctionStatementParser(this, _helper);
                    break;
                default:
                    throw new NotSupportedException(statementType.ToString());
            }
            return statementParser;
        }
    }
}
