/*
 * Names a database index and lists its columns, starting with an empty list.
 */
using System.Collections.Generic;

namespace PowerServer.Core
{
    public class IndexInfo
    {
        public string IndexName { get; set; }
        public IList<string> IndexColumns { get; set; } = new List<string>();
    }
}
