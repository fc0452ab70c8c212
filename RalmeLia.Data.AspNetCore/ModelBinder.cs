using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace RalmeLia.Data.AspNetCore;

/// <summary>
/// Binds a parameter through one data formater, which reads the whole request body.
/// </summary>
public class ModelBinder : IModelBinder
{
    private readonly IDataFormater _formater;

    public ModelBinder(IDataFormater formater)
    {
        _formater = formater;
    }

    public async Task BindModelAsync(ModelBindingContext bindingContext)
    {
        var httpContext = bindingContext.HttpContext;
        var model = await _formater.FormatAsync(httpContext.Request, bindingContext.ModelType, httpContext.RequestAborted);
        bindingContext.Result = ModelBindingResult.Success(model);
    }
}
