using RalmeLia.Data;

namespace DallaVo.Data;

/// <summary>
/// The model factory of a DataWindow: creates its models and gives their accessor and validator.
/// </summary>
public interface IDwModelFactory<TModel> : IModelFactory<TModel>
{
}
