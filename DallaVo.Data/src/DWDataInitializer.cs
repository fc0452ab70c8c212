namespace DallaVo.Data;

/// <summary>
/// Provides the abstract base class for data initialization. 
/// </summary>
/// <typeparam name="TModel"></typeparam>
public abstract class DwDataInitializer<TModel>
{
    /// <summary>
    /// Returns the default rows for the model.
    /// </summary>
    public abstract IList<TModel> GetDefaultData();
}
