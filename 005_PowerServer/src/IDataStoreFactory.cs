using DallaVo.Data;

using RalmeLia.Data;

/// <summary>
/// One overload builds from a data object and source, the other from a command and context.
/// </summary>
internal interface IDataStoreFactory
{
    IDataStoreBase Create(string dataObject, string source);

    IDataStoreBase Create(SqlCommandBase command, DataContext context);
}
