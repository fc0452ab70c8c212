/*
 * Turns declared SQL parameters into provider parameters whose names are formatted by the
 * context's SQL generation helper. One path binds caller values to the declared parameters, by
 * name or by position; the other only declares them with default values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data;

internal class ModelParameterHelper
{
    public static IList<IAdoDbParameter> BindParameters(DataContext context, IReadOnlyList<ISqlParameter> sqlParameters,
        object[] parameters)
    {
        var lstParameters = new List<IAdoDbParameter>();

        // With nothing declared, an empty list comes back even when values were passed.
        if (sqlParameters == null || sqlParameters.Count == 0)
        {
            return lstParameters;
        }

        // Declared parameters need at least one value; an empty or null array is rejected before
        // any name lookup.
        if (parameters == null || parameters.Length == 0)
        {
            throw new InvalidOperationException("Missing parameter value(s).");
        }

        var sqlGenerationHelper = context.AdoDbSqlProvider.SqlGenerationHelper;

        // Named values are matched without regard to case; two names that differ only in case make
        // ToDictionary throw.
        var paramValueDict = parameters.OfType<ParamValue>().ToDictionary(
            x => x.Name,
            x => x,
            StringComparer.OrdinalIgnoreCase);

        for (var i = 0; i < sqlParameters.Count; i++)
        {
            var paramName = sqlParameters[i].Name;

            // Example: declared [id, name] with values [5, ParamValue("name", "x")] gives id the
            // value 5 by position and its declared type, while name is found by its name.
            if (!paramValueDict.TryGetValue(paramName, out var paramValue))
            {
                // A named value sitting at this position under another name is not used
                // positionally; this throws instead.
                if (parameters[i] is ParamValue)
                {
                    throw new InvalidOperationException("Missing parameter value, parameter name: " + paramName + ".");
                }

                paramValue = new ParamValue(
                    paramName,
                    parameters[i],
                    sqlParameters[i]?.DataType ?? typeof(object),
                    System.Data.ParameterDirection.Input);
            }

            var parameter = new AdoDbParameter(paramValue)
            {
                ParameterName = sqlGenerationHelper.GenerateParameterName(paramName)
            };

            lstParameters.Add(parameter);
        }

        return lstParameters;
    }

    public static IList<IAdoDbParameter> ConvertParameters(DataContext context, IReadOnlyList<ISqlParameter> sqlParameters)
    {
        var lstParameters = new List<IAdoDbParameter>();
        var sqlGenerationHelper = context.AdoDbSqlProvider.SqlGenerationHelper;

        foreach (var v in sqlParameters)
        {
            // Declares each parameter with a default value and input direction, for when only the
            // parameter list is needed.
            var parameter = new AdoDbParameter(
                v.Name, default, v.DataType, System.Data.ParameterDirection.Input)
            {
                ParameterName = sqlGenerationHelper.GenerateParameterName(v.Name)
            };

            lstParameters.Add(parameter);
        }

        return lstParameters;
    }
}
