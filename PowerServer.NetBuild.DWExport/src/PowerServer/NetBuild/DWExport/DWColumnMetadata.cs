/*
 * Mutable record implementing IDWColumnMetadata, with one auto-property each for a column's names,
 * types, table details, defaults, validation, update flags, computed settings and nested
 * DataWindow settings. Every member is a plain get/set property with no logic, so values are set
 * by whoever builds the object and nothing here checks that they agree with each other or are
 * filled at all.
 */
using System;
using System.Collections.Generic;

namespace PowerServer.NetBuild.DWExport
{
    class DWColumnMetadata : IDWColumnMetadata
    {
        /// <summary>
        /// Only Name is set here; Nest_Arguments starts as an empty list so readers can enumerate
        /// it without a null check, unless a caller later assigns null.
        /// </summary>
        public DWColumnMetadata(string name)
        {
            Name = name;
            Nest_Arguments = new List<string>();
        }

        public int Ordinal { get; set; }

        public string Name { get; set; }

        public string DwName { get; set; }

        public string SqlColumn { get; set; }

        public int SqlStartIndex { get; set; }

        public int SqlEndIndex { get; set; }

        public string DwTypeName { get; set; }

        public System.Type DwClrType { get; set; }

        public string TypeName { get; set; }
        /// <summary>
        /// sqlserver: char(1)
        /// </summary>
        public string DbTypeName { get; set; }

        /// <summary>
        /// Corresponding to Clr type
        /// </summary>
        public Type Type { get; set; }

        public string DbName { get; set; }

        public string ColumnName { get; set; }

        public string ColumnAlias { get; set; }

        public string TableName { get; set; }

        public string TableSchema { get; set; }

        public string TableAlias { get; set; }

        public bool Nullable { get; set; }

        public string DwDefaultValue { get; set; }

        public string DbDefaultValue { get; set; }

        public int StringLength { get; set; }

        public bool IsRequired { get; set; }

        public bool IsKey { get; set; }

        public bool IsIdentity { get; set; }

        public bool IsDbIdentity { get; set; }

        public bool IsSqlCompute { get; set; }

        public string Validation { get; set; }

        public string ValidationMsg { get; set; }

        public string DataColumn { get; set; }

        public string DisplayColumn { get; set; }

        public bool AutoRetrieve { get; set; }

        public bool Update { get; set; }

        public bool UpdateWhereClause { get; set; }

        public bool IsJsonIgnore { get; set; }

        public bool IsIgnoreDataMember { get; set; }

        public bool IsDwCompute { get; set; }

        public bool IsDwReport { get; set; }

        public string DwComputeExpression { get; set; }

        public bool IsDwInkPicture { get; set; }

        public bool IsAssignDwColumnTypeName { get; set; }

        /// <summary>
        /// Read-only to readers but settable, so callers replace the whole list rather than adding
        /// to the empty one made by the constructor.
        /// </summary>
        public IReadOnlyList<string> Nest_Arguments {get;set;}

        /// <summary>
        /// Refers to another DataWindow's metadata; it stays null unless a caller assigns it.
        /// </summary>
        public IDWMetadata ChildDW { get; set; }

        public bool HasDelimiter { get; set; }
    }
}
