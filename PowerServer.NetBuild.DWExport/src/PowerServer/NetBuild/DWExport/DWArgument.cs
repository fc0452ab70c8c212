/*
 * Immutable description of one DataWindow argument, built once through the constructor and then
 * read through get-only properties; DWUpdateMetadata keeps a list of these for each update method.
 */
using System.Data;

namespace PowerServer.NetBuild.DWExport;

public class DWArgument
{
    public DWArgument(DwArgumentSource source, string name, string columnName, string computeName, bool useOriginal,
        string expression, ParameterDirection direction)
    {
        Source = source;
        Name = name;
        ColumnName = columnName;
        ComputeName = computeName;
        UseOriginal = useOriginal;
        Expression = expression;
        Direction = direction;
    }

    public string Name { get; }
    public DwArgumentSource Source { get; }
    public string ColumnName { get; }
    public string ComputeName { get; }
    public bool UseOriginal { get; }
    public string Expression { get; }
    public ParameterDirection Direction { get; }
}
