/*
 * Serializable retrieve response shapes. Every collection and nested object is pre-initialized, so
 * adapters can append without null checks.
 */
using System.Text.Json.Serialization;

namespace DallaVo.Data.AspNetCore
{
    internal class InternalDwRetrieveResult
    {
        public IList<object> Header { get; set; } = new List<object>();
        public DwRetrieveResultContent Content { get; set; } = new DwRetrieveResultContent();
    }

    internal class DwRetrieveResultContent
    {
        public List<DwRetrieveResultSet> ResultSets { get; set; } = new List<DwRetrieveResultSet>();
        public DwRetrieveResultEvent Event { get; set; } = new DwRetrieveResultEvent();
    }

    internal class DwRetrieveResultSet
    {
        /// <summary>
        /// ProcessData and EntityInfo hold already-serialized JSON text, such as "[]" for an empty
        /// set.
        /// </summary>
        public DwRetrieveResultSet(string processData, string entityInfo, IList<object> arguments)
        {
            ProcessData = processData;
            EntityInfo = entityInfo;
            Arguments = arguments;
        }

        public string ProcessData { get; set; } = string.Empty;

        public string EntityInfo { get; set; } = string.Empty;

        /// <summary>
        /// Holds the four-element tuple of empty string, false, error code and message built by the
        /// retrieve result adapter.
        /// </summary>
        public IList<object> Arguments { get; set; }
    }

    internal class DwRetrieveResultEvent
    {
        public IList<object> DbError { get; set; } = new List<object>();
    }
}
