/*
 * An entity, mapped to a configuration table by attribute, that describes one database connection.
 * Every string property starts as an empty string. Port and ConnectionTimeout are nullable, so an
 * unset value stays distinct from zero.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Represents a database connection configuration.
/// </summary>
[Table("PowerServer_ConnectionConfig")]
internal sealed class ConnectionConfig
{
    /// <summary>
    /// CacheName and CacheGroup both carry [Key], so the pair together identifies a row.
    /// </summary>
    [Key]
    public string CacheName { get; set; } = string.Empty;
    [Key]
    public string CacheGroup { get; set; } = string.Empty;
    public string Dsn { get; set; } = string.Empty;
    public string Host { get; set; } = string.Empty;
    public int? Port { get; set; }
    public string UserId { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public string OdbcDriver { get; set; } = string.Empty;
    public string OtherOptions { get; set; } = string.Empty;
    public int MinPoolSize { get; set; }
    public int MaxPoolSize { get; set; }
    public int EnablePooling { get; set; }
    public int CommandTimeout { get; set; }
    public string DatabaseType { get; set; } = string.Empty;
    public string DatabaseName { get; set; } = string.Empty;
    public int DynamicConnection { get; set; }
    public string SecurityOptions { get; set; } = string.Empty;
    public int ConnectionLifeTime { get; set; }
    public int? ConnectionTimeout { get; set; }
}
