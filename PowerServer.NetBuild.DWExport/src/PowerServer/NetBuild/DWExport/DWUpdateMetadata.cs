/*
 * One update method and its action, with its argument list; only this assembly can create one or
 * replace the list, which starts empty.
 */
using System.Collections.Generic;

namespace PowerServer.NetBuild.DWExport;

public class DWUpdateMetadata
{
    internal DWUpdateMetadata(string method, DwUpdateAction action)
    {
        Method = method;
        Action = action;
        Arguments = new List<DWArgument>();
    }

    public string Method { get; }

    public DwUpdateAction Action { get; }

    public IReadOnlyList<DWArgument> Arguments { get; internal set; }
}
