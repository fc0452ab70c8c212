/*
 * Maps each SqlStatementType to the Oracle implementation of three roles: builder parsers,
 * statement generators and statement parsers. Every call creates a new instance and passes this
 * factory plus the shared helper; builder parsers and generators also get the type mapper. Any
 * type without a case throws NotSupportedException whose message is the enum value's name.
 */
using System;

namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlStatementFactory : SqlStatementFactory
    {
        public OracleSqlStatementFactory(ISqlGenerationHelper helper, ITypeMapper mapper)
            : base(helper, mapper)
        {

        }

        /// <summary>
        /// Covers Select, Raw, Insert, Update, Delete, Procedure, Condition and Function; any other
        /// value throws.
        /// </summary>
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType)
        {
            switch (statementType)
            {

                case SqlStatementType.Select:
                    return new OracleQueryBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Raw:
                    return new OracleRawBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Insert:
                    return new OracleInsertBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Update:
                    return new OracleUpdateBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Delete:
                    return new OracleDeleteBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Procedure:
                    return new OracleProcedureBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Condition:
                    return new OracleConditionBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Function:
                    return new OracleFunctionBuilderParser(this, this._helper, this._mapper);
                default:
                    throw new NotSupportedException(statementType.ToString());
            }
        }


        /// <summary>
        /// Covers the same eight statement types as GetBuilderParser, each with a new Oracle
        /// generator per call.
        /// </summary>
        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType)
        {
            ISqlStatementGenerator generator;

            switch (statementType)
            {
                case SqlStatementType.Select:
                    generator = new OracleSqlSelectStatementGenerator(this, this._helper, this._mapper);
                    break;
                case SqlStatementType.Insert:
                    generator = new OracleSqlInsertStatementGenerator(this, this._helper, this._mapper);
                    break;
                case SqlStatementType.Update:
                    generator = new OracleSqlUpdateStatementGenerator(this, this._helper, this._mapper);
                    break;
                case SqlStatementType.Delete:
                    generator = new OracleSqlDeleteStatementGenerator(this, this._helper, this._mapper);
                    break;
                case SqlStatementType.Procedure:
                    generator = new OracleSqlProcedureStatementGenerator(this, this._helper, this._mapper);
                    break;
                case SqlStatementType.Condition:
                    generator = new OracleSqlConditionStatementGenerator(this, this._helper, this._mapper);
                    break;
                case SqlStatementType.Raw:
                    generator = new OracleSqlRawStatementGenerator(this, this._helper, this._mapper);
                    break;
                case SqlStatementType.Function:
                    generator = new OracleSqlFunctionStatementGenerator(this, this._helper, this._mapper);
                    break;
                default:
                    throw new NotSupportedException(statementType.ToString());
            }

            return generator;
        }

        /// <summary>
        /// Has no Condition case, so requesting a Condition parser throws NotSupportedException
        /// like any unknown type. Parsers receive only the factory and helper, not the mapper.
        /// </summary>
        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType)
        {
            ISqlStatementParser parser;
            switch (statementType)
            {
                case SqlStatementType.Select:
                    parser = new OracleSqlSelectStatementParser(this, this._helper);
                    break;
                case SqlStatementType.Delete:
                    parser = new OracleSqlDeleteStatementParser(this, this._helper);
                    break;
                case SqlStatementType.Update:
                    parser = new OracleSqlUpdateStatementParser(this, this._helper);
                    break;
                case SqlStatementType.Insert:
                    parser = new OracleSqlInsertStatementParser(this, this._helper);
                    break;
                case SqlStatementType.Procedure:
                    parser = new OracleSqlProcedureStatementParser(this, this._helper);
                    break;
                case SqlStatementType.Raw:
                    parser = new OracleSqlRawStatementParser(this, this._helper);
                    break;
                case SqlStatementType.Function:
                    parser = new OracleSqlFunctionStatementParser(this, this._helper);
                    break;
                default:
                    throw new NotSupportedException(statementType.ToString());
            }

            return parser;
        }
    }
}
