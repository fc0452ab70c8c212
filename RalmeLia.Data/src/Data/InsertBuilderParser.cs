/*
 * Converts an insert build statement into a SQL insert statement. Its Into list holds column names
 * and its Values list holds the matching value tokens at the same positions. Parameters are parsed
 * first, then the target table, which must parse or an InvalidCastException is thrown. Each
 * column's value is emitted according to its value kind.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal abstract class InsertBuilderParser : SqlBuilderParser
    {
        public InsertBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
 
        }
        public override SqlStatement Parse(SqlBuildStatement statement)
        {
            SqlInsertStatement sqlInsertStatement = new SqlInsertStatement();
            InsertBuildStatement insertStatement = (InsertBuildStatement)statement;
            // 添加参数要在解析条件前解析，因为生存的参数名可能会不一样
            this.ParseBuildParameters(insertStatement);
            if (!this.ParseClause(insertStatement, sqlInsertStatement.Table, insertStatement.Table, SqlWhitespaceToken.Whitespace))
            {
                throw new InvalidCastException("Missing insert table.");
            }
            // k indexes the whole Columns list, so the comma check below can tell whether more
            // entries follow the current one.
            for (int k = 0; k < insertStatement.Columns.Count; k++)
            {
                // Elements that are not a ColumnElement add nothing to either list.
                ColumnElement columnElement = insertStatement.Columns[k] as ColumnElement;
                if (columnElement != null)
                {
                    sqlInsertStatement.Into.Add(new SqlIdentifierToken(columnElement.ColumnName));
                    // Clause and Statement values are wrapped in parentheses. A clause is raw SQL
                    // text turned into tokens by ParseRawString, and a statement is a nested build
                    // statement parsed recursively through ParseStatement.
                    switch (columnElement.ValueType)
                    {
                        case SqlRightType.Clause:
                            sqlInsertStatement.Values.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                            sqlInsertStatement.Values.AddRange(this.ParseRawString(insertStatement, (string)columnElement.Value));
                            sqlInsertStatement.Values.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                            break;
                        // The parameter token is built from the parameter's Name, not from its
                        // generated ParameterName.
                        case SqlRightType.Parameter:
                            ISqlBuilderParameter parameter = (ISqlBuilderParameter)columnElement.Value;
                            sqlInsertStatement.Values.Add(new SqlParameterToken(parameter.Name));
                            break;
                        case SqlRightType.Value:
                            // A plain value becomes a value token wrapping the object as given.
                            sqlInsertStatement.Values.Add(new SqlValueToken(columnElement.Value));
                            break;
                        case SqlRightType.Statement:
                            sqlInsertStatement.Values.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                            sqlInsertStatement.Values.Add(this.ParseStatement((SqlBuildStatement)columnElement.Value));
                            sqlInsertStatement.Values.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                            break;
                    }
                    // Commas go into both lists together, keeping names and values aligned, and
                    // are left out after the last entry. For three columns, commas follow k = 0
                    // and k = 1 only.
                    if (k < insertStatement.Columns.Count - 1)
                    {
                        sqlInsertStatement.Into.Add(new SqlCharacterToken(SqlCharacters.Comma));
                        sqlInsertStatement.Values.Add(new SqlCharacterToken(SqlCharacters.Comma));
                    }
                }
            }
            return sqlInsertStatement;
        }
    }
}
