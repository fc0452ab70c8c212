/*
 * Base factory that keeps a generation helper and a type mapper for its subclasses. Subclasses
 * supply a builder parser, a statement generator and a statement parser for each statement type,
 * while this class supplies the builder generator.
 */
namespace RalmeLia.Data
{
    internal abstract class SqlStatementFactory : ISqlStatementFactory
    {
        protected ISqlGenerationHelper _helper;
        protected ITypeMapper _mapper;

        public SqlStatementFactory(ISqlGenerationHelper helper, ITypeMapper mapper)
        {
            _helper = helper;
            _mapper = mapper;
        }

        #region ISqlStatementFactory Members
        public abstract ISqlBuilderParser GetBuilderParser(SqlStatementType statementType);

        public ISqlBuilderGenerator GetBuilderGenerator(SqlStatementType statementType)
        {
            // The statement type is ignored, and each call returns a new generator bound to this
            // factory.
            return new SqlBuilderGenerator(this);
        }

        public abstract ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType);

        public abstract ISqlStatementParser GetSqlParser(SqlStatementType statementType);
        #endregion
    }
}
