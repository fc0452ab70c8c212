/*
 * Builds a case-insensitive lookup from keyword text to keyword objects, and answers whether a
 * string is one of those keywords. A private static dictionary starts as a copy of the inherited
 * _members entries. It is declared before every keyword field, so it already exists when the
 * fields below are constructed one by one in textual order. Each field passes its text to the base
 * constructor. The Register override files a text in the dictionary only the first time that text
 * is seen, and sets the instance's own name whether or not it added the entry. IsKeyword and Parse
 * read that dictionary; Parse returns the stored instance, or the inherited NOTHING value on a
 * miss.
 */
namespace RalmeLia.Data.Oracle
{
    using System;
    using System.Collections.Generic;

    public class OracleSqlKeywords : SqlKeywords
    {
        /// <summary>
        /// Starts as a copy of the inherited _members entries, rebuilt with
        /// StringComparer.OrdinalIgnoreCase so that every lookup here ignores letter case, whatever
        /// comparer _members itself uses. Static field initializers run in the order written, so
        /// this line runs before any keyword field below, and the dictionary already exists
        /// whenever Register is reached while they are built. The copy is taken once: later
        /// additions to _members are not seen here, and entries added here do not go back. If two
        /// _members keys differed only in case, such as "Top" and "TOP", the constructor would
        /// throw and the type would fail to initialize.
        /// </summary>
        private static readonly IDictionary<string, SqlKeywords> _sqlmembers = new Dictionary<string, SqlKeywords>(_members, StringComparer.OrdinalIgnoreCase);

        #region A
        /// <summary>
        /// First keyword built, right after the dictionary above. Lookups ignore case, so "abort"
        /// and "Abort" both match the key "ABORT". If an entry with that text had already come in
        /// from _members, Register keeps that earlier entry instead of this instance.
        /// </summary>
        public static readonly OracleSqlKeywords ABORT = new("ABORT");
        public static readonly OracleSqlKeywords ACCESS = new("ACCESS");
        public static readonly OracleSqlKeywords ACCESSED = new("ACCESSED");
        public static readonly OracleSqlKeywords ACCOUNT = new("ACCOUNT");
        public static readonly OracleSqlKeywords ACTIVATE = new("ACTIVATE");
        public static readonly OracleSqlKeywords ADMIN = new("ADMIN");
        public static readonly OracleSqlKeywords ADMINISTER = new("ADMINISTER");
        public static readonly OracleSqlKeywords ADMINISTRATOR = new("ADMINISTRATOR");
        public static readonly OracleSqlKeywords ADVISE = new("ADVISE");
        public static readonly OracleSqlKeywords ADVISOR = new("ADVISOR");
        public static readonly OracleSqlKeywords AFTER = new("AFTER");
        public static readonly OracleSqlKeywords ALGORITHM = new("ALGORITHM");
        public static readonly OracleSqlKeywords ALIAS = new("ALIAS");
        public static readonly OracleSqlKeywords ALLOW = new("ALLOW");
        /// <summary>
        /// The stored text "ALL_ROWS" keeps an underscore that the field name drops. Lookups go by
        /// the stored text only, so "all_rows" matches this key, while the field-name spelling
        /// "ALLROWS" is not a key this line adds.
        /// </summary>
        public static readonly OracleSqlKeywords ALLROWS = new("ALL_ROWS");
        public static readonly OracleSqlKeywords ALWAYS = new("ALWAYS");
        public static readonly OracleSqlKeywords ANALYZE = new("ANALYZE");
        public static readonly OracleSqlKeywords ANCILLARY = new("ANCILLARY");
        /// <summary>
        /// Same pattern as ALLROWS: the key is "AND_EQUAL", so code that wants this keyword by its
        /// text must include the underscore. The field name is only the C# handle.
        /// </summary>
        public static readonly OracleSqlKeywords ANDEQUAL = new("AND_EQUAL");
        public static readonly OracleSqlKeywords ANTIJOIN = new("ANTIJOIN");
        public static readonly OracleSqlKeywords APPEND = new("APPEND");
        public static readonly OracleSqlKeywords APPLY = new("APPLY");
        public static readonly OracleSqlKeywords ARCHIVE = new("ARCHIVE");
        public static readonly OracleSqlKeywords ARCHIVELOG = new("ARCHIVELOG");
        /// <summary>
        /// All field initializers in this class run once, during type initialization, on whichever
        /// thread first touches the type; they are not run again for later uses.
        /// </summary>
        public static readonly OracleSqlKeywords ARRAY = new("ARRAY");
        public static readonly OracleSqlKeywords ASSOCIATE = new("ASSOCIATE");
        public static readonly OracleSqlKeywords ATTRIBUTE = new("ATTRIBUTE");
        public static readonly OracleSqlKeywords ATTRIBUTES = new("ATTRIBUTES");
        public static readonly OracleSqlKeywords AUDIT = new("AUDIT");
        public static readonly OracleSqlKeywords AUTHENTICATED = new("AUTHENTICATED");
        public static readonly OracleSqlKeywords AUTHENTICATION = new("AUTHENTICATION");
        public static readonly OracleSqlKeywords AUTHID = new("AUTHID");
        /// <summary>
        /// Keys are compared as whole strings, not as prefixes. "AUTO" here and "AUTOALLOCATE",
        /// "AUTOEXTEND" and "AUTOMATIC" below are four separate keys, and a lookup of one never
        /// matches another.
        /// </summary>
        public static readonly OracleSqlKeywords AUTO = new("AUTO");
        public static readonly OracleSqlKeywords AUTOALLOCATE = new("AUTOALLOCATE");
        public static readonly OracleSqlKeywords AUTOEXTEND = new("AUTOEXTEND");
        public static readonly OracleSqlKeywords AUTOMATIC = new("AUTOMATIC");
        /// <summary>
        /// Last field of the A group. The #region blocks only fold code in the editor, so moving a
        /// field between regions changes nothing about registration or lookup.
        /// </summary>
        public static readonly OracleSqlKeywords AVAILABILITY = new("AVAILABILITY");
        #endregion

        #region B
        /// <summary>
        /// Within the groups the order is not strictly alphabetical; BUFFER, for instance, comes
        /// before BOUND below. Lookup does not depend on this order. Declaration order does decide
        /// which instance Register keeps if the same text is registered twice.
        /// </summary>
        public static readonly OracleSqlKeywords BACKUP = new("BACKUP");
        public static readonly OracleSqlKeywords BECOME = new("BECOME");
        public static readonly OracleSqlKeywords BEFORE = new("BEFORE");
        public static readonly OracleSqlKeywords BEHALF = new("BEHALF");
        public static readonly OracleSqlKeywords BFILE = new("BFILE");
        public static readonly OracleSqlKeywords BIGFILE = new("BIGFILE");
        /// <summary>
        /// BINARY_DOUBLE, its two suffixed forms and the three BINARY_FLOAT fields keep their
        /// underscores in both the field name and the text, so here the field name equals the
        /// lookup string. "binary_double_nan" matches the BINARY_DOUBLE_NAN key through the
        /// case-insensitive comparer.
        /// </summary>
        public static readonly OracleSqlKeywords BINARY_DOUBLE = new("BINARY_DOUBLE");
        public static readonly OracleSqlKeywords BINARY_DOUBLE_INFINITY = new("BINARY_DOUBLE_INFINITY");
        public static readonly OracleSqlKeywords BINARY_DOUBLE_NAN = new("BINARY_DOUBLE_NAN");
        public static readonly OracleSqlKeywords BINARY_FLOAT = new("BINARY_FLOAT");
        public static readonly OracleSqlKeywords BINARY_FLOAT_INFINITY = new("BINARY_FLOAT_INFINITY");
        public static readonly OracleSqlKeywords BINARY_FLOAT_NAN = new("BINARY_FLOAT_NAN");
        public static readonly OracleSqlKeywords BINDING = new("BINDING");
        public static readonly OracleSqlKeywords BITMAP = new("BITMAP");
        public static readonly OracleSqlKeywords BITS = new("BITS");
        public static readonly OracleSqlKeywords BLOB = new("BLOB");
        public static readonly OracleSqlKeywords BLOCK = new("BLOCK");
        public static readonly OracleSqlKeywords BLOCKSIZE = new("BLOCKSIZE");
        public static readonly OracleSqlKeywords BLOCKS = new("BLOCKS");
        public static readonly OracleSqlKeywords BLOCK_RANGE = new("BLOCK_RANGE");
        public static readonly OracleSqlKeywords BODY = new("BODY");
        /// <summary>
        /// Declared ahead of BOUND and BROADCAST, an order with no effect on lookups. BUFFER stays
        /// a different key from BUFFER_CACHE and "BUFFER_POOL" further down.
        /// </summary>
        public static readonly OracleSqlKeywords BUFFER = new("BUFFER");
        public static readonly OracleSqlKeywords BOUND = new("BOUND");
        public static readonly OracleSqlKeywords BROADCAST = new("BROADCAST");
        public static readonly OracleSqlKeywords BUFFER_CACHE = new("BUFFER_CACHE");
        /// <summary>
        /// Field name BUFFERPOOL, stored text "BUFFER_POOL". The only key this line adds is the
        /// underscored text, so a lookup must be given "BUFFER_POOL", in any letter case, to match
        /// it.
        /// </summary>
        public static readonly OracleSqlKeywords BUFFERPOOL = new("BUFFER_POOL");
        public static readonly OracleSqlKeywords BULK = new("BULK");
        /// <summary>
        /// The field name has one underscore and the text has two, so the key is
        /// "BYPASS_RECURSIVE_CHECK". A string built from the field name would read
        /// "BYPASSRECURSIVE_CHECK", which this line does not register.
        /// </summary>
        public static readonly OracleSqlKeywords BYPASSRECURSIVE_CHECK = new("BYPASS_RECURSIVE_CHECK");
        /// <summary>
        /// Key "BYPASS_UJVC", with an underscore that the field name leaves out.
        /// </summary>
        public static readonly OracleSqlKeywords BYPASSUJVC = new("BYPASS_UJVC");
        public static readonly OracleSqlKeywords BYTE = new("BYTE");
        #endregion

