/*
 * Converts a select build statement into a SQL select statement. It copies the take, skip and
 * distinct settings, then parses each clause in query order. Select, group by and order by items
 * are separated by commas, and from, where and having parts by whitespace. The select and from
 * clauses are required and throw InvalidCastException when they fail to parse. Union members are
 * parsed last and appended with their union type.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace RalmeLia.Data
{
    internal abstract class QueryBuilderParser : SqlBuilderParser
    {
        public QueryBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {

        }

        public override SqlStatement Parse(SqlBuildStatement statement)
        {
            SqlSelectStatement selectSatement;
            SelectBuildStatement selectBuildStatament = (SelectBuildStatement)statement;

            // 创建当前的Sql语句
            selectSatement = new SqlSelectStatement(selectBuildStatament.IgnoreDelimitIdentifier);
            
            // Take, Skip and the distinct flag are copied unchanged before any clause is parsed.
            selectSatement.Take = selectBuildStatament.Take;
            selectSatement.Skip = selectBuildStatament.Skip;
            selectSatement.IsDistinst = selectBuildStatament.IsDistinct;
            // 添加参数要在解析条件前解析，因为生存的参数名可能会不一样
            ParseBuildParameters(selectBuildStatament);
            if (!this.ParseClause(selectBuildStatament, selectSatement.Select, selectBuildStatament.Select, new SqlCharacterToken(SqlCharacters.Comma)))
            {
                throw new InvalidCastException("Failed to parse the select column query expression.");
            }
            if (!this.ParseClause(selectBuildStatament, selectSatement.From, selectBuildStatament.From, SqlWhitespaceToken.Whitespace))
            {
                throw new InvalidCastException("Failed to parse the from clause expression.");
            }
            this.ParseClause(selectBuildStatament, selectSatement.Where, selectBuildStatament.Where, SqlWhitespaceToken.Whitespace);
            this.ParseClause(selectBuildStatament, selectSatement.GroupBy, selectBuildStatament.GroupBy, new SqlCharacterToken(SqlCharacters.Comma));
            this.ParseClause(selectBuildStatament, selectSatement.Having, selectBuildStatament.Having, SqlWhitespaceToken.Whitespace);
            this.ParseClause(selectBuildStatament, selectSatement.OrderBy, selectBuildStatament.OrderBy, new SqlCharacterToken(SqlCharacters.Comma));
            this.ParseUnions(selectBuildStatament, selectSatement.Unions, selectBuildStatament.Unions);
            return selectSatement;
        }

        /// <summary>
        /// Returns false when the list is empty and true otherwise. Every element must be a
        /// UnionElement, since the foreach casts each item. A raw select statement first receives
        /// the outer statement's parameters, so it carries them into its own parse. A select build
        /// statement is parsed as is, and any other kind throws NotSupportedException naming its
        /// statement type.
        /// </summary>
        protected virtual bool ParseUnions(SqlBuildStatement buildStatement, SqlUnionClause union, IList<SqlElement> unions)
        {
            if (unions.Count > 0)
            {
                foreach (UnionElement item in unions)
                {
                    SqlSelectStatement op;
                    var statement = item.Statement as RawBuildStatement;
                    if (statement != null && statement.SyntaxType == SqlStatementType.Select)
                    {
                        statement.AddParameters(buildStatement.Parameters);
                        // The cast requires the parser for select syntax to return a
                        // SqlSelectStatement; any other result throws InvalidCastException.
                        op = (SqlSelectStatement)ParseStatement(statement);
                    }
                    else if (item.Statement is SelectBuildStatement)
                    {
                        op = (SqlSelectStatement)ParseStatement(item.Statement);
                    }
                    else
                    {
                        throw new NotSupportedException(item.Statement.StatementType.ToString());
                    }

                    // Members are added in list order, each with its own union type.
                    union.Add(op, item.UnionType);
                }

                return true;
            }

            return false;
        }
    }
}
