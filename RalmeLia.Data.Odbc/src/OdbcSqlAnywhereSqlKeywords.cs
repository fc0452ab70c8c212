/*
 * Holds one object per SQL keyword in the static fields below and a shared, case-insensitive table
 * that maps keyword text to those objects. The table starts as a copy of the base class's
 * _members, and Register adds a name with its instance only when that name is not already present.
 * IsKeyword answers whether a text is in the table, and Parse returns the matching instance or the
 * SqlKeywords.NOTHING sentinel. Static initializers run in textual order, so the table exists
 * before any keyword field below is constructed, and that declaration order has to be kept.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Each instance stands for one keyword text, and the public static readonly fields are those
    /// instances; callers compare against them or get them back from Parse instead of building new
    /// ones.
    /// </summary>
    public class OdbcSqlAnywhereSqlKeywords : SqlKeywords
    {
        /// <summary>
        /// The constructor is protected, so only this class and types derived from it can create
        /// keywords; the name goes straight to the base constructor, and this class adds no state
        /// of its own beyond what Register sets.
        /// </summary>
        protected OdbcSqlAnywhereSqlKeywords(string name) : base(name) { }

        /// <summary>
        /// Records a name in the shared table and stores it as this instance's name. The table's
        /// comparer ignores case, so "limit" and "LIMIT" count as the same key, and for any
        /// spelling the first instance registered stays the one that Parse returns.
        /// </summary>
        protected override void Register(string name)
        {
            // Dictionary.Add throws ArgumentException on a key that is already present, so this
            // check lets the same text, in any mix of case, be registered more than once without
            // failing. A second registration is ignored for lookup rather than replacing the first
            // entry.
            if (!_sqlmembers.ContainsKey(name))
            {
                // The table keeps a reference to this instance and not a copy of its text, so
                // Parse later returns this very object. That is why a lookup result can be
                // compared by reference with a field such as OdbcSqlAnywhereSqlKeywords.TOP.
                _sqlmembers.Add(name, this);
            }

            // This runs whether or not the add above happened, so an instance always keeps the
            // name it was given. Even when another object already owns the table entry for that
            // text, this instance still reports its own name.
            _name = name;
        }

        /// <summary>
        /// Checks membership in the shared table, which holds the base keywords copied at start-up
        /// plus every name Register has added. The match is ordinal and ignores case, so "top",
        /// "Top" and "TOP" all return true. The text must match a key exactly apart from case: no
        /// trimming is done, so " TOP" with a leading space returns false.
        /// </summary>
        public static bool IsKeyword(string value)
        {
            // Dictionary.ContainsKey throws ArgumentNullException for a null key, so a null value
            // raises that exception here rather than returning false.
            return _sqlmembers.ContainsKey(value);
        }

        /// <summary>
        /// Maps keyword text back to its registered object using the same case-insensitive rules as
        /// IsKeyword. For example Parse("offset") returns the OFFSET field, while
        /// Parse("WITHINGROUP") returns SqlKeywords.NOTHING, because the key for that field is the
        /// text "WITHIN GROUP" and not the field name. A null value throws, as it does in
        /// IsKeyword.
        /// </summary>
        public static SqlKeywords Parse(string value)
        {
            // The check and the indexer read the same table with the same comparer, so whenever
            // the check passes the indexer finds the key and does not throw KeyNotFoundException.
            if (_sqlmembers.ContainsKey(value))
                return _sqlmembers[value];
            else
                return SqlKeywords.NOTHING;
        }

        /// <summary>
        /// The lookup table shared by every instance and by the static methods. It is built by
        /// copying each entry of SqlKeywords._members at the moment this class is initialized, with
        /// the comparer switched to OrdinalIgnoreCase. Entries added to _members later do not show
        /// up here. If _members holds two keys that differ only in case, this copy throws, because
        /// they collide under the new comparer. This initializer has to stay above the keyword
        /// fields, since later static initializers run after it and any Register call made while
        /// they are built needs the table to exist.
        /// </summary>
        private static readonly IDictionary<string, SqlKeywords> _sqlmembers = new Dictionary<string, SqlKeywords>(
            SqlKeywords._members, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The keyword fields are built one after another in the order written, so whenever two of
        /// them share the same text in any case, the one declared first keeps the table entry. Any
        /// name that is already in the copied base table keeps the base instance as the result of
        /// Parse.
        /// </summary>
        public static readonly OdbcSqlAnywhereSqlKeywords AUTO = new OdbcSqlAnywhereSqlKeywords("AUTO");
        public static readonly OdbcSqlAnywhereSqlKeywords ATTACH = new OdbcSqlAnywhereSqlKeywords("ATTACH");
        public static readonly OdbcSqlAnywhereSqlKeywords BACKUP = new OdbcSqlAnywhereSqlKeywords("BACKUP");
        public static readonly OdbcSqlAnywhereSqlKeywords BIGINT = new OdbcSqlAnywhereSqlKeywords("BIGINT");
        public static readonly OdbcSqlAnywhereSqlKeywords BINARY = new OdbcSqlAnywhereSqlKeywords("BINARY");
        public static readonly OdbcSqlAnywhereSqlKeywords BOTTOM = new OdbcSqlAnywhereSqlKeywords("BOTTOM");
        public static readonly OdbcSqlAnywhereSqlKeywords BREAK = new OdbcSqlAnywhereSqlKeywords("BREAK");
        public static readonly OdbcSqlAnywhereSqlKeywords BROWSE = new OdbcSqlAnywhereSqlKeywords("BROWSE");
        public static readonly OdbcSqlAnywhereSqlKeywords BULK = new OdbcSqlAnywhereSqlKeywords("BULK");
        public static readonly OdbcSqlAnywhereSqlKeywords CALL = new OdbcSqlAnywhereSqlKeywords("CALL");
        public static readonly OdbcSqlAnywhereSqlKeywords CAPABILITY = new OdbcSqlAnywhereSqlKeywords("CAPABILITY");
        /// <summary>
        /// Keys keep any underscore exactly as written, so Parse("char_convert") matches this
        /// field, while "CHAR CONVERT" with a space does not.
        /// </summary>
        public static readonly OdbcSqlAnywhereSqlKeywords CHAR_CONVERT = new OdbcSqlAnywhereSqlKeywords("CHAR_CONVERT");
        public static readonly OdbcSqlAnywhereSqlKeywords CHECKPOINT = new OdbcSqlAnywhereSqlKeywords("CHECKPOINT");
        public static readonly OdbcSqlAnywhereSqlKeywords CLUSTERED = new OdbcSqlAnywhereSqlKeywords("CLUSTERED");
        public static readonly OdbcSqlAnywhereSqlKeywords COMPUTE = new OdbcSqlAnywhereSqlKeywords("COMPUTE");
        public static readonly OdbcSqlAnywhereSqlKeywords COMMENT = new OdbcSqlAnywhereSqlKeywords("COMMENT");
        public static readonly OdbcSqlAnywhereSqlKeywords CONTAINS = new OdbcSqlAnywhereSqlKeywords("CONTAINS");
        public static readonly OdbcSqlAnywhereSqlKeywords CONTAINSTABLE = new OdbcSqlAnywhereSqlKeywords("CONTAINSTABLE");
        public static readonly OdbcSqlAnywhereSqlKeywords COMPRESSED = new OdbcSqlAnywhereSqlKeywords("COMPRESSED");
        public static readonly OdbcSqlAnywhereSqlKeywords CONFLICT = new OdbcSqlAnywhereSqlKeywords("CONFLICT");
        public static readonly OdbcSqlAnywhereSqlKeywords CUBE = new OdbcSqlAnywhereSqlKeywords("CUBE");
        public static readonly OdbcSqlAnywhereSqlKeywords DATABASE = new OdbcSqlAnywhereSqlKeywords("DATABASE");
        public static readonly OdbcSqlAnywhereSqlKeywords DATETIMEOFFSET = new OdbcSqlAnywhereSqlKeywords("DATETIMEOFFSET");
        public static readonly OdbcSqlAnywhereSqlKeywords DBSPACE = new OdbcSqlAnywhereSqlKeywords("DBSPACE");
        public static readonly OdbcSqlAnywhereSqlKeywords DBCC = new OdbcSqlAnywhereSqlKeywords("DBCC");
        public static readonly OdbcSqlAnywhereSqlKeywords DELETING = new OdbcSqlAnywhereSqlKeywords("DELETING");
        public static readonly OdbcSqlAnywhereSqlKeywords DENY = new OdbcSqlAnywhereSqlKeywords("DENY");
        public static readonly OdbcSqlAnywhereSqlKeywords DETACH = new OdbcSqlAnywhereSqlKeywords("DETACH");
        public static readonly OdbcSqlAnywhereSqlKeywords DISK = new OdbcSqlAnywhereSqlKeywords("DISK");
        public static readonly OdbcSqlAnywhereSqlKeywords DISTRIBUTED = new OdbcSqlAnywhereSqlKeywords("DISTRIBUTED");
        /// <summary>
        /// DISTRIBUTED and DISTRIBUTED_AGG are separate keys; matching is on the whole text and not
        /// on a prefix, so each returns its own instance.
        /// </summary>
        public static readonly OdbcSqlAnywhereSqlKeywords DISTRIBUTED_AGG = new OdbcSqlAnywhereSqlKeywords("DISTRIBUTED_AGG");
        public static readonly OdbcSqlAnywhereSqlKeywords DO = new OdbcSqlAnywhereSqlKeywords("DO");
        public static readonly OdbcSqlAnywhereSqlKeywords DUMP = new OdbcSqlAnywhereSqlKeywords("DUMP");
        public static readonly OdbcSqlAnywhereSqlKeywords DYNAMIC = new OdbcSqlAnywhereSqlKeywords("DYNAMIC");
        public static readonly OdbcSqlAnywhereSqlKeywords ELSEIF = new OdbcSqlAnywhereSqlKeywords("ELSEIF");
        public static readonly OdbcSqlAnywhereSqlKeywords ENCRYPTED = new OdbcSqlAnywhereSqlKeywords("ENCRYPTED");
        public static readonly OdbcSqlAnywhereSqlKeywords ENDIF = new OdbcSqlAnywhereSqlKeywords("ENDIF");
        public static readonly OdbcSqlAnywhereSqlKeywords EXISTING = new OdbcSqlAnywhereSqlKeywords("EXISTING");
        public static readonly OdbcSqlAnywhereSqlKeywords EXTERNLOGIN = new OdbcSqlAnywhereSqlKeywords("EXTERNLOGIN");
        public static readonly OdbcSqlAnywhereSqlKeywords FORCE = new OdbcSqlAnywhereSqlKeywords("FORCE");
        public static readonly OdbcSqlAnywhereSqlKeywords FORWARD = new OdbcSqlAnywhereSqlKeywords("FORWARD");
        public static readonly OdbcSqlAnywhereSqlKeywords ERRLVL = new OdbcSqlAnywhereSqlKeywords("ERRLVL");
        public static readonly OdbcSqlAnywhereSqlKeywords EXIT = new OdbcSqlAnywhereSqlKeywords("EXIT");
        public static readonly OdbcSqlAnywhereSqlKeywords ELEMENTS = new OdbcSqlAnywhereSqlKeywords("ELEMENTS");
        public static readonly OdbcSqlAnywhereSqlKeywords FAST = new OdbcSqlAnywhereSqlKeywords("FAST");
        public static readonly OdbcSqlAnywhereSqlKeywords FILE = new OdbcSqlAnywhereSqlKeywords("FILE");
        public static readonly OdbcSqlAnywhereSqlKeywords FILLFACTOR = new OdbcSqlAnywhereSqlKeywords("FILLFACTOR");
        public static readonly OdbcSqlAnywhereSqlKeywords FREETEXT = new OdbcSqlAnywhereSqlKeywords("FREETEXT");
        public static readonly OdbcSqlAnywhereSqlKeywords FREETEXTTABLE = new OdbcSqlAnywhereSqlKeywords("FREETEXTTABLE");
        public static readonly OdbcSqlAnywhereSqlKeywords FUNCTION = new OdbcSqlAnywhereSqlKeywords("FUNCTION");
        public static readonly OdbcSqlAnywhereSqlKeywords FOLLOWING = new OdbcSqlAnywhereSqlKeywords("FOLLOWING");
        public static readonly OdbcSqlAnywhereSqlKeywords GROUPING = new OdbcSqlAnywhereSqlKeywords("GROUPING");
        public static readonly OdbcSqlAnywhereSqlKeywords HOLDLOCK = new OdbcSqlAnywhereSqlKeywords("HOLDLOCK");
        public static readonly OdbcSqlAnywhereSqlKeywords HASH = new OdbcSqlAnywhereSqlKeywords("HASH");
        /// <summary>
        /// IDENTITY_INSERT and IDENTITYCOL differ by the underscore and the suffix, so each has its
        /// own table entry and neither text matches the other.
        /// </summary>
        public static readonly OdbcSqlAnywhereSqlKeywords IDENTITY_INSERT = new OdbcSqlAnywhereSqlKeywords("IDENTITY_INSERT");
        public static readonly OdbcSqlAnywhereSqlKeywords IDENTITYCOL = new OdbcSqlAnywhereSqlKeywords("IDENTITYCOL");
        public static readonly OdbcSqlAnywhereSqlKeywords IDENTIFIED = new OdbcSqlAnywhereSqlKeywords("IDENTIFIED");
        public static readonly OdbcSqlAnywhereSqlKeywords IF = new OdbcSqlAnywhereSqlKeywords("IF");
        public static readonly OdbcSqlAnywhereSqlKeywords INOUT = new OdbcSqlAnywhereSqlKeywords("INOUT");
        public static readonly OdbcSqlAnywhereSqlKeywords INSERTING = new OdbcSqlAnywhereSqlKeywords("INSERTING");
        public static readonly OdbcSqlAnywhereSqlKeywords INSTALL = new OdbcSqlAnywhereSqlKeywords("INSTALL");
        public static readonly OdbcSqlAnywhereSqlKeywords INSTEAD = new OdbcSqlAnywhereSqlKeywords("INSTEAD");
        public static readonly OdbcSqlAnywhereSqlKeywords INTEGRATED = new OdbcSqlAnywhereSqlKeywords("INTEGRATED");
        public static readonly OdbcSqlAnywhereSqlKeywords KERBEROS = new OdbcSqlAnywhereSqlKeywords("KERBEROS");
        public static readonly OdbcSqlAnywhereSqlKeywords KILL = new OdbcSqlAnywhereSqlKeywords("KILL");
        public static readonly OdbcSqlAnywhereSqlKeywords LATERAL = new OdbcSqlAnywhereSqlKeywords("LATERAL");
        public static readonly OdbcSqlAnywhereSqlKeywords LIMIT = new OdbcSqlAnywhereSqlKeywords("LIMIT");
        public static readonly OdbcSqlAnywhereSqlKeywords LOCK = new OdbcSqlAnywhereSqlKeywords("LOCK");
        public static readonly OdbcSqlAnywhereSqlKeywords LOGIN = new OdbcSqlAnywhereSqlKeywords("LOGIN");
        public static readonly OdbcSqlAnywhereSqlKeywords LONG = new OdbcSqlAnywhereSqlKeywords("LONG");
        public static readonly OdbcSqlAnywhereSqlKeywords LINENO = new OdbcSqlAnywhereSqlKeywords("LINENO");
        public static readonly OdbcSqlAnywhereSqlKeywords LOAD = new OdbcSqlAnywhereSqlKeywords("LOAD");
        public static readonly OdbcSqlAnywhereSqlKeywords MEMBERSHIP = new OdbcSqlAnywhereSqlKeywords("MEMBERSHIP");
        public static readonly OdbcSqlAnywhereSqlKeywords MESSAGE = new OdbcSqlAnywhereSqlKeywords("MESSAGE");
        public static readonly OdbcSqlAnywhereSqlKeywords MODE = new OdbcSqlAnywhereSqlKeywords("MODE");
        public static readonly OdbcSqlAnywhereSqlKeywords MODIFY = new OdbcSqlAnywhereSqlKeywords("MODIFY");
        public static readonly OdbcSqlAnywhereSqlKeywords MAXDOP = new OdbcSqlAnywhereSqlKeywords("MAXDOP");
        public static readonly OdbcSqlAnywhereSqlKeywords MERGE = new OdbcSqlAnywhereSqlKeywords("MERGE");
        public static readonly OdbcSqlAnywhereSqlKeywords NEW = new OdbcSqlAnywhereSqlKeywords("NEW");
        public static readonly OdbcSqlAnywhereSqlKeywords NOHOLDLOCK = new OdbcSqlAnywhereSqlKeywords("NOHOLDLOCK");
        public static readonly OdbcSqlAnywhereSqlKeywords NOTIFY = new OdbcSqlAnywhereSqlKeywords("NOTIFY");
        public static readonly OdbcSqlAnywhereSqlKeywords NVARCHAR = new OdbcSqlAnywhereSqlKeywords("NVARCHAR");
        public static readonly OdbcSqlAnywhereSqlKeywords NOCHECK = new OdbcSqlAnywhereSqlKeywords("NOCHECK");
        public static readonly OdbcSqlAnywhereSqlKeywords NONCLUSTERED = new OdbcSqlAnywhereSqlKeywords("NONCLUSTERED");
        public static readonly OdbcSqlAnywhereSqlKeywords ORDINALITY = new OdbcSqlAnywhereSqlKeywords("ORDINALITY");
        public static readonly OdbcSqlAnywhereSqlKeywords OPENSTRING = new OdbcSqlAnywhereSqlKeywords("OPENSTRING");
        public static readonly OdbcSqlAnywhereSqlKeywords OPTIONS = new OdbcSqlAnywhereSqlKeywords("OPTIONS");
        public static readonly OdbcSqlAnywhereSqlKeywords OTHERS = new OdbcSqlAnywhereSqlKeywords("OTHERS");
        public static readonly OdbcSqlAnywhereSqlKeywords OUT = new OdbcSqlAnywhereSqlKeywords("OUT");
        public static readonly OdbcSqlAnywhereSqlKeywords OFF = new OdbcSqlAnywhereSqlKeywords("OFF");
        public static readonly OdbcSqlAnywhereSqlKeywords OFFSETS = new OdbcSqlAnywhereSqlKeywords("OFFSETS");
        /// <summary>
        /// OFFSET and the OFFSETS field above are distinct keys because matching is on whole
        /// strings; Parse("OFFSETS") returns that other field and never this one.
        /// </summary>
        public static readonly OdbcSqlAnywhereSqlKeywords OFFSET = new OdbcSqlAnywhereSqlKeywords("OFFSET");
        public static readonly OdbcSqlAnywhereSqlKeywords OPENDATASOURCE = new OdbcSqlAnywhereSqlKeywords("OPENDATASOURCE");
        public static readonly OdbcSqlAnywhereSqlKeywords OPENQUERY = new OdbcSqlAnywhereSqlKeywords("OPENQUERY");
        public static readonly OdbcSqlAnywhereSqlKeywords OPENROWSET = new OdbcSqlAnywhereSqlKeywords("OPENROWSET");
        public static readonly OdbcSqlAnywhereSqlKeywords OPENXML = new OdbcSqlAnywhereSqlKeywords("OPENXML");
        public static readonly OdbcSqlAnywhereSqlKeywords OVER = new OdbcSqlAnywhereSqlKeywords("OVER");
        public static readonly OdbcSqlAnywhereSqlKeywords PARTITION = new OdbcSqlAnywhereSqlKeywords("PARTITION");
        public static readonly OdbcSqlAnywhereSqlKeywords PASSTHROUGH = new OdbcSqlAnywhereSqlKeywords("PASSTHROUGH");
        public static readonly OdbcSqlAnywhereSqlKeywords PERCENT = new OdbcSqlAnywhereSqlKeywords("PERCENT");
        public static readonly OdbcSqlAnywhereSqlKeywords PIVOT = new OdbcSqlAnywhereSqlKeywords("PIVOT");
        public static readonly OdbcSqlAnywhereSqlKeywords PLAN = new OdbcSqlAnywhereSqlKeywords("PLAN");
        public static readonly OdbcSqlAnywhereSqlKeywords PRECEDING = new OdbcSqlAnywhereSqlKeywords("PRECEDING");
        public static readonly OdbcSqlAnywhereSqlKeywords PRINT = new OdbcSqlAnywhereSqlKeywords("PRINT");
        public static readonly OdbcSqlAnywhereSqlKeywords PUBLICATION = new OdbcSqlAnywhereSqlKeywords("PUBLICATION");
        public static readonly OdbcSqlAnywhereSqlKeywords PROC = new OdbcSqlAnywhereSqlKeywords("PROC");
        public static readonly OdbcSqlAnywhereSqlKeywords RAISERROR = new OdbcSqlAnywhereSqlKeywords("RAISERROR");
        public static readonly OdbcSqlAnywhereSqlKeywords READTEXT = new OdbcSqlAnywhereSqlKeywords("READTEXT");
        public static readonly OdbcSqlAnywhereSqlKeywords RECONFIGURE = new OdbcSqlAnywhereSqlKeywords("RECONFIGURE");
        public static readonly OdbcSqlAnywhereSqlKeywords REFERENCE = new OdbcSqlAnywhereSqlKeywords("REFERENCE");
        public static readonly OdbcSqlAnywhereSqlKeywords REFRESH = new OdbcSqlAnywhereSqlKeywords("REFRESH");
        public static readonly OdbcSqlAnywhereSqlKeywords RELEASE = new OdbcSqlAnywhereSqlKeywords("RELEASE");
        public static readonly OdbcSqlAnywhereSqlKeywords REMOTE = new OdbcSqlAnywhereSqlKeywords("REMOTE");
        public static readonly OdbcSqlAnywhereSqlKeywords REMOVE = new OdbcSqlAnywhereSqlKeywords("REMOVE");
        public static readonly OdbcSqlAnywhereSqlKeywords RENAME = new OdbcSqlAnywhereSqlKeywords("RENAME");
        public static readonly OdbcSqlAnywhereSqlKeywords REORGANIZE = new OdbcSqlAnywhereSqlKeywords("REORGANIZE");
        public static readonly OdbcSqlAnywhereSqlKeywords RESOURCE = new OdbcSqlAnywhereSqlKeywords("RESOURCE");
        public static readonly OdbcSqlAnywhereSqlKeywords ROLLUP = new OdbcSqlAnywhereSqlKeywords("ROLLUP");
        public static readonly OdbcSqlAnywhereSqlKeywords ROW = new OdbcSqlAnywhereSqlKeywords("ROW");
        public static readonly OdbcSqlAnywhereSqlKeywords REPLICATION = new OdbcSqlAnywhereSqlKeywords("REPLICATION");
        public static readonly OdbcSqlAnywhereSqlKeywords RESTORE = new OdbcSqlAnywhereSqlKeywords("RESTORE");
        public static readonly OdbcSqlAnywhereSqlKeywords RETURN = new OdbcSqlAnywhereSqlKeywords("RETURN");
        public static readonly OdbcSqlAnywhereSqlKeywords REVERT = new OdbcSqlAnywhereSqlKeywords("REVERT");
        public static readonly OdbcSqlAnywhereSqlKeywords REDISTRIBUTE = new OdbcSqlAnywhereSqlKeywords("REDISTRIBUTE");
        public static readonly OdbcSqlAnywhereSqlKeywords REDUCE = new OdbcSqlAnywhereSqlKeywords("REDUCE");
        public static readonly OdbcSqlAnywhereSqlKeywords REPLICATE = new OdbcSqlAnywhereSqlKeywords("REPLICATE");
        /// <summary>
        /// ROWCOUNT, ROWGUIDCOL and ROW are compared as whole strings, so "ROW" finds only the ROW
        /// field even though it is a prefix of the other two.
        /// </summary>
        public static readonly OdbcSqlAnywhereSqlKeywords ROWCOUNT = new OdbcSqlAnywhereSqlKeywords("ROWCOUNT");
        public static readonly OdbcSqlAnywhereSqlKeywords ROWGUIDCOL = new OdbcSqlAnywhereSqlKeywords("ROWGUIDCOL");
        public static readonly OdbcSqlAnywhereSqlKeywords RULE = new OdbcSqlAnywhereSqlKeywords("RULE");
        public static readonly OdbcSqlAnywhereSqlKeywords SAVE = new OdbcSqlAnywhereSqlKeywords("SAVE");
        public static readonly OdbcSqlAnywhereSqlKeywords SAVEPOINT = new OdbcSqlAnywhereSqlKeywords("SAVEPOINT");
        public static readonly OdbcSqlAnywhereSqlKeywords SENSITIVE = new OdbcSqlAnywhereSqlKeywords("SENSITIVE");
        public static readonly OdbcSqlAnywhereSqlKeywords SECURITYAUDIT = new OdbcSqlAnywhereSqlKeywords("SECURITYAUDIT");
        public static readonly OdbcSqlAnywhereSqlKeywords SEMANTICKEYPHRASETABLE = new OdbcSqlAnywhereSqlKeywords("SEMANTICKEYPHRASETABLE");
        public static readonly OdbcSqlAnywhereSqlKeywords SEMANTICSIMILARITYDETAILSTABLE = new OdbcSqlAnywhereSqlKeywords("SEMANTICSIMILARITYDETAILSTABLE");
        public static readonly OdbcSqlAnywhereSqlKeywords SEMANTICSIMILARITYTABLE = new OdbcSqlAnywhereSqlKeywords("SEMANTICSIMILARITYTABLE");
        public static readonly OdbcSqlAnywhereSqlKeywords SETUSER = new OdbcSqlAnywhereSqlKeywords("SETUSER");
        public static readonly OdbcSqlAnywhereSqlKeywords SHUTDOWN = new OdbcSqlAnywhereSqlKeywords("SHUTDOWN");
        public static readonly OdbcSqlAnywhereSqlKeywords SHARE = new OdbcSqlAnywhereSqlKeywords("SHARE");
        public static readonly OdbcSqlAnywhereSqlKeywords SPATIAL = new OdbcSqlAnywhereSqlKeywords("SPATIAL");
        public static readonly OdbcSqlAnywhereSqlKeywords START = new OdbcSqlAnywhereSqlKeywords("START");
        public static readonly OdbcSqlAnywhereSqlKeywords STOP = new OdbcSqlAnywhereSqlKeywords("STOP");
        public static readonly OdbcSqlAnywhereSqlKeywords SUBTRANS = new OdbcSqlAnywhereSqlKeywords("SUBTRANS");
        /// <summary>
        /// SUBTRANS and SUBTRANSACTION are two separate keywords with separate instances; neither
        /// is stored as an alias of the other, so each text maps only to its own field.
        /// </summary>
        public static readonly OdbcSqlAnywhereSqlKeywords SUBTRANSACTION = new OdbcSqlAnywhereSqlKeywords("SUBTRANSACTION");
        public static readonly OdbcSqlAnywhereSqlKeywords SYNCHRONIZE = new OdbcSqlAnywhereSqlKeywords("SYNCHRONIZE");
        public static readonly OdbcSqlAnywhereSqlKeywords STATISTICS = new OdbcSqlAnywhereSqlKeywords("STATISTICS");
        public static readonly OdbcSqlAnywhereSqlKeywords TABLESAMPLE = new OdbcSqlAnywhereSqlKeywords("TABLESAMPLE");
        public static readonly OdbcSqlAnywhereSqlKeywords TEXTSIZE = new OdbcSqlAnywhereSqlKeywords("TEXTSIZE");
        public static readonly OdbcSqlAnywhereSqlKeywords TINYINT = new OdbcSqlAnywhereSqlKeywords("TINYINT");
        public static readonly OdbcSqlAnywhereSqlKeywords TOP = new OdbcSqlAnywhereSqlKeywords("TOP");
        public static readonly OdbcSqlAnywhereSqlKeywords TRAN = new OdbcSqlAnywhereSqlKeywords("TRAN");
        public static readonly OdbcSqlAnywhereSqlKeywords TREAT = new OdbcSqlAnywhereSqlKeywords("TREAT");
        public static readonly OdbcSqlAnywhereSqlKeywords TRIGGER = new OdbcSqlAnywhereSqlKeywords("TRIGGER");
        public static readonly OdbcSqlAnywhereSqlKeywords TRUNCATE = new OdbcSqlAnywhereSqlKeywords("TRUNCATE");
        public static readonly OdbcSqlAnywhereSqlKeywords TRY_CONVERT = new OdbcSqlAnywhereSqlKeywords("TRY_CONVERT");
        public static readonly OdbcSqlAnywhereSqlKeywords TSEQUAL = new OdbcSqlAnywhereSqlKeywords("TSEQUAL");
        public static readonly OdbcSqlAnywhereSqlKeywords TYPE = new OdbcSqlAnywhereSqlKeywords("TYPE");
        public static readonly OdbcSqlAnywhereSqlKeywords TIES = new OdbcSqlAnywhereSqlKeywords("TIES");
        public static readonly OdbcSqlAnywhereSqlKeywords UNPIVOT = new OdbcSqlAnywhereSqlKeywords("UNPIVOT");
        public static readonly OdbcSqlAnywhereSqlKeywords UNBOUNDED = new OdbcSqlAnywhereSqlKeywords("UNBOUNDED");
        public static readonly OdbcSqlAnywhereSqlKeywords UNIQUEIDENTIFIER = new OdbcSqlAnywhereSqlKeywords("UNIQUEIDENTIFIER");
        public static readonly OdbcSqlAnywhereSqlKeywords UNSIGNED = new OdbcSqlAnywhereSqlKeywords("UNSIGNED");
        public static readonly OdbcSqlAnywhereSqlKeywords UPDATING = new OdbcSqlAnywhereSqlKeywords("UPDATING");
        public static readonly OdbcSqlAnywhereSqlKeywords UPDATETEXT = new OdbcSqlAnywhereSqlKeywords("UPDATETEXT");
        public static readonly OdbcSqlAnywhereSqlKeywords USE = new OdbcSqlAnywhereSqlKeywords("USE");
        public static readonly OdbcSqlAnywhereSqlKeywords VALIDATE = new OdbcSqlAnywhereSqlKeywords("VALIDATE");
        public static readonly OdbcSqlAnywhereSqlKeywords VARBINARY = new OdbcSqlAnywhereSqlKeywords("VARBINARY");
        public static readonly OdbcSqlAnywhereSqlKeywords VARBIT = new OdbcSqlAnywhereSqlKeywords("VARBIT");
        public static readonly OdbcSqlAnywhereSqlKeywords VARIABLE = new OdbcSqlAnywhereSqlKeywords("VARIABLE");
        public static readonly OdbcSqlAnywhereSqlKeywords WAIT = new OdbcSqlAnywhereSqlKeywords("WAIT");
        public static readonly OdbcSqlAnywhereSqlKeywords WINDOW = new OdbcSqlAnywhereSqlKeywords("WINDOW");
        public static readonly OdbcSqlAnywhereSqlKeywords WITHIN = new OdbcSqlAnywhereSqlKeywords("WITHIN");
        public static readonly OdbcSqlAnywhereSqlKeywords WAITFOR = new OdbcSqlAnywhereSqlKeywords("WAITFOR");
        public static readonly OdbcSqlAnywhereSqlKeywords WHILE = new OdbcSqlAnywhereSqlKeywords("WHILE");
        /// <summary>
        /// This is the only keyword text in the list that contains a space, and it differs from its
        /// field name. A lookup needs exactly "WITHIN GROUP" with one space, in any case;
        /// "WITHINGROUP", or two spaces between the words, returns NOTHING. A tokenizer that splits
        /// input on whitespace would pass WITHIN and GROUP separately and so find WITHIN rather
        /// than this entry.
        /// </summary>
        public static readonly OdbcSqlAnywhereSqlKeywords WITHINGROUP = new OdbcSqlAnywhereSqlKeywords("WITHIN GROUP");
        public static readonly OdbcSqlAnywhereSqlKeywords WRITETEXT = new OdbcSqlAnywhereSqlKeywords("WRITETEXT");
        public static readonly OdbcSqlAnywhereSqlKeywords XML = new OdbcSqlAnywhereSqlKeywords("XML");
        public static readonly OdbcSqlAnywhereSqlKeywords XSINIL = new OdbcSqlAnywhereSqlKeywords("XSINIL");
        /// <summary>
        /// This is the last field initializer, so once it has run every keyword declared in this
        /// class has been constructed, and from then on IsKeyword and Parse see all of the keywords
        /// listed above.
        /// </summary>
        public static readonly OdbcSqlAnywhereSqlKeywords XMLSCHEMA = new OdbcSqlAnywhereSqlKeywords("XMLSCHEMA");
    }
}