        #region C
        /// <summary>
        /// CACHE and the three CACHE_ fields after it are distinct keys. A text such as "CACHE_CB"
        /// matches only CACHE_CB and never CACHE, since nothing splits the text on underscores.
        /// </summary>
        public static readonly OracleSqlKeywords CACHE = new("CACHE");
        public static readonly OracleSqlKeywords CACHE_CB = new("CACHE_CB");
        public static readonly OracleSqlKeywords CACHE_INSTANCES = new("CACHE_INSTANCES");
        public static readonly OracleSqlKeywords CACHE_TEMP_TABLE = new("CACHE_TEMP_TABLE");
        public static readonly OracleSqlKeywords CALL = new("CALL");
        public static readonly OracleSqlKeywords CANCEL = new("CANCEL");
        public static readonly OracleSqlKeywords CATEGORY = new("CATEGORY");
        public static readonly OracleSqlKeywords CARDINALITY = new("CARDINALITY");
        public static readonly OracleSqlKeywords CERTIFICATE = new("CERTIFICATE");
        public static readonly OracleSqlKeywords CFILE = new("CFILE");
        public static readonly OracleSqlKeywords CHAINED = new("CHAINED");
        public static readonly OracleSqlKeywords CHANGE = new("CHANGE");
        public static readonly OracleSqlKeywords CHAR_CS = new("CHAR_CS");
        /// <summary>
        /// A lookup is one hash probe on the whole text, so "check point", with a space, does not
        /// match this key.
        /// </summary>
        public static readonly OracleSqlKeywords CHECKPOINT = new("CHECKPOINT");
        public static readonly OracleSqlKeywords CHILD = new("CHILD");
        public static readonly OracleSqlKeywords CHOOSE = new("CHOOSE");
        public static readonly OracleSqlKeywords CHUNK = new("CHUNK");
        public static readonly OracleSqlKeywords CIV_GB = new("CIV_GB");
        public static readonly OracleSqlKeywords CLASS = new("CLASS");
        public static readonly OracleSqlKeywords CLEAR = new("CLEAR");
        public static readonly OracleSqlKeywords CLOB = new("CLOB");
        public static readonly OracleSqlKeywords CLONE = new("CLONE");
        public static readonly OracleSqlKeywords CLOSE_CACHED_OPEN_CURSORS = new("CLOSE_CACHED_OPEN_CURSORS");
        public static readonly OracleSqlKeywords CLUSTER = new("CLUSTER");
        public static readonly OracleSqlKeywords CLUSTERING_FACTOR = new("CLUSTERING_FACTOR");
        public static readonly OracleSqlKeywords COARSE = new("COARSE");
        public static readonly OracleSqlKeywords COLLECT = new("COLLECT");
        public static readonly OracleSqlKeywords COLLECTIONS_GET_REFS = new("COLLECTIONS_GET_REFS");
        public static readonly OracleSqlKeywords COLUMNS = new("COLUMNS");
        public static readonly OracleSqlKeywords COLUMN_STATS = new("COLUMN_STATS");
        public static readonly OracleSqlKeywords COLUMN_VALUE = new("COLUMN_VALUE");
        public static readonly OracleSqlKeywords COMMENT = new("COMMENT");
        public static readonly OracleSqlKeywords COMMITTED = new("COMMITTED");
        public static readonly OracleSqlKeywords COMPACT = new("COMPACT");
        public static readonly OracleSqlKeywords COMPATIBILITY = new("COMPATIBILITY");
        public static readonly OracleSqlKeywords COMPILE = new("COMPILE");
        public static readonly OracleSqlKeywords COMPLETE = new("COMPLETE");
        /// <summary>
        /// Registered as "COMPOSITE_LIMIT". The joined spelling of the field name is not a key from
        /// this line.
        /// </summary>
        public static readonly OracleSqlKeywords COMPOSITELIMIT = new("COMPOSITE_LIMIT");
        public static readonly OracleSqlKeywords COMPRESS = new("COMPRESS");
        public static readonly OracleSqlKeywords COMPUTE = new("COMPUTE");
        public static readonly OracleSqlKeywords CONFORMING = new("CONFORMING");
        /// <summary>
        /// The three CONNECT_BY_ texts keep their underscores. "connect_by_root" matches
        /// CONNECT_BY_ROOT regardless of case, while "CONNECT BY ROOT", with spaces, matches none
        /// of them.
        /// </summary>
        public static readonly OracleSqlKeywords CONNECT_BY_ISCYCLE = new("CONNECT_BY_ISCYCLE");
        public static readonly OracleSqlKeywords CONNECT_BY_ISLEAF = new("CONNECT_BY_ISLEAF");
        public static readonly OracleSqlKeywords CONNECT_BY_ROOT = new("CONNECT_BY_ROOT");
        public static readonly OracleSqlKeywords CONNECT_TIME = new("CONNECT_TIME");
        public static readonly OracleSqlKeywords CONSIDER = new("CONSIDER");
        public static readonly OracleSqlKeywords CONSISTENT = new("CONSISTENT");
        public static readonly OracleSqlKeywords CONTAINER = new("CONTAINER");
        public static readonly OracleSqlKeywords CONTENT = new("CONTENT");
        public static readonly OracleSqlKeywords CONTENTS = new("CONTENTS");
        public static readonly OracleSqlKeywords CONTEXT = new("CONTEXT");
        public static readonly OracleSqlKeywords CONTROLFILE = new("CONTROLFILE");
        public static readonly OracleSqlKeywords CORRUPTION = new("CORRUPTION");
        public static readonly OracleSqlKeywords COST = new("COST");
        public static readonly OracleSqlKeywords CPU_COSTING = new("CPU_COSTING");
        public static readonly OracleSqlKeywords CPU_PER_CALL = new("CPU_PER_CALL");
        public static readonly OracleSqlKeywords CPU_PER_SESSION = new("CPU_PER_SESSION");
        public static readonly OracleSqlKeywords CREATE_STORED_OUTLINES = new("CREATE_STORED_OUTLINES");
        public static readonly OracleSqlKeywords CUBE = new("CUBE");
        public static readonly OracleSqlKeywords CUBE_GB = new("CUBE_GB");
        public static readonly OracleSqlKeywords CURRENT_SCHEMA = new("CURRENT_SCHEMA");
        public static readonly OracleSqlKeywords CURSOR_SHARING_EXACT = new("CURSOR_SHARING_EXACT");
        public static readonly OracleSqlKeywords CURSOR_SPECIFIC_SEGMENT = new("CURSOR_SPECIFIC_SEGMENT");
        /// <summary>
        /// CYCLE here and NOCYCLE in the N group are unrelated keys. The "NO" prefix is part of the
        /// stored text, not a flag that the lookup understands.
        /// </summary>
        public static readonly OracleSqlKeywords CYCLE = new("CYCLE");

        #endregion

        #region D
        /// <summary>
        /// Start of the D group. Like every field, DATA is constructed during type initialization,
        /// before a call to IsKeyword or Parse can read the dictionary.
        /// </summary>
        public static readonly OracleSqlKeywords DATA = new("DATA");
        public static readonly OracleSqlKeywords DATABASE = new("DATABASE");
        public static readonly OracleSqlKeywords DATAFILE = new("DATAFILE");
        public static readonly OracleSqlKeywords DATAFILES = new("DATAFILES");
        public static readonly OracleSqlKeywords DATAOBJNO = new("DATAOBJNO");
        public static readonly OracleSqlKeywords DATE_MODE = new("DATE_MODE");
        public static readonly OracleSqlKeywords DBA = new("DBA");
        public static readonly OracleSqlKeywords DBA_RECYCLEBIN = new("DBA_RECYCLEBIN");
        public static readonly OracleSqlKeywords DBTIMEZONE = new("DBTIMEZONE");
        public static readonly OracleSqlKeywords DDL = new("DDL");
        public static readonly OracleSqlKeywords DEBUG = new("DEBUG");
        public static readonly OracleSqlKeywords DEFINED = new("DEFINED");
        public static readonly OracleSqlKeywords DECREMENT = new("DECREMENT");
        public static readonly OracleSqlKeywords DEFINER = new("DEFINER");
        public static readonly OracleSqlKeywords DEGREE = new("DEGREE");
        public static readonly OracleSqlKeywords DELAY = new("DELAY");
        /// <summary>
        /// Text and field name match, so "Dense_Rank" matches this key under the OrdinalIgnoreCase
        /// comparer.
        /// </summary>
        public static readonly OracleSqlKeywords DENSE_RANK = new("DENSE_RANK");
        public static readonly OracleSqlKeywords DEMAND = new("DEMAND");
        public static readonly OracleSqlKeywords DEREF = new("DEREF");
        public static readonly OracleSqlKeywords DEREF_NO_REWRITE = new("DEREF_NO_REWRITE");
        public static readonly OracleSqlKeywords DETACHED = new("DETACHED");
        public static readonly OracleSqlKeywords DETERMINES = new("DETERMINES");
        public static readonly OracleSqlKeywords DICTIONARY = new("DICTIONARY");
        public static readonly OracleSqlKeywords DIMENSION = new("DIMENSION");
        public static readonly OracleSqlKeywords DIRECTORY = new("DIRECTORY");
        public static readonly OracleSqlKeywords DISABLE = new("DISABLE");
        public static readonly OracleSqlKeywords DISASSOCIATE = new("DISASSOCIATE");
        public static readonly OracleSqlKeywords DISK = new("DISK");
        public static readonly OracleSqlKeywords DISKGROUP = new("DISKGROUP");
        public static readonly OracleSqlKeywords DISKS = new("DISKS");
        public static readonly OracleSqlKeywords DISMOUNT = new("DISMOUNT");
        public static readonly OracleSqlKeywords DISTINGUISHED = new("DISTINGUISHED");
        public static readonly OracleSqlKeywords DISTRIBUTED = new("DISTRIBUTED");
        public static readonly OracleSqlKeywords DML = new("DML");
        public static readonly OracleSqlKeywords DML_UPDATE = new("DML_UPDATE");
        public static readonly OracleSqlKeywords DOCUMENT = new("DOCUMENT");
        public static readonly OracleSqlKeywords DOMAIN_INDEX_NO_SORT = new("DOMAIN_INDEX_NO_SORT");
        public static readonly OracleSqlKeywords DOMAIN_INDEX_SORT = new("DOMAIN_INDEX_SORT");
        public static readonly OracleSqlKeywords DRIVING_SITE = new("DRIVING_SITE");
        public static readonly OracleSqlKeywords DOWNGRADE = new("DOWNGRADE");
        public static readonly OracleSqlKeywords DUMP = new("DUMP");
        public static readonly OracleSqlKeywords DYNAMIC = new("DYNAMIC");
        public static readonly OracleSqlKeywords DYNAMIC_SAMPLING = new("DYNAMIC_SAMPLING");
        public static readonly OracleSqlKeywords DYNAMIC_SAMPLING_EST_CDN = new("DYNAMIC_SAMPLING_EST_CDN");
        #endregion

        #region E
        /// <summary>
        /// EACH opens the E group. Register sets _name to "EACH" for this instance whether or not
        /// the dictionary already held that text.
        /// </summary>
        public static readonly OracleSqlKeywords EACH = new("EACH");
        public static readonly OracleSqlKeywords ELEMENT = new("ELEMENT");
        public static readonly OracleSqlKeywords EMPTY = new("EMPTY");
        public static readonly OracleSqlKeywords ENABLE = new("ENABLE");
        public static readonly OracleSqlKeywords ENCRYPTED = new("ENCRYPTED");
        public static readonly OracleSqlKeywords ENCRYPTION = new("ENCRYPTION");
        public static readonly OracleSqlKeywords ENFORCE = new("ENFORCE");
        public static readonly OracleSqlKeywords ENFORCED = new("ENFORCED");
        public static readonly OracleSqlKeywords ENTRY = new("ENTRY");
        /// <summary>
        /// ERROR and ERROR_ON_OVERLAP_TIME are separate keys; the longer text is never matched by
        /// "ERROR".
        /// </summary>
        public static readonly OracleSqlKeywords ERROR = new("ERROR");
        public static readonly OracleSqlKeywords ERROR_ON_OVERLAP_TIME = new("ERROR_ON_OVERLAP_TIME");
        public static readonly OracleSqlKeywords ESTIMATE = new("ESTIMATE");
        public static readonly OracleSqlKeywords EVENTS = new("EVENTS");
        public static readonly OracleSqlKeywords EXCEPTIONS = new("EXCEPTIONS");
        public static readonly OracleSqlKeywords EXCHANGE = new("EXCHANGE");
        public static readonly OracleSqlKeywords EXCLUDING = new("EXCLUDING");
        public static readonly OracleSqlKeywords EXCLUSIVE = new("EXCLUSIVE");
        public static readonly OracleSqlKeywords EXEMPT = new("EXEMPT");
        public static readonly OracleSqlKeywords EXPAND_GSET_TO_UNION = new("EXPAND_GSET_TO_UNION");
        public static readonly OracleSqlKeywords EXPIRE = new("EXPIRE");
        public static readonly OracleSqlKeywords EXPLAIN = new("EXPLAIN");
        public static readonly OracleSqlKeywords EXPLOSION = new("EXPLOSION");
        public static readonly OracleSqlKeywords EXPORT = new("EXPORT");
        public static readonly OracleSqlKeywords EXPR_CORR_CHECK = new("EXPR_CORR_CHECK");
        public static readonly OracleSqlKeywords EXTEND = new("EXTEND");
        public static readonly OracleSqlKeywords EXTENDS = new("EXTENDS");
        public static readonly OracleSqlKeywords EXTENT = new("EXTENT");
        public static readonly OracleSqlKeywords EXTENTS = new("EXTENTS");
        #endregion

        #region F
        /// <summary>
        /// The F group opens with FAILED and then EXTERNALLY, an E word. Group labels do not affect
        /// registration, so EXTERNALLY is found by its text like any other field.
        /// </summary>
        public static readonly OracleSqlKeywords FAILED = new("FAILED");
        public static readonly OracleSqlKeywords EXTERNALLY = new("EXTERNALLY");
        public static readonly OracleSqlKeywords FACT = new("FACT");
        /// <summary>
        /// FAILED and FAILED_LOGIN_ATTEMPTS are separate whole-string keys; the longer one is never
        /// matched by "FAILED".
        /// </summary>
        public static readonly OracleSqlKeywords FAILED_LOGIN_ATTEMPTS = new("FAILED_LOGIN_ATTEMPTS");
        public static readonly OracleSqlKeywords FAILGROUP = new("FAILGROUP");
        public static readonly OracleSqlKeywords FAST = new("FAST");
        public static readonly OracleSqlKeywords FBTSCAN = new("FBTSCAN");
        public static readonly OracleSqlKeywords FIC_CIV = new("FIC_CIV");
        public static readonly OracleSqlKeywords FIC_PIV = new("FIC_PIV");
        public static readonly OracleSqlKeywords FILE = new("FILE");
        public static readonly OracleSqlKeywords FILTER = new("FILTER");
        public static readonly OracleSqlKeywords FINAL = new("FINAL");
        public static readonly OracleSqlKeywords FINE = new("FINE");
        public static readonly OracleSqlKeywords FINISH = new("FINISH");
        public static readonly OracleSqlKeywords FIRST_ROWS = new("FIRST_ROWS");
        public static readonly OracleSqlKeywords FLAGGER = new("FLAGGER");
        public static readonly OracleSqlKeywords FLASHBACK = new("FLASHBACK");
        public static readonly OracleSqlKeywords FLOB = new("FLOB");
        public static readonly OracleSqlKeywords FLUSH = new("FLUSH");
        public static readonly OracleSqlKeywords FOLLOWING = new("FOLLOWING");
        public static readonly OracleSqlKeywords FORCE = new("FORCE");
        public static readonly OracleSqlKeywords FORCE_XML_QUERY_REWRITE = new("FORCE_XML_QUERY_REWRITE");
        public static readonly OracleSqlKeywords FREELIST = new("FREELIST");
        public static readonly OracleSqlKeywords FREELISTS = new("FREELISTS");
        public static readonly OracleSqlKeywords FREEPOOLS = new("FREEPOOLS");
        public static readonly OracleSqlKeywords FRESH = new("FRESH");
        public static readonly OracleSqlKeywords FUNCTION = new("FUNCTION");
        public static readonly OracleSqlKeywords FUNCTIONS = new("FUNCTIONS");

