/*
 * Renders one attribute argument as C# text, either "Name = value" or just the value when Name is
 * blank. With IsValueMachining on, the value is formatted as a literal by its runtime type; with
 * it off, the value is appended as is. The result is joined into an attribute by
 * DWT4Attribute.ToString.
 */
using System;

namespace PowerServer.NetBuild.DWExport;

public class DWT4Parameter
{
    /// <summary>
    /// Defaults to true, so literal formatting applies unless a caller turns it off.
    /// </summary>
    public bool IsValueMachining { get; set; } = true;

    public DWT4Parameter()
    {
    }

    public DWT4Parameter(object value)
    {
        Value = value;
    }

    public DWT4Parameter(string name, object value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; set; }

    public object Value { get; set; }
    public bool IsUseTypeFullName { get; set; }

    public override string ToString()
    {
        var str = new System.Text.StringBuilder();
        if (!string.IsNullOrWhiteSpace(Name))
        {
            str.Append(Name);
            str.Append(" = ");
        }

        // Strings are wrapped in quotes as given, so "abc" becomes "\"abc\"", and Name "Length"
        // with value 20 gives "Length = 20".
        if (IsValueMachining)
            switch (Value)
            {
                case string val:
                    str.Append("\"" + val + "\"");
                    break;
                case Enum:
                {
                    // Enums are written as TypeName.Member, for example ParameterDirection.Input,
                    // or System.Data.ParameterDirection.Input when IsUseTypeFullName is set.
                    var valTypeName = Value.GetType().Name;
                    if (IsUseTypeFullName) valTypeName = Value.GetType().FullName;

                    str.Append(valTypeName + "." + Value);
                    break;
                }
                default:
                {
                    // Booleans are lowercased to match C# keywords, null becomes the literal null,
                    // and anything else is appended through its own ToString.
                    switch (Value)
                    {
                        case bool val:
                            str.Append(val.ToString().ToLower());
                            break;
                        case null:
                            str.Append("null");
                            break;
                        default:
                            str.Append(Value);
                            break;
                    }

                    break;
                }
            }
        else
            switch (Value)
            {
                // Without literal formatting only null is special-cased, which suits values that
                // already hold C# expression text.
                case null:
                    str.Append("null");
                    break;
                default:
                    str.Append(Value);
                    break;
            }

        return str.ToString();
    }
}
