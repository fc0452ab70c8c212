/*
 * Describes one property of a generated class and renders it as an auto-property declaration;
 * Comment and Attributes are carried for the caller and are not part of ToString.
 */
using System.Collections.Generic;

namespace PowerServer.NetBuild.DWExport;

public class DWT4Property
{
    public DWT4Property()
    {
        Attributes = new List<DWT4Attribute>();
    }

    public string Name { get; set; }
    public string Value { get; set; }
    public string Comment { get; set; }
    public string TypeName { get; set; }

    public DWT4AccessModifier Modifier { get; set; }


    public IList<DWT4Attribute> Attributes { get; set; }

    public override string ToString()
    {
        var str = new System.Text.StringBuilder();
        // The modifier is the lowercased enum name, so an int property Age with Value "5" and a
        // modifier named Public renders as "public int Age { get; set; } = 5;"; a blank Value
        // omits the initializer.
        str.Append(Modifier.ToString().ToLower());
        str.Append(" ");
        str.Append(TypeName);
        str.Append(" ");
        str.Append(Name);
        str.Append(" { get; set; }");
        if (!string.IsNullOrWhiteSpace(Value)) str.Append(" = " + Value + ";");

        return str.ToString();
    }
}