        #endregion

        #region G
        public static readonly OracleSqlKeywords GATHER_PLAN_STATISTICS = new("GATHER_PLAN_STATISTICS");
        public static readonly OracleSqlKeywords GBY_CONC_ROLLUP = new("GBY_CONC_ROLLUP");
        public static readonly OracleSqlKeywords GENERATED = new("GENERATED");
        public static readonly OracleSqlKeywords GLOBALLY = new("GLOBALLY");
        /// <summary>
        /// Key "GLOBAL_NAME". The neighbouring GLOBAL_TOPIC_ENABLED keeps its underscores in both
        /// name and text.
        /// </summary>
        public static readonly OracleSqlKeywords GLOBALNAME = new("GLOBAL_NAME");
        public static readonly OracleSqlKeywords GLOBAL_TOPIC_ENABLED = new("GLOBAL_TOPIC_ENABLED");
        public static readonly OracleSqlKeywords GROUPING = new("GROUPING");
        public static readonly OracleSqlKeywords GROUPS = new("GROUPS");
        /// <summary>
        /// Key "GROUP_BY", a single token joined by an underscore. The two-word string "GROUP BY"
        /// is a different key and is not added by this line.
        /// </summary>
        public static readonly OracleSqlKeywords GROUPBY = new("GROUP_BY");
        public static readonly OracleSqlKeywords GUARANTEE = new("GUARANTEE");
        public static readonly OracleSqlKeywords GUARANTEED = new("GUARANTEED");
        public static readonly OracleSqlKeywords GUARD = new("GUARD");
        #endregion

        #region H
        public static readonly OracleSqlKeywords HASH = new("HASH");
        public static readonly OracleSqlKeywords HASHKEYS = new("HASHKEYS");
        /// <summary>
        /// HASHAJ and HASHSJ store "HASH_AJ" and "HASH_SJ". With HASH and HASHKEYS that makes four
        /// distinct keys sharing a prefix, none of which matches another.
        /// </summary>
        public static readonly OracleSqlKeywords HASHAJ = new("HASH_AJ");
        public static readonly OracleSqlKeywords HASHSJ = new("HASH_SJ");
        public static readonly OracleSqlKeywords HEAP = new("HEAP");
        public static readonly OracleSqlKeywords HEADER = new("HEADER");
        public static readonly OracleSqlKeywords HIERARCHY = new("HIERARCHY");
        public static readonly OracleSqlKeywords HIGH = new("HIGH");
        public static readonly OracleSqlKeywords HINTSET_BEGIN = new("HINTSET_BEGIN");
        public static readonly OracleSqlKeywords HINTSET_END = new("HINTSET_END");
        public static readonly OracleSqlKeywords HWM_BROKERED = new("HWM_BROKERED");
        #endregion

        #region I
        public static readonly OracleSqlKeywords IDENTIFIED = new("IDENTIFIED");
        public static readonly OracleSqlKeywords IDENTIFIER = new("IDENTIFIER");
        public static readonly OracleSqlKeywords IDGENERATORS = new("IDGENERATORS");
        public static readonly OracleSqlKeywords IDLE_TIME = new("IDLE_TIME");
        /// <summary>
        /// A two-letter text. The OrdinalIgnoreCase comparer lets "if", "If" and "iF" all match it.
        /// "IF " with a trailing space does not match, since nothing is trimmed anywhere on the
        /// lookup path.
        /// </summary>
        public static readonly OracleSqlKeywords IF = new("IF");
        public static readonly OracleSqlKeywords IGNORE = new("IGNORE");
        public static readonly OracleSqlKeywords IGNORE_ON_CLAUSE = new("IGNORE_ON_CLAUSE");
        public static readonly OracleSqlKeywords IGNORE_OPTIM_EMBEDDED_HINTS = new("IGNORE_OPTIM_EMBEDDED_HINTS");
        public static readonly OracleSqlKeywords IGNORE_WHERE_CLAUSE = new("IGNORE_WHERE_CLAUSE");
        public static readonly OracleSqlKeywords IMPORT = new("IMPORT");
        public static readonly OracleSqlKeywords INCLUDE_VERSION = new("INCLUDE_VERSION");
        public static readonly OracleSqlKeywords INCLUDING = new("INCLUDING");
        public static readonly OracleSqlKeywords INCREMENT = new("INCREMENT");
        public static readonly OracleSqlKeywords INCREMENTAL = new("INCREMENTAL");
        public static readonly OracleSqlKeywords INDEXED = new("INDEXED");
        public static readonly OracleSqlKeywords INDEXES = new("INDEXES");
        public static readonly OracleSqlKeywords INDEXTYPE = new("INDEXTYPE");
        public static readonly OracleSqlKeywords INDEXTYPES = new("INDEXTYPES");
        public static readonly OracleSqlKeywords INDEX_ASC = new("INDEX_ASC");
        public static readonly OracleSqlKeywords INDEX_COMBINE = new("INDEX_COMBINE");
        public static readonly OracleSqlKeywords INDEX_DESC = new("INDEX_DESC");
        public static readonly OracleSqlKeywords INDEX_FFS = new("INDEX_FFS");
        public static readonly OracleSqlKeywords INDEX_FILTER = new("INDEX_FILTER");
        public static readonly OracleSqlKeywords INDEX_JOIN = new("INDEX_JOIN");
        public static readonly OracleSqlKeywords INDEX_ROWS = new("INDEX_ROWS");
        public static readonly OracleSqlKeywords INDEX_RRS = new("INDEX_RRS");
        public static readonly OracleSqlKeywords INDEX_SCAN = new("INDEX_SCAN");
        /// <summary>
        /// INDEX_SS_ASC sits here and INDEX_SS_DESC further down, out of alphabetical order. Both,
        /// along with INDEX_SS, are independent keys, and their placement changes nothing about
        /// what a lookup matches.
        /// </summary>
        public static readonly OracleSqlKeywords INDEX_SS_ASC = new("INDEX_SS_ASC");
        public static readonly OracleSqlKeywords INDEX_SKIP_SCAN = new("INDEX_SKIP_SCAN");
        public static readonly OracleSqlKeywords INDEX_SS = new("INDEX_SS");
        public static readonly OracleSqlKeywords INSTANCE = new("INSTANCE");
        public static readonly OracleSqlKeywords INSTANCES = new("INSTANCES");
        public static readonly OracleSqlKeywords INSTANTIABLE = new("INSTANTIABLE");
        public static readonly OracleSqlKeywords INDEX_SS_DESC = new("INDEX_SS_DESC");
        public static readonly OracleSqlKeywords INDEX_STATS = new("INDEX_STATS");
        public static readonly OracleSqlKeywords INSTANTLY = new("INSTANTLY");
        public static readonly OracleSqlKeywords INFORMATIONAL = new("INFORMATIONAL");
        public static readonly OracleSqlKeywords INSTEAD = new("INSTEAD");
        public static readonly OracleSqlKeywords INTEGRITY = new("INTEGRITY");
        public static readonly OracleSqlKeywords INFINITE = new("INFINITE");
        public static readonly OracleSqlKeywords INITIAL = new("INITIAL");
        public static readonly OracleSqlKeywords INTERMEDIATE = new("INTERMEDIATE");
        public static readonly OracleSqlKeywords INITIALIZED = new("INITIALIZED");
        public static readonly OracleSqlKeywords INITRANS = new("INITRANS");
        public static readonly OracleSqlKeywords INTERNAL_CONVERT = new("INTERNAL_CONVERT");
        public static readonly OracleSqlKeywords INLINE = new("INLINE");
        public static readonly OracleSqlKeywords INTERNAL_USE = new("INTERNAL_USE");
        public static readonly OracleSqlKeywords INTERPRETED = new("INTERPRETED");
        public static readonly OracleSqlKeywords INVALIDATE = new("INVALIDATE");
        public static readonly OracleSqlKeywords IN_MEMORY_METADATA = new("IN_MEMORY_METADATA");
        /// <summary>
        /// Text and field name agree, underscore included, so "isolation_level" matches this key.
        /// </summary>
        public static readonly OracleSqlKeywords ISOLATION_LEVEL = new("ISOLATION_LEVEL");
        public static readonly OracleSqlKeywords ITERATE = new("ITERATE");
        public static readonly OracleSqlKeywords ITERATION_NUMBER = new("ITERATION_NUMBER");
        #endregion

        #region J K
        /// <summary>
        /// The region label "J K" covers two letters; like every other label, it is not read by the
        /// code.
        /// </summary>
        public static readonly OracleSqlKeywords JAVA = new("JAVA");
        public static readonly OracleSqlKeywords JOB = new("JOB");
        public static readonly OracleSqlKeywords KEEP = new("KEEP");
        public static readonly OracleSqlKeywords KERBEROS = new("KERBEROS");
        public static readonly OracleSqlKeywords KEYFILE = new("KEYFILE");
        public static readonly OracleSqlKeywords KEYS = new("KEYS");
        public static readonly OracleSqlKeywords KEYSIZE = new("KEYSIZE");
        public static readonly OracleSqlKeywords KEY_LENGTH = new("KEY_LENGTH");
        public static readonly OracleSqlKeywords KILL = new("KILL");
        #endregion

        #region L
        public static readonly OracleSqlKeywords LAYER = new("LAYER");
        public static readonly OracleSqlKeywords LATERAL = new("LATERAL");
        public static readonly OracleSqlKeywords LDAP_REGISTRATION = new("LDAP_REGISTRATION");
        public static readonly OracleSqlKeywords LDAP_REGISTRATION_ENABLED = new("LDAP_REGISTRATION_ENABLED");
        public static readonly OracleSqlKeywords LDAP_REG_SYNC_INTERVAL = new("LDAP_REG_SYNC_INTERVAL");
        public static readonly OracleSqlKeywords LENGTH = new("LENGTH");
        public static readonly OracleSqlKeywords LESS = new("LESS");
        public static readonly OracleSqlKeywords LEVELS = new("LEVELS");
        public static readonly OracleSqlKeywords LIBRARY = new("LIBRARY");
        /// <summary>
        /// LIKE2, LIKE4 and LIKEC differ only in their last character. Case folding leaves digits
        /// alone, so "like2" matches LIKE2 and "likec" matches LIKEC. "LIKE 2", with a space,
        /// matches none of them.
        /// </summary>
        public static readonly OracleSqlKeywords LIKE2 = new("LIKE2");
        public static readonly OracleSqlKeywords LIKE4 = new("LIKE4");
        public static readonly OracleSqlKeywords LIKEC = new("LIKEC");
        public static readonly OracleSqlKeywords LIKE_EXPAND = new("LIKE_EXPAND");
        public static readonly OracleSqlKeywords LIMIT = new("LIMIT");
        public static readonly OracleSqlKeywords LINK = new("LINK");
        public static readonly OracleSqlKeywords LIST = new("LIST");
        /// <summary>
        /// LOB is matched only as the whole text "LOB". CLOB, BLOB, NCLOB and FLOB are separate
        /// keys, and no substring matching links them.
        /// </summary>
        public static readonly OracleSqlKeywords LOB = new("LOB");
        public static readonly OracleSqlKeywords LOCALTIME = new("LOCALTIME");
        public static readonly OracleSqlKeywords LOCALTIMESTAMP = new("LOCALTIMESTAMP");
        public static readonly OracleSqlKeywords LOCAL_INDEXES = new("LOCAL_INDEXES");
        public static readonly OracleSqlKeywords LOCATION = new("LOCATION");
        public static readonly OracleSqlKeywords LOCATOR = new("LOCATOR");
        public static readonly OracleSqlKeywords LOCK = new("LOCK");
        public static readonly OracleSqlKeywords LOCKED = new("LOCKED");
        public static readonly OracleSqlKeywords LOG = new("LOG");
        public static readonly OracleSqlKeywords LOGFILE = new("LOGFILE");
        public static readonly OracleSqlKeywords LOGGING = new("LOGGING");
        public static readonly OracleSqlKeywords LOGICAL = new("LOGICAL");
        public static readonly OracleSqlKeywords LOGICAL_READSPER_CALL = new("LOGICAL_READSPER_CALL");
        public static readonly OracleSqlKeywords LOGICAL_READS_PER_SESSION = new("LOGICAL_READS_PER_SESSION");
        public static readonly OracleSqlKeywords LOGOFF = new("LOGOFF");
        public static readonly OracleSqlKeywords LOGON = new("LOGON");
        public static readonly OracleSqlKeywords LONG = new("LONG");
        /// <summary>
        /// LINENO and LOAD close the L group out of alphabetical order. This affects nothing except
        /// which instance would win if a text were registered twice.
        /// </summary>
        public static readonly OracleSqlKeywords LINENO = new("LINENO");
        public static readonly OracleSqlKeywords LOAD = new("LOAD");
        #endregion

