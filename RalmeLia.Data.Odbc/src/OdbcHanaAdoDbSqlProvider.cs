/*
 * Assembles the HANA SQL tools from the context options. One generation helper and one type mapper
 * are created and then shared by the update generator, the base provider and the statement
 * factory.
 */
namespace RalmeLia.Data.Odbc
{
    internal class OdbcHanaAdoDbSqlProvider : AdoDbSqlProvider
    {
        public OdbcHanaAdoDbSqlProvider(IDataContextOptions options)
            : this(new OdbcHanaSqlGenerationHelper(options),
                new OdbcHanaTypeMapper(options))
        {
        }

        OdbcHanaAdoDbSqlProvider(OdbcHanaSqlGenerationHelper sqlServerSqlGenerationHelper, ITypeMapper typeMapper)
            : base(sqlServerSqlGenerationHelper, new OdbcHanaUpdateSqlGenerator(sqlServerSqlGenerationHelper, typeMapper), typeMapper)
        {
            // Assigned after the base constructor has run, so the factory reuses the helper and
            // mapper the base stored.
            this.SqlStatementFactory = new OdbcHanaSqlStatementFactory(SqlGenerationHelper, TypeMapper);
        }

        public override ISqlStatementFactory SqlStatementFactory { get; }
    }
}
