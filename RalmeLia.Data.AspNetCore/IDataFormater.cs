using Microsoft.AspNetCore.Http;

namespace RalmeLia.Data.AspNetCore;

/// <summary>
/// Reads a request body into a model of the types it accepts; ModelBinder hands the bound
/// parameter's type to the first formater whose CanFormat takes it.
/// </summary>
public interface IDataFormater
{
    bool CanFormat(Type modelType);

    Task<object> FormatAsync(HttpRequest request, Type modelType, CancellationToken cancellationToken);
}