        #region M
        /// <summary>
        /// Start of the M group. MAIN is a plain single-word key, matched regardless of letter
        /// case.
        /// </summary>
        public static readonly OracleSqlKeywords MAIN = new("MAIN");
        public static readonly OracleSqlKeywords MANAGE = new("MANAGE");
        public static readonly OracleSqlKeywords MANAGED = new("MANAGED");
        public static readonly OracleSqlKeywords MANAGEMENT = new("MANAGEMENT");
        public static readonly OracleSqlKeywords MANUAL = new("MANUAL");
        public static readonly OracleSqlKeywords MAPPING = new("MAPPING");
        public static readonly OracleSqlKeywords MASTER = new("MASTER");
        public static readonly OracleSqlKeywords MATCHED = new("MATCHED");
        public static readonly OracleSqlKeywords MATERIALIZE = new("MATERIALIZE");
        public static readonly OracleSqlKeywords MATERIALIZED = new("MATERIALIZED");
        public static readonly OracleSqlKeywords MAXARCHLOGS = new("MAXARCHLOGS");
        public static readonly OracleSqlKeywords MAXDATAFILES = new("MAXDATAFILES");
        public static readonly OracleSqlKeywords MAXEXTENTS = new("MAXEXTENTS");
        public static readonly OracleSqlKeywords MAXIMIZE = new("MAXIMIZE");
        public static readonly OracleSqlKeywords MAXINSTANCES = new("MAXINSTANCES");
        public static readonly OracleSqlKeywords MAXLOGFILES = new("MAXLOGFILES");
        public static readonly OracleSqlKeywords MAXLOGHISTORY = new("MAXLOGHISTORY");
        public static readonly OracleSqlKeywords MAXLOGMEMBERS = new("MAXLOGMEMBERS");
        public static readonly OracleSqlKeywords MAXSIZE = new("MAXSIZE");
        public static readonly OracleSqlKeywords MAXTRANS = new("MAXTRANS");
        /// <summary>
        /// MAXVALUE here and NOMAXVALUE in the N group are separate keys; no lookup strips or adds
        /// the NO prefix.
        /// </summary>
        public static readonly OracleSqlKeywords MAXVALUE = new("MAXVALUE");
        public static readonly OracleSqlKeywords MEASURES = new("MEASURES");
        public static readonly OracleSqlKeywords MEMORY = new("MEMORY");
        public static readonly OracleSqlKeywords MERGE = new("MERGE");
        /// <summary>
        /// MERGEAJ and MERGESJ store "MERGE_AJ" and "MERGE_SJ", while MERGE_CONST_ON between them
        /// keeps its field spelling. MERGE itself, MV_MERGE and NO_MERGE are further independent
        /// keys.
        /// </summary>
        public static readonly OracleSqlKeywords MERGEAJ = new("MERGE_AJ");
        public static readonly OracleSqlKeywords MERGE_CONST_ON = new("MERGE_CONST_ON");
        public static readonly OracleSqlKeywords MERGESJ = new("MERGE_SJ");
        public static readonly OracleSqlKeywords METHOD = new("METHOD");
        public static readonly OracleSqlKeywords MIGRATE = new("MIGRATE");
        public static readonly OracleSqlKeywords MINEXTENTS = new("MINEXTENTS");
        public static readonly OracleSqlKeywords MINIMIZE = new("MINIMIZE");
        public static readonly OracleSqlKeywords MINIMUM = new("MINIMUM");
        public static readonly OracleSqlKeywords MINUS = new("MINUS");
        public static readonly OracleSqlKeywords MINVALUE = new("MINVALUE");
        public static readonly OracleSqlKeywords MIRROR = new("MIRROR");
        public static readonly OracleSqlKeywords MLSLABEL = new("MLSLABEL");
        /// <summary>
        /// MODE, MODEL and the five MODEL_ fields after it are distinct keys; "model" matches only
        /// MODEL.
        /// </summary>
        public static readonly OracleSqlKeywords MODE = new("MODE");
        public static readonly OracleSqlKeywords MODEL = new("MODEL");
        public static readonly OracleSqlKeywords MODEL_DONTVERIFY_UNIQUENESS = new("MODEL_DONTVERIFY_UNIQUENESS");
        public static readonly OracleSqlKeywords MODEL_MIN_ANALYSIS = new("MODEL_MIN_ANALYSIS");
        public static readonly OracleSqlKeywords MODEL_NO_ANALYSIS = new("MODEL_NO_ANALYSIS");
        public static readonly OracleSqlKeywords MODEL_PBY = new("MODEL_PBY");
        public static readonly OracleSqlKeywords MODEL_PUSH_REF = new("MODEL_PUSH_REF");
        public static readonly OracleSqlKeywords MODIFY = new("MODIFY");
        public static readonly OracleSqlKeywords MONITORING = new("MONITORING");
        public static readonly OracleSqlKeywords MOVE = new("MOVE");
        public static readonly OracleSqlKeywords MOUNT = new("MOUNT");
        public static readonly OracleSqlKeywords MOVEMENT = new("MOVEMENT");
        public static readonly OracleSqlKeywords MULTISET = new("MULTISET");
        /// <summary>
        /// Key "MV_MERGE"; the field name drops the underscore.
        /// </summary>
        public static readonly OracleSqlKeywords MVMERGE = new("MV_MERGE");
        #endregion

        #region N
        public static readonly OracleSqlKeywords NAME = new("NAME");
        public static readonly OracleSqlKeywords NAMED = new("NAMED");
        /// <summary>
        /// The comparer is case-insensitive, so "NaN", "nan" and "NAN" all match this key.
        /// </summary>
        public static readonly OracleSqlKeywords NAN = new("NAN");
        public static readonly OracleSqlKeywords NATIVE = new("NATIVE");
        /// <summary>
        /// Key "NCHAR_CS". By contrast, CHAR_CS in the C group uses the same spelling in field and
        /// text.
        /// </summary>
        public static readonly OracleSqlKeywords NCHARCS = new("NCHAR_CS");
        public static readonly OracleSqlKeywords NAV = new("NAV");
        public static readonly OracleSqlKeywords NCLOB = new("NCLOB");
        public static readonly OracleSqlKeywords NEEDED = new("NEEDED");
        public static readonly OracleSqlKeywords NESTED = new("NESTED");
        public static readonly OracleSqlKeywords NESTED_TABLE_FAST_INSERT = new("NESTED_TABLE_FAST_INSERT");
        public static readonly OracleSqlKeywords NESTED_TABLE_GET_REFS = new("NESTED_TABLE_GET_REFS");
        public static readonly OracleSqlKeywords NESTED_TABLE_ID = new("NESTED_TABLE_ID");
        public static readonly OracleSqlKeywords NESTED_TABLE_SET_REFS = new("NESTED_TABLE_SET_REFS");
        public static readonly OracleSqlKeywords NESTED_TABLE_SET_SETID = new("NESTED_TABLE_SET_SETID");
        public static readonly OracleSqlKeywords NETWORK = new("NETWORK");
        public static readonly OracleSqlKeywords NEVER = new("NEVER");
        public static readonly OracleSqlKeywords NEW = new("NEW");
        public static readonly OracleSqlKeywords NLS_CALENDAR = new("NLS_CALENDAR");
        public static readonly OracleSqlKeywords NLS_CHARACTERSET = new("NLS_CHARACTERSET");
        /// <summary>
        /// NLSCOMP and NLSCURRENCY store "NLS_COMP" and "NLS_CURRENCY". The other NLS_ fields
        /// around them already match their text. Callers must use the underscored form for all of
        /// them.
        /// </summary>
        public static readonly OracleSqlKeywords NLSCOMP = new("NLS_COMP");
        public static readonly OracleSqlKeywords NLSCURRENCY = new("NLS_CURRENCY");
        public static readonly OracleSqlKeywords NLS_DATE_FORMAT = new("NLS_DATE_FORMAT");
        public static readonly OracleSqlKeywords NLS_DATE_LANGUAGE = new("NLS_DATE_LANGUAGE");
        public static readonly OracleSqlKeywords NLS_ISO_CURRENCY = new("NLS_ISO_CURRENCY");
        public static readonly OracleSqlKeywords NLS_LANG = new("NLS_LANG");
        public static readonly OracleSqlKeywords NLS_LANGUAGE = new("NLS_LANGUAGE");
        public static readonly OracleSqlKeywords NLS_LENGTH_SEMANTICS = new("NLS_LENGTH_SEMANTICS");
        public static readonly OracleSqlKeywords NLS_NCHAR_CONV_EXCP = new("NLS_NCHAR_CONV_EXCP");
        public static readonly OracleSqlKeywords NLS_NUMERIC_CHARACTERS = new("NLS_NUMERIC_CHARACTERS");
        public static readonly OracleSqlKeywords NLS_SORT = new("NLS_SORT");
        public static readonly OracleSqlKeywords NLS_SPECIAL_CHARS = new("NLS_SPECIAL_CHARS");
        public static readonly OracleSqlKeywords NLS_TERRITORY = new("NLS_TERRITORY");
        public static readonly OracleSqlKeywords NL_AJ = new("NL_AJ");
        public static readonly OracleSqlKeywords NL_SJ = new("NL_SJ");
        public static readonly OracleSqlKeywords NOARCHIVELOG = new("NOARCHIVELOG");
        public static readonly OracleSqlKeywords NOAPPEND = new("NOAPPEND");
        public static readonly OracleSqlKeywords NOAUDIT = new("NOAUDIT");
        public static readonly OracleSqlKeywords NOCACHE = new("NOCACHE");
        public static readonly OracleSqlKeywords NOCOMPRESS = new("NOCOMPRESS");
        /// <summary>
        /// Key "NOCPU_COSTING". The underscore falls after "NOCPU", not after "NO", so
        /// "NO_CPU_COSTING" is a different string and is not added here. CPU_COSTING in the C group
        /// is another separate key.
        /// </summary>
        public static readonly OracleSqlKeywords NOCPUCOSTING = new("NOCPU_COSTING");
        public static readonly OracleSqlKeywords NOCYCLE = new("NOCYCLE");
        public static readonly OracleSqlKeywords NODELAY = new("NODELAY");
        public static readonly OracleSqlKeywords NOFORCE = new("NOFORCE");
        public static readonly OracleSqlKeywords NOGUARANTEE = new("NOGUARANTEE");
        public static readonly OracleSqlKeywords NOLOGGING = new("NOLOGGING");
        public static readonly OracleSqlKeywords NOMAPPING = new("NOMAPPING");
        public static readonly OracleSqlKeywords NOMAXVALUE = new("NOMAXVALUE");
        public static readonly OracleSqlKeywords NOMINIMIZE = new("NOMINIMIZE");
        public static readonly OracleSqlKeywords NOMINVALUE = new("NOMINVALUE");
        public static readonly OracleSqlKeywords NOMONITORING = new("NOMONITORING");
        public static readonly OracleSqlKeywords NOOVERRIDE = new("NOOVERRIDE");
        public static readonly OracleSqlKeywords NOORDER = new("NOORDER");
        /// <summary>
        /// NOPARALLEL and NOPARALLEL_INDEX here, and NO_PARALLEL_INDEX further down, are three
        /// distinct keys. The lookup does not normalise underscores, so each spelling matches only
        /// its own entry.
        /// </summary>
        public static readonly OracleSqlKeywords NOPARALLEL = new("NOPARALLEL");
        public static readonly OracleSqlKeywords NOPARALLEL_INDEX = new("NOPARALLEL_INDEX");
        public static readonly OracleSqlKeywords NORELY = new("NORELY");
        public static readonly OracleSqlKeywords NOREPAIR = new("NOREPAIR");
        public static readonly OracleSqlKeywords NORESETLOGS = new("NORESETLOGS");
        public static readonly OracleSqlKeywords NOREVERSE = new("NOREVERSE");
        public static readonly OracleSqlKeywords NOREWRITE = new("NOREWRITE");
        public static readonly OracleSqlKeywords NORMAL = new("NORMAL");
        public static readonly OracleSqlKeywords NOROWDEPENDENCIES = new("NOROWDEPENDENCIES");
        public static readonly OracleSqlKeywords NOSEGMENT = new("NOSEGMENT");
        public static readonly OracleSqlKeywords NOSORT = new("NOSORT");
        public static readonly OracleSqlKeywords NOSTRICT = new("NOSTRICT");
        public static readonly OracleSqlKeywords NOSWITCH = new("NOSWITCH");
        public static readonly OracleSqlKeywords NOVALIDATE = new("NOVALIDATE");
        public static readonly OracleSqlKeywords NOWAIT = new("NOWAIT");
        /// <summary>
        /// Key "NO_ACCESS", which the field name writes without the underscore. The other NO_
        /// fields after it keep the underscore in both places.
        /// </summary>
        public static readonly OracleSqlKeywords NOACCESS = new("NO_ACCESS");
        public static readonly OracleSqlKeywords NO_BASETABLE_MULTIMV_REWRITE = new("NO_BASETABLE_MULTIMV_REWRITE");
        public static readonly OracleSqlKeywords NO_BUFFER = new("NO_BUFFER");
        public static readonly OracleSqlKeywords NO_FILTERING = new("NO_FILTERING");
        public static readonly OracleSqlKeywords NO_EXPAND_GSET_TO_UNION = new("NO_EXPAND_GSET_TO_UNION");
        public static readonly OracleSqlKeywords NO_FACT = new("NO_FACT");
        public static readonly OracleSqlKeywords NO_INDEX = new("NO_INDEX");
        public static readonly OracleSqlKeywords NO_INDEX_FFS = new("NO_INDEX_FFS");
        public static readonly OracleSqlKeywords NO_INDEX_SS = new("NO_INDEX_SS");
        public static readonly OracleSqlKeywords NO_MERGE = new("NO_MERGE");
        public static readonly OracleSqlKeywords NO_MODEL_PUSH_REF = new("NO_MODEL_PUSH_REF");
        public static readonly OracleSqlKeywords NO_ORDER_ROLLUPS = new("NO_ORDER_ROLLUPS");
        public static readonly OracleSqlKeywords NO_MULTIMV_REWRITE = new("NO_MULTIMV_REWRITE");
        public static readonly OracleSqlKeywords NO_PARTIAL_COMMIT = new("NO_PARTIAL_COMMIT");
        public static readonly OracleSqlKeywords NO_PARALLEL_INDEX = new("NO_PARALLEL_INDEX");
        public static readonly OracleSqlKeywords NO_PRUNE_GSETS = new("NO_PRUNE_GSETS");
        public static readonly OracleSqlKeywords NO_PUSH_PRED = new("NO_PUSH_PRED");
        public static readonly OracleSqlKeywords NO_PUSH_SUBQ = new("NO_PUSH_SUBQ");
        public static readonly OracleSqlKeywords NO_QKN_BUFF = new("NO_QKN_BUFF");
        public static readonly OracleSqlKeywords NO_REF_CASCADE = new("NO_REF_CASCADE");
        public static readonly OracleSqlKeywords NO_QUERY_TRANSFORMATION = new("NO_QUERY_TRANSFORMATION");
        public static readonly OracleSqlKeywords NO_STAR_TRANSFORMATION = new("NO_STAR_TRANSFORMATION");
        public static readonly OracleSqlKeywords NO_SEMIJOIN = new("NO_SEMIJOIN");
        public static readonly OracleSqlKeywords NO_STATS_GSETS = new("NO_STATS_GSETS");
        public static readonly OracleSqlKeywords NO_SWAP_JOIN_INPUTS = new("NO_SWAP_JOIN_INPUTS");
        public static readonly OracleSqlKeywords NO_TRIGGER = new("NO_TRIGGER");
        public static readonly OracleSqlKeywords NO_UNNEST = new("NO_UNNEST");
        public static readonly OracleSqlKeywords NO_USE_HASH = new("NO_USE_HASH");
        public static readonly OracleSqlKeywords NO_USE_MERGE = new("NO_USE_MERGE");
        public static readonly OracleSqlKeywords NO_USE_NL = new("NO_USE_NL");
        public static readonly OracleSqlKeywords NO_XML_QUERY_REWRITE = new("NO_XML_QUERY_REWRITE");
        /// <summary>
        /// NULLS is matched as a whole word only; "NULL" is a different string and is not added by
        /// this line.
        /// </summary>
        public static readonly OracleSqlKeywords NULLS = new("NULLS");
        public static readonly OracleSqlKeywords NUMBER = new("NUMBER");
        /// <summary>
        /// NVARCHAR2 ends in a digit, which the case-insensitive comparer compares as written.
        /// </summary>
        public static readonly OracleSqlKeywords NVARCHAR2 = new("NVARCHAR2");
        //BEGIN SQL-SERVER
        public static readonly OracleSqlKeywords NOCHECK = new("NOCHECK");
        /// <summary>
        /// The fields between the SQL-SERVER marker comments are constructed and registered exactly
        /// like the others, into the same dictionary. IsKeyword and Parse keep no record of which
        /// group a text came from.
        /// </summary>
        public static readonly OracleSqlKeywords NONCLUSTERED = new("NONCLUSTERED");
        #endregion
        //END SQL-SERVER

