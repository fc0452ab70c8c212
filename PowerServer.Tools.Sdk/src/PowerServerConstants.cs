/*
 * Holds constants the tool shares: project-file element names, lower-case database type keys, and
 * per database a package name, package version and lowest major version.
 */
namespace PowerServer.Tools.Sdk;

public class PowerServerConstants
{
    /// <summary>
    /// These are the element and attribute names of MSBuild SDK-style project files, such as
    /// PackageReference with Include and Version.
    /// </summary>
    public const string VERSION = "Version";

    public const string INCLUDE = "Include";

    public const string PROJECT = "Project";

    public const string ITEMGROUP = "ItemGroup";

    public const string PROPERTYGROUP = "PropertyGroup";

    public const string TARGETFRAMEWORK = "TargetFramework";

    public const string PACKAGEREFERENCE = "PackageReference";

    /// <summary>
    /// Database type keys, each a single lower-case word.
    /// </summary>
    public const string ASE = "ase";

    public const string DB2 = "db2";

    public const string MYSQL = "mysql";

    public const string ORACLE = "oracle";

    public const string SQLITE = "sqlite";

    public const string ODBCSA = "odbcsa";

    public const string ODBCASE = "odbcase";

    public const string ODBCHANA = "odbchana";

    public const string INFORMIX = "informix";
    
    public const string SQLSERVER = "sqlserver";

    public const string POSTGRESQL = "postgresql";

    /// <summary>
    /// Package versions are three-part dotted strings; six of the database packages share 4.3.2.
    /// </summary>
    public const string DB2PACKAGEVERSION = "1.2.2";

    public const string ASEPACKAGEVERSION = "1.0.0";

    public const string ODBCPACKAGEVERSION = "4.3.2";

    public const string MYSQLPACKAGEVERSION = "4.3.2";

    public const string SQLITEPACKAGEVERSION = "4.3.2";

    public const string ORACLEPACKAGEVERSION = "4.3.2";

    public const string INFORMIXPACKAGEVERSION = "2.3.2";

    public const string SQLSERVERPACKAGEVERSION = "4.3.2";

    public const string POSTGRESQLPACKAGEVERSION = "4.3.2";

    /// <summary>
    /// Package names pair with the database keys and versions through a shared prefix, for example
    /// MYSQL with MYSQLPACKAGENAME and MYSQLPACKAGEVERSION.
    /// </summary>
    public const string DB2PACKAGENAME = "RalmeLia.Data.DB2";

    public const string ASEPACKAGENAME = "RalmeLia.Data.Ase";

    public const string ODBCPACKAGENAME = "RalmeLia.Data.Odbc";

    public const string MYSQLPACKAGENAME = "RalmeLia.Data.MySql";

    public const string SQLITEPACKAGENAME = "RalmeLia.Data.Sqlite";

    public const string ORACLEPACKAGENAME = "RalmeLia.Data.Oracle";

    public const string INFORMIXPACKAGENAME = "RalmeLia.Data.Informix";

    public const string SQLSERVERPACKAGENAME = "RalmeLia.Data.SqlServer";

    public const string POSTGRESQLPACKAGENAME = "RalmeLia.Data.PostgreSql";

    public const string PSAPIPACKAGEVERSION = "2.3.2";

    public const string PSCOREPACKAGEVERSION = "2.3.2";

    public const string PSAPIPACKAGENAME = "PowerServer.Api";

    public const string PSCOREPACKAGENAME = "PowerServer.Core";

    /// <summary>
    /// Each value equals the leading number of the matching package version above, for example 4
    /// for SQLSERVERPACKAGEVERSION "4.3.2", so a major version bump means changing both.
    /// </summary>
    public const int PSLOWESTMAINVERSION = 2;

    public const int ASELOWESTMAINVERSION = 1;

    public const int ODBCLOWESTMAINVERSION = 4;

    public const int MYSQLLOWESTMAINVERSION = 4;

    public const int SQLITELOWESTMAINVERSION = 4;

    public const int ORACLELOWESTMAINVERSION = 4;

    public const int INFORMIXLOWESTMAINVERSION = 2;

    public const int SQLSERVERLOWESTMAINVERSION = 4;

    public const int POSTGRESQLLOWESTMAINVERSION = 4;

    public const string TRANSACTION_SQLCA = "sqlca";

    public const string PASSWORDESCAPEREPLCACEHOLDER = @"@(_xx_xx_xx_pwd_replace_holder_xx_xx_pwd_1_)@";
}
