namespace RalmeLia.Data.MySql
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// MySQL's reserved words on top of the standard ones in SqlKeywords, e.g. LIMIT and OFFSET.
    /// Lookups ignore case.
    /// </summary>
    public class MySqlKeywords : SqlKeywords
    {
        /// <summary>
        /// Must stay above the keyword fields: it copies the standard keywords and each field below
        /// registers into it while the class initializes.
        /// </summary>
        private static readonly IDictionary<string, SqlKeywords> _sqlmembers = new Dictionary<string, SqlKeywords>(_members, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// These fields are created in text order, after _sqlmembers. A spelling already copied
        /// from the standard keywords keeps its standard entry, because Register adds only names
        /// that are not yet present.
        /// </summary>
        public static readonly MySqlKeywords ACCESSIBLE = new("ACCESSIBLE");
        public static readonly MySqlKeywords ANALYZE = new("ANALYZE");
        public static readonly MySqlKeywords AUTO_INCREMENT = new("AUTO_INCREMENT");
        public static readonly MySqlKeywords CHANGE = new("CHANGE");
        public static readonly MySqlKeywords DATABASE = new("DATABASE");
        public static readonly MySqlKeywords DATABASES = new("DATABASES");
        public static readonly MySqlKeywords DAY_HOUR = new("DAY_HOUR");
        public static readonly MySqlKeywords DAY_MICROSECOND = new("DAY_MICROSECOND");
        public static readonly MySqlKeywords DAY_MINUTE = new("DAY_MINUTE");
        public static readonly MySqlKeywords DAY_SECOND = new("DAY_SECOND");
        public static readonly MySqlKeywords DELAYED = new("DELAYED");
        public static readonly MySqlKeywords DISTINCTROW = new("DISTINCTROW");
        public static readonly MySqlKeywords DIV = new("DIV");
        public static readonly MySqlKeywords DUAL = new("DUAL");
        public static readonly MySqlKeywords ELSEIF = new("ELSEIF");
        public static readonly MySqlKeywords ENCLOSED = new("ENCLOSED");
        public static readonly MySqlKeywords ESCAPED = new("ESCAPED");
        public static readonly MySqlKeywords EXPLAIN = new("EXPLAIN");
        public static readonly MySqlKeywords FULLTEXT = new("FULLTEXT");
        public static readonly MySqlKeywords HIGH_PRIORITY = new("HIGH_PRIORITY");
        public static readonly MySqlKeywords HOUR_MICROSECOND = new("HOUR_MICROSECOND");
        public static readonly MySqlKeywords HOUR_MINUTE = new("HOUR_MINUTE");
        public static readonly MySqlKeywords HOUR_SECOND = new("HOUR_SECOND");
        public static readonly MySqlKeywords IF = new("IF");
        public static readonly MySqlKeywords IGNORE = new("IGNORE");
        public static readonly MySqlKeywords INFILE = new("INFILE");
        public static readonly MySqlKeywords KEYS = new("KEYS");
        public static readonly MySqlKeywords KILL = new("KILL");
        /// <summary>
        /// LIMIT and OFFSET are the tokens the MySQL select generator writes for Take and Skip.
        /// </summary>
        public static readonly MySqlKeywords LIMIT = new("LIMIT");
        public static readonly MySqlKeywords LINEAR = new("LINEAR");
        public static readonly MySqlKeywords LINES = new("LINES");
        public static readonly MySqlKeywords LOAD = new("LOAD");
        public static readonly MySqlKeywords LOCK = new("LOCK");
        public static readonly MySqlKeywords LOW_PRIORITY = new("LOW_PRIORITY");
        public static readonly MySqlKeywords MINUTE_MICROSECOND = new("MINUTE_MICROSECOND");
        public static readonly MySqlKeywords MINUTE_SECOND = new("MINUTE_SECOND");
        public static readonly MySqlKeywords MOD = new("MOD");
        public static readonly MySqlKeywords OFFSET = new("OFFSET");
        public static readonly MySqlKeywords OPTIMIZE = new("OPTIMIZE");
        public static readonly MySqlKeywords OPTIONALLY = new("OPTIONALLY");
        public static readonly MySqlKeywords OUTFILE = new("OUTFILE");
        public static readonly MySqlKeywords PURGE = new("PURGE");
        public static readonly MySqlKeywords REGEXP = new("REGEXP");
        public static readonly MySqlKeywords RENAME = new("RENAME");
        public static readonly MySqlKeywords REPLACE = new("REPLACE");
        public static readonly MySqlKeywords REQUIRE = new("REQUIRE");
        public static readonly MySqlKeywords RLIKE = new("RLIKE");
        public static readonly MySqlKeywords SCHEMAS = new("SCHEMAS");
        public static readonly MySqlKeywords SEPARATOR = new("SEPARATOR");
        public static readonly MySqlKeywords SHOW = new("SHOW");
        public static readonly MySqlKeywords SPATIAL = new("SPATIAL");
        public static readonly MySqlKeywords SQL_BIG_RESULT = new("SQL_BIG_RESULT");
        public static readonly MySqlKeywords SQL_CALC_FOUND_ROWS = new("SQL_CALC_FOUND_ROWS");
        public static readonly MySqlKeywords SQL_SMALL_RESULT = new("SQL_SMALL_RESULT");
        public static readonly MySqlKeywords STARTING = new("STARTING");
        public static readonly MySqlKeywords STRAIGHT_JOIN = new("STRAIGHT_JOIN");
        public static readonly MySqlKeywords TERMINATED = new("TERMINATED");
        public static readonly MySqlKeywords TINYINT = new("TINYINT");
        public static readonly MySqlKeywords UNLOCK = new("UNLOCK");
        public static readonly MySqlKeywords UNSIGNED = new("UNSIGNED");
        public static readonly MySqlKeywords USE = new("USE");
        public static readonly MySqlKeywords UTC_DATE = new("UTC_DATE");
        public static readonly MySqlKeywords UTC_TIME = new("UTC_TIME");
        public static readonly MySqlKeywords UTC_TIMESTAMP = new("UTC_TIMESTAMP");
        public static readonly MySqlKeywords XOR = new("XOR");
        public static readonly MySqlKeywords YEAR_MONTH = new("YEAR_MONTH");
        public static readonly MySqlKeywords ZEROFILL = new("ZEROFILL");

        /// <summary>
        /// The constructor is protected, so instances come only from the fields here or from
        /// subclasses.
        /// </summary>
        protected MySqlKeywords(string name) : base(name)
        {
        }

        /// <summary>
        /// The first registration of a spelling wins.
        /// </summary>
        protected override void Register(string name)
        {
            // ContainsKey uses the case-insensitive comparer, so an existing "LIMIT" entry also
            // blocks a later "limit".
            if (!_sqlmembers.ContainsKey(name))
            {
                _sqlmembers.Add(name, this);
            }
            // _name is set even when the spelling is already taken. The instance keeps its own
            // name while lookups return the first owner.
            _name = name;
        }

        /// <summary>
        /// Covers the standard keywords copied at initialization as well as the MySQL ones,
        /// ignoring case. A null value makes the dictionary throw ArgumentNullException.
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
            // Matching ignores case, so "limit" returns the LIMIT instance.
            if (_sqlmembers.ContainsKey(value))
            {
                return _sqlmembers[value];
            }
            return NOTHING;
        }
    }
}