        #region O
        public static readonly OracleSqlKeywords OBJECT = new("OBJECT");
        /// <summary>
        /// OBJNO and OBJNO_REUSE are distinct whole-string keys; OBJECT, declared just before, is a
        /// third.
        /// </summary>
        public static readonly OracleSqlKeywords OBJNO = new("OBJNO");
        public static readonly OracleSqlKeywords OBJNO_REUSE = new("OBJNO_REUSE");
        public static readonly OracleSqlKeywords OFFLINE = new("OFFLINE");
        /// <summary>
        /// OFFLINE is declared before OFF. Because keys are whole strings, neither can shadow the
        /// other, whichever comes first.
        /// </summary>
        public static readonly OracleSqlKeywords OFF = new("OFF");
        public static readonly OracleSqlKeywords OID = new("OID");
        public static readonly OracleSqlKeywords OIDINDEX = new("OIDINDEX");
        public static readonly OracleSqlKeywords OLD = new("OLD");
        public static readonly OracleSqlKeywords ONLINE = new("ONLINE");
        /// <summary>
        /// OPAQUE_TRANSFORM precedes OPAQUE. As with every prefix pair in this list, each lookup
        /// string matches exactly one of the two.
        /// </summary>
        public static readonly OracleSqlKeywords OPAQUE_TRANSFORM = new("OPAQUE_TRANSFORM");
        public static readonly OracleSqlKeywords OPAQUE = new("OPAQUE");
        public static readonly OracleSqlKeywords OPAQUE_XCANONICAL = new("OPAQUE_XCANONICAL");
        public static readonly OracleSqlKeywords OPCODE = new("OPCODE");
        public static readonly OracleSqlKeywords OPTIMAL = new("OPTIMAL");
        public static readonly OracleSqlKeywords OPERATOR = new("OPERATOR");
        public static readonly OracleSqlKeywords OPTIMIZER_FEATURES_ENABLE = new("OPTIMIZER_FEATURES_ENABLE");
        public static readonly OracleSqlKeywords OPTIMIZER_GOAL = new("OPTIMIZER_GOAL");
        public static readonly OracleSqlKeywords OPT_ESTIMATE = new("OPT_ESTIMATE");
        /// <summary>
        /// Text and field name agree, underscore included, so the C# name predicts the key. That
        /// does not hold for fields such as ALLROWS or NOACCESS.
        /// </summary>
        public static readonly OracleSqlKeywords ORA_ROWSCN = new("ORA_ROWSCN");
        public static readonly OracleSqlKeywords ORDERED = new("ORDERED");
        public static readonly OracleSqlKeywords ORDERED_PREDICATES = new("ORDERED_PREDICATES");
        public static readonly OracleSqlKeywords ORGANIZATION = new("ORGANIZATION");
        public static readonly OracleSqlKeywords OR_EXPAND = new("OR_EXPAND");
        public static readonly OracleSqlKeywords OUT_OF_LINE = new("OUT_OF_LINE");
        public static readonly OracleSqlKeywords OUTLINE = new("OUTLINE");
        public static readonly OracleSqlKeywords OVER = new("OVER");
        public static readonly OracleSqlKeywords OVERFLOW = new("OVERFLOW");
        public static readonly OracleSqlKeywords OVERFLOW_NOMOVE = new("OVERFLOW_NOMOVE");
        public static readonly OracleSqlKeywords OWN = new("OWN");
        //BEGIN SQL-SERVER
        public static readonly OracleSqlKeywords OFFSETS = new("OFFSETS");
        /// <summary>
        /// Another SQL-SERVER marked group. These fields have the OracleSqlKeywords type and enter
        /// the same dictionary, so "openquery" matches the OPENQUERY key like any other entry.
        /// </summary>
        public static readonly OracleSqlKeywords OPENDATASOURCE = new("OPENDATASOURCE");
        public static readonly OracleSqlKeywords OPENQUERY = new("OPENQUERY");
        public static readonly OracleSqlKeywords OPENROWSET = new("OPENROWSET");
        public static readonly OracleSqlKeywords OPENXML = new("OPENXML");
        #endregion
        //END SQL-SERVER

        #region P
        public static readonly OracleSqlKeywords PACKAGE = new("PACKAGE");
        /// <summary>
        /// PACKAGE and PACKAGES are separate keys, as are the other singular and plural pairs in
        /// this list, such as PARTITION and PARTITIONS.
        /// </summary>
        public static readonly OracleSqlKeywords PACKAGES = new("PACKAGES");
        public static readonly OracleSqlKeywords PARALLEL = new("PARALLEL");
        public static readonly OracleSqlKeywords PARAMETERS = new("PARAMETERS");
        public static readonly OracleSqlKeywords PARENT = new("PARENT");
        public static readonly OracleSqlKeywords PARITY = new("PARITY");
        public static readonly OracleSqlKeywords PARTIALLY = new("PARTIALLY");
        public static readonly OracleSqlKeywords PARTITION = new("PARTITION");
        public static readonly OracleSqlKeywords PARTITIONS = new("PARTITIONS");
        public static readonly OracleSqlKeywords PARTITION_HASH = new("PARTITION_HASH");
        public static readonly OracleSqlKeywords PARTITION_LIST = new("PARTITION_LIST");
        public static readonly OracleSqlKeywords PARTITION_RANGE = new("PARTITION_RANGE");
        /// <summary>
        /// PASSWORD and the six PASSWORD_ fields after it are separate keys; "password" matches
        /// only PASSWORD.
        /// </summary>
        public static readonly OracleSqlKeywords PASSWORD = new("PASSWORD");
        public static readonly OracleSqlKeywords PASSWORD_GRACE_TIME = new("PASSWORD_GRACE_TIME");
        public static readonly OracleSqlKeywords PASSWORD_LIFE_TIME = new("PASSWORD_LIFE_TIME");
        public static readonly OracleSqlKeywords PASSWORD_LOCK_TIME = new("PASSWORD_LOCK_TIME");
        public static readonly OracleSqlKeywords PASSWORD_REUSE_MAX = new("PASSWORD_REUSE_MAX");
        public static readonly OracleSqlKeywords PASSWORD_REUSE_TIME = new("PASSWORD_REUSE_TIME");
        public static readonly OracleSqlKeywords PASSWORD_VERIFY_FUNCTION = new("PASSWORD_VERIFY_FUNCTION");
        public static readonly OracleSqlKeywords PCTFREE = new("PCTFREE");
        public static readonly OracleSqlKeywords PCTINCREASE = new("PCTINCREASE");
        public static readonly OracleSqlKeywords PCTTHRESHOLD = new("PCTTHRESHOLD");
        public static readonly OracleSqlKeywords PCTUSED = new("PCTUSED");
        public static readonly OracleSqlKeywords PCTVERSION = new("PCTVERSION");
        public static readonly OracleSqlKeywords PERCENT = new("PERCENT");
        public static readonly OracleSqlKeywords PERFORMANCE = new("PERFORMANCE");
        public static readonly OracleSqlKeywords PERMANENT = new("PERMANENT");
        public static readonly OracleSqlKeywords PFILE = new("PFILE");
        public static readonly OracleSqlKeywords PHYSICAL = new("PHYSICAL");
        /// <summary>
        /// Key "PIV_GB". Its neighbour PIV_SSF keeps the underscore in both name and text.
        /// </summary>
        public static readonly OracleSqlKeywords PIVGB = new("PIV_GB");
        public static readonly OracleSqlKeywords PIV_SSF = new("PIV_SSF");
        public static readonly OracleSqlKeywords PLAN = new("PLAN");
        public static readonly OracleSqlKeywords PLSQL_CODE_TYPE = new("PLSQL_CODE_TYPE");
        public static readonly OracleSqlKeywords PLSQL_DEBUG = new("PLSQL_DEBUG");
        public static readonly OracleSqlKeywords PLSQL_OPTIMIZE_LEVEL = new("PLSQL_OPTIMIZE_LEVEL");
        public static readonly OracleSqlKeywords PLSQL_WARNINGS = new("PLSQL_WARNINGS");
        public static readonly OracleSqlKeywords POLICY = new("POLICY");
        public static readonly OracleSqlKeywords POST_TRANSACTION = new("POST_TRANSACTION");
        public static readonly OracleSqlKeywords POWER = new("POWER");
        public static readonly OracleSqlKeywords PQ_DISTRIBUTE = new("PQ_DISTRIBUTE");
        public static readonly OracleSqlKeywords PQ_MAP = new("PQ_MAP");
        public static readonly OracleSqlKeywords PQ_NOMAP = new("PQ_NOMAP");
        public static readonly OracleSqlKeywords PREBUILT = new("PREBUILT");
        public static readonly OracleSqlKeywords PRECEDING = new("PRECEDING");
        public static readonly OracleSqlKeywords PRESENT = new("PRESENT");
        /// <summary>
        /// Key "PRIVATE_SGA". PRIVATE, declared next, is its own key, and "PRIVATE" never matches
        /// this one, because keys are compared whole.
        /// </summary>
        public static readonly OracleSqlKeywords PRIVATESGA = new("PRIVATE_SGA");
        public static readonly OracleSqlKeywords PRIVATE = new("PRIVATE");
        public static readonly OracleSqlKeywords PRIVILEGE = new("PRIVILEGE");
        public static readonly OracleSqlKeywords PROFILE = new("PROFILE");
        public static readonly OracleSqlKeywords PROGRAM = new("PROGRAM");
        public static readonly OracleSqlKeywords PROJECT = new("PROJECT");
        public static readonly OracleSqlKeywords PROTECTED = new("PROTECTED");
        public static readonly OracleSqlKeywords PROTECTION = new("PROTECTION");
        /// <summary>
        /// Like every field here, PURGE is static readonly. The reference cannot be reassigned
        /// after type initialization, so this field and any dictionary entry made for it keep
        /// pointing at the same object.
        /// </summary>
        public static readonly OracleSqlKeywords PURGE = new("PURGE");
        public static readonly OracleSqlKeywords PUSH_PRED = new("PUSH_PRED");
        public static readonly OracleSqlKeywords PUSH_SUBQ = new("PUSH_SUBQ");
        public static readonly OracleSqlKeywords PX_GRANULE = new("PX_GRANULE");
        /// <summary>
        /// PIVOT closes the P group before the SQL-SERVER markers. UNPIVOT in the U group is a
        /// separate key.
        /// </summary>
        public static readonly OracleSqlKeywords PIVOT = new("PIVOT");
        //BEGIN SQL-SERVER
        public static readonly OracleSqlKeywords PRINT = new("PRINT");
        /// <summary>
        /// PROC sits in the SQL-SERVER marked block and is registered like the rest. It shares no
        /// key with PROGRAM or PROFILE, since keys are whole strings.
        /// </summary>
        public static readonly OracleSqlKeywords PROC = new("PROC");
        #endregion
        //END SQL-SERVER

