/*
 * Keeps a case-insensitive table of SQL keywords that starts as a copy of the inherited keyword
 * set and is extended with the names of the static instances declared here. Each static field
 * builds an instance from a name string, and the Register override puts that instance into the
 * table under its name unless the name is already there. IsKeyword and Parse answer queries from
 * that same table, so a name counts as a keyword when it was inherited or registered here. The
 * table must exist before any keyword instance is built, which is why it is declared ahead of
 * every keyword field.
 */
using System.Collections.Generic;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// The private table declared below copies every entry of the inherited _members when the type
    /// is initialized and uses OrdinalIgnoreCase, so "Database", "database" and "DATABASE" are one
    /// key. The Dictionary copy constructor throws ArgumentException if two inherited keys differ
    /// only in case, and that failure would surface as a TypeInitializationException on first use
    /// of this type. The copy is a snapshot, so entries added to _members afterwards are not seen
    /// by IsKeyword or Parse here.
    /// </summary>
    public class OdbcAseSqlKeywords : SqlKeywords
    {
        // Fields
        // Custom keywords dict
        private readonly static IDictionary<string, SqlKeywords> _sqlmembers = new Dictionary<string, SqlKeywords>(_members, System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// C# runs static field initializers in textual order, so the table above already exists
        /// when ABORT and every later field is constructed; any Register call made during that
        /// construction finds it ready, whereas declaring the table below these fields would leave
        /// it null at that point.
        /// </summary>
        public readonly static OdbcAseSqlKeywords ABORT = new OdbcAseSqlKeywords("ABORT");

        /// <summary>
        /// The lookup key is the string passed in, not the field name: ACO is found by
        /// Parse("_ACO") or Parse("_aco"), while Parse("ACO") does not reach this instance and
        /// returns NOTHING unless that key exists in the table for some other reason.
        /// </summary>
        public readonly static OdbcAseSqlKeywords ACO = new OdbcAseSqlKeywords("_ACO");

        public readonly static OdbcAseSqlKeywords ACTIVATE = new OdbcAseSqlKeywords("ACTIVATE");

        public readonly static OdbcAseSqlKeywords ACTIVE = new OdbcAseSqlKeywords("ACTIVE");

        public readonly static OdbcAseSqlKeywords ADD_RECOV_PENDING = new OdbcAseSqlKeywords("_ADD_RECOV_PENDING");

        public readonly static OdbcAseSqlKeywords ADMIN = new OdbcAseSqlKeywords("ADMIN");

        public readonly static OdbcAseSqlKeywords AF = new OdbcAseSqlKeywords("_AF");

        public readonly static OdbcAseSqlKeywords AFTER = new OdbcAseSqlKeywords("AFTER");
        public readonly static OdbcAseSqlKeywords ALLOW = new OdbcAseSqlKeywords("ALLOW");
        /// <summary>
        /// ALWAYS_REP and ALWAYS_REPLICATE register as two separate keys, so each spelling parses
        /// to its own instance and neither resolves to the other; the same holds for every pair of
        /// related names in this list.
        /// </summary>
        public readonly static OdbcAseSqlKeywords ALWAYS_REP = new OdbcAseSqlKeywords("ALWAYS_REP");
        public readonly static OdbcAseSqlKeywords ALWAYS_REPLICATE = new OdbcAseSqlKeywords("ALWAYS_REPLICATE");
        /// <summary>
        /// ALT_ATTR2 and ALTER_ATTRIBUTES2 are both stored with a leading underscore, so callers
        /// must include it, for example Parse("_alter_attributes2"), for a match.
        /// </summary>
        public readonly static OdbcAseSqlKeywords ALT_ATTR2 = new OdbcAseSqlKeywords("_ALT_ATTR2");
        public readonly static OdbcAseSqlKeywords ALTER_ATTRIBUTES2 = new OdbcAseSqlKeywords("_ALTER_ATTRIBUTES2");
        public readonly static OdbcAseSqlKeywords ALTER_COL_OBJID = new OdbcAseSqlKeywords("_ALTER_COL_OBJID");
        public readonly static OdbcAseSqlKeywords AP = new OdbcAseSqlKeywords("_AP");
        public readonly static OdbcAseSqlKeywords APD = new OdbcAseSqlKeywords("_APD");
        public readonly static OdbcAseSqlKeywords ARTICLE = new OdbcAseSqlKeywords("ARTICLE");
        public readonly static OdbcAseSqlKeywords ARTICLES = new OdbcAseSqlKeywords("ARTICLES");
        /// <summary>
        /// The declaration order is not strictly alphabetical, and that is harmless for lookups
        /// because the table is hashed; order only matters when two fields carry the same name
        /// case-insensitively, since the first one built keeps the table entry.
        /// </summary>
        public readonly static OdbcAseSqlKeywords APPEND = new OdbcAseSqlKeywords("APPEND");
        public readonly static OdbcAseSqlKeywords APPLIED = new OdbcAseSqlKeywords("APPLIED"); 
        public readonly static OdbcAseSqlKeywords AR = new OdbcAseSqlKeywords("_AR");
        public readonly static OdbcAseSqlKeywords ARP = new OdbcAseSqlKeywords("_ARP");
        public readonly static OdbcAseSqlKeywords ASSIGN = new OdbcAseSqlKeywords("ASSIGN");
        public readonly static OdbcAseSqlKeywords BEFORE = new OdbcAseSqlKeywords("BEFORE");
        public readonly static OdbcAseSqlKeywords BF = new OdbcAseSqlKeywords("_BF");
        public readonly static OdbcAseSqlKeywords BG = new OdbcAseSqlKeywords("_BG");
        public readonly static OdbcAseSqlKeywords CHANGED = new OdbcAseSqlKeywords("CHANGED");
        public readonly static OdbcAseSqlKeywords CH = new OdbcAseSqlKeywords("_CH");
        public readonly static OdbcAseSqlKeywords CI = new OdbcAseSqlKeywords("CI");
        public readonly static OdbcAseSqlKeywords CLASS = new OdbcAseSqlKeywords("CLASS");
        public readonly static OdbcAseSqlKeywords CM = new OdbcAseSqlKeywords("_CM");
        public readonly static OdbcAseSqlKeywords COLUMNS = new OdbcAseSqlKeywords("COLUMNS");
        public readonly static OdbcAseSqlKeywords CONFIGURE = new OdbcAseSqlKeywords("CONFIGURE");
        public readonly static OdbcAseSqlKeywords CONNECTIONS = new OdbcAseSqlKeywords("CONNECTIONS");
        public readonly static OdbcAseSqlKeywords CONNECTOR = new OdbcAseSqlKeywords("CONNECTOR");
        public readonly static OdbcAseSqlKeywords CONTROLLER = new OdbcAseSqlKeywords("CONTROLLER");
        /// <summary>
        /// Plain words such as DATABASE may also be present in the inherited set; in that case the
        /// copied entry stays, Parse returns that inherited instance rather than this field, and
        /// this instance still carries the name through _name.
        /// </summary>
        public readonly static OdbcAseSqlKeywords DATABASE = new OdbcAseSqlKeywords("DATABASE");
        public readonly static OdbcAseSqlKeywords DATAROW = new OdbcAseSqlKeywords("DATAROW");
        public readonly static OdbcAseSqlKeywords DATASERVER = new OdbcAseSqlKeywords("DATASERVER");
        public readonly static OdbcAseSqlKeywords DDL = new OdbcAseSqlKeywords("DDL");
        public readonly static OdbcAseSqlKeywords DEBUG = new OdbcAseSqlKeywords("DEBUG");
        public readonly static OdbcAseSqlKeywords DEFINE = new OdbcAseSqlKeywords("DEFINE");
        public readonly static OdbcAseSqlKeywords DEFINITION = new OdbcAseSqlKeywords("DEFINITION");
        public readonly static OdbcAseSqlKeywords DELETELEN = new OdbcAseSqlKeywords("DELETELEN");
        public readonly static OdbcAseSqlKeywords DELIVER = new OdbcAseSqlKeywords("DELIVER");
        public readonly static OdbcAseSqlKeywords DESCRIPTION = new OdbcAseSqlKeywords("DESCRIPTION");
        public readonly static OdbcAseSqlKeywords DISPLAY_ONLY = new OdbcAseSqlKeywords("DISPLAY_ONLY");
        public readonly static OdbcAseSqlKeywords DISTRIBUTE = new OdbcAseSqlKeywords("DISTRIBUTE");
        public readonly static OdbcAseSqlKeywords DISTRIBUTION = new OdbcAseSqlKeywords("DISTRIBUTION");
        public readonly static OdbcAseSqlKeywords DISTRIBUTOR = new OdbcAseSqlKeywords("DISTRIBUTOR");
        public readonly static OdbcAseSqlKeywords DLN = new OdbcAseSqlKeywords("_DLN");
        public readonly static OdbcAseSqlKeywords DR = new OdbcAseSqlKeywords("_DR");
        public readonly static OdbcAseSqlKeywords DROP_REPDEF = new OdbcAseSqlKeywords("DROP_REPDEF");
        public readonly static OdbcAseSqlKeywords DS = new OdbcAseSqlKeywords("_DS");
        public readonly static OdbcAseSqlKeywords DSI_SUSPENDED = new OdbcAseSqlKeywords("DSI_SUSPENDED");
        public readonly static OdbcAseSqlKeywords DUMP = new OdbcAseSqlKeywords("DUMP");
        public readonly static OdbcAseSqlKeywords DYNAMIC = new OdbcAseSqlKeywords("DYNAMIC");
        public readonly static OdbcAseSqlKeywords ENABLE = new OdbcAseSqlKeywords("ENABLE");
        public readonly static OdbcAseSqlKeywords ERROR = new OdbcAseSqlKeywords("ERROR");
        public readonly static OdbcAseSqlKeywords EXPAND = new OdbcAseSqlKeywords("EXPAND");
        public readonly static OdbcAseSqlKeywords FI = new OdbcAseSqlKeywords("_FI");
        public readonly static OdbcAseSqlKeywords FUNCTION = new OdbcAseSqlKeywords("FUNCTION");
        public readonly static OdbcAseSqlKeywords FUNCTIONS = new OdbcAseSqlKeywords("FUNCTIONS");
        public readonly static OdbcAseSqlKeywords HA = new OdbcAseSqlKeywords("_HA");
        public readonly static OdbcAseSqlKeywords HASTEXT = new OdbcAseSqlKeywords("HASTEXT");
        public readonly static OdbcAseSqlKeywords HOLDLOCK = new OdbcAseSqlKeywords("HOLDLOCK");
        public readonly static OdbcAseSqlKeywords IGNORE = new OdbcAseSqlKeywords("IGNORE");
        public readonly static OdbcAseSqlKeywords INCREMENTALLY = new OdbcAseSqlKeywords("INCREMENTALLY");
        public readonly static OdbcAseSqlKeywords INIT = new OdbcAseSqlKeywords("INIT");
        public readonly static OdbcAseSqlKeywords INSTALLJAVA = new OdbcAseSqlKeywords("INSTALLJAVA");
        public readonly static OdbcAseSqlKeywords INTERNAL_USE_ONLY = new OdbcAseSqlKeywords("INTERNAL_USE_ONLY");
        public readonly static OdbcAseSqlKeywords INSTJ = new OdbcAseSqlKeywords("_INSTJ");
        public readonly static OdbcAseSqlKeywords ISB = new OdbcAseSqlKeywords("_ISB");
        public readonly static OdbcAseSqlKeywords ISBINARY = new OdbcAseSqlKeywords("_ISBINARY");
        public readonly static OdbcAseSqlKeywords JAR = new OdbcAseSqlKeywords("_JAR");
        public readonly static OdbcAseSqlKeywords LARGE = new OdbcAseSqlKeywords("LARGE");
        public readonly static OdbcAseSqlKeywords LOAD = new OdbcAseSqlKeywords("LOAD");
        public readonly static OdbcAseSqlKeywords LOG = new OdbcAseSqlKeywords("LOG");
        public readonly static OdbcAseSqlKeywords LOGICAL = new OdbcAseSqlKeywords("LOGICAL");
        public readonly static OdbcAseSqlKeywords LOSS = new OdbcAseSqlKeywords("LOSS");
        public readonly static OdbcAseSqlKeywords MAINTENANCE = new OdbcAseSqlKeywords("MAINTENANCE");
        public readonly static OdbcAseSqlKeywords MAP = new OdbcAseSqlKeywords("MAP");
        public readonly static OdbcAseSqlKeywords MARKER = new OdbcAseSqlKeywords("MARKER");
        public readonly static OdbcAseSqlKeywords MATERIALIZATION = new OdbcAseSqlKeywords("MATERIALIZATION");
        public readonly static OdbcAseSqlKeywords MESSAGE = new OdbcAseSqlKeywords("MESSAGE");
        public readonly static OdbcAseSqlKeywords MBF = new OdbcAseSqlKeywords("_MBF");
        /// <summary>
        /// Keys must match this string letter for letter, because only case is ignored:
        /// Parse("MIN_BEFOORE") or Parse("min_befoore") finds this instance, and any other spelling
        /// returns NOTHING unless it is registered separately.
        /// </summary>
        public readonly static OdbcAseSqlKeywords MIN_BEFOORE = new OdbcAseSqlKeywords("MIN_BEFOORE");
        public readonly static OdbcAseSqlKeywords MIN_ROW = new OdbcAseSqlKeywords("MIN_ROW");
        public readonly static OdbcAseSqlKeywords MINIMAL = new OdbcAseSqlKeywords("MINIMAL");
        public readonly static OdbcAseSqlKeywords MOVE = new OdbcAseSqlKeywords("MOVE");
        public readonly static OdbcAseSqlKeywords MR = new OdbcAseSqlKeywords("_MR");
        public readonly static OdbcAseSqlKeywords NAMED = new OdbcAseSqlKeywords("NAMED");
        public readonly static OdbcAseSqlKeywords NE = new OdbcAseSqlKeywords("_NE");
        public readonly static OdbcAseSqlKeywords NEVER_REP = new OdbcAseSqlKeywords("NEVER_REP");
        public readonly static OdbcAseSqlKeywords NEW = new OdbcAseSqlKeywords("NEW");
        public readonly static OdbcAseSqlKeywords NO_PASSWORD = new OdbcAseSqlKeywords("NO_PASSWORD");
        public readonly static OdbcAseSqlKeywords NOTREP = new OdbcAseSqlKeywords("NOTREP");
        public readonly static OdbcAseSqlKeywords NOWAIT = new OdbcAseSqlKeywords("NOWAIT");
        public readonly static OdbcAseSqlKeywords NPW = new OdbcAseSqlKeywords("NPW");
        public readonly static OdbcAseSqlKeywords NR = new OdbcAseSqlKeywords("_NR");
        public readonly static OdbcAseSqlKeywords NULLABLE = new OdbcAseSqlKeywords("NULLABLE");
        public readonly static OdbcAseSqlKeywords OFFSET = new OdbcAseSqlKeywords("OFFSET");
        public readonly static OdbcAseSqlKeywords OPEN_XACT = new OdbcAseSqlKeywords("OPEN_XACT");
        public readonly static OdbcAseSqlKeywords OS = new OdbcAseSqlKeywords("_OS");
        public readonly static OdbcAseSqlKeywords OSID = new OdbcAseSqlKeywords("OSID");
        public readonly static OdbcAseSqlKeywords OVERWRITE = new OdbcAseSqlKeywords("OVERWRITE");
        public readonly static OdbcAseSqlKeywords OWNER = new OdbcAseSqlKeywords("OWNER");
        public readonly static OdbcAseSqlKeywords PARAMETERS = new OdbcAseSqlKeywords("PARAMETERS");
        public readonly static OdbcAseSqlKeywords PARENT = new OdbcAseSqlKeywords("PARENT");
        public readonly static OdbcAseSqlKeywords PARTIALUPD = new OdbcAseSqlKeywords("PARTIALUPD");
        public readonly static OdbcAseSqlKeywords PARTITION = new OdbcAseSqlKeywords("PARTITION");
        public readonly static OdbcAseSqlKeywords PASSTHRU = new OdbcAseSqlKeywords("PASSTHRU");
        public readonly static OdbcAseSqlKeywords PASSWORD = new OdbcAseSqlKeywords("PASSWORD");
        public readonly static OdbcAseSqlKeywords PROCEDURES = new OdbcAseSqlKeywords("PROCEDURES");
        public readonly static OdbcAseSqlKeywords PROFILE = new OdbcAseSqlKeywords("PROFILE");
        public readonly static OdbcAseSqlKeywords PU = new OdbcAseSqlKeywords("_PU");
        public readonly static OdbcAseSqlKeywords PUBLICATION = new OdbcAseSqlKeywords("PUBLICATION");
        public readonly static OdbcAseSqlKeywords PURGE = new OdbcAseSqlKeywords("PURGE");
        public readonly static OdbcAseSqlKeywords QUEUE = new OdbcAseSqlKeywords("QUEUE");
        public readonly static OdbcAseSqlKeywords QUEUES = new OdbcAseSqlKeywords("QUEUES");
        public readonly static OdbcAseSqlKeywords QUOTED = new OdbcAseSqlKeywords("QUOTED");
        public readonly static OdbcAseSqlKeywords RAR = new OdbcAseSqlKeywords("_RAR");
        public readonly static OdbcAseSqlKeywords REBUILD = new OdbcAseSqlKeywords("REBUILD");
        public readonly static OdbcAseSqlKeywords RECONFIGURE = new OdbcAseSqlKeywords("RECONFIGURE");
        public readonly static OdbcAseSqlKeywords RECOVER = new OdbcAseSqlKeywords("RECOVER");
        public readonly static OdbcAseSqlKeywords REJECT = new OdbcAseSqlKeywords("REJECT");
        public readonly static OdbcAseSqlKeywords REMOVE = new OdbcAseSqlKeywords("REMOVE");
        public readonly static OdbcAseSqlKeywords RENAME_PHYSTABLE_NAME = new OdbcAseSqlKeywords("_RENAME_PHYSTABLE_NAME");
        public readonly static OdbcAseSqlKeywords REORDER_COLUMNS = new OdbcAseSqlKeywords("_REORDER_COLUMNS");
        public readonly static OdbcAseSqlKeywords REPFUNC = new OdbcAseSqlKeywords("REPFUNC");
        public readonly static OdbcAseSqlKeywords REPLAY = new OdbcAseSqlKeywords("REPLAY");
        /// <summary>
        /// The underscore form here and REPLICATE_IF_CHANGED two lines below are distinct keys, so
        /// a caller holding one spelling will not get the instance for the other.
        /// </summary>
        public readonly static OdbcAseSqlKeywords REP_IF_CHANGED = new OdbcAseSqlKeywords("_REP_IF_CHANGED");
        public readonly static OdbcAseSqlKeywords REPLICATE = new OdbcAseSqlKeywords("REPLICATE");
        public readonly static OdbcAseSqlKeywords REPLICATE_IF_CHANGED = new OdbcAseSqlKeywords("REPLICATE_IF_CHANGED");
        public readonly static OdbcAseSqlKeywords REPLICATION = new OdbcAseSqlKeywords("REPLICATION");
        public readonly static OdbcAseSqlKeywords REQUEST = new OdbcAseSqlKeywords("REQUEST");
        public readonly static OdbcAseSqlKeywords RESETQ = new OdbcAseSqlKeywords("_RESETQ");
        public readonly static OdbcAseSqlKeywords RESETQUEUE = new OdbcAseSqlKeywords("_RESETQUEUE");
        /// <summary>
        /// The field name RESETQUEUE is already used for the "_RESETQUEUE" key above, so the plain
        /// key lives under RESETQUEUE1: Parse("resetqueue") returns RESETQUEUE1,
        /// Parse("_RESETQUEUE") returns RESETQUEUE, and Parse("_RESETQ") returns RESETQ.
        /// </summary>
        public readonly static OdbcAseSqlKeywords RESETQUEUE1 = new OdbcAseSqlKeywords("RESETQUEUE");
        public readonly static OdbcAseSqlKeywords RESUME = new OdbcAseSqlKeywords("RESUME");
        public readonly static OdbcAseSqlKeywords RESYNC = new OdbcAseSqlKeywords("RESYNC");
        public readonly static OdbcAseSqlKeywords RETRY = new OdbcAseSqlKeywords("RETRY");
        public readonly static OdbcAseSqlKeywords RC = new OdbcAseSqlKeywords("_RC");
        public readonly static OdbcAseSqlKeywords RF = new OdbcAseSqlKeywords("_RF");
        public readonly static OdbcAseSqlKeywords RT = new OdbcAseSqlKeywords("_RT");
        public readonly static OdbcAseSqlKeywords ROC = new OdbcAseSqlKeywords("_ROC");
        public readonly static OdbcAseSqlKeywords ROUTE = new OdbcAseSqlKeywords("ROUTE");
        public readonly static OdbcAseSqlKeywords ROW = new OdbcAseSqlKeywords("ROW");
        public readonly static OdbcAseSqlKeywords RPC = new OdbcAseSqlKeywords("RPC");
        public readonly static OdbcAseSqlKeywords RPN = new OdbcAseSqlKeywords("_RPN");
        public readonly static OdbcAseSqlKeywords RS_ALTERREPDEF = new OdbcAseSqlKeywords("_RS_ALTERREPDEF");
        public readonly static OdbcAseSqlKeywords RS_RCL = new OdbcAseSqlKeywords("_RS_RCL");
        /// <summary>
        /// This entry has no leading underscore, so Parse("rs_ticket") matches it, while
        /// "_RS_TICKET" would not; by contrast RS_ALTERREPDEF and RS_RCL above are only reachable
        /// with the underscore.
        /// </summary>
        public readonly static OdbcAseSqlKeywords RS_TICKET = new OdbcAseSqlKeywords("RS_TICKET");
        public readonly static OdbcAseSqlKeywords RSC = new OdbcAseSqlKeywords("_RSC");
        public readonly static OdbcAseSqlKeywords RSRPC = new OdbcAseSqlKeywords("RSRPC");
        public readonly static OdbcAseSqlKeywords SCAN = new OdbcAseSqlKeywords("SCAN");
        public readonly static OdbcAseSqlKeywords SCHEDULE = new OdbcAseSqlKeywords("SCHEDULE");
        public readonly static OdbcAseSqlKeywords SEARCHABLE = new OdbcAseSqlKeywords("SEARCHABLE");
        public readonly static OdbcAseSqlKeywords SEGMENT = new OdbcAseSqlKeywords("SEGMENT");
        public readonly static OdbcAseSqlKeywords SEND = new OdbcAseSqlKeywords("SEND");
        public readonly static OdbcAseSqlKeywords SENDALLXACTS = new OdbcAseSqlKeywords("SENDALLXACTS");
        public readonly static OdbcAseSqlKeywords SEQ = new OdbcAseSqlKeywords("SEQ");
        public readonly static OdbcAseSqlKeywords SERVER = new OdbcAseSqlKeywords("SERVER");
        public readonly static OdbcAseSqlKeywords SHUTDOWN = new OdbcAseSqlKeywords("SHUTDOWN");
        public readonly static OdbcAseSqlKeywords SITE = new OdbcAseSqlKeywords("SITE");
        public readonly static OdbcAseSqlKeywords SKIP = new OdbcAseSqlKeywords("SKIP");
        public readonly static OdbcAseSqlKeywords SOURCE = new OdbcAseSqlKeywords("SOURCE");
        public readonly static OdbcAseSqlKeywords SQL = new OdbcAseSqlKeywords("SQL");
        public readonly static OdbcAseSqlKeywords SQLDDL = new OdbcAseSqlKeywords("SQLDDL");
        public readonly static OdbcAseSqlKeywords SQLDML = new OdbcAseSqlKeywords("SQLDML");
        public readonly static OdbcAseSqlKeywords ST = new OdbcAseSqlKeywords("_ST");
        public readonly static OdbcAseSqlKeywords STANDBY = new OdbcAseSqlKeywords("STANDBY");
        public readonly static OdbcAseSqlKeywords STARTING = new OdbcAseSqlKeywords("STARTING");
        public readonly static OdbcAseSqlKeywords STATUS = new OdbcAseSqlKeywords("STATUS");
        public readonly static OdbcAseSqlKeywords STDB = new OdbcAseSqlKeywords("STDB");
        public readonly static OdbcAseSqlKeywords STRING = new OdbcAseSqlKeywords("STRING");
        public readonly static OdbcAseSqlKeywords SUBSCRIBE = new OdbcAseSqlKeywords("SUBSCRIBE");
        public readonly static OdbcAseSqlKeywords SUBSCRIPTION = new OdbcAseSqlKeywords("SUBSCRIPTION");
        public readonly static OdbcAseSqlKeywords SUSPEND = new OdbcAseSqlKeywords("SUSPEND");
        public readonly static OdbcAseSqlKeywords SUSPENSION = new OdbcAseSqlKeywords("SUSPENSION");
        public readonly static OdbcAseSqlKeywords SWITCH = new OdbcAseSqlKeywords("SWITCH");
        public readonly static OdbcAseSqlKeywords SYS_SP = new OdbcAseSqlKeywords("SYS_SP");
        public readonly static OdbcAseSqlKeywords SYSADMIN = new OdbcAseSqlKeywords("SYSADMIN");
        public readonly static OdbcAseSqlKeywords SYSTEM = new OdbcAseSqlKeywords("SYSTEM");
        public readonly static OdbcAseSqlKeywords TABLES = new OdbcAseSqlKeywords("TABLES");
        public readonly static OdbcAseSqlKeywords TEMPLATE = new OdbcAseSqlKeywords("TEMPLATE");
        public readonly static OdbcAseSqlKeywords TEXTCOL = new OdbcAseSqlKeywords("TEXTCOL");
        public readonly static OdbcAseSqlKeywords TEXTLEN = new OdbcAseSqlKeywords("TEXTLEN");
        public readonly static OdbcAseSqlKeywords TL = new OdbcAseSqlKeywords("_TL");
        public readonly static OdbcAseSqlKeywords TN = new OdbcAseSqlKeywords("_TN");
        public readonly static OdbcAseSqlKeywords TOP = new OdbcAseSqlKeywords("TOP");
        public readonly static OdbcAseSqlKeywords TPINIT = new OdbcAseSqlKeywords("TPINIT");
        public readonly static OdbcAseSqlKeywords TPNULL = new OdbcAseSqlKeywords("TPNULL");
        public readonly static OdbcAseSqlKeywords TR = new OdbcAseSqlKeywords("_TR");
        public readonly static OdbcAseSqlKeywords TRACE = new OdbcAseSqlKeywords("TRACE");
        public readonly static OdbcAseSqlKeywords TRAN = new OdbcAseSqlKeywords("TRAN");
        public readonly static OdbcAseSqlKeywords TRANSACTIONS = new OdbcAseSqlKeywords("TRANSACTIONS");
        public readonly static OdbcAseSqlKeywords TRANSFER = new OdbcAseSqlKeywords("TRANSFER");
        public readonly static OdbcAseSqlKeywords TRUNCATE = new OdbcAseSqlKeywords("TRUNCATE");
        public readonly static OdbcAseSqlKeywords TRUNCATION = new OdbcAseSqlKeywords("TRUNCATION");
        public readonly static OdbcAseSqlKeywords TWOSAVE = new OdbcAseSqlKeywords("TWOSAVE");
        public readonly static OdbcAseSqlKeywords UP = new OdbcAseSqlKeywords("_UP");
        public readonly static OdbcAseSqlKeywords UNSIGNED = new OdbcAseSqlKeywords("UNSIGNED");
        public readonly static OdbcAseSqlKeywords USE = new OdbcAseSqlKeywords("USE");
        public readonly static OdbcAseSqlKeywords USERNAME = new OdbcAseSqlKeywords("USERNAME");
        public readonly static OdbcAseSqlKeywords VALIDATE = new OdbcAseSqlKeywords("VALIDATE");
        public readonly static OdbcAseSqlKeywords VERIFY = new OdbcAseSqlKeywords("VERIFY");
        public readonly static OdbcAseSqlKeywords VERIFY_REPSERVER_CMD = new OdbcAseSqlKeywords("VERIFY_REPSERVER_CMD");
        public readonly static OdbcAseSqlKeywords VERS = new OdbcAseSqlKeywords("VERS");
        public readonly static OdbcAseSqlKeywords WAIT = new OdbcAseSqlKeywords("WAIT");
        public readonly static OdbcAseSqlKeywords WARMSTDB = new OdbcAseSqlKeywords("WARMSTDB");
        public readonly static OdbcAseSqlKeywords WH = new OdbcAseSqlKeywords("_WH");
        public readonly static OdbcAseSqlKeywords WITHOUT = new OdbcAseSqlKeywords("WITHOUT");
        public readonly static OdbcAseSqlKeywords WO = new OdbcAseSqlKeywords("_WO");
        public readonly static OdbcAseSqlKeywords WRITETEXT = new OdbcAseSqlKeywords("WRITETEXT");
        public readonly static OdbcAseSqlKeywords YD = new OdbcAseSqlKeywords("_YD");
        public readonly static OdbcAseSqlKeywords YIELDING = new OdbcAseSqlKeywords("YIELDING");
        public readonly static OdbcAseSqlKeywords ZL = new OdbcAseSqlKeywords("_ZL");
        /// <summary>
        /// ZEROLEN is the last instance built during type initialization; after it, the table holds
        /// the inherited names plus every name above that was not already present, and it changes
        /// afterwards only through further Register calls.
        /// </summary>
        public readonly static OdbcAseSqlKeywords ZEROLEN = new OdbcAseSqlKeywords("ZEROLEN");

        /// <summary>
        /// Protected, so instances come only from the static fields here or from derived types; the
        /// name is handed to the base constructor unchanged, and no uppercasing or trimming happens
        /// here.
        /// </summary>
        protected OdbcAseSqlKeywords(string name) : base(name) { }

        /// <summary>
        /// Maps a name to this instance in the shared table only the first time the name is seen
        /// and never replaces an entry. For example, if an instance registers "abort" and a second
        /// one later registers "ABORT", the table keeps the first, while the second still records
        /// "ABORT" as its own name.
        /// </summary>
        protected override void Register(string name)
        {
            // The check uses the table's case-insensitive comparer, so it also catches names that
            // differ only in case; skipping Add when the key exists avoids the ArgumentException
            // that Dictionary.Add throws on a duplicate key. A null name makes ContainsKey throw
            // ArgumentNullException.
            if(!_sqlmembers.ContainsKey(name))
            {
                _sqlmembers.Add(name, this);
            }
            // Assigned whether or not the insert happened, so the instance reports the name it was
            // created with even when the table maps that name to an earlier or inherited instance.
            _name = name;
        }
        
        /// <summary>
        /// True for any name in the table, inherited or registered here, in any letter case:
        /// IsKeyword("Holdlock") is true because HOLDLOCK registered "HOLDLOCK". A null value
        /// throws ArgumentNullException from ContainsKey instead of returning false.
        /// </summary>
        public static bool IsKeyword(string value)
        {
            return (_sqlmembers.ContainsKey(value));
        }
        
        /// <summary>
        /// Returns whatever instance the table holds for the name, which may be an inherited base
        /// instance rather than an OdbcAseSqlKeywords, so callers needing the derived type should
        /// check it. For example, Parse("yielding") returns the YIELDING field when no inherited
        /// key already had that name.
        /// </summary>
        public static SqlKeywords Parse(string value)
        {
            // Check-then-index does two hash lookups on the same key; both see the same entry as
            // long as nothing calls Register on another thread between them.
            if(_sqlmembers.ContainsKey(value))
            {
                return _sqlmembers[value];
            }
            // An unknown name yields SqlKeywords.NOTHING instead of an exception, so callers
            // should compare the result against NOTHING (or call IsKeyword first) to tell a miss
            // from a hit.
            return SqlKeywords.NOTHING;
        }
    }
}
