using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Writable XML export node that also serves as IExportXmlMeta, with its settings held as
/// IExpressionable values.
/// </summary>
public interface IDwExportXml : IDwReadOnlyExportXml, IDwNode<IDwExportXml>, IDw<IDwExportXml>, IDw, IExportXmlMeta, IExportItemMeta<IExportXmlMeta>, IDw<IExportXmlMeta>
{
    new IExpressionable<bool> HeadGroups { get; set; }

    new IExpressionable<bool> IncludeWhitespace { get; set; }

    new IExpressionable<DwXmlMetaDataType> MetaDataType { get; set; }

    new IExpressionable<DwXmlSaveMetaDataType> SaveMetaData { get; set; }

    new IExpressionable<string> UseTemplate { get; set; }

    /// <summary>
    /// Templates is a mutable IList of IDwXmlTemplate, and the setter can also replace the whole
    /// list.
    /// </summary>
    new IList<IDwXmlTemplate> Templates { get; set; }
}
