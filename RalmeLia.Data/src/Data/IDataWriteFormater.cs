/*
 * Writes a name, column metadata for a property range and rows singly or in bulk, with WriteEnd
 * closing the output.
 */
namespace RalmeLia.Data;

internal interface IDataWriteFormater<TModel>
{
    void WriteName(string name);

    void WriteMetaColumns(int startProperty, int endProperty);

    void WriteRows(IEnumerable<IModelEntry<TModel>> rows);

    void WriteRow(IModelEntry<TModel> row);

    void WriteEnd();
}
