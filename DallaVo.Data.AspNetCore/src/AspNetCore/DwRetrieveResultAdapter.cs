/*
 * Builds the wire form of a retrieve result. It has a header describing the first failing result
 * set, and content holding, per result set, the exported row data, a column type list and an
 * argument tuple with that set's error. SetHeader and SetContent each look up the first result set
 * with a nonzero ErrorCode; when one exists, its code and message go into the header and into
 * Event.DbError. Rows are serialized by DwStandardRowExporter. Columns are serialized by
 * ExportColumns, which maps each column's CLR type to an integer code through ToPBType and
 * serializes the per-column arrays as JSON.
 */
using System.Linq;
using System.Text.Json;

namespace DallaVo.Data.AspNetCore
{


    internal static class DwRetrieveResultAdapter
    {
        /// <summary>
        /// Version string written as the first header element.
        /// </summary>
        public const string VERSION = "1.0";


        public static InternalDwRetrieveResult ToDwRetrieveResult(this DwRetrieveResult retrieveResult)
        {
            var internalRetrieveResult = new InternalDwRetrieveResult();
            SetHeader(internalRetrieveResult.Header, retrieveResult);
            SetContent(internalRetrieveResult.Content, retrieveResult);
            return internalRetrieveResult;
        }

        private static void SetHeader(IList<object> header, DwRetrieveResult retrieveResult)
        {
            // Only the first failing set is reported; when none fails, null is added for both code
            // and message.
            var errResultSet = retrieveResult.ResultSets.FirstOrDefault(m => m.ErrorCode != 0);
            header.Add(VERSION);
            header.Add(RequestType.Retrieve);
            // Header layout is six elements: version, request type, error code, error message,
            // then the same code and message again.
            header.Add(errResultSet?.ErrorCode);
            header.Add(errResultSet?.ErrorMessage);
            header.Add(errResultSet?.ErrorCode);
            header.Add(errResultSet?.ErrorMessage);
        }

        private static void SetContent(DwRetrieveResultContent content, DwRetrieveResult retrieveResult)
        {
            // An empty result still produces one result set with "[]" for both data and columns,
            // so the client always receives at least one entry.
            if (retrieveResult.ResultSets.Count < 1)
            {
                content.ResultSets.Add(new DwRetrieveResultSet("[]", "[]", new List<object>()));
            }
            else
            {
                foreach (var resultset in retrieveResult.ResultSets)
                {
                    // A set built from an exception or an error code has no DataStore, so its data
                    // and columns are sent as "[]" alongside its error.
                    var data = resultset.DataStore == null ? "[]" : ExportData(resultset.DataStore);
                    var column = resultset.DataStore == null ? "[]" : resultset.DataStore.ExportColumns();
                    // The argument tuple is an empty string, false, the set's error code and its
                    // message.
                    var argument = new List<object> { "",false, resultset.ErrorCode , resultset.ErrorMessage };
                    var item = new DwRetrieveResultSet(data, column, argument);
                    content.ResultSets.Add(item);
                }
            }

            // DbError stays empty when every set succeeded; with a failure it receives five
            // entries: code, message, empty string, 1, 0.
            var errResultSet = retrieveResult.ResultSets.FirstOrDefault(m => m.ErrorCode != 0);
            if (errResultSet != null)
            {
                content.Event.DbError.Add(errResultSet.ErrorCode);
                content.Event.DbError.Add(errResultSet.ErrorMessage);
                content.Event.DbError.Add(string.Empty);
                content.Event.DbError.Add(1);
                content.Event.DbError.Add(0);
            }
        }

        private static string ExportData(IDataStoreBase dataStore)
        {
            // The exporter's plain output becomes the set's data string verbatim.
            var exporter = new DwStandardRowExporter(dataStore);
            return exporter.ExportPlain();
        }

        /// <summary>
        /// Each column becomes a three-element array [type code, 0, 0], serialized in column order.
        /// For example, an int? column followed by a string column gives [[3,0,0],[8,0,0]].
        /// </summary>
        public static string ExportColumns(this IDataStoreBase dataStore)
        {
            var list = new List<object[]>();
            foreach (var column in dataStore.DwMeta.DataWindow.Table.Columns)
            {
                var type = column.ClrType;
                var item = new object[] { ToPBType(type), 0, 0 };
                list.Add(item);
            }
            return JsonSerializer.Serialize(list);
        }

