using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RalmeLia.Data;

/// <summary>
/// A value handed to a statement, procedure or function, optionally under a name and with a
/// direction. Output, input-output and return values receive the database's value after the call.
/// </summary>
public class ParamValue
{
    public ParamValue(string name, object value, Type dataType, ParameterDirection direction)
        : this(name, value, dataType, direction, 0, 0, 0, string.Empty)
    {
    }

    public ParamValue(string name, object value, Type dataType, ParameterDirection direction, int size, string typeName)
        : this(name, value, dataType, direction, size, 0, 0, typeName)
    {
    }

    public ParamValue(string name, object value, Type dataType, ParameterDirection direction, int size, byte precision,
        byte scale, string typeName)
    {
        Name = name;
        Value = value;
        DataType = dataType;
        Direction = direction;
        Size = size;
        Precision = precision;
        Scale = scale;
        TypeName = typeName;
    }

    public string Name { get; }

    public object Value { get; set; }

    public Type DataType { get; }

    public ParameterDirection Direction { get; }

    public string TypeName { get; }

    public int Size { get; }

    public byte Precision { get; }

    public byte Scale { get; }

    /// <summary>
    /// Per-element sizes for array binding; null when the value is not bound as an array.
    /// </summary>
    public int[] ArrayBindSize { get; set; }

    public static ParamValue New<TValue>(string name, TValue value, ParameterDirection direction = ParameterDirection.Input)
    {
        return new ParamValue(name, value, typeof(TValue), direction);
    }

    public static ParamValue Output(string name, Type dataType)
    {
        return new ParamValue(name, null, dataType, ParameterDirection.Output);
    }

    public static ParamValue ReturnValue<TValue>(string name)
    {
        return new ParamValue(name, null, typeof(TValue), ParameterDirection.ReturnValue);
    }

    /// <summary>
    /// Binds values to the parameters found in a statement parsed without values: by name when any
    /// ParamValue is given, otherwise by position.
    /// </summary>
    internal static IList<IAdoDbParameter> ConvertParameters(ISqlGenerationHelper helper,
        IReadOnlyDictionary<string, IAdoDbParameter> sqlParameters, object[] parameters)
    {
        var result = new List<IAdoDbParameter>();
        var named = NamedValues(parameters);
        var index = 0;

        foreach (var sqlParameter in sqlParameters)
        {
            if (named.Count > 0)
            {
                if (!named.TryGetValue(sqlParameter.Key, out var paramValue))
                {
                    throw new ArgumentException($"No parameter '{sqlParameter.Key}' found.");
                }

                result.Add(new AdoDbParameter(sqlParameter.Value.ParameterName, paramValue.Value, paramValue.DataType,
                    paramValue.Direction));
            }
            else
            {
                if (parameters == null || index >= parameters.Length)
                {
                    throw new ArgumentException("The number of parameters does not match.");
                }

                var value = parameters[index++];
                result.Add(new AdoDbParameter(sqlParameter.Value.ParameterName, value,
                    value != null ? value.GetType() : typeof(object)));
            }
        }

        return result;
    }

    /// <summary>
    /// Builds the command parameters of a procedure call from the procedure's parameter schema.
    /// ParamValue arguments bind by name, the others in order. An input parameter left without an
    /// argument is omitted in an RPC call (the database default applies) and sent as null
    /// otherwise. Without a schema, one parameter is made per argument.
    /// </summary>
    internal static IList<IAdoDbParameter> CreateProcedureParameters(string procedureName, DataContext dataContext,
        object[] parameters, bool isRpc = false)
    {
        parameters ??= new object[0];
        var helper = dataContext.AdoDbSqlProvider.SqlGenerationHelper;
        var dbParameters = ProcedureSchemaManager.GetProcedureParameter(dataContext, procedureName);

        if (dbParameters.Count == 0)
        {
            return CreateFunctionParameters(procedureName, dataContext, parameters, false);
        }

        var named = NamedValues(parameters);
        var positional = parameters.Where(m => !(m is ParamValue p && !string.IsNullOrWhiteSpace(p.Name))).ToList();
        var position = 0;
        var result = new List<IAdoDbParameter>();

