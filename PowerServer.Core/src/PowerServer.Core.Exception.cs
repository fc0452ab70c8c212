/*
 * An exception that carries its message but always reports an empty stack trace.
 */
using System;

internal sealed class SilentException : Exception
{
    public SilentException(string message) : base(message)
    {
    }

    public override string StackTrace => string.Empty;
}
