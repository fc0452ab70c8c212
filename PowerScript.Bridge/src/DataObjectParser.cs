/*
 * Builds a data object from DataWindow source text. A syntax-tree parser first turns the text into
 * a tree. Each top-level node is then dispatched by its node type to a dedicated parser. That
 * parser fills either a fixed part of the target's DataWindow (bands, table, export and generation
 * settings) or a new child object, which is appended to one of the target's name-keyed lists.
 * Parse creates the target and delegates to TryParse, which fills the object it is given in place.
 */
using System;
using DallaVo.Data;
using Microsoft.Extensions.Logging;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	public class DataObjectParser : IDataObjectParser
	{
		/// <summary>
		/// Created once in the constructor and reused by every TryParse call on this instance.
		/// </summary>
		private readonly IDwSyntaxTreeParser _parser;

		public DataObjectParser()
		{
			_parser = new DwSyntaxTreeParser();
		}

		public IDataObject Parse(string name, string syntax, Type modelType, ILogger logger = null)
		{
			// The new object is filled by TryParse and returned whatever that call reports.
			var dataObject = new DataObject(name, modelType);
			TryParse(syntax, dataObject, logger);

			return dataObject;
		}

		public bool TryParse(string syntax, IDataObject dataObject, ILogger logger = null)
		{
			// The cast requires the concrete DataObject, so any other IDataObject implementation
			// throws InvalidCastException here.
			var target = (DataObject)dataObject;

			DwSyntaxTree syntaxTree = _parser.Parse(syntax);

			// The name is only taken from the export header when the caller left it blank. The
			// text before the first dot is kept, so a header value of "d_orders.srd" gives the
			// name "d_orders".
			if (string.IsNullOrWhiteSpace(target.Name) && syntaxTree.Node == DwNodeType.PBExportHeader)
			{
				target.Name = syntaxTree.Value.Split('.')[0];
			}

			// Nodes whose type has no case below are skipped without any notice.
			foreach (var node in syntaxTree.Items)
			{
				switch (node.Node)
				{
					case DwNodeType.Release:
						new DwReleaseParser().TryParse(node, target.Release);
						break;

					// Fixed parts such as the DataWindow settings and bands are parsed into
					// objects the target already owns, so a repeated node of the same type
					// overwrites the earlier values.
					case DwNodeType.DataWindow:
						new DwoDataWindowParser().TryParse(node, target.DataWindow);
						break;

					case DwNodeType.Header:
						new DwTextBandParser().TryParse(node, target.DataWindow.Header);
						break;

					case DwNodeType.Detail:
						new DwTextBandParser().TryParse(node, target.DataWindow.Detail);
						break;

					case DwNodeType.Summary:
						// Unlike header, detail and footer, the summary band goes through the
						// plain band parser with an empty key prefix.
						new DwBandParser("").TryParse(node, target.DataWindow.Summary);
						break;

					case DwNodeType.Footer:
						new DwTextBandParser().TryParse(node, target.DataWindow.Footer);
						break;

					case DwNodeType.Group:
						// The group shares the target's expression manager. Its name is set from
						// its level only after parsing, so a level-2 group is keyed "2". DwoList's
						// internal Add drops a group whose name is already present, so of two
						// groups with the same level only the first is kept.
						var group = new DwoGroup(target.ExprManager);
						var parser = new DwoGroupParser();
						parser.TryParse(node, group);
						group.Name = group.Level.ToString();
						((DwoList<IDwoGroup>)target.Groups).Add(group);
						break;

					case DwNodeType.Table:
						new DwTableParser().TryParse(node, target.DataWindow.Table);
						break;

					case DwNodeType.Data:
						var dataParser = new DwInitialDataParser();
						// The initial data is replaced as a whole, so a later data node overwrites
						// an earlier one.
						target.Data = dataParser.Parse(node);
						break;

					case DwNodeType.Bitmap:
						// Each control follows the same steps: create it on the target's
						// expression manager, parse its node, then add it under its name. Names
						// are matched case-insensitively, and a control whose name already exists
						// in that list is silently dropped, so the first one wins.
						var dwoPicVal = new DwoPicture(target.ExprManager);
						var dwoPicPsr = new DwoPictureParser();
						dwoPicPsr.TryParse(node, dwoPicVal);

						((DwoList<IDwoPicture>)target.Pictures).Add(dwoPicVal);
						break;

					case DwNodeType.Button:
						var dwoBtnVal = new DwoButton(target.ExprManager);
						var dwoBtnPsr = new DwoButtonParser();
						dwoBtnPsr.TryParse(node, dwoBtnVal);

						((DwoList<IDwoButton>)target.Buttons).Add(dwoBtnVal);
						break;

					case DwNodeType.Column:
						var dwoColVal = new DwoColumn(target.ExprManager);
						var dwoColPsr = new DwoColumnParser();
						dwoColPsr.TryParse(node, dwoColVal);

						((DwoList<IDwoColumn>)target.Columns).Add(dwoColVal);
						break;

					case DwNodeType.Compute:
						var dwoCpuVal = new DwoCompute(target.ExprManager);
						var dwoCpuPsr = new DwoComputeParser();
						dwoCpuPsr.TryParse(node, dwoCpuVal);

						((DwoList<IDwoCompute>)target.Computes).Add(dwoCpuVal);
						break;

					case DwNodeType.Graph:
						var dwoGphVal = new DwoGraph(target.ExprManager);
						var dwoGphPsr = new DwoGraphParser();
						dwoGphPsr.TryParse(node, dwoGphVal);

						((DwoList<IDwoGraph>)target.Graphs).Add(dwoGphVal);
						break;

					case DwNodeType.GroupBox:
						var dwoGrpVal = new DwoGroupBox(target.ExprManager);
						var dwoGrpPsr = new DwoGroupBoxParser();
						dwoGrpPsr.TryParse(node, dwoGrpVal);

						((DwoList<IDwoGroupBox>)target.GroupBoxes).Add(dwoGrpVal);
						break;

					case DwNodeType.InkPic:
						var dwoInkVal = new DwoInkPicture(target.ExprManager);
						var dwoInkPsr = new DwoInkPictureParser();
						dwoInkPsr.TryParse(node, dwoInkVal);

						((DwoList<IDwoInkPicture>)target.InkPictures).Add(dwoInkVal);
						break;

					case DwNodeType.Line:
						var dwoLinVal = new DwoLine(target.ExprManager);
						var dwoLinPsr = new DwoLineParser();
						dwoLinPsr.TryParse(node, dwoLinVal);

						((DwoList<IDwoLine>)target.Lines).Add(dwoLinVal);
						break;

					case DwNodeType.Ellipse:
						var dwoOvlVal = new DwoOval(target.ExprManager);
						var dwoOvlPsr = new DwoOvalParser();
						dwoOvlPsr.TryParse(node, dwoOvlVal);

						((DwoList<IDwoOval>)target.Ovals).Add(dwoOvlVal);
						break;

					case DwNodeType.Ole:
						var dwoOleVal = new DwoOleObject(target.ExprManager);
						var dwoOlePsr = new DwoOleObjectParser();
						dwoOlePsr.TryParse(node, dwoOleVal);

						((DwoList<IDwoOleObject>)target.OleObjects).Add(dwoOleVal);
						break;

					case DwNodeType.Rectangle:
						var dwoRctVal = new DwoRectangle(target.ExprManager);
						var dwoRctPsr = new DwoRectangleParser();
						dwoRctPsr.TryParse(node, dwoRctVal);

						((DwoList<IDwoRectangle>)target.Rectangles).Add(dwoRctVal);
						break;

					case DwNodeType.Report:
						var dwoRptVal = new DwoReport(target.ExprManager);
						var dwoRptPsr = new DwoReportParser();
						dwoRptPsr.TryParse(node, dwoRptVal);

						((DwoList<IDwoReport>)target.Reports).Add(dwoRptVal);
						break;

					case DwNodeType.RoundRectangle:
						var dwoRrVal = new DwoRoundRectangle(target.ExprManager);
						var dwoRrPsr = new DwoRoundRectangleParser();
						dwoRrPsr.TryParse(node, dwoRrVal);

						((DwoList<IDwoRoundRectangle>)target.RoundRectangles).Add(dwoRrVal);
						break;

					case DwNodeType.TableBlob:
						var dwoTabVal = new DwoTableBlob(target.ExprManager);
						var dwoTabPsr = new DwoTableBlobParser();
						dwoTabPsr.TryParse(node, dwoTabVal);

						((DwoList<IDwoTableBlob>)target.TableBlobs).Add(dwoTabVal);
						break;

					case DwNodeType.Text:
						var dwoTxtVal = new DwoText(target.ExprManager);
						var dwoTxtPsr = new DwoTextParser();
						dwoTxtPsr.TryParse(node, dwoTxtVal);

						((DwoList<IDwoText>)target.Texts).Add(dwoTxtVal);
						break;

					case DwNodeType.Crosstab:
						// These settings nodes fill sub-objects the DataWindow already holds,
						// including the nested Export and Import groups.
						new DwCrosstabParser().TryParse(node, target.DataWindow.Crosstab);
						break;

					case DwNodeType.CssGen:
						new DwCssGenParser().TryParse(node, target.DataWindow.CssGen);
						break;

					case DwNodeType.ExportPdf:
						new DwExportPdfParser().TryParse(node, target.DataWindow.Export.Pdf);
						break;

					case DwNodeType.ExportXhtml:
						new DwExportXhtmlParser().TryParse(node, target.DataWindow.Export.Xhtml);
						break;

					case DwNodeType.ExportXml:
						new DwExportXmlParser().TryParse(node, target.DataWindow.Export.Xml);
						break;

					case DwNodeType.HtmlTable:
						new DwHtmlTableParser().TryParse(node, target.DataWindow.HtmlTable);
						break;

					case DwNodeType.HtmlGen:
						new DwHtmlGenParser().TryParse(node, target.DataWindow.HtmlGen);
						break;

					case DwNodeType.ImportXml:
						new DwImportXmlParser().TryParse(node, target.DataWindow.Import.Xml);
						break;

					case DwNodeType.JsGen:
						new DwJsGenParser().TryParse(node, target.DataWindow.JsGen);
						break;

					case DwNodeType.Sparse:
						new DwSparseParser().TryParse(node, target.DataWindow.Sparse);
						break;

					case DwNodeType.Tree:
						new DwTreeParser().TryParse(node, target.DataWindow.Tree);
						break;

					case DwNodeType.XhtmlGen:
						new DwXhtmlGenParser().TryParse(node, target.DataWindow.XhtmlGen);
						break;

					case DwNodeType.XmlGen:
						new DwXmlGenParser().TryParse(node, target.DataWindow.XmlGen);
						break;

					case DwNodeType.XsltGen:
						new DwXsltGenParser().TryParse(node, target.DataWindow.XsltGen);
						break;
				}
			}

			// The result is always true; no child parser's outcome is checked.
			return true;
		}

	}
}
