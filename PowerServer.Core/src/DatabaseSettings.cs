/*
 * Holds the connection and behaviour options for one database as plain read/write properties.
 * Construction first calls Initialize with the database type and driver, which may override the
 * field defaults below. The given driver is then stored last, so it is the value Driver holds
 * afterwards. After that, the properties can be changed freely, because every setter stores its
 * value without checking it.
 */
using PowerServer.Core;
using RalmeLia.Data;

sealed partial class DatabaseSettings : IDBParm
{
    /// <summary>
    /// This field has no initializer, so the port is 0 until Initialize or a caller sets it.
    /// </summary>
    private int _port;
    /// <summary>
    /// Defaults to 30. Field initializers run before the constructor body, so Initialize can still
    /// replace this value.
    /// </summary>
    private int _commandTimeout = 30;
    /// <summary>
    /// Host and Encrypt start as null, while the other string options start as empty strings. Code
    /// that reads them must allow for that difference.
    /// </summary>
    private string _host;
    private string _others = string.Empty;
    private string _driver = string.Empty;
    private string _provider = string.Empty;
    private string _dataBase = string.Empty;
    private string _oJSyntax = string.Empty;
    private string _cacheName = string.Empty;
    private string _nameSpace = string.Empty;
    private string _dataSource = string.Empty;
    private string _cacheGroup = string.Empty;
    private string _connectString = string.Empty;
    private string _numericFormat = string.Empty;
    private string _providerString = string.Empty;
    private string _dateTimeFormat = string.Empty;
    private string _decimalSeparator = string.Empty;
    private string _connectionProfileName = string.Empty;
    private string _encrypt;
    private bool _nCharBind = false;
    /// <summary>
    /// Timestamp, CommitOnDisconnect and ProcedureInTransaction default to true. The other flags
    /// default to false.
    /// </summary>
    private bool _timestamp = true;
    private bool _trimSpaces = false;
    private bool _disableBind = false;
    private bool _longConnection = false;
    private bool _trustedConnection = false;
    private bool _delimitIdentifier = false;
    private bool _commitOnDisconnect = true;
    private bool _procedureInTransaction = true;
    private bool _trustServerCertificate = false;

    public DatabaseSettings(DatabaseType databaseType, string driver)
    {
        // Initialize runs before Driver is assigned. Anything it sets on Driver is therefore
        // replaced by the driver argument on the next line.
        Initialize(databaseType, driver);
        Driver = driver;
    }

    /// <summary>
    /// Any int is accepted here, including 0 and negative values. No range is enforced.
    /// </summary>
    public int Port
    {
        get => _port;
        set => _port = value;
    }
    /// <summary>
    /// The setter stores the value unchanged. Zero or negative values reach whatever consumes the
    /// IDBParm settings.
    /// </summary>
    public int CommandTimeout
    {
        get => _commandTimeout;
        set => _commandTimeout = value;
    }
    public string Host
    {
        get => _host;
        set => _host = value;
    }
    public string Others
    {
        get => _others;
        set => _others = value;
    }
    public string Driver
    {
        get => _driver;
        set => _driver = value;
    }
    public string Provider
    {
        get => _provider;
        set => _provider = value;
    }
    public string DataBase
    {
        get => _dataBase;
        set => _dataBase = value;
    }
    public string OJSyntax
    {
        get => _oJSyntax;
        set => _oJSyntax = value;
    }
    public string CacheName
    {
        get => _cacheName;
        set => _cacheName = value;
    }
    public string Namespace
    {
        get => _nameSpace;
        set => _nameSpace = value;
    }
    public string DataSource
    {
        get => _dataSource;
        set => _dataSource = value;
    }
    public string CacheGroup
    {
        get => _cacheGroup;
        set => _cacheGroup = value;
    }
    public string ConnectString
    {
        get => _connectString;
        set => _connectString = value;
    }
    public string NumericFormat
    {
        get => _numericFormat;
        set => _numericFormat = value;
    }
    public string ProviderString
    {
        get => _providerString;
        set => _providerString = value;
    }
    public string DateTimeFormat
    {
        get => _dateTimeFormat;
        set => _dateTimeFormat = value;
    }
    public string DecimalSeparator
    {
        get => _decimalSeparator;
        set => _decimalSeparator = value;
    }
    public string ConnectionProfileName
    {
        get => _connectionProfileName;
        set => _connectionProfileName = value;
    }
    /// <summary>
    /// Unlike most string options, this one can be read back as null if it was never set.
    /// </summary>
    public string Encrypt
    {
        get => _encrypt;
        set => _encrypt = value;
    }
    public bool NCharBind
    {
        get => _nCharBind;
        set => _nCharBind = value;
    }
    public bool Timestamp
    {
        get => _timestamp;
        set => _timestamp = value;
    }
    public bool TrimSpaces
    {
        get => _trimSpaces;
        set => _trimSpaces = value;
    }
    public bool DisableBind
    {
        get => _disableBind;
        set => _disableBind = value;
    }
    public bool LongConnection
    {
        get => _longConnection;
        set => _longConnection = value;
    }
    public bool TrustedConnection
    {
        get => _trustedConnection;
        set => _trustedConnection = value;
    }
    public bool DelimitIdentifier
    {
        get => _delimitIdentifier;
        set => _delimitIdentifier = value;
    }
    /// <summary>
    /// This setter and the other boolean setters only store their flag. None of them changes
    /// another option.
    /// </summary>
    public bool CommitOnDisconnect
    {
        get => _commitOnDisconnect;
        set => _commitOnDisconnect = value;
    }
    public bool ProcedureInTransaction
    {
        get => _procedureInTransaction;
        set => _procedureInTransaction = value;
    }
    public bool TrustServerCertificate
    {
        get => _trustServerCertificate;
        set => _trustServerCertificate = value;
    }
}
