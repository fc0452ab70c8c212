namespace DallaVo.Data;

/// <summary>
/// XML export settings: the template in use and the templates that can be chosen.
/// </summary>
public interface IExportXmlMeta : IExportItemMeta<IExportXmlMeta>, IDwo
{
}

/// <summary>
/// JSON export settings: the template in use and the templates that can be chosen.
/// </summary>
public interface IExportJsonMeta : IExportItemMeta<IExportJsonMeta>, IDwo
{
}
