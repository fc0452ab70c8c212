using System.Collections.Generic;

namespace PowerServer.NetBuild.DWExport
{
    /// <summary>
    /// Record the parameters of the group
    /// </summary>
    public class DWGroupMetadata
    {
        /// <summary>
        /// Only this assembly can create a group. By starts empty and can be replaced only inside
        /// the assembly.
        /// </summary>
        internal DWGroupMetadata(short level, string sort)
        {
            Level = level;
            Sort = sort;
            By = new List<string>();
        }

        /// <summary>
        /// Group layer
        /// </summary>
        public short Level { get; }

        /// <summary>
        /// Group ascending or descending
        /// </summary>
        public string Sort { get; }
        /// <summary>
        /// Group column name
        /// </summary>
        public IReadOnlyList<string> By { get; internal set; }
    }
}
