/*
 * Statement kinds that are themselves SQL tokens, so a whole statement can sit inside a SqlClause.
 * Each kind holds its parts as SqlClause lists created in its constructor. Clear empties those
 * lists in place, and Clone makes a new instance whose lists are copies sharing the same token
 * objects. Parameter dictionaries match names ignoring case and are copied into new dictionaries
 * on Clone. SqlQueryStatement supplies the From and Where clauses used by delete and select.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    /// <summary>
    /// Holds one clause of condition tokens; Clone copies only that clause.
    /// </summary>
    public class SqlConditionStatement : SqlStatement
    {
        public SqlConditionStatement()
        {
            Condition = new SqlClause();
        }

        public SqlClause Condition { get; private set; }

        public override SqlStatementType StatementType
        {
            get { return SqlStatementType.Condition; }
        }

        public override SqlTokenType Type
        {
            get { return SqlTokenType.Statement; }
        }

        public override void Clear()
        {
            Condition.Clear();
        }

        public override SqlStatement Clone()
        {
            var clone = new SqlConditionStatement();
            // Condition has a private setter, so the list made by the clone's constructor is
            // replaced by the copy.
            clone.Condition = Condition.Clone();

            return clone;
        }
    }

    /// <summary>
    /// A delete keeps its target table clause here and inherits From and Where.
    /// </summary>
    public class SqlDeleteStatement : SqlQueryStatement
    {
        public SqlDeleteStatement()
        {
            Table = new SqlClause();
        }

        public SqlClause Table { get; private set; }

        public override SqlStatementType StatementType
        {
            get { return SqlStatementType.Delete; }
        }

        public override SqlTokenType Type
        {
            get { return SqlTokenType.Statement; }
        }

        public override void Clear()
        {
            Table.Clear();
            From.Clear();
            Where.Clear();
        }

        public override SqlStatement Clone()
        {
            var clone = new SqlDeleteStatement();
            // The stored text goes to the clone alongside the clause copies, as in insert and
            // select.
            clone._text = _text;
            clone.Table = Table.Clone();
            clone.From = From.Clone();
            clone.Where = Where.Clone();

            return clone;
        }
    }

    /// <summary>
    /// A function call whose return type is fixed at construction; no method here changes it.
    /// </summary>
    internal class SqlFunctionStatement : SqlStatement
    {
        public SqlFunctionStatement(FunctionReturnType returnType)
        {
            Function = new SqlClause();
            // OrdinalIgnoreCase makes "@Id" and "@ID" the same key, so calling Add with the second
            // after the first would throw.
            Parameters = new Dictionary<String, SqlParameterToken>(StringComparer.OrdinalIgnoreCase);
            ReturnType = returnType;
        }

        public override SqlStatementType StatementType
        {
            get { return SqlStatementType.Function; }
        }

        public override SqlTokenType Type
        {
            get { return SqlTokenType.Statement; }
        }

        public FunctionReturnType ReturnType { get; private set; }

        public SqlClause Function { get; private set; }

        public IDictionary<String, SqlParameterToken> Parameters { get; private set; }

        public override void Clear()
        {
            Function.Clear();
            // ReturnType is left as is, because it has no setter outside the constructor.
            Parameters.Clear();
        }

        public override SqlStatement Clone()
        {
            var clone = new SqlFunctionStatement(ReturnType);
            clone.Function = Function.Clone();
            // The comparer is passed again because the dictionary copy constructor otherwise uses
            // the default case-sensitive comparer; the parameter token objects themselves are
            // shared.
            clone.Parameters = new Dictionary<string, SqlParameterToken>(Parameters, StringComparer.OrdinalIgnoreCase);

            return clone;
        }
    }

    /// <summary>
    /// An insert is split into four independent clauses: table, column list, values and terminator.
    /// </summary>
    public class SqlInsertStatement : SqlStatement
    {
        public SqlInsertStatement()
        {
            Table = new SqlClause();
            Into = new SqlClause();
            Values = new SqlClause();
            Terminator = new SqlClause();
        }

        public SqlClause Table { get; private set; }

        public SqlClause Into { get; private set; }

        public SqlClause Values { get; private set; }

        public SqlClause Terminator { get; private set; }

        public override SqlStatementType StatementType
        {
            get { return SqlStatementType.Insert; }
        }

        public override SqlTokenType Type
        {
            get { return SqlTokenType.Statement; }
        }

        public override void Clear()
        {
            Table.Clear();
            Into.Clear();
            Values.Clear();
            Terminator.Clear();
        }

        /// <summary>
        /// Every clause is copied, so editing the clone's Values does not change this statement's
        /// Values.
        /// </summary>
        public override SqlStatement Clone()
        {
            var clone = new SqlInsertStatement();
            clone._text = _text;
            clone.Table = Table.Clone();
            clone.Into = Into.Clone();
            clone.Values = Values.Clone();
            clone.Terminator = Terminator.Clone();

            return clone;
        }
    }

    /// <summary>
    /// A stored procedure call: name tokens plus parameters keyed by name, ignoring case.
    /// </summary>
    public class SqlProcedureStatement : SqlStatement
    {
        public SqlProcedureStatement()
        {
            Procedure = new SqlClause();
            Parameters = new Dictionary<String, SqlParameterToken>(StringComparer.OrdinalIgnoreCase);
        }

        public override SqlStatementType StatementType
        {
            get { return SqlStatementType.Procedure; }
        }

        public override SqlTokenType Type
        {
            get { return SqlTokenType.Statement; }
        }

        public SqlClause Procedure { get; private set; }

        public IDictionary<String, SqlParameterToken> Parameters { get; private set; }

        public override void Clear()
        {
            Procedure.Clear();
            Parameters.Clear();
        }

        public override SqlStatement Clone()
        {
            var clone = new SqlProcedureStatement();
            clone.Procedure = Procedure.Clone();
            // As in the function statement, the comparer is restated so the copy still matches
            // names ignoring case.
            clone.Parameters = new Dictionary<string, SqlParameterToken>(Parameters, StringComparer.OrdinalIgnoreCase);

            return clone;
        }
    }

    /// <summary>
    /// From and Where have protected setters so that subclass Clone methods can replace them with
    /// copies.
    /// </summary>
    public abstract class SqlQueryStatement : SqlStatement
    {
        public SqlQueryStatement()
        {
            From = new SqlClause();
            Where = new SqlClause();
        }

        public SqlClause From { get; protected set; }

        public SqlClause Where { get; protected set; }
    }

    /// <summary>
    /// Holds raw SQL tokens as given, with parameters keyed by name, ignoring case.
    /// </summary>
    internal class SqlRawStatement : SqlStatement
    {
        public SqlRawStatement()
        {
            SqlRaw = new SqlClause();
            Parameters = new Dictionary<String, SqlParameterToken>(StringComparer.OrdinalIgnoreCase);
        }

        public SqlClause SqlRaw { get; private set; }

        public override SqlStatementType StatementType
        {
            get { return SqlStatementType.SqlRaw; }
        }

        public override SqlTokenType Type
        {
            get { return SqlTokenType.Statement; }
        }

        public IDictionary<String, SqlParameterToken> Parameters { get; private set; }

        public override void Clear()
        {
            SqlRaw.Clear();
            Parameters.Clear();
        }

        public override SqlStatement Clone()
        {
            var clone = new SqlRawStatement();
            clone.SqlRaw = SqlRaw.Clone();
            clone.Parameters = new Dictionary<string, SqlParameterToken>(Parameters, StringComparer.OrdinalIgnoreCase);

            return clone;
        }
    }

    /// <summary>
    /// A select with separate clauses for each part and a union list, plus distinct, skip and take
    /// settings.
    /// </summary>
    public class SqlSelectStatement : SqlQueryStatement
    {
        public SqlSelectStatement()
        {
            Select = new SqlClause();
            Into = new SqlClause();
            GroupBy = new SqlClause();
            Having = new SqlClause();
            OrderBy = new SqlClause();
            Unions = new SqlUnionClause();
        }

        /// <summary>
        /// Chains to the parameterless constructor so every clause exists before the flag is set.
        /// </summary>
        public SqlSelectStatement(Boolean ignoreDelimitIdentifier):this()
        {
            IgnoreDelimitIdentifier = ignoreDelimitIdentifier;
        }

        public Boolean IsDistinst { get; set; }

        /// <summary>
        /// -1 means no skip is set; Clear restores this value, and Take follows the same rule.
        /// </summary>
        public int Skip { get; set; } = -1;

        public int Take { get; set; } = -1;

        public SqlClause Select { get; private set; }

        public SqlClause Into { get; private set; }

        public SqlClause GroupBy { get; private set; }

        public SqlClause Having { get; private set; }

        public SqlClause OrderBy { get; private set; }

        public SqlUnionClause Unions { get; private set; }

        public override SqlStatementType StatementType
        {
            get { return SqlStatementType.Select; }
        }

        public override SqlTokenType Type
        {
            get { return SqlTokenType.Statement; }
        }

        /// <summary>
        /// Set only by the constructor or by Clone, so a statement keeps this value for its
        /// lifetime.
        /// </summary>
        internal Boolean IgnoreDelimitIdentifier { get; private set; }

        public override void Clear()
        {
            // Skip, Take and the distinct flag return to their defaults; IgnoreDelimitIdentifier
            // is kept.
            Skip = -1;
            Take = -1;
            IsDistinst = false;
            Select.Clear();
            From.Clear();
            Where.Clear();
            GroupBy.Clear();
            Having.Clear();
            OrderBy.Clear();
            Unions.Clear();
        }

        public override SqlStatement Clone()
        {
            // The parameterless constructor is used, so IgnoreDelimitIdentifier is copied
            // separately below.
            var clone = new SqlSelectStatement();
            clone._text = _text;
            clone.IsDistinst = IsDistinst;
            clone.Take = Take;
            clone.Skip = Skip;
            clone.Select = Select.Clone();
            clone.From = From.Clone();
            clone.Where = Where.Clone();
            clone.GroupBy = GroupBy.Clone();
            clone.Having = Having.Clone();
            clone.Into = Into.Clone();
            clone.OrderBy = OrderBy.Clone();
            // Unions is copied through its own Clone, so the clone's union list is separate from
            // this one.
            clone.Unions = Unions.Clone();
            clone.IgnoreDelimitIdentifier = IgnoreDelimitIdentifier;

            return clone;
        }
    }

    /// <summary>
    /// Root of all statement kinds. Deriving from SqlToken lets one statement be stored as a token
    /// inside another statement's clause.
    /// </summary>
    public abstract class SqlStatement : SqlToken, ICloneable<SqlStatement>
    {
        #region "Abstract Property"

        public abstract SqlStatementType StatementType { get; }

        #endregion

        #region "Abstract Methods"

        public abstract void Clear();

        public abstract SqlStatement Clone();
        #endregion

        /// <summary>
        /// Protected, so only subclasses construct it; the SqlToken base receives null.
        /// </summary>
        protected SqlStatement() : base(null) { }
    }
}
