/*
 * Which model states are tracked: all, or only modified, new, new-modified, new and new-modified
 * together, or deleted.
 */
namespace RalmeLia.Data
{
    public enum StateTrackable
    {
        AllTracked,
        Modified,
        New,
        NewModified,
        NewAndNewModified,
        Deleted,
    }
}
