/*
 * A parameterless subclass of BaseSqlParameter that FormatParmArray fills from each argument
 * array.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestDataWindowSqlArguments : BaseSqlParameter
{
	public RequestDataWindowSqlArguments() { }
}
