/*
 * Binds an IDataReader to a model, with space trimming chosen per call; the non-generic binder
 * works on object and adds an untyped ModelFactory beside the typed one.
 */
using System.Data;

namespace RalmeLia.Data;

internal interface IDataModelBinder : IDataModelBinder<object>
{
    IModelFactory ModelFactory { get; }
}

internal interface IDataModelBinder<TModel>
{
    DataModelBinding? ModelBinding { get; }

    TModel BindModel(IDataReader dataReader, bool trimSpaces);

    IModelFactory<TModel> ModelFactory { get; }
}
