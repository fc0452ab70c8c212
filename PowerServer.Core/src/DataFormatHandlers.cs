/*
 * Maps each DataFormat to a shared handler instance, built once in the static constructor.
 */
using RalmeLia.Data;

internal static class DataFormatHandlers
{
    private static readonly IDictionary<DataFormat, DataFormatHandler> handlers;

    static DataFormatHandlers()
    {
        // Only Json is registered, and every caller gets the same JsonOptionsProvider instance.
        handlers = new Dictionary<DataFormat, DataFormatHandler>
        {
          { DataFormat.Json, new JsonOptionsProvider() }
        };
    }

    /// <summary>
    /// A format with no handler gives null.
    /// </summary>
    public static DataFormatHandler Get(DataFormat format) => handlers.TryGetValue(format, out var handler) ? handler : null;
}
