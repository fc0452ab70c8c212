/*
 * Reads a nested report object: Parse builds a DwoReport with its own expression manager, and
 * TryParse fills the base fields, then the report's own values, including the list of nested
 * argument names gathered by ParseArguments.
 */
using DallaVo.Data;

using System.Collections.Generic;
using System.Linq;

namespace PowerScript.Bridge
{
    internal class DwoReportParser : DwoBaseParser<IDwoReport>, IDwNodeParser<IDwoReport>
    {
        public override IDwoReport Parse(string syntax)
        {
            var item = new DwoReport(new DwExpressionManager(null));
            TryParse(syntax, item);
            return item;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoReport node)
        {
            var obj = (DwoReport)node;
            // 设置对象静态属性
            ParseBaseProperty(syntaxTree, obj);

            // 设置对象 Criteria
            obj.Criteria = syntaxTree.GetValue("Criteria");

            // 设置对象 DataObject
            obj.DataObject = syntaxTree.GetValue("DataObject");

            // 设置对象 FocusRectangle
            obj.FocusRectangle = syntaxTree.GetValue<bool>("FocusRectangle");

            // 设置对象 Height
            obj.Height = ParseExprNode<int>(syntaxTree.GetValue("Height"), obj.ExprManager);

            // 设置对象 HeightAutoSize
            obj.HeightAutoSize = syntaxTree.GetValue<bool>("Height", "AutoSize");

            // 设置 DwoReport Nest_Arguments
            var argumentsTree = syntaxTree.Items
                .FirstOrDefault(m => m.Name.Equals("Nest_Arguments", System.StringComparison.OrdinalIgnoreCase));
            // Only the direct children are searched for a Nest_Arguments entry, ignoring case;
            // when none exists Nest_Arguments keeps its prior value.
            if (argumentsTree != null)
            {
                // A new list replaces any previous one.
                obj.Nest_Arguments = ParseArguments(argumentsTree);
            }

            // 设置对象 NewPage
            obj.NewPage = syntaxTree.GetValue<bool>("NewPage");

            // 设置对象 ShowBackground
            obj.ShowBackground = syntaxTree.GetValue<bool>("ShowBackground");

            // 设置对象 TabSequence
            obj.TabSequence = syntaxTree.GetValue<short>("TabSequence");

            // 设置对象 Trail_Footer
            obj.Trail_Footer = syntaxTree.GetValue<bool>("Trail_Footer");

            return true;
        }

        /// <summary>
        /// Collects the names of the argument tree's direct children in order, so children named a
        /// and b yield ["a", "b"]; the children's own values are not read, and a tree with no
        /// children gives an empty list.
        /// </summary>
        private List<string> ParseArguments(DwSyntaxTree tree)
        {
            var list = new List<string>();
            for (short i = 0; i < tree.Items.Count; i++)
            {
                var argsTree = tree.Items[i];
                list.Add(argsTree.Name);
            }
            return list;
        }
    }
}
