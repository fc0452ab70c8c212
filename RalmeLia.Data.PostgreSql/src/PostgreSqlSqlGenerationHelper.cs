namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// PostgreSQL dialect: '@' parameters (Npgsql binds them by name), double-quoted identifiers and
/// procedures run with CALL.
/// </summary>
public class PostgreSqlSqlGenerationHelper : SqlGenerationHelper, ISqlGenerationHelper
{
    public PostgreSqlSqlGenerationHelper()
    {
    }

    public PostgreSqlSqlGenerationHelper(IDataContextOptions options) : base(options)
    {
    }

    /// <summary>
    /// "p" with "@a, @b" gives "CALL p(@a, @b)"; a blank procedure is returned as given.
    /// </summary>
    public override string GenerateProcedureQuery(string procedure, string parameters)
    {
        if (string.IsNullOrWhiteSpace(procedure))
        {
            return procedure;
        }

        return "CALL " + procedure + "(" + parameters + ")";
    }
}
