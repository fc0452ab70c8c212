/*
 * Creates a builder of the requested ISqlBuilder type, with an optional name.
 */
namespace RalmeLia.Data
{
    public interface ISqlBuilderFactory
    {
        TSqlBuilder Create<TSqlBuilder>(string name = "")
            where TSqlBuilder : ISqlBuilder;
    }
}
