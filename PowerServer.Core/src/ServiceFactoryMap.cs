/*
 * Maps request types to processor factories built from the service registry, and resolves a
 * processor for a request by walking its type hierarchy.
 */
using PowerServer.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

[Injection]
internal sealed class ServiceFactoryMap
{
    #region [ Fields ]

    private readonly IDictionary<Type, Func<IRequestProcessor>> _handlerMapping;

    #endregion

    #region [ Ctors ]

    public ServiceFactoryMap(IServiceRegistry serviceRegistry)
    {
        // Keys are each RegisterForAttribute's request type, so two registrations for one type
        // make ToDictionary throw here. Each lookup calls GetService again rather than caching a
        // processor.
        _handlerMapping = serviceRegistry.Select<RegisterForAttribute, IRequestProcessor>(null!).ToDictionary(_ => _.Attribute.RequestType, _ => (Func<IRequestProcessor>)(() => _.GetService()));
    }

    #endregion

    /// <summary>
    /// The processor registered for the request's type, or else for the nearest base type it has.
    /// </summary>
    public IRequestProcessor GetTransactionContext(DynamicRequestBase request)
    {
        for (var type = request.GetType(); type is not null; type = type.BaseType)
        {
            if (_handlerMapping.TryGetValue(type, out var factory))
            {
                return factory();
            }
        }
        throw new NotSupportedException(request.GetType().Name);
    }
}
