/// <summary>
/// Static helpers: request argument values, and the DBParm of a connection made from a client's
/// own settings.
/// </summary>
internal static class DelegateCache
{

    public static object[] ToValues(IList<ValueDescriptor> descriptors) => descriptors.Select(descriptor => descriptor.GetValue()).ToArray();

    /// <summary>
    /// The DBParm of a connection the client opens with its own settings: its server, database and
    /// DBParm values, and a connect string made from them unless the DBParm gives one.
    /// </summary>
    public static PowerServer.Core.IDBParm CreateDbParm(PowerServer.Core.RequestConnectTransaction request, RalmeLia.Data.DatabaseType databaseType, string odbcDriver)
    {
        var values = StringTruncator.ParseDbParm(request.DBParmString);
        var settings = new DatabaseSettings(databaseType, odbcDriver)
        {
            Host = request.ServerName,
            DataBase = request.Database,
            ConnectString = values.TryGetValue(nameof(PowerServer.Core.IDBParm.ConnectString), out var connectString) ? connectString : request.DBParm2?.ConnectString ?? string.Empty,
            DelimitIdentifier = IsYes(values, nameof(PowerServer.Core.IDBParm.DelimitIdentifier)) || (request.DBParm2?.DelimitIdentifier ?? false),
            LongConnection = IsYes(values, nameof(PowerServer.Core.IDBParm.LongConnection)),
            CacheName = values.TryGetValue(nameof(PowerServer.Core.IDBParm.CacheName), out var cacheName) ? cacheName : request.DBParm2?.CacheName ?? string.Empty,
        };
        if (string.IsNullOrWhiteSpace(settings.ConnectString))
        {
            settings.ConnectString = new DefaultDatabaseProvider().BuildConnectionString(new PowerServer.Core.ConnectionConfiguration
            {
                ConnectionType = databaseType,
                Host = request.ServerName,
                Database = request.Database,
                UserID = request.LogID,
                Password = request.LogPass,
                OdbcDriver = odbcDriver,
            });
        }
        return settings;
    }

    private static bool IsYes(IDictionary<string, string> values, string name)
    {
        return values.TryGetValue(name, out var value) && (value.Equals("yes", StringComparison.OrdinalIgnoreCase) || value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase));
    }
}
