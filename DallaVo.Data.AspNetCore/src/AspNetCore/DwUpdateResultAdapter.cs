/*
 * Builds the wire form of an update result. The header has six elements: version,
 * RequestType.Update, then the error code and message twice. The content's event is passed to
 * SetEvent, and its result sets receive re-exported buffers. Buffers are exported only when rows
 * were inserted or updated and the table has an identity column; otherwise PrimaryRows, DeleteRows
 * and FilterRows stay null.
 */
using DallaVo.Data;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data.AspNetCore
{
    internal static partial class DwUpdateResultAdapter
    {
        public static InternalDwUpdateResult ToDwUpdateResult(this DwUpdateResult result)
        {
            var internalResult = new InternalDwUpdateResult();
            SetHeader(internalResult.Header, result);
            SetContent(internalResult.Content, result);
            return internalResult;
        }

        private static void SetHeader(IList<object> header, DwUpdateResult result)
        {
            header.Add("1.0");
            header.Add(RequestType.Update);
            header.Add(result.ErrorCode);
            header.Add(result.ErrorMessage);
            header.Add(result.ErrorCode);
            header.Add(result.ErrorMessage);
        }

        private static void SetContent(DwUpdateResultContent content, DwUpdateResult result)
        {
            SetEvent(content.Event, result);
            SetResultSet(content.ResultSets, result);
        }

        private static void SetResultSet(DwUpdateResultSet resultSets, DwUpdateResult result)
        {
            var identify = result.DataStore.DwMeta.DataWindow.Table.Columns.Any(a=>a.Identity);
            // The & operator evaluates both operands, but both are plain booleans, so the result
            // matches &&. For example, 0 inserted and 2 updated with an identity column triggers
            // the export.
            if (result.RowsInserted + result.RowsUpdated > 0  & identify)
            {
                var exporter = new DwStandardRowExporter(result.DataStore);
                resultSets.PrimaryRows = exporter.Export(DwBuffer.Primary);
                resultSets.DeleteRows = exporter.Export(DwBuffer.Delete);
                resultSets.FilterRows = exporter.Export(DwBuffer.Filter);
            }
        }


    }
}
