/*
 * Wraps a ConditionStatement as a builder that renders a WHERE, ON or HAVING fragment. The public
 * constructor names each instance with a new GUID string. Clone keeps that name and deep-clones
 * the condition. ToSqlString takes the base rendering and, unless the condition is embedded, puts
 * the clause keyword in front.
 */
using System;

namespace RalmeLia.Data
{
    internal class SqlConditionBuilder : SqlBuilderBase
    {
        public SqlConditionBuilder( SqlConditionType conditionType, bool isEmbedded) : base(Guid.NewGuid().ToString())
        {
            Condition = new ConditionStatement(conditionType, isEmbedded);
        }

        /// <summary>
        /// Called only by Clone, which assigns Condition right after construction; until then
        /// Condition is null.
        /// </summary>
        private SqlConditionBuilder(string name) : base(name)
        {

        }

        public override SqlStatementType SqlType => Condition.StatementType;

        internal override SqlBuildStatement Statement => Condition;

        public ConditionStatement Condition { get; private set; }
        /// <summary>
        /// Unsupported for SqlConditionBuilder
        /// </summary>
        public override bool Validate(DataContext context, bool throwError = true) => throw new NotSupportedException();

        public override ISqlBuilder Clone() =>
            new SqlConditionBuilder(Name) { Condition = (ConditionStatement)Condition.Clone() };

        public override string ToSqlString(DataContext context)
        {
            var sqlText = base.ToSqlString(context);

            // Embedded conditions return the base text with no keyword. Among the others, only
            // HAVING also wraps the text in parentheses, and any unlisted condition type gets no
            // prefix.
            if (!Condition.IsEmbedded)
            {
                switch (this.Condition.ConditionType)
                {
                    case SqlConditionType.Where:
                        sqlText = " WHERE " + sqlText;
                        break;
                    case SqlConditionType.JoinOn:
                        sqlText = " ON " + sqlText;
                        break;
                    case SqlConditionType.Having:
                        sqlText = " HAVING (" + sqlText + ")";
                        break;
                    default:
                        break;
                }
            }

            return sqlText;
        }
    }
}
