/*
 * Two matching overload families, Export and ExportPlain, narrow output to changed rows or to a
 * row range and then a column range; every overload returns a string.
 */
namespace RalmeLia.Data;

public interface IDataExporter
{
    string Export();

    string Export(bool changedOnly);

    string Export(int startRow);

    /// <summary>
    /// Arguments fill left to right, so a column bound can only be given after both row bounds.
    /// </summary>
    string Export(int startRow, int endRow);

    string Export(int startRow, int endRow, int startColumn);

    string Export(int startRow, int endRow, int startColumn, int endColumn);

    string ExportPlain();

    string ExportPlain(bool changedOnly);

    string ExportPlain(int startRow);

    string ExportPlain(int startRow, int endRow);

    string ExportPlain(int startRow, int endRow, int startColumn);

    string ExportPlain(int startRow, int endRow, int startColumn, int endColumn);
}
