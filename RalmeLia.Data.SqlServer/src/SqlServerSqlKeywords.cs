namespace RalmeLia.Data.SqlServer
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// SQL Server's reserved words on top of the standard ones in SqlKeywords, e.g. TOP and
    /// OVER. Lookups ignore case.
    /// </summary>
    public class SqlServerSqlKeywords : SqlKeywords
    {
        /// <summary>
        /// Must stay above the keyword fields: it copies the standard keywords and each field below
        /// registers into it while the class initializes.
        /// </summary>
        private static readonly IDictionary<string, SqlKeywords> _sqlmembers = new Dictionary<string, SqlKeywords>(_members, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Only the string passed to the constructor counts for lookups; IsKeyword and Parse never
        /// use the field name. Each field adds its spelling while the class initializes.
        /// </summary>
        public static readonly SqlServerSqlKeywords CLUSTERED = new("CLUSTERED");
        public static readonly SqlServerSqlKeywords CONTAINS = new("CONTAINS");
        public static readonly SqlServerSqlKeywords CONTAINSTABLE = new("CONTAINSTABLE");
        public static readonly SqlServerSqlKeywords DBCC = new("DBCC");
        public static readonly SqlServerSqlKeywords DENY = new("DENY");
        public static readonly SqlServerSqlKeywords ERRLVL = new("ERRLVL");
        public static readonly SqlServerSqlKeywords EXIT = new("EXIT");
        public static readonly SqlServerSqlKeywords FILLFACTOR = new("FILLFACTOR");
        public static readonly SqlServerSqlKeywords FREETEXT = new("FREETEXT");
        public static readonly SqlServerSqlKeywords FREETEXTTABLE = new("FREETEXTTABLE");
        public static readonly SqlServerSqlKeywords HOLDLOCK = new("HOLDLOCK");
        public static readonly SqlServerSqlKeywords IDENTITY_INSERT = new("IDENTITY_INSERT");
        public static readonly SqlServerSqlKeywords IDENTITYCOL = new("IDENTITYCOL");
        /// <summary>
        /// If a spelling here, such as IF, already exists among the copied standard keywords, Parse
        /// returns the standard instance, not this field.
        /// </summary>
        public static readonly SqlServerSqlKeywords IF = new("IF");
        public static readonly SqlServerSqlKeywords KILL = new("KILL");
        public static readonly SqlServerSqlKeywords LINENO = new("LINENO");
        public static readonly SqlServerSqlKeywords MERGE = new("MERGE");
        public static readonly SqlServerSqlKeywords NOCHECK = new("NOCHECK");
        public static readonly SqlServerSqlKeywords NOCOUNT = new("NOCOUNT");
        public static readonly SqlServerSqlKeywords NONCLUSTERED = new("NONCLUSTERED");
        public static readonly SqlServerSqlKeywords OFF = new("OFF");
        public static readonly SqlServerSqlKeywords OFFSETS = new("OFFSETS");
        public static readonly SqlServerSqlKeywords OPENDATASOURCE = new("OPENDATASOURCE");
        public static readonly SqlServerSqlKeywords OPENQUERY = new("OPENQUERY");
        public static readonly SqlServerSqlKeywords OPENROWSET = new("OPENROWSET");
        public static readonly SqlServerSqlKeywords OPENXML = new("OPENXML");
        public static readonly SqlServerSqlKeywords OVER = new("OVER");
        public static readonly SqlServerSqlKeywords PERCENT = new("PERCENT");
        public static readonly SqlServerSqlKeywords PIVOT = new("PIVOT");
        public static readonly SqlServerSqlKeywords PRINT = new("PRINT");
        public static readonly SqlServerSqlKeywords RAISERROR = new("RAISERROR");
        public static readonly SqlServerSqlKeywords READTEXT = new("READTEXT");
        public static readonly SqlServerSqlKeywords RECONFIGURE = new("RECONFIGURE");
        public static readonly SqlServerSqlKeywords REPLICATION = new("REPLICATION");
        public static readonly SqlServerSqlKeywords RETURN = new("RETURN");
        public static readonly SqlServerSqlKeywords ROWCOUNT = new("ROWCOUNT");
        public static readonly SqlServerSqlKeywords ROWGUIDCOL = new("ROWGUIDCOL");
        public static readonly SqlServerSqlKeywords RULE = new("RULE");
        public static readonly SqlServerSqlKeywords SAVE = new("SAVE");
        public static readonly SqlServerSqlKeywords SETUSER = new("SETUSER");
        public static readonly SqlServerSqlKeywords SHUTDOWN = new("SHUTDOWN");
        public static readonly SqlServerSqlKeywords STATISTICS = new("STATISTICS");
        public static readonly SqlServerSqlKeywords TEXTSIZE = new("TEXTSIZE");
        /// <summary>
        /// TOP and OVER are used by SqlServerSqlSelectStatementGenerator to build paged queries.
        /// </summary>
        public static readonly SqlServerSqlKeywords TOP = new("TOP");
        public static readonly SqlServerSqlKeywords TRAN = new("TRAN");
        public static readonly SqlServerSqlKeywords TRIGGER = new("TRIGGER");
        public static readonly SqlServerSqlKeywords TRUNCATE = new("TRUNCATE");
        public static readonly SqlServerSqlKeywords TSEQUAL = new("TSEQUAL");
        public static readonly SqlServerSqlKeywords UNPIVOT = new("UNPIVOT");
        public static readonly SqlServerSqlKeywords UPDATETEXT = new("UPDATETEXT");
        public static readonly SqlServerSqlKeywords WAITFOR = new("WAITFOR");
        public static readonly SqlServerSqlKeywords WHILE = new("WHILE");
        public static readonly SqlServerSqlKeywords WRITETEXT = new("WRITETEXT");

        /// <summary>
        /// Protected, so instances come only from the fields here or from subclasses.
        /// </summary>
        protected SqlServerSqlKeywords(string name) : base(name)
        {
        }

        /// <summary>
        /// The first registration of a spelling wins.
        /// </summary>
        protected override void Register(string name)
        {
            // Without this check Add would throw ArgumentException on a duplicate spelling, and
            // the type initializer would fail.
            if (!_sqlmembers.ContainsKey(name))
            {
                _sqlmembers.Add(name, this);
            }
            // _name is set even when the spelling was already taken, so this instance keeps its
            // own name while lookups return the earlier one.
            _name = name;
        }

        /// <summary>
        /// Case is ignored, and the copied standard keywords count too; a null value throws
        /// ArgumentNullException from the dictionary.
        /// </summary>
        public static bool IsKeyword(string value)
        {
            return _sqlmembers.ContainsKey(value);
        }

        /// <summary>
        /// An unknown word gives NOTHING, never null.
        /// </summary>
        public static SqlKeywords Parse(string value)
        {
            if (_sqlmembers.ContainsKey(value))
            {
                return _sqlmembers[value];
            }
            return NOTHING;
        }
    }
}
