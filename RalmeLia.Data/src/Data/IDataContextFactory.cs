/*
 * Declares name-based lookup of data contexts, so callers need no concrete factory.
 */
namespace RalmeLia.Data
{
    internal interface IDataContextFactory
    {
        DataContext Get(string name);
    }
}
