/*
 * Contract for selecting RegistryItem pairs by attribute type, service type and an optional
 * attribute predicate.
 */
using System;
using System.Collections.Generic;

namespace PowerServer.Tools.Sdk;

public interface IServiceRegistry
{
    IEnumerable<RegistryItem<TAttribute, TService>> Select<TAttribute, TService>(
        Predicate<TAttribute> predicate = null);
}
