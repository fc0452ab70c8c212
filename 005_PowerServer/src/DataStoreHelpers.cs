using DallaVo.Data;

/// <summary>
/// Column wrapper used by the data store helpers.
/// </summary>
internal static class DataStoreHelpers
{
    private sealed class ColumnContext
    {
        public IDwColumn column;
    }
}
