/*
 * Chooses the dialect's builder-parser, SQL generator and SQL parser for a statement type, handing
 * each new object this factory together with the shared helper and type mapper. Every call returns
 * a fresh instance; nothing is cached. A type without a case in a switch throws
 * NotSupportedException naming that type, so adding a statement type needs a case in each switch
 * that should support it.
 */
using System;
using RalmeLia.Data;

namespace RalmeLia.Data.Informix
{
    class InformixSqlStatementFactory : SqlStatementFactory
    {
        public InformixSqlStatementFactory(ISqlGenerationHelper helper, ITypeMapper mapper)
            : base(helper, mapper)
        {
        }

        /// <summary>
        /// Covers eight types: Query, Raw, Insert, Update, Delete, Procedure, Condition and
        /// Function; builder-parsers receive the mapper as well as the helper.
        /// </summary>
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType)
        {
            switch (statementType)
            {
                case SqlStatementType.Query:
                    return new InformixQueryBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Raw:
                    return new InformixRawBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Insert:
                    return new InformixInsertBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Update:
                    return new InformixUpdateBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Delete:
                    return new InformixDeleteBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Procedure:
                    return new InformixProcedureBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Condition:
                    return new InformixConditionBuilderParser(this, this._helper, this._mapper);
                case SqlStatementType.Function:
                    return new InformixFunctionBuilderParser(this, this._helper, this._mapper);
                // An enum value with no case ends here, and its ToString name becomes the
                // exception message.
                default:
                    throw new NotSupportedException(statementType.ToString());
            }
        }

        /// <summary>
        /// Handles the same eight types as the builder switch, in a different order; the order has
        /// no effect since each case returns directly.
        /// </summary>
        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType)
        {
            switch (statementType)
            {
                case SqlStatementType.Query:
                    return new InformixSqlSelectStatementGenerator(this, this._helper, this._mapper);
                case SqlStatementType.Insert:
                    return new InformixSqlInsertStatementGenerator(this, this._helper, this._mapper);
                case SqlStatementType.Update:
                    return new InformixSqlUpdateStatementGenerator(this, this._helper, this._mapper);
                case SqlStatementType.Delete:
                    return new InformixSqlDeleteStatementGenerator(this, this._helper, this._mapper);
                case SqlStatementType.Procedure:
                    return new InformixSqlProcedureStatementGenerator(this, this._helper, this._mapper);
                case SqlStatementType.Condition:
                    return new InformixSqlConditionStatementGenerator(this, this._helper, this._mapper);
                case SqlStatementType.Raw:
                    return new InformixSqlRawStatementGenerator(this, this._helper, this._mapper);
                case SqlStatementType.Function:
                    return new InformixSqlFunctionStatementGenerator(this, this._helper, this._mapper);
                default:
                    throw new NotSupportedException(statementType.ToString());
            }
        }

        /// <summary>
        /// Parsers take only the factory and helper, not the mapper, and this switch has seven
        /// cases: Condition has none, so asking for a Condition parser throws even though a
        /// Condition builder-parser and generator exist.
        /// </summary>
        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType)
        {
            switch (statementType)
            {
                case SqlStatementType.Query:
                    return new InformixSqlSelectStatementParser(this, this._helper);
                case SqlStatementType.Delete:
                    return new InformixSqlDeleteStatementParser(this, this._helper);
                case SqlStatementType.Update:
                    return new InformixSqlUpdateStatementParser(this, this._helper);
                case SqlStatementType.Insert:
                    return new InformixSqlInsertStatementParser(this, this._helper);
                case SqlStatementType.Procedure:
                    return new InformixSqlProcedureStatementParser(this, this._helper);
                case SqlStatementType.Raw:
                    return new InformixSqlRawStatementParser(this, this._helper);
                case SqlStatementType.Function:
                    return new InformixSqlFunctionStatementParser(this, this._helper);
                default:
                    throw new NotSupportedException(statementType.ToString());
            }
        }
    }
}
