/*
 * Adds the IDynamicSqlFormat2Result interface to DynamicSqlFormatResult; the handler goes straight
 * to the base.
 */
using PowerServer.Core;

internal sealed class DynamicSqlFormat2Result : DynamicSqlFormatResult, IDynamicSqlFormat2Result
{
    public DynamicSqlFormat2Result(ExtensionHandler handler) : base(handler)
    {
    }
}
