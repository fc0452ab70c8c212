/*
 * Defines two exceptions with fixed messages: one for a model that is null while the buffer
 * pointer is at -1, and one for a property name that is missing or not public.
 */
using System;

namespace RalmeLia.Data;

public class PointMinusOneException : Exception
{
    public PointMinusOneException() : base("The current model is null, which may be caused by the current buffer pointer being -1.")
    {
    }
}

public class NotPropertyException : InvalidOperationException
{
    public NotPropertyException(string name) : base($"Property not exists or not a public property, property name: {name}") {

    }
}