        #region Q
        public static readonly OracleSqlKeywords QB_NAME = new("QB_NAME");
        /// <summary>
        /// QUERY and QUERY_BLOCK are two keys; "query_block" matches only the latter.
        /// </summary>
        public static readonly OracleSqlKeywords QUERY = new("QUERY");
        public static readonly OracleSqlKeywords QUERY_BLOCK = new("QUERY_BLOCK");
        public static readonly OracleSqlKeywords QUEUE = new("QUEUE");
        public static readonly OracleSqlKeywords QUEUE_CURR = new("QUEUE_CURR");
        public static readonly OracleSqlKeywords QUEUE_ROWP = new("QUEUE_ROWP");
        public static readonly OracleSqlKeywords QUIESCE = new("QUIESCE");
        public static readonly OracleSqlKeywords QUOTA = new("QUOTA");
        #endregion

        #region R
        /// <summary>
        /// Start of the R group; RANDOM and RANGE are plain single-word keys.
        /// </summary>
        public static readonly OracleSqlKeywords RANDOM = new("RANDOM");
        public static readonly OracleSqlKeywords RANGE = new("RANGE");
        public static readonly OracleSqlKeywords RAPIDLY = new("RAPIDLY");
        public static readonly OracleSqlKeywords RAW = new("RAW");
        public static readonly OracleSqlKeywords RBA = new("RBA");
        public static readonly OracleSqlKeywords READS = new("READS");
        public static readonly OracleSqlKeywords REBALANCE = new("REBALANCE");
        public static readonly OracleSqlKeywords REBUILD = new("REBUILD");
        public static readonly OracleSqlKeywords RECORDS_PER_BLOCK = new("RECORDS_PER_BLOCK");
        public static readonly OracleSqlKeywords RECOVER = new("RECOVER");
        public static readonly OracleSqlKeywords RECOVERABLE = new("RECOVERABLE");
        public static readonly OracleSqlKeywords RECOVERY = new("RECOVERY");
        public static readonly OracleSqlKeywords RECYCLE = new("RECYCLE");
        public static readonly OracleSqlKeywords RECYCLEBIN = new("RECYCLEBIN");
        public static readonly OracleSqlKeywords REDUCED = new("REDUCED");
        public static readonly OracleSqlKeywords REDUNDANCY = new("REDUNDANCY");
        public static readonly OracleSqlKeywords REF = new("REF");
        public static readonly OracleSqlKeywords REFERENCE = new("REFERENCE");
        public static readonly OracleSqlKeywords REFERENCED = new("REFERENCED");
        public static readonly OracleSqlKeywords REFERENCING = new("REFERENCING");
        public static readonly OracleSqlKeywords REFRESH = new("REFRESH");
        public static readonly OracleSqlKeywords REF_CASCADE_CURSOR = new("REF_CASCADE_CURSOR");
        public static readonly OracleSqlKeywords REGEXP_LIKE = new("REGEXP_LIKE");
        public static readonly OracleSqlKeywords REGISTER = new("REGISTER");
        public static readonly OracleSqlKeywords REJECT = new("REJECT");
        public static readonly OracleSqlKeywords REKEY = new("REKEY");
        public static readonly OracleSqlKeywords RELATIONAL = new("RELATIONAL");
        public static readonly OracleSqlKeywords RELY = new("RELY");
        public static readonly OracleSqlKeywords REMOTE_MAPPED = new("REMOTE_MAPPED");
        public static readonly OracleSqlKeywords RENAME = new("RENAME");
        public static readonly OracleSqlKeywords REPAIR = new("REPAIR");
        public static readonly OracleSqlKeywords REPLACE = new("REPLACE");
        public static readonly OracleSqlKeywords REQUIRED = new("REQUIRED");
        public static readonly OracleSqlKeywords RESET = new("RESET");
        public static readonly OracleSqlKeywords RESETLOGS = new("RESETLOGS");
        public static readonly OracleSqlKeywords RESIZE = new("RESIZE");
        public static readonly OracleSqlKeywords RESOLVE = new("RESOLVE");
        public static readonly OracleSqlKeywords RESOLVER = new("RESOLVER");
        public static readonly OracleSqlKeywords RESOURCE = new("RESOURCE");
        public static readonly OracleSqlKeywords RESTORE_AS_INTERVALS = new("RESTORE_AS_INTERVALS");
        public static readonly OracleSqlKeywords RESTRICT_ALL_REF_CONS = new("RESTRICT_ALL_REF_CONS");
        public static readonly OracleSqlKeywords RESTRICTED = new("RESTRICTED");
        public static readonly OracleSqlKeywords RESUMABLE = new("RESUMABLE");
        public static readonly OracleSqlKeywords RESUME = new("RESUME");
        public static readonly OracleSqlKeywords RETENTION = new("RETENTION");
        public static readonly OracleSqlKeywords RETURN = new("RETURN");
        public static readonly OracleSqlKeywords RETURNING = new("RETURNING");
        public static readonly OracleSqlKeywords REUSE = new("REUSE");
        public static readonly OracleSqlKeywords REVERSE = new("REVERSE");
        public static readonly OracleSqlKeywords REWRITE = new("REWRITE");
        public static readonly OracleSqlKeywords REWRITE_OR_ERROR = new("REWRITE_OR_ERROR");
        public static readonly OracleSqlKeywords ROLE = new("ROLE");
        public static readonly OracleSqlKeywords ROLES = new("ROLES");
        public static readonly OracleSqlKeywords ROLLUP = new("ROLLUP");
        public static readonly OracleSqlKeywords ROW = new("ROW");
        public static readonly OracleSqlKeywords ROWDEPENDENCIES = new("ROWDEPENDENCIES");
        /// <summary>
        /// ROWID is the last R field before the SQL-SERVER marker. ROWNUM, ROW_LENGTH, RULE and
        /// RULES follow inside the marked block.
        /// </summary>
        public static readonly OracleSqlKeywords ROWID = new("ROWID");
        //BEGIN SQL-SERVER
        public static readonly OracleSqlKeywords ROWNUM = new("ROWNUM");
        /// <summary>
        /// The markers around this block are plain comments. They do not change how ROW_LENGTH,
        /// RULE or RULES are built or found.
        /// </summary>
        public static readonly OracleSqlKeywords ROW_LENGTH = new("ROW_LENGTH");
        public static readonly OracleSqlKeywords RULE = new("RULE");
        public static readonly OracleSqlKeywords RULES = new("RULES");
        public static readonly OracleSqlKeywords RAISERROR = new("RAISERROR");
        public static readonly OracleSqlKeywords READTEXT = new("READTEXT");
        public static readonly OracleSqlKeywords RECONFIGURE = new("RECONFIGURE");
        public static readonly OracleSqlKeywords REPLICATION = new("REPLICATION");
        public static readonly OracleSqlKeywords RESTORE = new("RESTORE");
        public static readonly OracleSqlKeywords REVERT = new("REVERT");
        /// <summary>
        /// ROWCOUNT and ROWGUIDCOL are separate keys from ROW, ROWID and ROWNUM; no lookup matches
        /// on the shared ROW prefix.
        /// </summary>
        public static readonly OracleSqlKeywords ROWCOUNT = new("ROWCOUNT");
        public static readonly OracleSqlKeywords ROWGUIDCOL = new("ROWGUIDCOL");
        #endregion
        //END SQL-SERVER

        #region S T
        //BEGIN SQL-SERVER
        public static readonly OracleSqlKeywords SAVE = new("SAVE");
        /// <summary>
        /// The "S T" region holds only S words. SAVE, declared just above, and SAVEPOINT in the
        /// next region are separate keys.
        /// </summary>
        public static readonly OracleSqlKeywords SECURITYAUDIT = new("SECURITYAUDIT");
        public static readonly OracleSqlKeywords SEMANTICKEYPHRASETABLE = new("SEMANTICKEYPHRASETABLE");
        public static readonly OracleSqlKeywords SEMANTICSIMILARITYDETAILSTABLE = new("SEMANTICSIMILARITYDETAILSTABLE");
        public static readonly OracleSqlKeywords SEMANTICSIMILARITYTABLE = new("SEMANTICSIMILARITYTABLE");
        public static readonly OracleSqlKeywords SETUSER = new("SETUSER");
        /// <summary>
        /// SAMPLE closes this marked block. TABLESAMPLE among the later T fields is another key.
        /// </summary>
        public static readonly OracleSqlKeywords SAMPLE = new("SAMPLE");
        #endregion
        //END SQL-SERVER

