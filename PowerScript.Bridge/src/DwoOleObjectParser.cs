/*
 * Fills an OLE object node. After the base properties, some settings go through ParseExprNode and
 * can be expressions, while the rest are read as fixed typed values straight from the tree.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoOleObjectParser : DwoBaseParser<IDwoOleObject>, IDwNodeParser<IDwoOleObject>
    {
        public override IDwoOleObject Parse(string syntax)
        {
            var ole = new DwoOleObject(new DwExpressionManager(null));
            TryParse(syntax, ole);
            return ole;
        }
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoOleObject node)
        {
            // Only the concrete DwoOleObject passes this cast.
            var property = (DwoOleObject)node;
            ParseBaseProperty(syntaxTree, property);
            // Activation, ClientName, GroupBy, Height, SizeToDisplay and Target can be
            // expressions. BinaryIndex, ContentsAllowed, DisplayType, FocusRectangle,
            // LinkUpdateOptions, Range and TabSequence are fixed values.
            property.Activation = ParseExprNode<DwOleActivationType>(syntaxTree.GetValue("Activation"), property.ExprManager, false);
            property.BinaryIndex = syntaxTree.GetValue<short>("BinaryIndex");
            property.ClientName = ParseExprNode<string>(syntaxTree.GetValue("ClientName"), property.ExprManager, false);
            property.ContentsAllowed = syntaxTree.GetValue<DwOleContentType>("ContentsAllowed");
            property.DisplayType = syntaxTree.GetValue<DwOleDisplayType>("DisplayType");
            property.FocusRectangle = syntaxTree.GetValue<bool>("FocusRectangle");
            property.GroupBy = ParseExprNode<string>(syntaxTree.GetValue("GroupBy"), property.ExprManager, false);
            property.Height = ParseExprNode<int>(syntaxTree.GetValue("Height"), property.ExprManager, false);
            property.LinkUpdateOptions = syntaxTree.GetValue<DwOleLinkUpdateType>("LinkUpdateOptions");
            // Range and TabSequence are read as short, the same as the graph parser reads these
            // keys.
            property.Range = syntaxTree.GetValue<short>("Range");
            property.SizeToDisplay = ParseExprNode<bool>(syntaxTree.GetValue("SizeToDisplay"), property.ExprManager, false);
            property.TabSequence = syntaxTree.GetValue<short>("TabSequence");
            property.Target = ParseExprNode<string>(syntaxTree.GetValue("Target"), property.ExprManager, false);
            return true;
        }
    }
}
