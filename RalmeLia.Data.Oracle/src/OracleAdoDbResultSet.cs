/*
 * Binds the shared result-set logic to Oracle's visitor and type mapper; it adds no behaviour of
 * its own and only narrows the constructor's parameter types.
 */
namespace RalmeLia.Data.Oracle;

internal class OracleAdoDbResultSet<TModel> : AdoDbResultSet<TModel>
{
    public OracleAdoDbResultSet(OracleAdoDbDataVisitor dataVisitor, OracleTypeMapper typeMapper, bool trimSpaces) 
    : base(dataVisitor, typeMapper, trimSpaces)
    {
    }
}