        #region S
        public static readonly OracleSqlKeywords SAVEPOINT = new("SAVEPOINT");
        /// <summary>
        /// SAVE_AS_INTERVALS and RESTORE_AS_INTERVALS are separate keys, each matched only by its
        /// complete text.
        /// </summary>
        public static readonly OracleSqlKeywords SAVE_AS_INTERVALS = new("SAVE_AS_INTERVALS");
        /// <summary>
        /// SB4 mixes letters and a digit; "sb4" matches it through the case-insensitive comparer.
        /// </summary>
        public static readonly OracleSqlKeywords SB4 = new("SB4");
        public static readonly OracleSqlKeywords SCALE = new("SCALE");
        public static readonly OracleSqlKeywords SCALE_ROWS = new("SCALE_ROWS");
        public static readonly OracleSqlKeywords SCAN = new("SCAN");
        public static readonly OracleSqlKeywords SCAN_INSTANCES = new("SCAN_INSTANCES");
        public static readonly OracleSqlKeywords SCHEDULER = new("SCHEDULER");
        public static readonly OracleSqlKeywords SCN_ASCENDING = new("SCN_ASCENDING");
        public static readonly OracleSqlKeywords SCOPE = new("SCOPE");
        public static readonly OracleSqlKeywords SD_ALL = new("SD_ALL");
        public static readonly OracleSqlKeywords SD_INHIBIT = new("SD_INHIBIT");
        public static readonly OracleSqlKeywords SD_SHOW = new("SD_SHOW");
        public static readonly OracleSqlKeywords SEGMENT = new("SEGMENT");
        public static readonly OracleSqlKeywords SECURITY = new("SECURITY");
        public static readonly OracleSqlKeywords SEED = new("SEED");
        public static readonly OracleSqlKeywords SEG_BLOCK = new("SEG_BLOCK");
        public static readonly OracleSqlKeywords SEG_FILE = new("SEG_FILE");
        public static readonly OracleSqlKeywords SELECTIVITY = new("SELECTIVITY");
        public static readonly OracleSqlKeywords SEMIJOIN = new("SEMIJOIN");
        public static readonly OracleSqlKeywords SEMIJOIN_DRIVER = new("SEMIJOIN_DRIVER");
        public static readonly OracleSqlKeywords SEQUENCE = new("SEQUENCE");
        public static readonly OracleSqlKeywords SEQUENCED = new("SEQUENCED");
        public static readonly OracleSqlKeywords SEQUENTIAL = new("SEQUENTIAL");
        public static readonly OracleSqlKeywords SERIALIZABLE = new("SERIALIZABLE");
        public static readonly OracleSqlKeywords SERVERERROR = new("SERVERERROR");
        public static readonly OracleSqlKeywords SESSIONS_PER_USER = new("SESSIONS_PER_USER");
        public static readonly OracleSqlKeywords SESSIONTIMEZONE = new("SESSIONTIMEZONE");
        public static readonly OracleSqlKeywords SESSIONTZNAME = new("SESSIONTZNAME");
        public static readonly OracleSqlKeywords SESSION_CACHED_CURSORS = new("SESSION_CACHED_CURSORS");
        public static readonly OracleSqlKeywords SETS = new("SETS");
        public static readonly OracleSqlKeywords SETTINGS = new("SETTINGS");
        public static readonly OracleSqlKeywords SET_TO_JOIN = new("SET_TO_JOIN");
        public static readonly OracleSqlKeywords SEVERE = new("SEVERE");
        public static readonly OracleSqlKeywords SHARE = new("SHARE");
        public static readonly OracleSqlKeywords SHARED = new("SHARED");
        public static readonly OracleSqlKeywords SHARED_POOL = new("SHARED_POOL");
        public static readonly OracleSqlKeywords SHRINK = new("SHRINK");
        public static readonly OracleSqlKeywords SHUTDOWN = new("SHUTDOWN");
        public static readonly OracleSqlKeywords SIBLINGS = new("SIBLINGS");
        public static readonly OracleSqlKeywords SIMPLE = new("SIMPLE");
        public static readonly OracleSqlKeywords SINGLE = new("SINGLE");
        public static readonly OracleSqlKeywords SINGLETASK = new("SINGLETASK");
        public static readonly OracleSqlKeywords SKIP = new("SKIP");
        public static readonly OracleSqlKeywords SKIP_EXT_OPTIMIZER = new("SKIP_EXT_OPTIMIZER");
        public static readonly OracleSqlKeywords SKIP_UNQ_UNUSABLE_IDX = new("SKIP_UNQ_UNUSABLE_IDX");
        public static readonly OracleSqlKeywords SKIP_UNUSABLE_INDEXES = new("SKIP_UNUSABLE_INDEXES");
        public static readonly OracleSqlKeywords SMALLFILE = new("SMALLFILE");
        /// <summary>
        /// SORT here and NOSORT in the N group are distinct keys, and neither matches the other.
        /// </summary>
        public static readonly OracleSqlKeywords SORT = new("SORT");
        public static readonly OracleSqlKeywords SNAPSHOT = new("SNAPSHOT");
        public static readonly OracleSqlKeywords SOURCE = new("SOURCE");
        public static readonly OracleSqlKeywords SPECIFICATION = new("SPECIFICATION");
        public static readonly OracleSqlKeywords SPFILE = new("SPFILE");
        public static readonly OracleSqlKeywords SPLIT = new("SPLIT");
        public static readonly OracleSqlKeywords SPREADSHEET = new("SPREADSHEET");
        /// <summary>
        /// SQL, SQLLDR and SQL_TRACE are three separate keys; "sql" matches only SQL.
        /// </summary>
        public static readonly OracleSqlKeywords SQL = new("SQL");
        public static readonly OracleSqlKeywords SQLLDR = new("SQLLDR");
        public static readonly OracleSqlKeywords SQL_TRACE = new("SQL_TRACE");
        public static readonly OracleSqlKeywords STANDBY = new("STANDBY");
        public static readonly OracleSqlKeywords STAR = new("STAR");
        public static readonly OracleSqlKeywords START = new("START");
        public static readonly OracleSqlKeywords STARTUP = new("STARTUP");
        public static readonly OracleSqlKeywords STAR_TRANSFORMATION = new("STAR_TRANSFORMATION");
        public static readonly OracleSqlKeywords STATEMENT_ID = new("STATEMENT_ID");
        public static readonly OracleSqlKeywords STATIC = new("STATIC");
        public static readonly OracleSqlKeywords STATISTICS = new("STATISTICS");
        public static readonly OracleSqlKeywords STOP = new("STOP");
        public static readonly OracleSqlKeywords STORAGE = new("STORAGE");
        public static readonly OracleSqlKeywords STORE = new("STORE");
        public static readonly OracleSqlKeywords STREAMS = new("STREAMS");
        public static readonly OracleSqlKeywords STRICT = new("STRICT");
        public static readonly OracleSqlKeywords STRIP = new("STRIP");
        public static readonly OracleSqlKeywords STRUCTURE = new("STRUCTURE");
        public static readonly OracleSqlKeywords SUBMULTISET = new("SUBMULTISET");
        public static readonly OracleSqlKeywords SUBPARTITION = new("SUBPARTITION");
        public static readonly OracleSqlKeywords SUBPARTITIONS = new("SUBPARTITIONS");
        public static readonly OracleSqlKeywords SUBPARTITION_REL = new("SUBPARTITION_REL");
        public static readonly OracleSqlKeywords SUBSTITUTABLE = new("SUBSTITUTABLE");
        public static readonly OracleSqlKeywords SUCCESSFUL = new("SUCCESSFUL");
        public static readonly OracleSqlKeywords SUMMARY = new("SUMMARY");
        public static readonly OracleSqlKeywords SUPPLEMENTAL = new("SUPPLEMENTAL");
        public static readonly OracleSqlKeywords SUSPEND = new("SUSPEND");
        public static readonly OracleSqlKeywords SWAP_JOIN_INPUTS = new("SWAP_JOIN_INPUTS");
        public static readonly OracleSqlKeywords SWITCH = new("SWITCH");
        public static readonly OracleSqlKeywords SWITCHOVER = new("SWITCHOVER");
        public static readonly OracleSqlKeywords SYNONYM = new("SYNONYM");
        public static readonly OracleSqlKeywords SYSAUX = new("SYSAUX");
        public static readonly OracleSqlKeywords SYSDATE = new("SYSDATE");
        public static readonly OracleSqlKeywords SYSDBA = new("SYSDBA");
        public static readonly OracleSqlKeywords SYSOPER = new("SYSOPER");
        /// <summary>
        /// SYSTEM, SYSTIMESTAMP and the other SYS fields are distinct keys despite the shared
        /// prefix.
        /// </summary>
        public static readonly OracleSqlKeywords SYSTEM = new("SYSTEM");
        public static readonly OracleSqlKeywords SYSTIMESTAMP = new("SYSTIMESTAMP");
        public static readonly OracleSqlKeywords SYS_DL_CURSOR = new("SYS_DL_CURSOR");
        public static readonly OracleSqlKeywords SYS_FBT_INSDEL = new("SYS_FBT_INSDEL");
        public static readonly OracleSqlKeywords SYS_OP_BITVEC = new("SYS_OP_BITVEC");
        public static readonly OracleSqlKeywords SYS_OP_CAST = new("SYS_OP_CAST");
        public static readonly OracleSqlKeywords SYS_OP_COL_PRESENT = new("SYS_OP_COL_PRESENT");
        /// <summary>
        /// The stored text ends in a dollar sign that a field name cannot hold, so the key is
        /// "SYS_OP_ENFORCE_NOT_NULL$". "sys_op_enforce_not_null$" matches it. The same text without
        /// the final "$" is not a key this line adds. Case folding leaves the "$" as it is.
        /// </summary>
        public static readonly OracleSqlKeywords SYS_OP_ENFORCE_NOT_NULL = new("SYS_OP_ENFORCE_NOT_NULL$");
        public static readonly OracleSqlKeywords SYS_OP_MINE_VALUE = new("SYS_OP_MINE_VALUE");
        public static readonly OracleSqlKeywords SYS_OP_NOEXPAND = new("SYS_OP_NOEXPAND");
        public static readonly OracleSqlKeywords SYS_OP_NTCIMG = new("SYS_OP_NTCIMG");
        public static readonly OracleSqlKeywords SYS_PARALLEL_TXN = new("SYS_PARALLEL_TXN");
        public static readonly OracleSqlKeywords SYS_RID_ORDER = new("SYS_RID_ORDER");
        /// <summary>
        /// T words from TABLES to TZ_OFFSET sit inside the S region; region labels do not sort or
        /// filter anything.
        /// </summary>
        public static readonly OracleSqlKeywords TABLES = new("TABLES");
        public static readonly OracleSqlKeywords TABLESPACE = new("TABLESPACE");
        public static readonly OracleSqlKeywords TABLESPACE_NO = new("TABLESPACE_NO");
        public static readonly OracleSqlKeywords TABLE_STATS = new("TABLE_STATS");
        public static readonly OracleSqlKeywords TABNO = new("TABNO");
        public static readonly OracleSqlKeywords TEMPFILE = new("TEMPFILE");
        public static readonly OracleSqlKeywords TEMPLATE = new("TEMPLATE");
        public static readonly OracleSqlKeywords THE = new("THE");
        public static readonly OracleSqlKeywords THAN = new("THAN");
        public static readonly OracleSqlKeywords THREAD = new("THREAD");
        public static readonly OracleSqlKeywords THROUGH = new("THROUGH");
        public static readonly OracleSqlKeywords TIMEOUT = new("TIMEOUT");
        public static readonly OracleSqlKeywords TIMEZONE_ABBR = new("TIMEZONE_ABBR");
        public static readonly OracleSqlKeywords TIMEZONE_REGION = new("TIMEZONE_REGION");
        public static readonly OracleSqlKeywords TIME_ZONE = new("TIME_ZONE");
        public static readonly OracleSqlKeywords TIV_GB = new("TIV_GB");
        public static readonly OracleSqlKeywords TIV_SSF = new("TIV_SSF");
        /// <summary>
        /// TRACE, TRACING and SQL_TRACE are three separate keys, matched only as complete texts.
        /// </summary>
        public static readonly OracleSqlKeywords TRACE = new("TRACE");
        public static readonly OracleSqlKeywords TOPLEVEL = new("TOPLEVEL");
        public static readonly OracleSqlKeywords TRACING = new("TRACING");
        public static readonly OracleSqlKeywords TRACKING = new("TRACKING");
        public static readonly OracleSqlKeywords TRANSITIONAL = new("TRANSITIONAL");
        public static readonly OracleSqlKeywords TREAT = new("TREAT");
        public static readonly OracleSqlKeywords TRIGGER = new("TRIGGER");
        public static readonly OracleSqlKeywords TRIGGERS = new("TRIGGERS");
        public static readonly OracleSqlKeywords TRUSTED = new("TRUSTED");
        public static readonly OracleSqlKeywords TRUNCATE = new("TRUNCATE");
        public static readonly OracleSqlKeywords TUNING = new("TUNING");
        /// <summary>
        /// TX is a two-letter key; "tx" and "Tx" both match it.
        /// </summary>
        public static readonly OracleSqlKeywords TX = new("TX");
        public static readonly OracleSqlKeywords TYPE = new("TYPE");
        public static readonly OracleSqlKeywords TYPES = new("TYPES");
        public static readonly OracleSqlKeywords TZ_OFFSET = new("TZ_OFFSET");
        //BEGIN SQL-SERVER
        public static readonly OracleSqlKeywords TABLESAMPLE = new("TABLESAMPLE");
        /// <summary>
        /// TEXTSIZE, TOP, TRAN, TRY_CONVERT and TSEQUAL sit inside the SQL-SERVER markers. They
        /// register the same way as the unmarked T fields above.
        /// </summary>
        public static readonly OracleSqlKeywords TEXTSIZE = new("TEXTSIZE");
        public static readonly OracleSqlKeywords TOP = new("TOP");
        public static readonly OracleSqlKeywords TRAN = new("TRAN");
        public static readonly OracleSqlKeywords TRY_CONVERT = new("TRY_CONVERT");
        public static readonly OracleSqlKeywords TSEQUAL = new("TSEQUAL");
        #endregion
        //END SQL-SERVER

