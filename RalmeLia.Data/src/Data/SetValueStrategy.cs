/*
 * Tells when a value is set: always, after the parent is created, or after it is updated.
 */
namespace RalmeLia.Data
{
    public enum SetValueStrategy
    {
        Always,
        AfterParentCreated,
        AfterParentUpdated,
    }
}
