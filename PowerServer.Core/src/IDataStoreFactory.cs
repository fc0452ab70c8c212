using DallaVo.Data;

using RalmeLia.Data;

/// <summary>
/// One overload builds a named DataWindow model of a namespace, the other the DataWindow of a
/// command on its context.
/// </summary>
internal interface IDataStoreFactory
{
    IDataStoreBase Create(string namespaceName, string dataObject);

    IDataStoreBase Create(SqlCommandBase command, DataContext context);
}
