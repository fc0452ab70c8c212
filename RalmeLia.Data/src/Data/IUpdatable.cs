/*
 * Marks an internal updatable item with an UpdateType that tells which kind of update it is.
 */
namespace RalmeLia.Data
{
    internal interface IUpdatable
    {
        UpdateType UpdateType { get; }
    }
}
