/*
 * Holds a single Condition clause that reports its edits to this statement, raising Version.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    class ConditionStatement : SqlBuildStatement
    {
        public ConditionStatement(SqlConditionType conditionType, bool isEmbedded)
        {
            IsEmbedded = isEmbedded;
            ConditionType = conditionType;
            // Passing OnChanged lets edits made through the clause bump this statement's version.
            Condition = new SqlBuildClause(this.OnChanged);
        }

        public override SqlStatementType StatementType => SqlStatementType.Condition;

        public SqlConditionType ConditionType { get; }

        public SqlBuildClause Condition { get; private set; }

        public bool IsEmbedded { get; }

        public override SqlBuildStatement Clone()
        {
            // The parameter map is copied with the same case-insensitive comparer and the
            // generator built from the original's Count, so adding a parameter to one leaves the
            // other alone.
            var statement = new ConditionStatement(this.ConditionType, this.IsEmbedded)
            {
                _nameGenerator = new ParameterNameGenerator(_nameGenerator.Count),
                _parameters = new Dictionary<string, ISqlBuilderParameter>(_parameters, StringComparer.OrdinalIgnoreCase),
            };
            statement.Condition = this.Condition.Clone(statement.OnChanged);
            return statement;
        }
    }
}
