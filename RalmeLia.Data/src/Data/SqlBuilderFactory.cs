/*
 * Holds a single ISqlBuilderFactory and a single SqlBuilderCache for the whole process, both
 * created in the static constructor; Create forwards to that factory.
 */
namespace RalmeLia.Data;

public static class SqlBuilderFactory
{
    private static readonly ISqlBuilderFactory _factory;

    static SqlBuilderFactory()
    {
        _factory = new SqlBuilderFactoryBase();
        Cache = new SqlBuilderCache();
    }

    public static TSqlBuilder Create<TSqlBuilder>(string name = "") where TSqlBuilder : ISqlBuilder
    {
        return _factory.Create<TSqlBuilder>(name);
    }

    public static ISqlBuilderCache Cache { get; }
}
