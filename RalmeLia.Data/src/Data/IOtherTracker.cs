/*
 * Tracker for non-model items, exposing the UpdatableObject it holds.
 */
namespace RalmeLia.Data
{
    internal interface IOtherTracker : IMapperTracker
    {
        UpdatableObject UpdatableObject { get; }
    }
}
