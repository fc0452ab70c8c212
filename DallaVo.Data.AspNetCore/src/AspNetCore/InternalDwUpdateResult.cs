/*
 * Serializable update response shapes. Header, content, result sets and event are pre-initialized,
 * while the three buffer strings and DbError start null until assigned.
 */
using System.Text.Json.Serialization;

namespace DallaVo.Data.AspNetCore
{
    internal class InternalDwUpdateResult
    {
        public IList<object> Header { get; set; } = new List<object>();
        public DwUpdateResultContent Content { get; set; } = new DwUpdateResultContent();
    }

    internal class DwUpdateResultContent
    {
        public DwUpdateResultSet ResultSets { get; set; } = new DwUpdateResultSet();
        public DwUpdateEvent Event { get; set; } = new DwUpdateEvent();

    }

    internal class DwUpdateResultSet
    {
        /// <summary>
        /// Each buffer holds exporter output for that buffer, or stays null when nothing was
        /// exported.
        /// </summary>
        public string PrimaryRows { get; set; }
        public string DeleteRows { get; set; }
        public string FilterRows { get; set; }
    }
    internal class DwUpdateEvent
    {
        public IList<object> DbError { get; set; }
    }
}
