using System.Text;

namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// Field emitted as "modifier [static] Type Name = "value";", the value written as a C# string
/// literal.
/// </summary>
public class ESqlT4Field
{
    public bool IsStatic { get; set; }

    public ESqlT4AccessModifier Modifier { get; set; }

    public string TypeName { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    public string Value { get; set; } = string.Empty;

    public override string ToString()
    {
        var str = new StringBuilder();
        str.Append(Modifier.ToString().ToLower());
        if (IsStatic) str.Append(" static");
        str.Append(' ').Append(TypeName).Append(' ').Append(Name);
        str.Append(" = \"").Append(Value.SqlFormatExpression()).Append("\";");
        return str.ToString();
    }
}
