/*
 * Assembles ASE SQL generation from a single options object. The public constructor builds a
 * generation helper and a type mapper. The private constructor hands both to the base class and to
 * the update generator, so they all share one helper and one mapper.
 */
namespace RalmeLia.Data.Odbc
{
    internal class OdbcAseAdoDbSqlProvider : AdoDbSqlProvider
    {
        public OdbcAseAdoDbSqlProvider(IDataContextOptions options) 
            : this(new OdbcAseSqlGenerationHelper(options), new OdbcAseTypeMapper(options))
        {
        }

        private OdbcAseAdoDbSqlProvider(
            OdbcAseSqlGenerationHelper sqlServerSqlGenerationHelper ,
            TypeMapper typeMapper)
            : base(
                sqlServerSqlGenerationHelper,
                new OdbcAseUpdateSqlGenerator(sqlServerSqlGenerationHelper, typeMapper),
                typeMapper)
        {
            // Built from the base properties after the base constructor has run, so it also uses
            // that shared helper and mapper.
            SqlStatementFactory
                = new OdbcAseSqlStatementFactory(
                    SqlGenerationHelper,
                    TypeMapper);
        }

        public override ISqlStatementFactory SqlStatementFactory { get; }
    }
}
