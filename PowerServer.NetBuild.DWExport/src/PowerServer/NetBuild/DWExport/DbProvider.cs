/*
 * Base for the per-database providers: each subclass constructor fills the type mapper, SQL helper
 * and data context, and type lookup defaults to the mapper.
 */
using RalmeLia.Data;

namespace PowerServer.NetBuild.DWExport;

abstract class DbProvider : IDbProvider
{
    protected ITypeMapper TypeMapper { get; set; }
        
    public DataContext DataContext { get; protected set; }
        
    public SqlGenerationHelper Helper { get; protected set; }

    public virtual TypeInfo GetTypeInfo(string dbTypeName)
    {
        // Returns null when the mapper has no mapping for the name. The Oracle and PostgreSql
        // overrides fall back here.
        var typeMapping = TypeMapper.FindMapping(dbTypeName);
        if (typeMapping != null)
            return new TypeInfo(typeMapping.ClrType, typeMapping.DbTypeName);

        return null;
    }
}
