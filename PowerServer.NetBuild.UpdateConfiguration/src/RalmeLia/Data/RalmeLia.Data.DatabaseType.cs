namespace RalmeLia.Data
{
    /// <summary>
    /// Sp provider type
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>
        /// SqlServer
        /// </summary>
        SqlServer = 0,

        /// <summary>
        /// Sqlite
        /// </summary>   
        Sqlite = 1,

        /// <summary>
        /// Oracle
        /// </summary>
        Oracle = 2,

        /// <summary>
        /// MySql
        /// </summary>
        MySql = 3,

        /// <summary>
        /// Ibm DB2
        /// </summary>
        DB2 = 4,

        /// <summary>
        /// PostgreSql
        /// </summary>
        PostgreSql = 5,
        
        /// <summary>
        /// Odbc
        /// </summary>
        Odbc = 6,

        /// <summary>
        /// IBM Informix
        /// </summary>
        Informix = 7,

        /// <summary>
        /// SAP ASE (Sybase)
        /// </summary>
        Ase = 8,
    }
}
