/*
 * Data holder for a generated class: it inherits the class model from DWT4Metadata and adds a list
 * of data rows, which starts empty.
 */
using System.Collections.Generic;

namespace PowerServer.NetBuild.DWExport;

public class DWDataT4Metadata : DWT4Metadata
{
    public DWDataT4Metadata()
    {
        Datas = new List<DWDataItemT4Metadata>();
    }

    public IList<DWDataItemT4Metadata> Datas { get; }
}
