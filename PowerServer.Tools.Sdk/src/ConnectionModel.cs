namespace PowerServer.Tools.Sdk;

/// <summary>
/// A database connection as a connection page or config converter gives it, with the SQL settings
/// that the DataWindow export applies to its database.
/// </summary>
public class ConnectionModel
{
    public string Type { get; set; } = string.Empty;

    public string CacheName { get; set; } = string.Empty;

    public string ConnectionString { get; set; } = string.Empty;

    public bool DelimitIdentifier { get; set; }

    public string OuterJoinSyntax { get; set; } = string.Empty;

    public bool IsNullableType { get; set; } = true;
}
