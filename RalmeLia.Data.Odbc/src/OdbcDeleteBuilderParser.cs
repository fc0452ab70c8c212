/*
 * Turns the table elements of a DELETE build statement into SQL tokens, and tokenizes raw text
 * with the ODBC tokenizer that the factory supplies. When a named table has no schema, it looks
 * for an element with the same ElementName, ignoring case, first among the statement's FROM tables
 * and then among its JOIN tables. If one is found, it uses that element's schema and table name. A
 * cross table gets a leading comma, a nested statement is wrapped in parentheses, and any alias
 * comes last.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcDeleteBuilderParser.
    /// </summary>
    internal partial class OdbcDeleteBuilderParser : DeleteBuilderParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcDeleteBuilderParser class.
        /// </summary>
        public OdbcDeleteBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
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
            using (var tokenizer = ((IOdbcSqlStatementFactory)_factory).GetSqlTokenizer(rawString, _helper))
            {
                // ToList reads every token before the using block disposes the tokenizer, so
                // callers never enumerate a disposed tokenizer.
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
            
            // A cross table comes after an earlier table in a comma-separated list, so the
            // separating comma is emitted before its name.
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

                    // Example: the element has ElementName "t" and no schema, and FROM holds an
                    // element named "T" with Schema "dbo" and Table "Orders". The tokens are then
                    // dbo, a period and Orders.
                    this.GetTableInfo(statement, table, out schemaToken, out tableToken);
                    
                    // If no schema is found anywhere, only the bare table identifier is emitted,
                    // with no leading period.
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
                    // The nested statement becomes a single token between the parentheses.
                    tokens.Add(this.ParseStatement(table.Statement));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                    break;
            }

            if (!string.IsNullOrWhiteSpace(table.Alias))
            {
                // ParseTableAlias appends the alias tokens to this same list, after the table
                // tokens.
                this.ParseTableAlias(tokens, table.Alias);
            }
            
            return tokens;
        }
        
        private void GetTableInfo(SqlBuildStatement statement, TableElement table, out string schema, out string tableName)
        {
            // The element's own values are the defaults; they stay when a schema is already set or
            // no match is found.
            schema = table.Schema;
            tableName = table.Table;

            if (string.IsNullOrWhiteSpace(table.Schema))
            {
                // Reached only for a plain table name without a schema; any other statement kind
                // makes this cast throw.
                var deleteStatement = (DeleteBuildStatement)statement;
                
                // A FROM match whose schema is blank still replaces tableName, and the JOIN search
                // can then replace both values again.
                this.FindTableInFrom(deleteStatement.From, table, ref schema, ref tableName);
                if (string.IsNullOrWhiteSpace(schema))
                {
                    this.FindTableInJoin(deleteStatement.Join, table, ref schema, ref tableName);
                }
            }
        }
        
        private void FindTableInFrom(SqlBuildClause clause, TableElement table, ref string schema, ref string tableName)
        {
            // The && order means the TableElement cast runs only after the name and Table type
            // both match. The first match ends the loop, so later duplicates are ignored.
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
            // Same rules as the FROM search, except that the element's type must be Join.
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
