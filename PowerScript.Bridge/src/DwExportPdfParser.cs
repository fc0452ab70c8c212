using DallaVo.Data;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	internal class DwExportPdfParser : DwNodeParser<IDwExportPdf>
	{
		public override IDwExportPdf Parse(string syntax)
		{
			DwExportPdf result = new DwExportPdf(new DwExpressionManager(null));
			TryParse(syntax, result);

			return result;
		}

		public override bool TryParse(DwSyntaxTree syntaxTree, IDwExportPdf node)
		{
			DwExportPdf result = (DwExportPdf)node;

			// Distill and Xslfop settings are plain values read from nested keys, unlike the
			// expression-capable NativePdf values.
			result.Distill.CustomPostScript = syntaxTree.GetValue<bool>("Distill", "CustomPostScript");
			// The PDF method is read as a plain enum value rather than an expression.
			result.Method = syntaxTree.GetValue<DwPdfMethod>("Method");

			ParseNativePdf(syntaxTree, (DwNativePdf)result.NativePdf);

			result.Xslfop.Print = syntaxTree.GetValue<bool>("Xslfop", "Print");

			return true;
		}

		/// <summary>
		/// Reads the native PDF options from keys nested under "NativePdf". Each option becomes an
		/// expression node on the native PDF object's own expression manager.
		/// </summary>
		private void ParseNativePdf(DwSyntaxTree tree, DwNativePdf nativePdf)
		{
			var prefix = "NativePdf";

			nativePdf.CustomOrientation = ParseExprNode<DwPdfOrientation>(tree.GetValue(prefix, "CustomOrientation"), nativePdf.ExprManager);
			nativePdf.CustomSize = ParseExprNode<DwPdfSize>(tree.GetValue(prefix, "CustomSize"), nativePdf.ExprManager);
			nativePdf.ImageFormat = ParseExprNode<DwPdfImageFormat>(tree.GetValue(prefix, "ImageFormat"), nativePdf.ExprManager);
			nativePdf.PdfStandard = ParseExprNode<DwPdfStandard>(tree.GetValue(prefix, "PdfStandard"), nativePdf.ExprManager);
			nativePdf.UsePrintSpec = ParseExprNode<bool>(tree.GetValue(prefix, "UsePrintSpec"), nativePdf.ExprManager);
		}
	}
}
