namespace PowerServer.NetBuild.DWExport
{
    /// <summary>
    /// Record the type information
    /// </summary>
    class TypeInfo
    {
        public TypeInfo(System.Type type, string dbTypeName)
        {
            Type = type;
            DBTypeName = dbTypeName;
        }


        /// <summary>
        /// The type in the DataWindow
        /// </summary>
        public System.Type Type { get; }

        /// <summary>
        /// Database type name
        /// </summary>
        public string DBTypeName { get; }

        /// <summary>
        /// Indicates that the DBTypeName is not fixed and is related to the SQL statement being written
        /// </summary>
        public bool IsAssignTypeName { get; set; }
    }

}
