/*
 * Converts a deserialized update request into a DwUpdateRequest. The data object name comes from
 * Properties[0], and the raw JSON of the primary, filter and delete buffers is carried as strings.
 * Properties[3] must be a JSON array of six entries: table, identity column, where mode,
 * key-in-place flag, unique key columns and updatable columns. GetUpdatePropetes turns that array
 * into DwUpdateProperties.
 */
using System.Text.Json;

namespace DallaVo.Data.AspNetCore
{
    internal static class DwUpdateRequestAdapter
    {
        public static DwUpdateRequest ToDwUpdateRequest(this InternalDwUpdateRequest request)
        {
            return new DwUpdateRequest(GetUpdateInofrmation(request.Content));
        }

        private static DwUpdateRequestContent GetUpdateInofrmation(DwUpdateConent content)
        {
            // Properties needs at least four entries; indexes 1 and 2 are not read.
            var datawindow = ToValue<string>(content.Properties[0]);
            var updateProperties = GetUpdatePropetes(content.Properties[3]);
            // DwData takes its buffers in the order primary, filter, delete.
            var data = new DwData(content.Data.PrimaryRows, content.Data.FilterRows, content.Data.DeleteRows);
            return new DwUpdateRequestContent(datawindow, data, updateProperties);
        }

        private static DwUpdateProperties GetUpdatePropetes(object jsonValue)
        {
            if (jsonValue is JsonElement jsonElement)
            {
                if (jsonElement.ValueKind == JsonValueKind.Array)
                {
                    var table = ToValue<string>(jsonElement[0]);
                    var identityColumn = ToValue<string>(jsonElement[1]);
                    // Where modes 1, 2 and 3 map to the three DwUpdateWhere values; any other
                    // number falls back to KeyColumns.
                    var updateWhere = ToDwUpdateWhere(ToValue<long>(jsonElement[2]));
                    // Only the value 2 sets key-in-place; for example, 0 or 1 gives false.
                    var updateKeyInPlace = ToValue<long>(jsonElement[3]) == 2;
                    var uniqueKeyColumns = ToArray(jsonElement[4]);
                    var updatableColumns = ToArray(jsonElement[5]);
                    return new DwUpdateProperties(table, identityColumn, updateKeyInPlace , updateWhere, uniqueKeyColumns, updatableColumns);
                }
            }
            // A value that is not a JsonElement, or not a JSON array, throws here.
            throw new NotImplementedException();
        }

        private static List<string> ToArray(object jsonValue)
        {
            // Elements must be strings or null; the cast throws for numbers or booleans.
            return JsonValueUtil.ToArray(jsonValue).Select(m => (string)m).ToList();
        }

        private static T ToValue<T>(object jsonValue)
        {
            return (T)JsonValueUtil.ToValue(jsonValue);
        }

        private static DwUpdateWhere ToDwUpdateWhere(long value)
        {
            return value switch
            {
                1 => DwUpdateWhere.KeyColumns,
                2 => DwUpdateWhere.KeyAndUpdatableColumns,
                3 => DwUpdateWhere.KeyAndModifiedColumns,
                _ => DwUpdateWhere.KeyColumns,
            };
        }
    }
}
