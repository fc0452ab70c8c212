/*
 * Imports raw text in a chosen format, with optional settings, returning an int.
 */
namespace RalmeLia.Data;

internal interface IDataTableImporter
{
    int Import(string raw, DataFormat format, DataFormatSetting? setting = null);
}
