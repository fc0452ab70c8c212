/*
 * Keyword token for OUTER joined to a number. The digits left after removing "OUTER" become
 * OuterId, so "OUTER1" gives 1 and a non-numeric remainder makes short.Parse throw.
 */
using System.Diagnostics;

namespace DallaVo.Data;

[DebuggerDisplay("OUTER ({OuterId}),({Text})")]
internal class PbSelectOuter : PbSelectKeyword
{
    public PbSelectOuter(string text) : base("OUTER")
    {
        OuterId = short.Parse(text.Replace("OUTER", ""));
    }
    
    public PbSelectOuter(string text, PbSelectKeywords keyword) : base("OUTER", keyword)
    {
        OuterId = short.Parse(text.Replace("OUTER", ""));
    }

    public short OuterId { get; }
}
