/*
 * Turns a build statement into a SqlSyntaxDescription.
 */
namespace RalmeLia.Data
{
    internal interface ISqlBuilderGenerator
    {
       SqlSyntaxDescription Create(SqlBuildStatement statement);
    }
}
