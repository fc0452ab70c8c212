/*
 * Supplies a name, a format type and the model entries to read.
 */
namespace RalmeLia.Data;

internal interface IDataReadFormater<TModel>
{
    string Name { get; }

    FormatType Type { get; }

    IEnumerable<IModelEntry<TModel>> GetModelEntries();
}
