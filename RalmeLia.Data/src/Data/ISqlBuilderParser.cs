/*
 * Parses a build statement into a SqlStatement.
 */
namespace RalmeLia.Data
{
    internal interface ISqlBuilderParser
    {
        SqlStatement Parse(SqlBuildStatement statement);
    }
}
