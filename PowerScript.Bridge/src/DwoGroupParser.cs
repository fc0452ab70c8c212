/*
 * Fills a group node. It reads the level, the list of By expressions, the page flags and the sort.
 * It then parses the header and trailer bands with DwBandParser and stamps the group's level onto
 * both.
 */
using DallaVo.Data;
using System.Collections.Generic;

namespace PowerScript.Bridge
{
    internal class DwoGroupParser : DwNodeParser<IDwoGroup>
    {
        public override IDwoGroup Parse(string syntax)
        {
            var group = new DwoGroup(new DwExpressionManager(null));
            TryParse(syntax, group);
            return group;
        }
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoGroup node)
        {
            var group = (DwoGroup)node;
            // Level is read as int and narrowed to short. In the default unchecked context a value
            // such as 70000 wraps to 4464.
            group.Level = (short)syntaxTree.GetValue<int>("Level");
            var bys = syntaxTree.GetItems("By");
            // With no By items, By keeps whatever it already held. Otherwise it is replaced by a
            // new list with one parsed expression per item, in source order.
            if (bys != null)
            {
                group.By = new List<IExpressionable<object>>();
                foreach (var by in bys)
                {
                    var value = by.Value;
                    group.By.Add(ParseExprNode<object>(value, group.ExprManager, true));
                }
            }
            group.NewPage = syntaxTree.GetValue<bool>("NewPage");
            group.ResetPageCount = syntaxTree.GetValue<bool>("ResetPageCount");
            group.Sort = new DwSortExpression(syntaxTree.GetValue("Sort"), group.ExprManager);
            // Each band is parsed before its level is set. Header and Trailer are passed to
            // DwBandParser as the band names.
            var parser = new DwBandParser("Header");
            parser.TryParse(syntaxTree, group.Header);
            parser.SetLevel(group.Header, group.Level);
            new DwBandParser("Trailer").TryParse(syntaxTree, group.Trailer);
            parser.SetLevel(group.Trailer, group.Level);

            return true;
        }
    }
}
