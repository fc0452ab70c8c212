/*
 * Writable view of a DataWindow object, the type IDataObjectParser.Parse returns. It joins
 * IReadOnlyDataObject, IDw, IDwMeta and ICloneable<IDwMeta>. The new members hide their read-only
 * counterparts and add setters, so each per-kind control list (columns, texts, graphs and so on)
 * can be swapped whole. GetExportTemplates returns a format's templates keyed by name.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDataObject : IReadOnlyDataObject, IDw, IDwMeta, ICloneable<IDwMeta>
{
    new IDwoDataWindow DataWindow { get; set; }

    new IDwoList<IDwoGroup> Groups { get; set; }

    new IDwoList<IDwoColumn> Columns { get; set; }

    new IDwoList<IDwoCompute> Computes { get; set; }

    new IDwoList<IDwoButton> Buttons { get; set; }

    new IDwoList<IDwoGroupBox> GroupBoxes { get; set; }

    new IDwoList<IDwoGraph> Graphs { get; set; }

    new IDwoList<IDwoInkPicture> InkPictures { get; set; }

    new IDwoList<IDwoLine> Lines { get; set; }

    new IDwoList<IDwoOval> Ovals { get; set; }

    new IDwoList<IDwoOleObject> OleObjects { get; set; }

    new IDwoList<IDwoPicture> Pictures { get; set; }

    new IDwoList<IDwoRectangle> Rectangles { get; set; }

    new IDwoList<IDwoReport> Reports { get; set; }

    new IDwoList<IDwoRoundRectangle> RoundRectangles { get; set; }

    new IDwoList<IDwoText> Texts { get; set; }

    new IDwoList<IDwoTableBlob> TableBlobs { get; set; }

    /// <summary>
    /// Bands alone has no setter, so the band set can't be replaced through this interface.
    /// </summary>
    new IDwBands Bands { get; }

    /// <summary>
    /// The export templates of a data format, by name.
    /// </summary>
    IDictionary<string, string> GetExportTemplates(RalmeLia.Data.DataFormat dataFormat);
}
