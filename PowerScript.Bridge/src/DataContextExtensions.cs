/*
 * Extension method that builds a SqlContext from a DataContext and SQL text through
 * SqlContext.CreateFrom.
 */
using RalmeLia.Data;

namespace PowerScript.Bridge;

public static class DataContextExtensions
{
    public static SqlContext CreateSqlContext(this DataContext context, string sqlText) => SqlContext.CreateFrom(context, sqlText);
}
