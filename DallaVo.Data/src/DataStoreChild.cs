/*
 * Wraps one data store built from a data object name. When isGeneric is set, the name is resolved
 * to a model type and a typed DataStore<> is built by reflection; otherwise a non-generic
 * DataStore is created. A null context selects the constructor without one.
 */
using RalmeLia.Data;

namespace DallaVo.Data;

internal class DataStoreChild
{
    public DataStoreChild(DataContext dataContext, string dataObject, bool isGeneric)
    {
        if (isGeneric)
        {
            var dataType = DwModelManager.GetDwModelType(dataObject);
            // If the name resolves to no model type, DataStore stays null.
            if (dataType != null)
            {
                var storeData = typeof(DataStore<>);
                storeData = storeData.MakeGenericType(dataType);
                if (dataContext != null) DataStore = (IDataStoreBase)Activator.CreateInstance(storeData, dataContext);
                else DataStore = (IDataStoreBase)Activator.CreateInstance(storeData);
            }
        }
        else
        {
            if (dataContext != null) DataStore = new DataStore(dataObject, dataContext);
            else DataStore = new DataStore(dataObject);
        }
    }

    public IDataStoreBase DataStore { get; }
}
