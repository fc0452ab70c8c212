/*
 * Copies a band's display properties (brush mode, colour, height, pointer, suppression,
 * transparency and gradient) from a syntax tree into a DwBand. Every key is looked up under an
 * optional prefix.
 */
using DallaVo.Data;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	internal class DwBandParser : DwoParser<IDwBand>
	{
		/// <summary>
		/// Placed before every key lookup; an empty prefix reads the keys straight from the node.
		/// </summary>
		private readonly string _prefix = "";

		public DwBandParser(string prefix = "") => _prefix = prefix; 

		public override IDwBand Parse(string syntax)
		{
			// Parse always produces a Header band with its own expression manager.
			DwBand result = new DwBand(new DwExpressionManager(null), DwBandType.Header);
			TryParse(syntax, result);

			return result;
		}

		public override bool TryParse(DwSyntaxTree syntaxTree, IDwBand node)
		{
			DwBand result = (DwBand)node;
			result.Brushmode = ParseExprNode<DwBrushModeType>(syntaxTree.GetValue(_prefix, "Brushmode"), result.ExprManager);
			result.Color = ParseExprNode<int>(syntaxTree.GetValue(_prefix, "Color"), result.ExprManager);
			// The auto-size flag comes from the nested Height.AutoSize key, separate from the
			// Height value itself.
			result.HeightAutoSize = syntaxTree.GetValue<bool>(_prefix, "Height", "AutoSize");
			result.Height = ParseExprNode<int>(syntaxTree.GetValue(_prefix, "Height"), result.ExprManager);
			result.Pointer = ParseExprNode<string>(syntaxTree.GetValue(_prefix, "Pointer"), result.ExprManager);
			result.Suppress = syntaxTree.GetValue<bool>(_prefix, "Suppress");
			result.Transparency = ParseExprNode<short>(syntaxTree.GetValue(_prefix, "Transparency"), result.ExprManager);

			ParseGradient(syntaxTree, (DwGradient)result.Gradient, _prefix);

			return true;
		}

		/// <summary>
		/// The level can only be set through the concrete DwBand, hence the cast.
		/// </summary>
		public void SetLevel(IDwBand band, short level) => ((DwBand)band).Level = level;
	}
}
