/*
 * Lists the JSON serializer choices; Fastest and UTF8Json are marked EditorBrowsable Never, which
 * hides them from editor completion but leaves them usable.
 */
namespace RalmeLia.Data
{
    using System.ComponentModel;

    public enum JsonPolicy
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        Fastest,
        NewtonJson,
        [EditorBrowsable(EditorBrowsableState.Never)]
        UTF8Json,
        SystemJson
    }
}
