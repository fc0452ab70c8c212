using System;
using System.Data.Common;

namespace RalmeLia.Data
{
    /// <summary>
    /// Adds one ADO.NET parameter to a command for each parameter given, with or without a type
    /// mapping.
    /// </summary>
    public static class AdoDbParameterBuilder
    {
        /// <summary>
        /// The mapping creates and configures the parameter.
        /// </summary>
        public static DbParameter AddDbParameter(DbCommand command, TypeMapping typeMapping, IAdoDbParameter adoDbParameter)
        {
            var parameter = typeMapping.CreateParameter(command, adoDbParameter);
            command.Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// Without a mapping only name, direction and value are set (null as DBNull); the driver
        /// infers the type from the value.
        /// </summary>
        public static DbParameter AddDbParameter(DbCommand command, IAdoDbParameter adoDbParameter)
        {
            var parameter = CreateDbParameter(command, adoDbParameter);
            command.Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// The command's parameter with name, direction and value (null as DBNull) set.
        /// </summary>
        internal static DbParameter CreateDbParameter(DbCommand command, IAdoDbParameter adoDbParameter)
        {
            var parameter = command.CreateParameter();
            parameter.Direction = adoDbParameter.Direction;
            parameter.ParameterName = adoDbParameter.ParameterName;
            parameter.Value = adoDbParameter.Value ?? DBNull.Value;
            if (adoDbParameter.Nullable)
            {
                parameter.IsNullable = true;
            }

            return parameter;
        }
    }
}
