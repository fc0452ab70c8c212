/*
 * Property attribute locating an ink picture and its back image by table, columns and a key
 * clause. The base is given SaveStrategy.Ignore, and the constructor tokenizes the key clause once
 * so its parameters are ready in Parameters.
 */
using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DwInkPictureAttribute : PropertySaveAttribute
    {
        public DwInkPictureAttribute(string table, string column, string backImageColumn, string keyClause) : base(SaveStrategy.Ignore)
        {
            Table = table;
            Column = column;
            KeyClause = keyClause;
            BackImageColumn = backImageColumn;

            // Must run after KeyClause is assigned, because the tokenizer reads it.
            ParseKeyClauseParameter();
        }
        
        public string Table { get; }

        public string Column { get; }

        public string KeyClause { get; }

        public string BackImageColumn { get; }

        /// <summary>
        /// Parameters found in KeyClause by PbBlobSelectBuilderTokenizer.
        /// </summary>
        internal IReadOnlyList<string> Parameters { get; set; }

        private void ParseKeyClauseParameter()
        {
            var blobSelectBuilder = new PbBlobSelectBuilderTokenizer(KeyClause, new PbSelectSqlGenerationHelper());
            Parameters = blobSelectBuilder.Parameters;
        }
    }
}
