/// <summary>
/// Carries no data; its static helpers map SQL and .NET types for the handlers.
/// </summary>
internal sealed class EmptyRecord
{

    /// <summary>
    /// The kind of declare a dynamic statement is run as: a select opens a select command, a
    /// procedure a procedure, anything else a non-select command.
    /// </summary>
    public static PowerServer.Core.DynamicDeclareType GetDeclareType(PowerServer.Core.SqlType sqlType) => sqlType switch
    {
        PowerServer.Core.SqlType.Select or PowerServer.Core.SqlType.SelectBlob => PowerServer.Core.DynamicDeclareType.SelectCommand,
        PowerServer.Core.SqlType.StoredProcedure => PowerServer.Core.DynamicDeclareType.Procedure,
        PowerServer.Core.SqlType.Unknown => default,
        _ => PowerServer.Core.DynamicDeclareType.NonSelectCommand,
    };

    /// <summary>
    /// The page a declared cursor is first read at: 0, the page of its metadata.
    /// </summary>
    public static int FromSqlType(PowerServer.Core.SqlType sqlType) => 0;

    /// <summary>
    /// The type name a column of this .NET type is shown with.
    /// </summary>
    public static string GetTypeName(System.Type dataType) => dataType?.Name ?? string.Empty;
}
