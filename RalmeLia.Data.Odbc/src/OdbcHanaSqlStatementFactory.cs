namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// HANA statements: those of SQL Anywhere over ODBC (both quote identifiers with double
    /// quotes), with HANA's row-number paging in the select generator.
    /// </summary>
    internal class OdbcHanaSqlStatementFactory : OdbcSqlAnywhereSqlStatementFactory
    {
        public OdbcHanaSqlStatementFactory(ISqlGenerationHelper helper, ITypeMapper mapper)
            : base(helper, mapper)
        { }

        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType)
        {
            return statementType == SqlStatementType.Query
                ? new OdbcHanaSqlSelectStatementGenerator(this, _helper, _mapper)
                : base.GetSqlGenerator(statementType);
        }
    }
}
