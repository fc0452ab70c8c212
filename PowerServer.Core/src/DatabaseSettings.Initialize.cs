using RalmeLia.Data;

sealed partial class DatabaseSettings
{
    private DatabaseType _databaseType;

    public DatabaseType DatabaseType => _databaseType;

    /// <summary>
    /// A connection starts with the outer join syntax its database reads.
    /// </summary>
    private void Initialize(DatabaseType databaseType, string driver)
    {
        _databaseType = databaseType;
        _driver = driver ?? string.Empty;
        _oJSyntax = "ANSI";
    }
}
