/*
 * An internal exception type that carries only a message, with no added state or behavior.
 */
using System;
using System.IO.Compression;
using Microsoft.Extensions.Logging;
using PowerBuilder;

namespace PowerServer.NetBuild.DWExport;

internal class ParseStopException : Exception
{
    public ParseStopException(string message) : base(message)
    {
    }
}
