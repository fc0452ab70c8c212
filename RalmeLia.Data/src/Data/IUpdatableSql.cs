/*
 * An updatable item made of SQL text and an object array of parameters.
 */
namespace RalmeLia.Data
{
    internal interface IUpdatableSql : IUpdatable
    {
        string SqlText { get; }
        object[] Parameters { get; }
    }
}
