/*
 * A change flag for each property: NotModified is 0 and Modified is 1.
 */
namespace RalmeLia.Data
{
    public enum PropertyState
    {
        NotModified,
        Modified,
    }
}
