/*
 * Fills a crosstab definition from a syntax tree. Columns, rows, source names and values are read
 * as expression-capable strings, while StaticMode is read as a plain boolean. Parse builds a fresh
 * crosstab with its own expression manager.
 */
using DallaVo.Data;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	internal class DwCrosstabParser : DwNodeParser<IDwCrosstab>
	{
		public override IDwCrosstab Parse(string syntax)
		{
			DwCrosstab result = new DwCrosstab(new DwExpressionManager(null));
			TryParse(syntax, result);

			return result;
		}

		public override bool TryParse(DwSyntaxTree syntaxTree, IDwCrosstab node)
		{
			DwCrosstab result = (DwCrosstab)node;

			result.Columns = ParseExprNode<string>(syntaxTree.GetValue("Columns"), result.ExprManager);
			result.Rows = ParseExprNode<string>(syntaxTree.GetValue("Rows"), result.ExprManager);
			result.SourceNames = ParseExprNode<string>(syntaxTree.GetValue("SourceNames"), result.ExprManager);
			result.StaticMode = syntaxTree.GetValue<bool>("StaticMode");
			result.Values = ParseExprNode<string>(syntaxTree.GetValue("Values"), result.ExprManager);

			return true;
		}
	}
}
