/*
 * Holds an ordered list of child nodes, rendered as their texts joined by ", " with unknown
 * placeholder nodes left out.
 */
namespace DallaVo.Data;

using System.Linq;
using System.Collections.Generic;

internal class RefactorListNode : RefactorNode
{
    public IList<RefactorNode> Values { get; set; }

    public override string Text
    {
        get
        {
            // For example, children a, an unknown "row" node and b render as "a, b".
            IEnumerable<string> enumerable = Values.Where((RefactorNode x) => !(x is RefactorUnkownNode)).Select((RefactorNode x) => x.Text);
            return string.Join(", ", enumerable);
        }
    }

    public RefactorListNode(params RefactorNode[] nodes)
    {
        Values = nodes.ToList();
    }
}
