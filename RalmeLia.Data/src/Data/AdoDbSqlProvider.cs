/*
 * Base for database-specific SQL providers. It keeps the SQL generation helper, update SQL
 * generator and type mapper passed at construction, and leaves the statement factory to each
 * subclass.
 */
namespace RalmeLia.Data;

internal abstract class AdoDbSqlProvider : IAdoDbSqlProvider
{
    public abstract ISqlStatementFactory SqlStatementFactory { get; }

    protected AdoDbSqlProvider(
        ISqlGenerationHelper sqlGenerationHelper, IUpdateSqlGenerator updateSqlGenerator, ITypeMapper typeMapper)
    {
        SqlGenerationHelper = sqlGenerationHelper;
        UpdateSqlGenerator = updateSqlGenerator;
        TypeMapper = typeMapper;
    }

    public ISqlGenerationHelper SqlGenerationHelper { get; }

    public IUpdateSqlGenerator UpdateSqlGenerator { get; }

    public ITypeMapper TypeMapper { get; }
}
