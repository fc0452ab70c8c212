/*
 * Declares splitting the deleted part or the inserted part out of an update. Each split is
 * returned as a separate IStatefulModel under the given change-tracking strategy.
 */
namespace RalmeLia.Data
{
    internal interface IUpdateSplitable
    {
        IStatefulModel SplitDeletedFromUpdate(ChangeTrackingStrategy changeTrackingStrategy);
        IStatefulModel SplitInsertedFromUpdate(ChangeTrackingStrategy changeTrackingStrategy);
    }
}
