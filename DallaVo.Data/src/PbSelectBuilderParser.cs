/*
 * Converts PowerBuilder select text into a query builder: Parse runs PbSelectStatementParser,
 * hands the result to the inherited PbSelectToSqlBuilder, then adds one parameter for each
 * argument. Tables become FROM entries, and join clauses become AND-combined WHERE conditions,
 * with outer joins marked in Oracle "(+)" or "*" notation.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class PbSelectBuilderParser : SelectBuilderParser
    {
        public PbSelectBuilderParser(string builderName, DataContext context)
            : base(builderName, context)
        {
        }

        public override ISqlBuilder Parse(string sqlText, params PbSelectArgument[] arguments)
        {
            // AddParameters reads this field, so it must be set before the builder is completed.
            _arguments = arguments;
            var statementParser = new PbSelectStatementParser(_context);
            var pbSelect = statementParser.Parse(sqlText);
            var sqlBuilder = PbSelectToSqlBuilder(pbSelect);
            AddParameters(sqlBuilder);
            return sqlBuilder;
        }

        private void AddParameters(ISqlQueryBuilder sqlBuilder)
        {
            foreach (var argument in _arguments)
            {
                var parameter = SqlBuilder.Parameter(argument.ArgumentType, argument.Name);
                sqlBuilder.AddParameters(parameter);
            }
        }

        protected override void PbTableToSqlBuilder(ISqlQueryBuilder builder, PbSelectSelectStatement pbSelect)
        {
            ISqlWhereCondition? whereCondition = null;

            // With no tables listed (null or empty), the join clauses are skipped as well.
            if (pbSelect.Tables is not { Count: >= 1 })
            {
                return;
            }

            foreach (var tableClause in pbSelect.Tables)
            {
                builder.From(tableClause.Name, tableClause.Alias);
            }

            foreach (var joinClause in pbSelect.Joins)
            {
                var (left, right) = GetLeftRight(joinClause);

                // The first join creates the condition and each later one is AND-ed onto it, e.g.
                // joins a.id=b.id and b.x=c.x give Where(a.id = b.id).AndWhere(b.x = c.x).
                if (whereCondition is not null)
                {
                    whereCondition.AndWhere(left, joinClause.Op.ToSqlBinaryOperator(), right);
                    continue;
                }

                whereCondition = SqlBuilder.Where(left, joinClause.Op.ToSqlBinaryOperator(), right);
            }

            if (whereCondition is null)
            {
                return;
            }

            // Join conditions are AND-ed onto an existing WHERE instead of replacing it.
            if (builder.HasWhere)
            {
                builder.AsWhere().AndWhere(whereCondition);
            }
            else
            {
                builder.Where(whereCondition);
            }
        }

        private (string Left, string Right) GetLeftRight(PbSelectJoinClause joinClause)
        {
            var left = joinClause.Left;
            var right = joinClause.Right;

            // For OuterId 1 with "a.id" and "b.id", Oracle gives right "b.id (+)" and other
            // databases give left "a.id *". For OuterId 2, Oracle gives left "a.id (+)" and others
            // give right "* b.id". Other ids leave both sides unchanged.
            switch (joinClause.OuterId)
            {
                case 1:
                    {
                        // A null context uses the non-Oracle marker.
                        if (_context is not null and { ContextOptions.DatabaseType: DatabaseType.Oracle })
                        {
                            right += " (+)";
                        }
                        else
                        {
                            left += " *";
                        }

                        break;
                    }
                case 2:
                    {
                        if (_context is not null and { ContextOptions.DatabaseType: DatabaseType.Oracle })
                        {
                            left += " (+)";
                        }
                        else
                        {
                            right = "* " + right;
                        }

                        break;
                    }
            }

            return (left, right);
        }
    }
}
