namespace PowerServer.NetBuild.DWExport
{
    /// <summary>
    /// The schema info of the column which is used to initialize column metadata of DataWindow.
    /// </summary>
    public class DBColumnSchema
    {
        /// <summary>
        /// Creates the column schema with the DataColumn column name.
        /// </summary>
        public DBColumnSchema(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Gets the DataColumn column name.
        /// In Sql, if you select different tables and the same column name, in order to avoid confusion, you can add an alias
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The table where the column resides.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// The database/schema where the column resides.
        /// </summary>
        public string TableSchema { get; set; }

        /// <summary>
        /// The ordinal position of the column.
        /// </summary>
        public int Ordinal { get; set; }

        /// <summary>
        /// Whether DBNULL is allowed.
        /// </summary>
        public bool IsNullable { get; set; }

        /// <summary>
        /// Whether the column is an identity column.
        /// </summary>
        public bool IsIdentity { get; set; }

        /// <summary>
        /// The Type of the column.
        /// </summary>
        public System.Type Type { get; set; }

        /// <summary>
        /// The database type.
        /// </summary>
        public string DbType { get; set; } = string.Empty;

        /// <summary>
        /// The default value of the DB column.
        /// </summary>
        public string DefaultValue { get; set; } = string.Empty;
    }
}
