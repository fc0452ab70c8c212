/*
 * Property attribute storing data in a blob column located by table, column and key clause, with a
 * DwFileType. The base is given SaveStrategy.Ignore, and the constructor tokenizes the key clause
 * once so its parameters are ready in Parameters.
 */
using System.Collections.Generic;
using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DwTableBlobAttribute : PropertySaveAttribute
    {
        public DwTableBlobAttribute(string table, string column, string keyClause, DwFileType fileType) : base(SaveStrategy.Ignore)
        {
            Table = table;
            Column = column;
            KeyClause = keyClause;
            FileType = fileType;
            
            // Must run after KeyClause is assigned, because the tokenizer reads it.
            ParseKeyClauseParameter();
        }
        
        public string Table { get; }

        public string Column { get; }

        public string KeyClause { get; }

        public DwFileType FileType { get; }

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
