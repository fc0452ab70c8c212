/*
 * Update request types. The request wraps content naming the data object, the raw JSON of its
 * primary, filter and delete buffers as DwData, and optional DwUpdateProperties. Those properties
 * describe the target table, the where mode, the key-in-place flag, and the unique key and
 * updatable column names.
 */
namespace DallaVo.Data
{
    public class DwUpdateRequest : IDwRequest
    {
        public DwUpdateRequest(DwUpdateRequestContent content)
        {
            Content = content;
        }

           
        /// <summary>
        /// Reads through Content, so Content must be set when this is accessed.
        /// </summary>
        public string DataObject => Content.DataObject;
        public RequestType RequestType => RequestType.Update;
        public DwUpdateRequestContent Content { get; }
    }


    public class DwUpdateRequestContent
    {
        public DwUpdateRequestContent(string dataObject, DwData dwData, DwUpdateProperties updateProperties)
        {
            DataObject = dataObject;
            Data = dwData;
            UpdatePropertes = updateProperties;
        }

        public string DataObject { get; }
        public DwData Data { get; }
        public DwUpdateProperties? UpdatePropertes { get; }
    }

    public class DwUpdateProperties
    {
        public DwUpdateProperties(string table, string identityColumn, bool updateKeyInPlace, DwUpdateWhere updateWhere, List<string> uniqueKeyColumns, List<string> updatableColumns)
        {
            Table = table;
            IdentityColumn = identityColumn;
            UniqueKeyColumns = uniqueKeyColumns;
            UpdatableColumns = updatableColumns;
            UpdateWhere = updateWhere;
            UpdateKeyInPlace = updateKeyInPlace;
        }

        public string Table { get; }
        public string IdentityColumn { get; }
        public bool UpdateKeyInPlace { get; }
        public DwUpdateWhere UpdateWhere { get; }
        /// <summary>
        /// The List&lt;string&gt; arguments are stored by reference as read-only views, not copied,
        /// so changes to the caller's lists show through.
        /// </summary>
        public IReadOnlyList<string> UniqueKeyColumns { get; }
        public IReadOnlyList<string> UpdatableColumns { get; }
    }

    public class DwData
    {
        /// <summary>
        /// Parameter order is primary, filter, delete, and the update request adapter passes the
        /// buffers in that order.
        /// </summary>
        public DwData(string primary, string fileter, string delete)
        {
            Primary = primary;
            Filter = fileter;
            Delete = delete;
        }

        public string Delete { get; }
        public string Filter { get; }
        public string Primary { get; }
    }

}
