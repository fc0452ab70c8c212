using System;

namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// Maps each statement type to its DB2 parser or generator. Every call builds a new
    /// instance that shares this factory's helper and mapper.
    /// </summary>
    class DB2SqlStatementFactory : SqlStatementFactory
    {
        public DB2SqlStatementFactory(ISqlGenerationHelper helper, ITypeMapper mapper)
            : base(helper, mapper)
        {
        }

        /// <summary>
        /// Builder parsers exist for all eight statement types. Any other value throws
        /// NotSupportedException, with the type name as the message.
        /// </summary>
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType)
        {
            // An undefined enum value, such as a cast integer, also reaches the default and
            // throws.
            switch (statementType)
            {
                case SqlStatementType.Query:
                    return new DB2QueryBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Raw:
                    return new DB2RawBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Insert:
                    return new DB2InsertBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Update:
                    return new DB2UpdateBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Delete:
                    return new DB2DeleteBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Procedure:
                    return new DB2ProcedureBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Condition:
                    return new DB2ConditionBuilderParser(this, _helper, _mapper);
                case SqlStatementType.Function:
                    return new DB2FunctionBuilderParser(this, _helper, _mapper);
                default:
                    // The message is only the value's name, or its number when the value is
                    // undefined, e.g. "42".
                    throw new NotSupportedException(statementType.ToString());
            }
        }

        /// <summary>
        /// Generators receive the factory, the helper and the type mapper, while the parsers below
        /// receive only the factory and the helper.
        /// </summary>
        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType)
        {
            // Every case assigns this or the default throws, so it is always set by the time it is
            // returned.
            ISqlStatementGenerator statementGenerator;
            switch (statementType)
            {
                // Adding a statement type needs a case in all three switches. A type missing from
                // one of them throws only when that kind is asked for.
                case SqlStatementType.Query:
                    statementGenerator = new DB2SqlSelectStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Insert:
                    statementGenerator = new DB2SqlInsertStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Update:
                    statementGenerator = new DB2SqlUpdateStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Delete:
                    statementGenerator = new DB2SqlDeleteStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Procedure:
                    statementGenerator = new DB2SqlProcedureStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Condition:
                    statementGenerator = new DB2SqlConditionStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Raw:
                    statementGenerator = new DB2SqlRawStatementGenerator(this, _helper, _mapper);
                    break;
                case SqlStatementType.Function:
                    statementGenerator = new DB2SqlFunctionStatementGenerator(this, _helper, _mapper);
                    break;
                default:
                    throw new NotSupportedException(statementType.ToString());
            }
            return statementGenerator;
        }

        /// <summary>
        /// There is no Condition case here, so asking for a Condition parser throws
        /// NotSupportedException even though a builder parser and a generator exist for it.
        /// </summary>
        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType)
        {
            ISqlStatementParser statementParser;
            switch (statementType)
            {
                case SqlStatementType.Query:
                    // Parsers get no type mapper, because their tokenizers are built from the
                    // helper alone.
                    statementParser = new DB2SqlSelectStatementParser(this, _helper);
                    break;
                case SqlStatementType.Delete:
                    statementParser = new DB2SqlDeleteStatementParser(this, _helper);
                    break;
                case SqlStatementType.Update:
                    statementParser = new DB2SqlUpdateStatementParser(this, _helper);
                    break;
                case SqlStatementType.Insert:
                    statementParser = new DB2SqlInsertStatementParser(this, _helper);
                    break;
                case SqlStatementType.Procedure:
                    statementParser = new DB2SqlProcedureStatementParser(this, _helper);
                    break;
                case SqlStatementType.Raw:
                    statementParser = new DB2SqlRawStatementParser(this, _helper);
                    break;
                case SqlStatementType.Function:
                    statementParser = new DB2SqlFunctionStatementParser(this, _helper);
                    break;
                default:
                    throw new NotSupportedException(statementType.ToString());
            }
            return statementParser;
        }
    }
}
