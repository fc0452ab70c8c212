/*
 * Fills CSS generation settings from a syntax tree: publish path, resource base and session flag.
 * All three are expression-capable values bound to the target's expression manager.
 */
using DallaVo.Data;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	internal class DwCssGenParser : DwNodeParser<IDwCssGen>
	{
		public override IDwCssGen Parse(string syntax)
		{
			DwCssGen result = new DwCssGen(new DwExpressionManager(null));
			TryParse(syntax, result);

			return result;
		}

		public override bool TryParse(DwSyntaxTree syntaxTree, IDwCssGen node)
		{
			DwCssGen result = (DwCssGen)node;

			result.PublishPath = ParseExprNode<string>(syntaxTree.GetValue("PublishPath"), result.ExprManager);
			result.ResourceBase = ParseExprNode<string>(syntaxTree.GetValue("ResourceBase"), result.ExprManager);
			result.SessionSpecific = ParseExprNode<bool>(syntaxTree.GetValue("SessionSpecific"), result.ExprManager);

			return true;
		}
	}
}
