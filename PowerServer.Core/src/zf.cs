/*
 * Groups a SQL error result, licence state data, a health check over the configured database
 * connections, a retrieve request, a transaction-to-cache mapping table and a SQL Server
 * connection setup. The health check is the only part with control flow. It walks every connection
 * group from the configuration client, skips dynamic connections, and opens and closes each other
 * connection with a timeout of 15. Any failed connection turns the shared health flag false and
 * adds a message, and advice is attached only when the result is unhealthy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Core;
using RalmeLia.Data;

internal sealed class SqlErrorResult : ResultBase
{
    private string primaryDetail;
    private string secondaryDetail;
    private string tertiaryDetail;

    /// <summary>
    /// Builds a failed result from the exception: the message becomes the SQL error text, and the
    /// code comes from SqlErrorMapper.
    /// </summary>
    public SqlErrorResult(Exception exception)
    {
        IsSuccess = false;
        FailedException = exception;
        SqlErrText = exception.Message;
        SqlDbCode = SqlErrorMapper.GetSqlDbCode(exception);
    }

    /// <summary>
    /// A bare message is wrapped in an InvalidOperationException, so both constructors fill the
    /// result the same way.
    /// </summary>
    public SqlErrorResult(string message) : this(new InvalidOperationException(message))
    {
    }

    public string GetErrorSql() => primaryDetail;

    public object[] GetErrorArguments() => ErrorArguments;

    private object[] ErrorArguments { get; set; }
}

/// <summary>
/// A new state is usable and has a Subscription licence type, an empty key and code, zero dates and
/// an offline starting grace of 7 days. Unlike LicenseInfo2, IsUsable starts true here.
/// </summary>
internal sealed class LicenseState
{
    private long startDate;
    private long expireDate;

    private long supportStartDate;
    private long supportExpireDate;

    public LicenseState()
    {
    }

    private string licenseKey = string.Empty;
    private string licenseCode = string.Empty;
    private LicenseType licenseType = LicenseType.Subscription;

    public string LicenseKey
    {
        get
        {
            return licenseKey;
        }
        set
        {
            licenseKey = value;
        }
    }

    public string LicenseCode
    {
        get
        {
            return licenseCode;
        }
        set
        {
            licenseCode = value;
        }
    }

    public LicenseType LicenseType
    {
        get
        {
            return licenseType;
        }
        set
        {
            licenseType = value;
        }
    }

    public long StartDate
    {
        get
        {
            return startDate;
        }
        set
        {
            startDate = value;
        }
    }

    public long ExpireDate
    {
        get
        {
            return expireDate;
        }
        set
        {
            expireDate = value;
        }
    }

    public long SupportStartDate
    {
        get
        {
            return supportStartDate;
        }
        set
        {
            supportStartDate = value;
        }
    }

    public long SupportExpireDate
    {
        get
        {
            return supportExpireDate;
        }
        set
        {
            supportExpireDate = value;
        }
    }

    private int licenseGracePeriodDay;

    public int LicenseGracePeriodDay
    {
        get
        {
            return licenseGracePeriodDay;
        }
        set
        {
            licenseGracePeriodDay = value;
        }
    }

    private int offlineStartingGracePeriodDays = 7;

    public int OfflineStartingGracePeriodDays
    {
        get
        {
            return offlineStartingGracePeriodDays;
        }
        set
        {
            offlineStartingGracePeriodDays = value;
        }
    }

    private long lastOnlineTime;

    public long LastOnlineTime
    {
        get
        {
            return lastOnlineTime;
        }
        set
        {
            lastOnlineTime = value;
        }
    }

    private bool isUsable = true;

    public bool IsUsable
    {
        get
        {
            return isUsable;
        }
        set
        {
            isUsable = value;
        }
    }

    private string unusableMessage = string.Empty;

    public string UnusableMessage
    {
        get
        {
            return unusableMessage;
        }
        set
        {
            unusableMessage = value;
        }
    }
}

internal sealed class ConnectionsHealthCheck : IHealthCheck
{
    private readonly IDataContextFactory dataContextFactory;
    private readonly IPowerServerConfigurationClient configurationClient;

    public ConnectionsHealthCheck(IDataContextFactory factory, IPowerServerConfigurationClient client)
    {
        configurationClient = client;
        dataContextFactory = factory;
    }

    public async Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context,
        CancellationToken cancellationToken = default)
    {
        var messages = new List<string>();
        var details = new Dictionary<string, IList<string>>();

        // The boolean health flag starts true and is the only data entry changed later. The
        // message list and advice dictionary are referenced from the data, so entries added below
        // appear in the result.
        var data = new Dictionary<string, object>
        {
            { StringResolver.Resolve(-1034292431), messages },
            { StringResolver.Resolve(-1034292420), true },
            { StringResolver.Resolve(-1034292437), details }
        };

        // An exception from fetching the configuration is not caught here and propagates out of
        // the check.
        IEnumerable<ConnectionConfigurationGroup> groups = await configurationClient.GetConnectionsAsync(cancellationToken);

        foreach (ConnectionConfigurationGroup group in groups)
        {
            foreach (ConnectionConfigurationItem item in group.Items)
            {
                try
                {
                    if (item.Configuration.DynamicConnection)
                    {
                        // Dynamic connections are never opened; they only add a note and do not
                        // affect health.
                        messages.Add(string.Format(Messages.DynamicConnectionSkipped(), item.CacheName, group.CacheGroup) ?? string.Empty);

                        continue;
                    }

                    // The timeout of 15 is set on the value Clone returns, not on
                    // item.Configuration itself.
                    var configuration = item.Configuration.Clone();

                    configuration.ConnectionTimeout = 15;

                    DataContext dataContext = dataContextFactory.Create(configuration);

                    // Opening and then closing shows the connection works. An exception from
                    // either call, including cancellation through the token, lands in the catch
                    // below.
                    await dataContext.CurrentConnection.OpenAsync(cancellationToken);

                    await dataContext.CurrentConnection.CloseAsync();
                }
                catch (Exception)
                {
                    // One failure marks the whole check unhealthy, but the loop goes on, so every
                    // remaining connection is still tested and reported.
                    data[StringResolver.Resolve(-1034292420)] = false;

                    messages.Add(string.Format(Messages.ConnectionFailed(), item.CacheName, group.CacheGroup) ?? string.Empty);
                }
            }
        }

        object healthy = data[StringResolver.Resolve(-1034292420)];

        // The flag is always a bool here, so this branch is taken exactly when no connection
        // failed, including when there were no connections at all.
        if (healthy is not bool b || b)
        {
            return HealthCheckResult.Healthy(Messages.ConnectionsCheckDescription(), data);
        }

        // Advice is added only on the unhealthy path: one title for the server and credential
        // checks, and one for configuration.
        var connectionAdvice = new List<string>();

        connectionAdvice.Add(Messages.CheckServerAdvice());
        connectionAdvice.Add(Messages.CheckCredentialsAdvice());

        details.Add(Messages.ConnectionAdviceTitle(), connectionAdvice);

        var configurationAdvice = new List<string>();

        configurationAdvice.Add(Messages.ConfigurationAdvice());

        details.Add(Messages.ConfigurationAdviceTitle(), configurationAdvice);

        return HealthCheckResult.Unhealthy(Messages.ConnectionsCheckDescription(), data: data);
    }
}

internal sealed class DataRequest : SqlCommandBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.DataStore_Retrieve;

    private bool flag;
    private string text = string.Empty;
    private DwDataFormat dataFormat;
    private bool report;

    public DataRequest(string first, string second, string third) : base(first, second, third)
    {
    }

    public DwDataFormat GetDwDataFormat() => dataFormat;

    public void SetDwDataFormat(DwDataFormat format) => dataFormat = format;

    public void SetReport(bool isReport) => report = isReport;

    /// <summary>
    /// The retrieve id is kept in the field named text and stays empty until SetRetrieveId is
    /// called.
    /// </summary>
    public string GetRetrieveId() => text;

    public void SetRetrieveId(string retrieveId) => text = retrieveId;
}

/// <summary>
/// Maps to the PowerServer_TransactionConfig table. The key spans ApplicationName and
/// TransactionName, and the where attribute ties the ApplicationName column to the applicationName
/// parameter declared above it.
/// </summary>
[Table("PowerServer_TransactionConfig")]
[SqlParameter("applicationName", typeof(string))]
[SqlWhere("ApplicationName", ":applicationName")]
internal sealed class TransactionConfig
{
    public TransactionConfig()
    {
    }

    private string applicationName = string.Empty;

    [Key]
    public string ApplicationName
    {
        get
        {
            return applicationName;
        }
        set
        {
            applicationName = value;
        }
    }

    private string transactionName = string.Empty;

    [Key]
    public string TransactionName
    {
        get
        {
            return transactionName;
        }
        set
        {
            transactionName = value;
        }
    }

    private string cacheName = string.Empty;

    public string CacheName
    {
        get
        {
            return cacheName;
        }
        set
        {
            cacheName = value;
        }
    }
}

internal sealed class DatabaseSetup : ConnectionBase
{
    /// <summary>
    /// Sets the inherited connection configuration to SQL Server on construction, so each instance
    /// starts as a SQL Server connection.
    /// </summary>
    public DatabaseSetup()
    {
        connectionConfiguration.ConnectionType = DatabaseType.SqlServer;
    }

    private sealed class EmptyMarker
    {
        public EmptyMarker()
        {
        }
    }
}
