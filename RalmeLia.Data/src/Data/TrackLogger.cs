using System.Data;
using System.Diagnostics;
using System.Linq;

namespace RalmeLia.Data;

/// <summary>
/// Traces the SQL sent to the database and transaction events through System.Diagnostics.Trace,
/// so any configured trace listener receives them.
/// </summary>
internal static class TrackLogger
{
    public static void ExcuteSqlLog(IDbCommand command)
    {
        var parameters = command.Parameters.Cast<IDataParameter>().Select(p => p.ParameterName);
        Trace.TraceInformation("Executing SQL: {0} [{1}]", command.CommandText, string.Join(", ", parameters));
    }

    public static void LogInformation(string message)
    {
        Trace.TraceInformation(message);
    }
}
