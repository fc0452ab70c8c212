/*
 * Internal tracker kinds: model, raw SQL, model entry, action, or other trackable.
 */
namespace RalmeLia.Data
{
    internal enum TrackerType
    {
        Model,
        RawSql,
        ModelEntry,
        Action,
        OtherTrackable 
    }
}
