/*
 * Turns the table elements of an UPDATE build statement into SQL tokens, and tokenizes raw text
 * through the factory's ODBC tokenizer. A table name without a schema is resolved against an
 * element with the same ElementName, ignoring case, found first in the statement's FROM tables and
 * then in its JOIN tables; that element's schema and table name are used instead. Cross tables get
 * a leading comma, nested statements are wrapped in parentheses, and the alias comes last.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcUpdateBuilderParser.
    /// </summary>
    internal partial class OdbcUpdateBuilderParser : UpdateBuilderParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcUpdateBuilderParser class.
        /// </summary>
        public OdbcUpdateBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {            
        }
        
        /// <summary>
        /// ParseTokens.
        /// </summary>
        /// <param name="rawString">rawString.</param>
        /// <returns>Parsed raw string.</returns>
        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            // The factory must implement IOdbcSqlStatementFactory; otherwise this cast throws
            // InvalidCastException.
            using (var tokenizer = ((IOdbcSqlStatementFactory)this._factory).GetSqlTokenizer(rawString, this._helper))
            {
                // The token list is fully built before disposal, so the returned sequence does not
                // depend on the tokenizer staying open.
                return tokenizer.ToList();
            }
        }
        
        /// <summary>
        /// Parse Table Element.
        /// </summary>
        /// <param name="table">Table.</param>
        /// <param name="statement">Build statement.</param>
        /// <returns>Table element parsed string.</returns>
        protected override IEnumerable<SqlToken> ParseTableElement(SqlBuildStatement statement, TableElement table)
        {
            var tokens = new List<SqlToken>();
            
            // A comma is emitted first so that this table joins the preceding one as a
            // comma-separated cross table.
            if (table.IsCross)
            {
                tokens.Add(new SqlCharacterToken(SqlCharacters.Comma));
            }
                
            switch (table.TableType)
            {
                case SqlTableType.Clause:
                    tokens.AddRange(this.ParseRawString(statement, table.Table));
                    break;
                
                case SqlTableType.TableName:
                {
                    string schemaToken = null;
                    string tableToken = null;

                    // Example: the element has ElementName "u" and no schema, and a JOIN element
                    // named "U" has Schema "sales" and Table "Items" while FROM has no match. The
                    // tokens are sales, a period and Items.
                    this.GetTableInfo(statement, table, out schemaToken, out tableToken);
                    
                    // A blank schema gives only the table identifier, so no stray period is
                    // emitted.
                    if (!string.IsNullOrWhiteSpace(schemaToken))
                    {
                        tokens.Add(new SqlIdentifierToken(schemaToken));
                        tokens.Add(new SqlCharacterToken(SqlCharacters.Period));
                    }

                    tokens.Add(new SqlIdentifierToken(tableToken));
                }
                    
                    break;
                    
                case SqlTableType.Statement:
                    tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                    // The nested statement is parsed into one token enclosed by the two
                    // parenthesis tokens.
                    tokens.Add(this.ParseStatement(table.Statement));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                    break;
            }

            if (!string.IsNullOrWhiteSpace(table.Alias))
            {
                // The alias tokens are added to the same list, after the table tokens.
                this.ParseTableAlias(tokens, table.Alias);
            }
            
            return tokens;
        }
        
        private void GetTableInfo(SqlBuildStatement statement, TableElement table, out string schema, out string tableName)
        {
            // These are the fallbacks, kept when the element already names a schema or no FROM or
            // JOIN element matches.
            schema = table.Schema;
            tableName = table.Table;

            if (string.IsNullOrWhiteSpace(table.Schema))
            {
                // Only plain table names with no schema reach this cast, and they require an
                // UpdateBuildStatement.
                var updateStatement = (UpdateBuildStatement)statement;
                
                // JOIN is searched only when FROM yields no non-blank schema. A FROM match with a
                // blank schema has still replaced tableName by then.
                this.FindTableInFrom(updateStatement.From, table, ref schema, ref tableName);
                if (string.IsNullOrWhiteSpace(schema))
                {
                    this.FindTableInJoin(updateStatement.Join, table, ref schema, ref tableName);
                }
            }
        }
        
        private void FindTableInFrom(SqlBuildClause clause, TableElement table, ref string schema, ref string tableName)
        {
            // Short-circuit evaluation means the TableElement cast happens only after the name and
            // the Table type match. The first match wins.
            foreach (SqlElement element in clause)
            {
                if (table.ElementName.Equals(element.ElementName, StringComparison.OrdinalIgnoreCase) && 
                    element.ElementType == SqlElementType.Table && 
                    ((TableElement)element).TableType == SqlTableType.TableName)
                {
                    schema = ((TableElement)element).Schema;
                    tableName = ((TableElement)element).Table;
                    break;
                }
            }
        }

        /// <summary>
        /// Like FindTableInFrom, over the JOIN tables.
        /// </summary>
        private void FindTableInJoin(SqlBuildClause clause, TableElement table, ref string schema, ref string tableName)
        {
            // Mirrors the FROM search but accepts only elements whose type is Join; the first
            // match ends the loop.
            foreach (SqlElement element in clause)
            {
                if (table.ElementName.Equals(element.ElementName, StringComparison.OrdinalIgnoreCase) &&
                    element.ElementType == SqlElementType.Join &&
                    ((TableElement)element).TableType == SqlTableType.TableName)
                {
                    schema = ((TableElement)element).Schema;
                    tableName = ((TableElement)element).Table;
                    break;
                }
            }
        }
    }
}
