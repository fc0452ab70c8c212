/*
 * Adds TClass's functions to the shared expression evaluator factory, and returns services
 * unchanged for chaining.
 */
using Microsoft.Extensions.DependencyInjection;

namespace DallaVo.Data;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddExpressionFunc<TClass>(this IServiceCollection services) where TClass : class
    {
        DwExpressionEvalFactory.Current.AddGlobalFunc<TClass>();
        return services;
    }
}