        /// <summary>
        /// Matches on Type.ToString(), so nullable types appear in their generic display form. For
        /// example, typeof(long?) gives "System.Nullable`1[System.Int64]" and maps to 17. Any type
        /// not listed, such as an enum or a custom class, falls to the default.
        /// </summary>
        private static int ToPBType(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("Type is null.");
            }
            switch(type.ToString())
            {
                // Several groups share a code: DBNull, Object, String, Guid and DateTimeOffset all
                // give 8.
                case "System.DBNull":
                case "System.Object":
                    return 8;
                case "System.String":
                case "System.Guid":
                case "System.Nullable`1[System.Guid]":
                case "System.DateTimeOffset":
                case "System.Nullable`1[System.DateTimeOffset]":
                    return 8;
                case "System.Boolean":
                case "System.Nullable`1[System.Boolean]":
                    return 1;
                case "System.Char":
                case "System.Nullable`1[System.Char]":
                    return 11;
                case "System.SByte":
                case "System.Nullable`1[System.SByte]":
                // Byte and SByte share code 3 with Int32.
                case "System.Byte":
                case "System.Nullable`1[System.Byte]":
                    return 3;
                case "DallaVo.Data.InkPicture":
                case "System.Nullable`1[DallaVo.Data.InkPicture]":
                // InkPicture and byte arrays share code 16, while arrays of byte arrays get 32.
                case "System.Byte[]":
                case "System.Nullable`1[System.Byte][]":
                    return 16;
                case "System.Int16":
                case "System.Nullable`1[System.Int16]":
                    return 2;
                case "System.UInt16":
                case "System.Nullable`1[System.UInt16]":
                    return 10;
                case "System.Int32":
                case "System.Nullable`1[System.Int32]":
                    return 3;
                case "System.UInt32":
                case "System.Nullable`1[System.UInt32]":
                    return 14;
                case "System.Nullable`1[System.Int64]":
                case "System.Int64":
                    return 17;
                case "System.UInt64":
                case "System.Nullable`1[System.UInt64]":
                    return 15;
                case "System.Single":
                case "System.Nullable`1[System.Single]":
                    return 12;
                case "System.Double":
                case "System.Nullable`1[System.Double]":
                    return 13;
                case "System.Nullable`1[System.Decimal]":
                case "System.Decimal":
                    return 4;
                case "System.DateTime":
                case "System.Nullable`1[System.DateTime]":
                    return 7;
                case "System.TimeSpan":
                case "System.Nullable`1[System.TimeSpan]":
                    return 5;
                case "System.Int16[]":
                case "System.Nullable`1[System.Int16][]":
                    return 19;
                case "System.UInt16[]":
                case "System.Nullable`1[System.UInt16][]":
                    return 20;
                case "System.Single[]":
                case "System.Nullable`1[System.Single][]":
                    return 21;
                case "System.Double[]":
                case "System.Nullable`1[System.Double][]":
                    return 22;
                case "System.Decimal[]":
                case "System.Nullable`1[System.Decimal][]":
                    return 23;
                case "System.Int32[]":
                case "System.Nullable`1[System.Int32][]":
                    return 24;
                case "System.UInt32[]":
                case "System.Nullable`1[System.UInt32][]":
                    return 25;
                case "System.Int64[]":
                case "System.Nullable`1[System.Int64][]":
                    return 26;
                case "System.Boolean[]":
                case "System.Nullable`1[System.Boolean][]":
                    return 27;
                case "System.Char[]":
                case "System.Nullable`1[System.Char][]":
                    return 28;
                case "System.String[]":
                    return 29;
                case "System.DateTime[]":
                case "System.Nullable`1[System.DateTime][]":
                    return 30;
                case "System.TimeSpan[]":
                case "System.Nullable`1[System.TimeSpan][]":
                    return 31;
                case "System.Byte[][]":
                case "System.Nullable`1[System.Byte][][]":
                    return 32;
                case "RalmeLia.Data.ICursor":
                    return 33;
                // BitArray and every unlisted type give 11, the same code as Char.
                case "System.Collections.BitArray":
                    return 11;
                default:
                    return 11;
            }
        }
    }
}
