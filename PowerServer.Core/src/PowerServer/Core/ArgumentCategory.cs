/*
 * Starts at 1, so default(ArgumentCategory), which is 0, matches no named member.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core
{
    public enum ArgumentCategory
    {
        ValueType = 1,
        Array,
        ParentObjectColumn
    }
}
