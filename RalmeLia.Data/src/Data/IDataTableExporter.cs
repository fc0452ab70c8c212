/*
 * Exports to a string in a chosen format, optionally changes only, with optional settings.
 */
namespace RalmeLia.Data;

internal interface IDataTableExporter
{
    string Export(bool changeOnly, DataFormat format, DataFormatSetting? setting = null);
}
