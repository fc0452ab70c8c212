using Npgsql;
using NpgsqlTypes;
using RalmeLia.Data;
using System;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Abstract base class for all PostgreSql type mappings.
/// Provides common functionality for database type mapping including
/// NpgsqlDbType handling.
/// </summary>
public abstract class PostgreSqlTypeMapping : TypeMapping
{
  /// <summary>
  /// Gets the PostgreSQL-specific database type for this mapping.
  /// </summary>
  public NpgsqlDbType NpgsqlDbType { get; }

  /// <summary>
  /// Initializes a new instance of PostgreSqlTypeMapping.
  /// </summary>
  /// <param name="storeType">The PostgreSQL data type name.</param>
  /// <param name="clrType">The corresponding C# type.</param>
  /// <param name="npgsqlDbType">The NpgsqlDbType for this mapping.</param>
  public PostgreSqlTypeMapping(string storeType, Type clrType, NpgsqlDbType npgsqlDbType)
      : base(storeType, clrType)
  {
    NpgsqlDbType = npgsqlDbType;
  }

  /// <summary>
  /// Configures the database command parameter with PostgreSQL-specific settings.
  /// </summary>
  /// <param name="parameter">The database parameter to configure.</param>
  /// <param name="adoDbParameter">The ADO.NET parameter configuration.</param>
  protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
  {
    // The base configuration runs first. NpgsqlDbType is then set last so that it overrides
    // whatever type the base assigned.
    base.ConfigureParameter(parameter, adoDbParameter);

    // The Npgsql-specific type is applied only when the parameter is an NpgsqlParameter. Other
    // DbParameter types keep only the base configuration.
    if (parameter is NpgsqlParameter npgsqlParameter)
    {
      npgsqlParameter.NpgsqlDbType = NpgsqlDbType;
    }
  }
}