        foreach (var dbParameter in dbParameters)
        {
            if (dbParameter.Direction == ParameterDirection.ReturnValue)
            {
                result.Add(new AdoDbParameter(dbParameter.ParameterName, null, dbParameter.ClrType, ParameterDirection.ReturnValue));
                continue;
            }

            var paramValue = named.Values.FirstOrDefault(m =>
                string.Equals(helper.GenerateParameterName(m.Name), dbParameter.ParameterName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(m.Name, dbParameter.ParameterName, StringComparison.OrdinalIgnoreCase));

            if (paramValue != null)
            {
                result.Add(new AdoDbParameter(paramValue) { ParameterName = dbParameter.ParameterName });
            }
            else if (position < positional.Count)
            {
                var value = positional[position++];
                if (value is ParamValue unnamed)
                {
                    result.Add(new AdoDbParameter(unnamed) { ParameterName = dbParameter.ParameterName });
                }
                else
                {
                    result.Add(new AdoDbParameter(dbParameter.ParameterName, value, dbParameter.ClrType, dbParameter.Direction));
                }
            }
            else if (!(isRpc && dbParameter.Direction == ParameterDirection.Input))
            {
                result.Add(new AdoDbParameter(dbParameter.ParameterName, null, dbParameter.ClrType, dbParameter.Direction));
            }
        }

        return result;
    }

    /// <summary>
    /// One command parameter per argument, named as CreateSqlParameter names them for the function
    /// call text. In an RPC call the function's parameter schema, when found, gives the types.
    /// </summary>
    internal static IList<IAdoDbParameter> CreateFunctionParameters(string functionName, DataContext dataContext,
        object[] parameters, bool isRpc)
    {
        parameters ??= new object[0];
        var helper = dataContext.AdoDbSqlProvider.SqlGenerationHelper;
        IReadOnlyList<IAdoDbParameter> dbParameters = new List<IAdoDbParameter>();
        if (isRpc)
        {
            var schema = dataContext.AdoDbSchemaProvider.GetFunctionParameterSchema(functionName).FirstOrDefault();
            if (schema != null)
            {
                dbParameters = schema.Parameters.Where(m => m.Direction != ParameterDirection.ReturnValue).ToList();
            }
        }

        var result = new List<IAdoDbParameter>();
        for (var i = 0; i < parameters.Length; i++)
        {
            var name = helper.GenerateParameterName(GetArgumentName(parameters, i));
            var schemaType = i < dbParameters.Count ? dbParameters[i].ClrType : null;

            if (parameters[i] is ParamValue paramValue)
            {
                result.Add(new AdoDbParameter(paramValue) { ParameterName = name });
            }
            else
            {
                var value = parameters[i];
                result.Add(new AdoDbParameter(name, value, schemaType ?? (value != null ? value.GetType() : typeof(object))));
            }
        }

        return result;
    }

    /// <summary>
    /// Builder parameters for the arguments of a function call: a ParamValue keeps its name, any
    /// other argument is named P followed by its position.
    /// </summary>
    internal static IList<ISqlParameter> CreateSqlParameter(DataContext dataContext, object[] parameters)
    {
        parameters ??= new object[0];
        var result = new List<ISqlParameter>();
        for (var i = 0; i < parameters.Length; i++)
        {
            var type = parameters[i] is ParamValue paramValue
                ? paramValue.DataType ?? typeof(object)
                : parameters[i]?.GetType() ?? typeof(object);
            result.Add(SqlBuilder.Parameter(type, GetArgumentName(parameters, i)));
        }

        return result;
    }

    private static string GetArgumentName(object[] parameters, int index)
    {
        return parameters[index] is ParamValue paramValue && !string.IsNullOrWhiteSpace(paramValue.Name)
            ? paramValue.Name
            : "P" + index;
    }

    private static Dictionary<string, ParamValue> NamedValues(object[] parameters)
    {
        return (parameters ?? new object[0]).OfType<ParamValue>()
            .Where(m => !string.IsNullOrWhiteSpace(m.Name))
            .ToDictionary(m => m.Name, m => m, StringComparer.OrdinalIgnoreCase);
    }
}
