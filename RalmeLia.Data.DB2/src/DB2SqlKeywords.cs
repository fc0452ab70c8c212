namespace RalmeLia.Data.DB2
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// DB2's reserved words on top of the standard ones in SqlKeywords, e.g. LIMIT and OFFSET. Lookups ignore case.
    /// </summary>
    public class DB2SqlKeywords : SqlKeywords
    {
        /// <summary>
        /// Must stay above the keyword fields: it copies the standard keywords and each field below
        /// registers into it while the class initializes.
        /// </summary>
        private static readonly IDictionary<string, SqlKeywords> _sqlmembers = new Dictionary<string, SqlKeywords>(_members, StringComparer.OrdinalIgnoreCase);

        public static readonly DB2SqlKeywords LIMIT = new("LIMIT");
        public static readonly DB2SqlKeywords OFFSET = new("OFFSET");
        public static readonly DB2SqlKeywords OVER = new("OVER");
        public static readonly DB2SqlKeywords PARTITION = new("PARTITION");
        public static readonly DB2SqlKeywords ROW_NUMBER = new("ROW_NUMBER");
        public static readonly DB2SqlKeywords RETURNING = new("RETURNING");
        public static readonly DB2SqlKeywords FINAL = new("FINAL");
        public static readonly DB2SqlKeywords OLD = new("OLD");
        public static readonly DB2SqlKeywords NEW_TABLE = new("NEW_TABLE");
        public static readonly DB2SqlKeywords OLD_TABLE = new("OLD_TABLE");
        public static readonly DB2SqlKeywords SEQUENCE = new("SEQUENCE");
        public static readonly DB2SqlKeywords NEXTVAL = new("NEXTVAL");
        public static readonly DB2SqlKeywords PREVVAL = new("PREVVAL");
        public static readonly DB2SqlKeywords LOCATE_IN_STRING = new("LOCATE_IN_STRING");
        public static readonly DB2SqlKeywords WITHOUT = new("WITHOUT");

        protected DB2SqlKeywords(string name) : base(name)
        {
        }

        /// <summary>
        /// The first registration of a spelling wins.
        /// </summary>
        protected override void Register(string name)
        {
            if (!_sqlmembers.ContainsKey(name))
            {
                _sqlmembers.Add(name, this);
            }
            _name = name;
        }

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