        #region U
        public static readonly OracleSqlKeywords UB2 = new("UB2");
        /// <summary>
        /// UB2, declared just above, and UBA are distinct keys that differ only in their last
        /// character, which the comparer compares as written apart from letter case.
        /// </summary>
        public static readonly OracleSqlKeywords UBA = new("UBA");
        public static readonly OracleSqlKeywords UNARCHIVED = new("UNARCHIVED");
        public static readonly OracleSqlKeywords UNBOUND = new("UNBOUND");
        public static readonly OracleSqlKeywords UNBOUNDED = new("UNBOUNDED");
        public static readonly OracleSqlKeywords UNDER = new("UNDER");
        public static readonly OracleSqlKeywords UNDO = new("UNDO");
        public static readonly OracleSqlKeywords UNDROP = new("UNDROP");
        public static readonly OracleSqlKeywords UNIFORM = new("UNIFORM");
        public static readonly OracleSqlKeywords UNLIMITED = new("UNLIMITED");
        public static readonly OracleSqlKeywords UNLOCK = new("UNLOCK");
        public static readonly OracleSqlKeywords UNNEST = new("UNNEST");
        public static readonly OracleSqlKeywords UNPACKED = new("UNPACKED");
        public static readonly OracleSqlKeywords UNPROTECTED = new("UNPROTECTED");
        public static readonly OracleSqlKeywords UNQUIESCE = new("UNQUIESCE");
        public static readonly OracleSqlKeywords UNRECOVERABLE = new("UNRECOVERABLE");
        public static readonly OracleSqlKeywords UNTIL = new("UNTIL");
        public static readonly OracleSqlKeywords UNUSABLE = new("UNUSABLE");
        public static readonly OracleSqlKeywords UNUSED = new("UNUSED");
        /// <summary>
        /// UPDATABLE, UPDATED and UPD_INDEXES are separate keys; no lookup treats "UPD" as short
        /// for "UPDATE".
        /// </summary>
        public static readonly OracleSqlKeywords UPDATABLE = new("UPDATABLE");
        public static readonly OracleSqlKeywords UPD_INDEXES = new("UPD_INDEXES");
        public static readonly OracleSqlKeywords UPDATED = new("UPDATED");
        public static readonly OracleSqlKeywords UPD_JOININDEX = new("UPD_JOININDEX");
        public static readonly OracleSqlKeywords UPGRADE = new("UPGRADE");
        public static readonly OracleSqlKeywords UPSERT = new("UPSERT");
        public static readonly OracleSqlKeywords UROWID = new("UROWID");
        /// <summary>
        /// USE and the USE_ fields below are independent keys. "use" alone matches only USE, and
        /// neither USER_DEFINED nor USER_RECYCLEBIN is matched through it.
        /// </summary>
        public static readonly OracleSqlKeywords USE = new("USE");
        public static readonly OracleSqlKeywords USER_RECYCLEBIN = new("USER_RECYCLEBIN");
        public static readonly OracleSqlKeywords USER_DEFINED = new("USER_DEFINED");
        public static readonly OracleSqlKeywords USE_ANTI = new("USE_ANTI");
        public static readonly OracleSqlKeywords USE_CONCAT = new("USE_CONCAT");
        public static readonly OracleSqlKeywords USE_HASH = new("USE_HASH");
        public static readonly OracleSqlKeywords USE_MERGE = new("USE_MERGE");
        public static readonly OracleSqlKeywords USE_NL = new("USE_NL");
        public static readonly OracleSqlKeywords USE_NL_WITH_INDEX = new("USE_NL_WITH_INDEX");
        public static readonly OracleSqlKeywords USE_PRIVATE_OUTLINES = new("USE_PRIVATE_OUTLINES");
        public static readonly OracleSqlKeywords USE_SEMI = new("USE_SEMI");
        public static readonly OracleSqlKeywords USE_STORED_OUTLINES = new("USE_STORED_OUTLINES");
        public static readonly OracleSqlKeywords USE_TTT_FOR_GSETS = new("USE_TTT_FOR_GSETS");
        public static readonly OracleSqlKeywords USE_WEAK_NAME_RESL = new("USE_WEAK_NAME_RESL");
        /// <summary>
        /// UNPIVOT closes the U fields outside the markers. UNNEST and NO_UNNEST are separate keys,
        /// as are PIVOT and UNPIVOT.
        /// </summary>
        public static readonly OracleSqlKeywords UNPIVOT = new("UNPIVOT");
        //BEGIN SQL-SERVER
        public static readonly OracleSqlKeywords UPDATETEXT = new("UPDATETEXT");
        #endregion
        //END SQL-SERVER

        #region V
        public static readonly OracleSqlKeywords VALIDATE = new("VALIDATE");
        /// <summary>
        /// VALIDATE, declared just above, and VALIDATION are separate keys; NOVALIDATE is a third.
        /// </summary>
        public static readonly OracleSqlKeywords VALIDATION = new("VALIDATION");
        public static readonly OracleSqlKeywords VARCHAR2 = new("VARCHAR2");
        public static readonly OracleSqlKeywords VARRAY = new("VARRAY");
        /// <summary>
        /// VECTOR_READ and VECTOR_READ_TRACE are two keys; the shorter text never matches the
        /// longer one.
        /// </summary>
        public static readonly OracleSqlKeywords VECTOR_READ = new("VECTOR_READ");
        public static readonly OracleSqlKeywords VECTOR_READ_TRACE = new("VECTOR_READ_TRACE");
        public static readonly OracleSqlKeywords VERSION = new("VERSION");
        public static readonly OracleSqlKeywords VERSIONS = new("VERSIONS");
        #endregion

        #region W X
        /// <summary>
        /// Start of the W X group. WAIT here and WAITFOR below are separate keys.
        /// </summary>
        public static readonly OracleSqlKeywords WAIT = new("WAIT");
        public static readonly OracleSqlKeywords WELLFORMED = new("WELLFORMED");
        /// <summary>
        /// WITHIN is a one-word key of its own, unrelated to the WITHIN GROUP entry below. "WITHIN"
        /// matches only this key.
        /// </summary>
        public static readonly OracleSqlKeywords WITHIN = new("WITHIN");
        public static readonly OracleSqlKeywords WITHOUT = new("WITHOUT");
        public static readonly OracleSqlKeywords WHITESPACE = new("WHITESPACE");
        //BEGIN SQL-SERVER
        public static readonly OracleSqlKeywords WAITFOR = new("WAITFOR");
        public static readonly OracleSqlKeywords WHILE = new("WHILE");
        /// <summary>
        /// The stored text holds a space: the key is "WITHIN GROUP", with exactly one space. Only
        /// that full string, in any letter case, matches it. "WITHIN" alone matches WITHIN instead.
        /// Variants with two spaces, a tab or an underscore ("WITHIN_GROUP") do not match this key,
        /// because keys are compared whole and nothing is trimmed or collapsed.
        /// </summary>
        public static readonly OracleSqlKeywords WITHINGROUP = new("WITHIN GROUP");
        public static readonly OracleSqlKeywords WRITETEXT = new("WRITETEXT");
        /// <summary>
        /// XID and the XML fields below sit inside the SQL-SERVER markers and register like every
        /// other field.
        /// </summary>
        public static readonly OracleSqlKeywords XID = new("XID");
        /// <summary>
        /// The XML fields are all separate keys; "xmltype" matches the XMLTYPE key
        /// case-insensitively.
        /// </summary>
        public static readonly OracleSqlKeywords XMLATTRIBUTES = new("XMLATTRIBUTES");
        public static readonly OracleSqlKeywords XMLCOLATTVAL = new("XMLCOLATTVAL");
        public static readonly OracleSqlKeywords XMLELEMENT = new("XMLELEMENT");
        public static readonly OracleSqlKeywords XMLFOREST = new("XMLFOREST");
        public static readonly OracleSqlKeywords XMLPARSE = new("XMLPARSE");
        public static readonly OracleSqlKeywords XMLSCHEMA = new("XMLSCHEMA");
        public static readonly OracleSqlKeywords XMLTYPE = new("XMLTYPE");
        /// <summary>
        /// X_DYN_PRUNE is the last field of the W X group, which ends inside the marked block.
        /// </summary>
        public static readonly OracleSqlKeywords X_DYN_PRUNE = new("X_DYN_PRUNE");
        #endregion
        //END SQL-SERVER

        //BEGIN SQL-SERVER
        #region B
        public static readonly OracleSqlKeywords BREAK = new("BREAK");
        public static readonly OracleSqlKeywords BROWSE = new("BROWSE");
        #endregion

        #region C
        /// <summary>
        /// CLUSTERED, CLUSTER and NONCLUSTERED are three separate keys; a lookup matches only the
        /// exact text.
        /// </summary>
        public static readonly OracleSqlKeywords CLUSTERED = new("CLUSTERED");
        /// <summary>
        /// CONTAINS and CONTAINSTABLE are two keys, and neither matches CONTAINER, CONTENT or
        /// CONTENTS.
        /// </summary>
        public static readonly OracleSqlKeywords CONTAINS = new("CONTAINS");
        public static readonly OracleSqlKeywords CONTAINSTABLE = new("CONTAINSTABLE");
        #endregion

        #region D
        /// <summary>
        /// DBCC and DENY register like any other field and are matched regardless of letter case.
        /// </summary>
        public static readonly OracleSqlKeywords DBCC = new("DBCC");
        public static readonly OracleSqlKeywords DENY = new("DENY");
        #endregion

        #region E
        /// <summary>
        /// ERRLVL and EXIT are single-word keys, and EXIT shares no entry with EXISTS-style longer
        /// words, since matching is whole-string.
        /// </summary>
        public static readonly OracleSqlKeywords ERRLVL = new("ERRLVL");
        public static readonly OracleSqlKeywords EXIT = new("EXIT");
        #endregion

        #region F
        /// <summary>
        /// FILLFACTOR, FREETEXT and FREETEXTTABLE are separate whole-string keys; "freetext"
        /// matches only FREETEXT.
        /// </summary>
        public static readonly OracleSqlKeywords FILLFACTOR = new("FILLFACTOR");
        public static readonly OracleSqlKeywords FREETEXT = new("FREETEXT");
        public static readonly OracleSqlKeywords FREETEXTTABLE = new("FREETEXTTABLE");
        #endregion

        #region H
        /// <summary>
        /// HOLDLOCK is the only field in this H region.
        /// </summary>
        public static readonly OracleSqlKeywords HOLDLOCK = new("HOLDLOCK");
        #endregion

        #region I
        /// <summary>
        /// IDENTITY_INSERT and IDENTITYCOL are the last fields initialized. Type initialization
        /// finishes only after every field up to these has been constructed.
        /// </summary>
        public static readonly OracleSqlKeywords IDENTITY_INSERT = new("IDENTITY_INSERT");
        public static readonly OracleSqlKeywords IDENTITYCOL = new("IDENTITYCOL");
        #endregion
        //END SQL-SERVER

        protected OracleSqlKeywords(string name) : base(name)
        {
        }

        /// <summary>
        /// Files this instance in _sqlmembers under the given text, then sets the inherited _name.
        /// It does not call base.Register, so the base implementation is not run from here, and the
        /// entry goes only into this class's dictionary, not into _members. Because _sqlmembers is
        /// static, a subclass that does not override this method registers into the same
        /// dictionary. A null name makes ContainsKey throw ArgumentNullException before _name is
        /// assigned.
        /// </summary>
        protected override void Register(string name)
        {
            // Dictionary.Add throws ArgumentException on an existing key, so this check turns a
            // repeat into a no-op and keeps the first instance. Under the OrdinalIgnoreCase
            // comparer, "merge" and "MERGE" count as the same key. If an entry for that text had
            // come in from _members, the MERGE field would leave it in place, and a lookup of
            // "MERGE" would return the earlier entry.
            if (!_sqlmembers.ContainsKey(name))
            {
                // Stores the text exactly as passed, letter case and any space included, so the
                // key for WITHINGROUP is "WITHIN GROUP". Later matching ignores case but nothing
                // else.
                _sqlmembers.Add(name, this);
            }
            // Runs whether or not the entry was added. Each instance therefore carries its own
            // text, even when the dictionary maps that text to a different, earlier instance.
            _name = name;
        }

        /// <summary>
        /// Answers from _sqlmembers, which holds both the copied _members entries and whatever
        /// Register added, so a text that only the base set carries still counts. Matching ignores
        /// case but not spacing. A null value throws ArgumentNullException from ContainsKey rather
        /// than returning false.
        /// </summary>
        public static bool IsKeyword(string value)
        {
            // Reading _sqlmembers makes the type initialize first, so every keyword field above
            // has been constructed before this lookup runs. For example, "nocycle" matches the
            // "NOCYCLE" key and "all_rows" matches the "ALL_ROWS" key, because the comparer
            // ignores case.
            return _sqlmembers.ContainsKey(value);
        }

        /// <summary>
        /// Maps a text to its keyword object. On a miss it returns the inherited NOTHING value
        /// instead of throwing, so callers test the result against NOTHING. The return type is
        /// SqlKeywords because entries copied from _members need not be OracleSqlKeywords
        /// instances. A null value throws ArgumentNullException from ContainsKey.
        /// </summary>
        public static SqlKeywords Parse(string value)
        {
            // Checked first because the indexer throws KeyNotFoundException on a missing key; this
            // check is what sends unknown text to the NOTHING branch.
            if (_sqlmembers.ContainsKey(value))
            {
                // Returns the instance stored first for this text under case-insensitive
                // comparison. That can be an entry from _members rather than a field of this
                // class. For example, "Sys_Op_Enforce_Not_Null$" matches the key
                // "SYS_OP_ENFORCE_NOT_NULL$" and returns whatever is stored there.
                return _sqlmembers[value];
            }
            else
            {
                // Reached for any text with no key, including near-misses. " ABORT " with
                // surrounding spaces does not match "ABORT", and "WITHIN_GROUP" does not match
                // "WITHIN GROUP", because nothing is trimmed or normalised before the lookup. Such
                // texts end here unless some entry holds that exact string.
                return NOTHING;
            }
        }
    }
}
