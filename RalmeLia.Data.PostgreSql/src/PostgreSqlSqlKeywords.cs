namespace RalmeLia.Data.PostgreSql
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// PostgreSQL's reserved words on top of the standard ones in SqlKeywords, e.g. LIMIT, OFFSET
    /// and RETURNING. Lookups ignore case.
    /// </summary>
    public class PostgreSqlSqlKeywords : SqlKeywords
    {
        /// <summary>
        /// Must stay above the keyword fields: it copies the standard keywords and each field below
        /// registers into it while the class initializes.
        /// </summary>
        private static readonly IDictionary<string, SqlKeywords> _sqlmembers = new Dictionary<string, SqlKeywords>(_members, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Each field registers its spelling while the class initializes. Adding a field here is
        /// enough for IsKeyword and Parse to accept the word.
        /// </summary>
        public static readonly PostgreSqlSqlKeywords ANALYSE = new("ANALYSE");
        public static readonly PostgreSqlSqlKeywords ANALYZE = new("ANALYZE");
        public static readonly PostgreSqlSqlKeywords ARRAY = new("ARRAY");
        public static readonly PostgreSqlSqlKeywords ASYMMETRIC = new("ASYMMETRIC");
        public static readonly PostgreSqlSqlKeywords BINARY = new("BINARY");
        public static readonly PostgreSqlSqlKeywords CONCURRENTLY = new("CONCURRENTLY");
        /// <summary>
        /// CURRENT_CATALOG and CURRENT_SCHEMA count as keywords. The procedure schema query writes
        /// them unquoted so that they act as expressions.
        /// </summary>
        public static readonly PostgreSqlSqlKeywords CURRENT_CATALOG = new("CURRENT_CATALOG");
        public static readonly PostgreSqlSqlKeywords CURRENT_ROLE = new("CURRENT_ROLE");
        public static readonly PostgreSqlSqlKeywords CURRENT_SCHEMA = new("CURRENT_SCHEMA");
        public static readonly PostgreSqlSqlKeywords DO = new("DO");
        public static readonly PostgreSqlSqlKeywords FREEZE = new("FREEZE");
        public static readonly PostgreSqlSqlKeywords ILIKE = new("ILIKE");
        public static readonly PostgreSqlSqlKeywords ISNULL = new("ISNULL");
        public static readonly PostgreSqlSqlKeywords LATERAL = new("LATERAL");
        public static readonly PostgreSqlSqlKeywords LIMIT = new("LIMIT");
        public static readonly PostgreSqlSqlKeywords LOCALTIME = new("LOCALTIME");
        public static readonly PostgreSqlSqlKeywords LOCALTIMESTAMP = new("LOCALTIMESTAMP");
        public static readonly PostgreSqlSqlKeywords NOTNULL = new("NOTNULL");
        public static readonly PostgreSqlSqlKeywords OFFSET = new("OFFSET");
        public static readonly PostgreSqlSqlKeywords OVER = new("OVER");
        public static readonly PostgreSqlSqlKeywords PARTITION = new("PARTITION");
        public static readonly PostgreSqlSqlKeywords PLACING = new("PLACING");
        public static readonly PostgreSqlSqlKeywords RETURNING = new("RETURNING");
        public static readonly PostgreSqlSqlKeywords SIMILAR = new("SIMILAR");
        public static readonly PostgreSqlSqlKeywords SYMMETRIC = new("SYMMETRIC");
        public static readonly PostgreSqlSqlKeywords TABLESAMPLE = new("TABLESAMPLE");
        public static readonly PostgreSqlSqlKeywords VARIADIC = new("VARIADIC");
        public static readonly PostgreSqlSqlKeywords VERBOSE = new("VERBOSE");
        public static readonly PostgreSqlSqlKeywords WINDOW = new("WINDOW");

        /// <summary>
        /// The constructor is protected, so new keywords come only from static fields here or from
        /// a subclass.
        /// </summary>
        protected PostgreSqlSqlKeywords(string name) : base(name)
        {
        }

        /// <summary>
        /// The first registration of a spelling wins.
        /// </summary>
        protected override void Register(string name)
        {
            if (!_sqlmembers.ContainsKey(name))
            {
                // The standard keywords are copied in before any field here registers. A spelling
                // already in the standard set therefore keeps the standard keyword.
                _sqlmembers.Add(name, this);
            }
            // _name is set either way, so a duplicate still writes its own text.
            _name = name;
        }

        public static bool IsKeyword(string value)
        {
            // Case is ignored, so "limit" and "LIMIT" both count.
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
