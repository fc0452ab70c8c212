using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using RalmeLia.Data;

internal sealed partial class ProcedureSchemaLoader
{
    private static void SetOutputParameterJson(DataSetMetadata result, IList<ProcedureSchema> schemas)
    {
        // Each parameter by name, type and direction; a procedure with no schema gives null.
        result.SetOutputParameterJson(JsonSerializer.Serialize(schemas.Select(schema => schema?.Parameters
            .Select(parameter => new { Name = parameter.ParameterName, Type = parameter.TypeName, Direction = parameter.Direction.ToString() }))));
    }
}
