/*
 * Immutable index, type text and value for one procedure parameter; only IsCursor can change
 * later, and only from inside this assembly.
 */
namespace PowerServer.NetBuild.DWExport;

public class DWProcedureParameter
{
    public DWProcedureParameter(int index, string type, string value)
    {
        Index = index;
        Value = value;
        Type = type;
    }

    public int Index { get; }
    public string Value { get; }
    public string Type { get; }
    public bool IsCursor { get; internal set; }
}
