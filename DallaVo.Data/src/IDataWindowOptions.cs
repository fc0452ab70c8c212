/*
 * Groups settable assemblies and a logger factory with a read-only SQL schema cache.
 */
namespace DallaVo.Data;

using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Reflection;

public interface IDataWindowOptions
{
    IList<Assembly> Assemblies { get; set; }

    ILoggerFactory LoggerFactory { get; set; }

    IDwSqlSchemaCache SqlSchemaCache { get; }
}
