/*
 * Holds a database type and a name that starts empty.
 */
using RalmeLia.Data;

internal sealed class DatabaseOptions
{
    private DatabaseType databaseType;
    private string name = string.Empty;
}
