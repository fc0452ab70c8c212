/*
 * Renders one C# attribute as source text. Parameters are rendered through DWT4Parameter.ToString
 * and placed in parentheses, and an optional DWT4Note can add a line comment or wrap the attribute
 * in a #region block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PowerServer.NetBuild.DWExport;

public class DWT4Attribute
{
    public DWT4Attribute()
    {
        Parameters = new List<DWT4Parameter>();
    }

    public string Name { get; set; }

    public DWT4Note Note { get; set; }
    public IList<DWT4Parameter> Parameters { get; set; }

    public override string ToString()
    {
        var str = new System.Text.StringBuilder();
        str.Append("[" + Name);
        if (Parameters.Count > 0)
        {
            str.Append("(");
            foreach (var item in Parameters)
            {
                if (item != null)
                {
                    str.Append(item);
                    str.Append(", ");
                }
            }

            // Strips the ", " left after the last non-null parameter, so Name "Key" with one
            // parameter Order = 1 gives "[Key(Order = 1)]".
            str = str.Remove(str.Length - 2, 2); //Remove , 
            str.Append(")");
        }

        str.Append("]");

        // The note text is inserted at position 0 after the attribute is built, so it ends up
        // before the opening bracket; the "\r\n    " keeps the attribute indented on the next
        // line.
        if (Note != null)
            switch (Note.NoteType)
            {
                case NoteType.Line:
                    str.Insert(0, "//  \r\n    ");
                    break;
                case NoteType.Region:
                    str.Insert(0, "#region " + Note.Content + "  \r\n    ");

                    str.Insert(str.Length, "\r\n    #endregion");
                    break;
                default:
                    break;
            }

        return str.ToString();
    }
}
