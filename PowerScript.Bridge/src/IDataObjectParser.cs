/*
 * Parse builds a new IDataObject from syntax text, while TryParse fills a given one and returns
 * whether it succeeded.
 */
using DallaVo.Data;

using Microsoft.Extensions.Logging;

namespace PowerScript.Bridge;

internal interface IDataObjectParser
{
    IDataObject Parse(string name, string syntax, Type modelType, ILogger? logger = null);

    bool TryParse(string syntax, IDataObject dwMeta, ILogger? logger = null);
}
