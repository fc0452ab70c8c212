using System;
using DallaVo.Data;
using Microsoft.Extensions.Logging;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	public class DataObjectParser : IDataObjectParser
	{
		private readonly IDwSyntaxTreeParser _parser;

		public DataObjectParser()
		{
			_parser = new DwSyntaxTreeParser();
		}

		/// <summary>
		/// The returned object always holds whatever parsed; the TryParse result is ignored.
		/// </summary>
		public IDataObject Parse(string name, string syntax, Type modelType, ILogger logger = null)
		{
			var dataObject = new DataObject(name, modelType);
			TryParse(syntax, dataObject, logger);

			return dataObject;
		}

		public bool TryParse(string syntax, IDataObject dataObject, ILogger logger = null)
		{
			var m = (DataObject)dataObject;

			DwSyntaxTree syntaxTree = _parser.Parse(syntax);

			// With no name given, the name is taken from the syntax node value up to its first
			// dot.
			if (string.IsNullOrWhiteSpace(m.Name) && syntaxTree.Node == DwNodeType.PBExportHeader)
			{
				m.Name = syntaxTree.Value.Split('.')[0];
			}

			// Nodes are handled in syntax order; node types not listed here are skipped without
			// error.
			foreach (var node in syntaxTree.Items)
			{
				switch (node.Node)
				{
					case DwNodeType.Release:
						new DwReleaseParser().TryParse(node, m.Release);
						break;

					case DwNodeType.DataWindow:
						new DwoDataWindowParser().TryParse(node, m.DataWindow);
						break;

					case DwNodeType.Header:
						new DwTextBandParser().TryParse(node, m.DataWindow.Header);
						break;

					case DwNodeType.Detail:
						new DwTextBandParser().TryParse(node, m.DataWindow.Detail);
						break;

					case DwNodeType.Summary:
						// The summary band is read with an empty prefix, unlike header, detail and
						// footer, which use the text band parser.
						new DwBandParser("").TryParse(node, m.DataWindow.Summary);
						break;

					case DwNodeType.Footer:
						new DwTextBandParser().TryParse(node, m.DataWindow.Footer);
						break;

					case DwNodeType.Group:
						// Each group gets the data object's expression manager so its expressions
						// resolve against this layout.
						var group = new DwoGroup(m.ExprManager);
						var parser = new DwoGroupParser();
						parser.TryParse(node, group);
						// The group is named by its level, so two groups with the same level keep
						// only the first.
						group.Name = group.Level.ToString();
						((DwoList<IDwoGroup>)m.Groups).Add(group);
						break;

					case DwNodeType.Table:
						new DwTableParser().TryParse(node, m.DataWindow.Table);
						break;

					case DwNodeType.Data:
						var dataParser = new DwInitialDataParser();
						// A later data node replaces the initial data of an earlier one.
						m.Data = dataParser.Parse(node);
						break;

					case DwNodeType.Bitmap:
						var dwoPicVal = new DwoPicture(m.ExprManager);
						var dwoPicPsr = new DwoPictureParser();
						dwoPicPsr.TryParse(node, dwoPicVal);

						((DwoList<IDwoPicture>)m.Pictures).Add(dwoPicVal);
						break;

					case DwNodeType.Button:
						var dwoBtnVal = new DwoButton(m.ExprManager);
						var dwoBtnPsr = new DwoButtonParser();
						dwoBtnPsr.TryParse(node, dwoBtnVal);

						((DwoList<IDwoButton>)m.Buttons).Add(dwoBtnVal);
						break;

					case DwNodeType.Column:
						var dwoColVal = new DwoColumn(m.ExprManager);
						var dwoColPsr = new DwoColumnParser();
						dwoColPsr.TryParse(node, dwoColVal);

						((DwoList<IDwoColumn>)m.Columns).Add(dwoColVal);
						break;

					case DwNodeType.Compute:
						var dwoCpuVal = new DwoCompute(m.ExprManager);
						var dwoCpuPsr = new DwoComputeParser();
						dwoCpuPsr.TryParse(node, dwoCpuVal);

						((DwoList<IDwoCompute>)m.Computes).Add(dwoCpuVal);
						break;

					case DwNodeType.Graph:
						var dwoGphVal = new DwoGraph(m.ExprManager);
						var dwoGphPsr = new DwoGraphParser();
						dwoGphPsr.TryParse(node, dwoGphVal);

						((DwoList<IDwoGraph>)m.Graphs).Add(dwoGphVal);
						break;

					case DwNodeType.GroupBox:
						var dwoGrpVal = new DwoGroupBox(m.ExprManager);
						var dwoGrpPsr = new DwoGroupBoxParser();
						dwoGrpPsr.TryParse(node, dwoGrpVal);

						((DwoList<IDwoGroupBox>)m.GroupBoxes).Add(dwoGrpVal);
						break;

					case DwNodeType.InkPic:
						var dwoInkVal = new DwoInkPicture(m.ExprManager);
						var dwoInkPsr = new DwoInkPictureParser();
						dwoInkPsr.TryParse(node, dwoInkVal);

						((DwoList<IDwoInkPicture>)m.InkPictures).Add(dwoInkVal);
						break;

					case DwNodeType.Line:
						var dwoLinVal = new DwoLine(m.ExprManager);
						var dwoLinPsr = new DwoLineParser();
						dwoLinPsr.TryParse(node, dwoLinVal);

						((DwoList<IDwoLine>)m.Lines).Add(dwoLinVal);
						break;

					case DwNodeType.Ellipse:
						var dwoOvlVal = new DwoOval(m.ExprManager);
						var dwoOvlPsr = new DwoOvalParser();
						dwoOvlPsr.TryParse(node, dwoOvlVal);

						((DwoList<IDwoOval>)m.Ovals).Add(dwoOvlVal);
						break;

					case DwNodeType.Ole:
						var dwoOleVal = new DwoOleObject(m.ExprManager);
						var dwoOlePsr = new DwoOleObjectParser();
						dwoOlePsr.TryParse(node, dwoOleVal);

						((DwoList<IDwoOleObject>)m.OleObjects).Add(dwoOleVal);
						break;

					case DwNodeType.Rectangle:
						var dwoRctVal = new DwoRectangle(m.ExprManager);
						var dwoRctPsr = new DwoRectangleParser();
						dwoRctPsr.TryParse(node, dwoRctVal);

						((DwoList<IDwoRectangle>)m.Rectangles).Add(dwoRctVal);
						break;

					case DwNodeType.Report:
						var dwoRptVal = new DwoReport(m.ExprManager);
						var dwoRptPsr = new DwoReportParser();
						dwoRptPsr.TryParse(node, dwoRptVal);

						((DwoList<IDwoReport>)m.Reports).Add(dwoRptVal);
						break;

					case DwNodeType.RoundRectangle:
						var dwoRrVal = new DwoRoundRectangle(m.ExprManager);
						var dwoRrPsr = new DwoRoundRectangleParser();
						dwoRrPsr.TryParse(node, dwoRrVal);

						((DwoList<IDwoRoundRectangle>)m.RoundRectangles).Add(dwoRrVal);
						break;

					case DwNodeType.TableBlob:
						var dwoTabVal = new DwoTableBlob(m.ExprManager);
						var dwoTabPsr = new DwoTableBlobParser();
						dwoTabPsr.TryParse(node, dwoTabVal);

						((DwoList<IDwoTableBlob>)m.TableBlobs).Add(dwoTabVal);
						break;

					case DwNodeType.Text:
						var dwoTxtVal = new DwoText(m.ExprManager);
						var dwoTxtPsr = new DwoTextParser();
						dwoTxtPsr.TryParse(node, dwoTxtVal);

						((DwoList<IDwoText>)m.Texts).Add(dwoTxtVal);
						break;

					case DwNodeType.Crosstab:
						new DwCrosstabParser().TryParse(node, m.DataWindow.Crosstab);
						break;

					case DwNodeType.CssGen:
						new DwCssGenParser().TryParse(node, m.DataWindow.CssGen);
						break;

					case DwNodeType.ExportPdf:
						new DwExportPdfParser().TryParse(node, m.DataWindow.Export.Pdf);
						break;

					case DwNodeType.ExportXhtml:
						new DwExportXhtmlParser().TryParse(node, m.DataWindow.Export.Xhtml);
						break;

					case DwNodeType.ExportXml:
						new DwExportXmlParser().TryParse(node, m.DataWindow.Export.Xml);
						break;

					case DwNodeType.HtmlTable:
						new DwHtmlTableParser().TryParse(node, m.DataWindow.HtmlTable);
						break;

					case DwNodeType.HtmlGen:
						new DwHtmlGenParser().TryParse(node, m.DataWindow.HtmlGen);
						break;

					case DwNodeType.ImportXml:
						new DwImportXmlParser().TryParse(node, m.DataWindow.Import.Xml);
						break;

					case DwNodeType.JsGen:
						new DwJsGenParser().TryParse(node, m.DataWindow.JsGen);
						break;

					case DwNodeType.Sparse:
						new DwSparseParser().TryParse(node, m.DataWindow.Sparse);
						break;

					case DwNodeType.Tree:
						new DwTreeParser().TryParse(node, m.DataWindow.Tree);
						break;

					case DwNodeType.XhtmlGen:
						new DwXhtmlGenParser().TryParse(node, m.DataWindow.XhtmlGen);
						break;

					case DwNodeType.XmlGen:
						new DwXmlGenParser().TryParse(node, m.DataWindow.XmlGen);
						break;

					case DwNodeType.XsltGen:
						new DwXsltGenParser().TryParse(node, m.DataWindow.XsltGen);
						break;
				}
			}

			// Always true; failures of the section parsers are not reported here.
			return true;
		}

	}
}
