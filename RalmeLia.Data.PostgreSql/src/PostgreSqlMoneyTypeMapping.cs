/*
 * Describes the PostgreSQL money column to the decimal base mapping, with the Currency DbType.
 */
using System.Data;
using System.Data.Common;
using Npgsql;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// TypeMapping for PostgreSQL 'money' type.
/// </summary>
internal class PostgreSqlMoneyTypeMapping : DecimalTypeMapping
{
    public PostgreSqlMoneyTypeMapping() : base("money", System.Data.DbType.Currency)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
    {
        // Both arguments are ignored, so any clone is again a plain money mapping.
        return new PostgreSqlMoneyTypeMapping();
    }
}
