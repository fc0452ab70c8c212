using RalmeLia.Data;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Row keyed by ApplicationName in the PowerServer_ApplicationConfig table.
/// </summary>
[Table("PowerServer_ApplicationConfig")]
internal sealed class ApplicationConfig
{
    [Key]
    public string ApplicationName { get; set; } = string.Empty;

    public int RunMode { get; set; }

    public int MaxSPCache { get; set; }

    public int SessionTimeout { get; set; }

    public int TransactionTimeout { get; set; }

    public int RequestTimeout { get; set; }

    public int TransactionException { get; set; }

    /// <summary>
    /// Child transaction rows are loaded by this application's name, created and deleted along with
    /// it, and get ApplicationName copied in.
    /// </summary>
    [ModelEmbedded(typeof(TransactionConfig), ParamValue = "$ApplicationName", CascadeCreate = true, CascadeDelete = true)]
    [SetValue("ApplicationName", "ApplicationName")]
    public List<TransactionConfig> CloudTransaction { get; set; } = new List<TransactionConfig>();
}
