/*
 * Registry attribute that records one database type, fixed at construction and read back through
 * the DatabaseType property.
 */
using PowerServer.Shared;
using RalmeLia.Data;

internal sealed class DatabaseTypeAttribute : RegistryAttribute
{
    #region [ Fields ]

    private readonly DatabaseType _databaseType;

    #endregion

    #region [ Ctors ]

    public DatabaseTypeAttribute(DatabaseType databaseType)
    {
        _databaseType = databaseType;
    }

    public DatabaseType DatabaseType => _databaseType;

    #endregion
}
