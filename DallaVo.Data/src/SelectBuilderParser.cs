using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalmeLia.Data;

namespace DallaVo.Data
{
	/// <summary>
	/// Provides methods to parse PowerBuilder select statement into SnapObject Sql Builder.
	/// </summary>
	internal abstract class SelectBuilderParser : IPbSqlBuilderParser
	{
		/// <summary>
		/// Create parser with builder name and data's context.
		/// </summary>
		/// <param name="builderName">The builder name.</param>
		/// <param name="context">The data's context.</param>
		public SelectBuilderParser(string builderName, DataContext context)
		{
			this._context = context;
			this._builderName = builderName;
			if (context != null)
				this._helper = new PbSelectSqlGenerationHelper(context.AdoDbSqlProvider.SqlGenerationHelper);
			else
				this._helper = new PbSelectSqlGenerationHelper();
		}

		protected IEnumerable<PbSelectArgument> _arguments;
		protected readonly DataContext _context;
		protected readonly string _builderName;
		private readonly ISqlGenerationHelper _helper;

		/// <summary>
		/// Parser PowerBuilder select ststement into Sql Builder.
		/// </summary>
		/// <param name="sqlText">PowerBuilder select statement.</param>
		/// <param name="arguments">Parameters.</param>
		/// <returns>SnapObject Sql builder.</returns>
		public abstract ISqlBuilder Parse(string sqlText, params PbSelectArgument[] arguments);

		/// <summary>
		/// Create SnapObject Sql Builder by parsering PowerBuilder statement's object.
		/// </summary>
		/// <param name="selectStatement">The power builder select statement.</param>
		/// <returns>SnapObject Sql Builder.</returns>
		protected ISqlQueryBuilder PbSelectToSqlBuilder(PbSelectUnionStatement selectStatement)
		{
			// Clauses are added in SQL reading order; each step appends to the same builder, so a
			// select's own orders come before its unions and the union-level orders come last.
			ISqlQueryBuilder builder = PbSqlBuilderFactory.Current.Create<ISqlQueryBuilder>(this._builderName);

			if (selectStatement.PbSelect != null)
			{
				PbDistinctToSqlBuilder(builder, selectStatement.PbSelect);
				PbColumnToSqlBuilder(builder, selectStatement.PbSelect);
				PbTableToSqlBuilder(builder, selectStatement.PbSelect);
				PbWhereToSqlBuilder(builder, selectStatement.PbSelect);
				PbGroupByToSqlBuilder(builder, selectStatement.PbSelect);
				PbHavingToSqlBuilder(builder, selectStatement.PbSelect);
				PbOrderToSqlBuilder(builder, selectStatement.PbSelect.Orders);
			}

			// union
			PbUnionToSqlBuilder(builder, selectStatement);

			// order
			PbOrderToSqlBuilder(builder, selectStatement.Orders);

			return builder;
		}

		/// <summary>
		/// Deparser union PowerBuilder statements to builder.
		/// </summary>
		/// <param name="builder">The SnapObject Sql builder.</param>
		/// <param name="selectStatement">The PowerBuilder statement.</param>
		protected virtual void PbUnionToSqlBuilder(ISqlQueryBuilder builder, PbSelectUnionStatement selectStatement)
		{
			if (selectStatement.Unions == null || selectStatement.Unions.Count < 1)
				return;

			foreach (var unionStatement in selectStatement.Unions)
			{
				var unionBuilder = PbSelectToSqlBuilder(unionStatement);
				builder.Union(unionBuilder);
			}
		}

		/// <summary>
		/// Deparser distinct PowerBuilder statements to builder.
		/// </summary>
		/// <param name="builder">The SnapObject Sql builder.</param>
		/// <param name="pbSelect">The PowerBuilder statement.</param>
		protected virtual void PbDistinctToSqlBuilder(ISqlQueryBuilder builder, PbSelectSelectStatement pbSelect)
		{
			if (pbSelect.Distinct != null)
				builder.Distinct();
		}

		/// <summary>
		/// Deparser columns PowerBuilder statements to builder.
		/// </summary>
		/// <param name="builder">The SnapObject Sql builder.</param>
		/// <param name="pbSelect">The PowerBuilder statement.</param>
		protected virtual void PbColumnToSqlBuilder(ISqlQueryBuilder builder, PbSelectSelectStatement pbSelect)
		{
			if (pbSelect.Columns == null || pbSelect.Columns.Count < 1)
				return;

			foreach (var pcc in pbSelect.Columns)
			{
				if (pcc.ClauseType == PbSelectClauseType.COMPUTE)
				{
					string col = this.ParseRawString(pcc.Name, builder);
					builder.SelectRaw(col);
				}
				else
					builder.Select(pcc.Name);
			}
		}

		/// <summary>
		/// Deparser tables PowerBuilder statements to builder.
		/// </summary>
		/// <param name="builder">The SnapObject Sql builder.</param>
		/// <param name="pbSelect">The PowerBuilder statement.</param>
		protected virtual void PbTableToSqlBuilder(ISqlQueryBuilder builder, PbSelectSelectStatement pbSelect)
		{
			// Joins and tables already emitted are tracked, so a table reached through a join is
			// not added again as a plain FROM entry.
			List<PbSelectJoinClause> usedList = new List<PbSelectJoinClause>();
			List<PbSelectTableClause> usedTable = new List<PbSelectTableClause>();
			ISqlWhereCondition condition = null;

			if (pbSelect.Tables == null || pbSelect.Tables.Count < 1)
				return;

			// re-order tables order.
			this.ReorderTable(pbSelect);

			foreach (var tableClause in pbSelect.Tables)
			{
				if (!usedTable.Contains(tableClause))
				{
					usedTable.Add(tableClause);

					// from table.
					builder.From(tableClause.Name, tableClause.Alias);

					if (GetJoinClause(pbSelect, usedList, tableClause, true, out var joinClause))
					{
						// has join.
						BuilderJoinTable(builder, pbSelect, usedList, usedTable, tableClause, joinClause, ref condition);
					}
				}
			}

			// and without any table position used-join.
			foreach (var join in pbSelect.Joins.Where(m => !usedList.Contains(m)))
			{
				if (condition != null)
					condition.AndWhere(join.Left, join.Op.ToSqlBinaryOperator(), join.Right);
				else
					condition = SqlBuilder.Where(join.Left, join.Op.ToSqlBinaryOperator(), join.Right);
			}

			// has and without join table's where clause.
			if (condition != null)
			{
				// The join conditions are ANDed onto any existing WHERE rather than replacing it.
				if (builder.HasWhere)
					builder.AsWhere().AndWhere(condition);
				else
					builder.Where(condition);
			}
		}

		/// <summary>
		/// Deparser where clause PowerBuilder statements to builder.
		/// </summary>
		/// <param name="builder">The SnapObject Sql builder.</param>
		/// <param name="pbSelect">The PowerBuilder statement.</param>
		protected virtual void PbWhereToSqlBuilder(ISqlQueryBuilder builder, PbSelectSelectStatement pbSelect)
		{
			// The logic stored on a where clause links it to the next clause, so the previous
			// clause's logic decides how the current one is combined.
			PbSelectWhereLogic lastFilter = PbSelectWhereLogic.Nothing;
			ISqlWhereCondition condition = null;

			if (pbSelect.Wheres == null || pbSelect.Wheres.Count < 1)
				return;

			foreach (var wc in pbSelect.Wheres)
			{
				// 1.create an expression No.n.
				var currCondition = (ISqlWhereCondition)null;
				var op = wc.Op.ToSqlOperator();
				if (wc.Nest != null)
				{
					// parser nest.
					var nestBuilder = PbSelectToSqlBuilder(wc.Nest);
					// The first condition becomes the root and later ones are chained onto it; a
					// nested select turns into a subquery on the right side of the operator.
					var nestCondition = new SqlWhereCondition(true).Create(wc.Exp1, op, ((SqlBuilderBase)nestBuilder).Statement, SqlRightType.Statement);
					if (condition == null)
						condition = nestCondition;
					else
						currCondition = nestCondition;
				}
				else
				{
					string col = this.ParseRawString(wc.Exp1, builder);
					string val = this.ParseRawString(wc.Exp2, builder);
					// A left side that starts with a parenthesis or with "exists" is not passed as
					// unaided.
					var unaided = IsUnaided(col);
					var whereCondition = new SqlWhereCondition(false);
					var newCondition = whereCondition.Create(col, op, val, SqlRightType.Clause, unaided);
					if (condition == null)
						condition = newCondition;
					else
						currCondition = newCondition;
				}

				// 2.use logic.
				switch (lastFilter)
				{
					case PbSelectWhereLogic.And:
						condition.AndWhere(currCondition);
						break;
					case PbSelectWhereLogic.Or:
						condition.OrWhere(currCondition);
						break;
				}

				// 3.reset logic.
				lastFilter = wc.Logic;
			}

			// Filters from the where list are ANDed after any join-derived WHERE already on the
			// builder.
			if (builder.HasWhere)
				builder.AsWhere().AndWhere(condition);
			else
				builder.Where(condition);
		}

		/// <summary>
		/// Deparser group PowerBuilder statements to builder.
		/// </summary>
		/// <param name="builder">The SnapObject Sql builder.</param>
		/// <param name="pbSelect">The PowerBuilder statement.</param>
		protected virtual void PbGroupByToSqlBuilder(ISqlQueryBuilder builder, PbSelectSelectStatement pbSelect)
		{
			if (pbSelect.Groups == null || pbSelect.Groups.Count < 1)
				return;

			// Group names are joined into one comma-separated string, for example "a, b".
			builder.GroupBy(string.Join(", ", pbSelect.Groups.Select(g => g.Name)));
		}

		/// <summary>
		/// Deparser having PowerBuilder statements to builder.
		/// </summary>
		/// <param name="builder">The SnapObject Sql builder.</param>
		/// <param name="pbSelect">The PowerBuilder statement.</param>
		protected virtual void PbHavingToSqlBuilder(ISqlQueryBuilder builder, PbSelectSelectStatement pbSelect)
		{
			PbSelectWhereLogic lastFilter = PbSelectWhereLogic.Nothing;

			if (pbSelect.Havings == null || pbSelect.Havings.Count < 1)
				return;

			foreach (var hc in pbSelect.Havings)
			{
				var op = hc.Op.ToSqlBinaryOperator();
				ISqlHavingCondition condition = null;
				if (hc.Nest != null)
				{
					// parser nest.
					var nestBuilder = PbSelectToSqlBuilder(hc.Nest);
					condition = SqlBuilder.Having(hc.Exp1, op, nestBuilder);
				}
				else
				{
					string col = this.ParseRawString(hc.Exp1, builder);
					string val = this.ParseRawString(hc.Exp2, builder);
					condition = SqlBuilder.Having(col, op, val);
				}

				// As in the where clause, the logic of the previous having clause picks And, Or,
				// or a fresh Having for the first clause.
				switch (lastFilter)
				{
					case PbSelectWhereLogic.And:
						builder.AsHaving().AndHaving(condition);
						break;
					case PbSelectWhereLogic.Or:
						builder.AsHaving().OrHaving(condition);
						break;
					default:
						builder.Having(condition);
						break;
				}

				// 3.reset logic.
				lastFilter = hc.Logic;
			}
		}

		/// <summary>
		/// Deparser order clause PowerBuilder statements to builder.
		/// </summary>
		/// <param name="builder">The SnapObject Sql builder.</param>
		/// <param name="orders">The order clause of PowerBuilder statement.</param>
		protected virtual void PbOrderToSqlBuilder(ISqlQueryBuilder builder, IEnumerable<PbSelectOrderClause> orders)
		{
			if (orders == null || orders.Count() < 1)
				return;

			foreach (var oc in orders)
			{
				if (oc.Asc)
					builder.OrderByAscending(oc.Name);
				else
					builder.OrderByDescending(oc.Name);
			}
		}

		/// <summary>
		/// A join matches a table when its left side (or, with checkRight, its right side) starts
		/// with the table alias, or the name when there is no alias, plus a dot. Only outer joins
		/// (OuterId not 0) that have not been used yet qualify.
		/// </summary>
		private bool GetJoinClause(PbSelectSelectStatement pbSelect, List<PbSelectJoinClause> usedJoin, PbSelectTableClause table, bool checkRight, out PbSelectJoinClause join)
		{
			join = pbSelect.Joins.FirstOrDefault(m =>
			{
				string name = m.Left;
				string alias = table.Alias == null ? null : table.Alias + ".";
				if (alias == null)
					alias = table.Name + ".";
				return name.StartsWith(alias) && m.OuterId != 0 && !usedJoin.Contains(m);
			});
			if (join == null && checkRight)
				join = pbSelect.Joins.FirstOrDefault(m =>
				{
					string name = m.Right;
					string alias = table.Alias == null ? null : table.Alias + ".";
					if (alias == null)
						alias = table.Name + ".";
					return name.StartsWith(alias) && m.OuterId != 0 && !usedJoin.Contains(m);
				});

			return join != null;
		}

		/// <summary>
		/// Emits one outer join and then recursively follows the chain: first from the newly joined
		/// table, then any further joins from the same left table.
		/// </summary>
		private void BuilderJoinTable(ISqlQueryBuilder builder, PbSelectSelectStatement pbSelect, List<PbSelectJoinClause> usedJoin, List<PbSelectTableClause> usedTable, PbSelectTableClause table, PbSelectJoinClause join, ref ISqlWhereCondition condition)
		{
			var nextTable = pbSelect.Tables.FirstOrDefault(m => (!string.IsNullOrWhiteSpace(m.Alias) && join.Right.StartsWith(m.Alias + ".")) || join.Right.StartsWith(m.Name + "."));

			usedTable.Add(nextTable);
			usedJoin.Add(join);

			ISqlJoinOnAndOr joinAndOr = null;
			// has join condition.
			if (join.OuterId == 1)
			{
				joinAndOr = builder.LeftJoin(nextTable.Name, nextTable.Alias)
					.On(join.Left, join.Op.ToSqlBinaryOperator(), join.Right);
			}
			else
			{
				joinAndOr = builder.RightJoin(nextTable.Name, nextTable.Alias)
					.On(join.Left, join.Op.ToSqlBinaryOperator(), join.Right);
			}
			BuilderJoinAndOr(pbSelect, table, nextTable, usedJoin, joinAndOr);

			if (GetJoinClause(pbSelect, usedJoin, nextTable, false, out var nextJoin))
			{
				BuilderJoinTable(builder, pbSelect, usedJoin, usedTable, nextTable, nextJoin, ref condition);
			}

			// next left table to use
			if (GetJoinClause(pbSelect, usedJoin, table, false, out var nextLeftJoin))
			{
				BuilderJoinTable(builder, pbSelect, usedJoin, usedTable, table, nextLeftJoin, ref condition);
			}
		}

		/// <summary>
		/// Further unused outer joins between the same two tables, in either direction, are added
		/// as AND ON terms until none remain.
		/// </summary>
		private void BuilderJoinAndOr(PbSelectSelectStatement pbSelect, PbSelectTableClause leftTable, PbSelectTableClause rightTable, List<PbSelectJoinClause> usedJoin, ISqlJoinOnAndOr andOr)
		{
			bool isMacth(PbSelectJoinClause joinClause, PbSelectTableClause left, PbSelectTableClause right)
			{
				string leftexp = !string.IsNullOrWhiteSpace(left.Alias) ? left.Alias + "." : left.Name + ".";
				string rightexp = !string.IsNullOrWhiteSpace(right.Alias) ? right.Alias + "." : right.Name + ".";
				return joinClause.Left.StartsWith(leftexp) && joinClause.Right.StartsWith(rightexp) && joinClause.OuterId != 0 && !usedJoin.Contains(joinClause);
			}

			var nextJoinClause = pbSelect.Joins.FirstOrDefault(m => isMacth(m, leftTable, rightTable))
				?? pbSelect.Joins.FirstOrDefault(m => isMacth(m, rightTable, leftTable));

			if (nextJoinClause != null)
			{
				usedJoin.Add(nextJoinClause);
				andOr.AndOn(nextJoinClause.Left, nextJoinClause.Op.ToSqlBinaryOperator(), nextJoinClause.Right);

				BuilderJoinAndOr(pbSelect, rightTable, leftTable, usedJoin, andOr);
			}
		}

		/// <summary>
		/// Builds the new order by walking the joins: the left table, then the right table, with no
		/// duplicates. Tables that appear in no join are appended in their original order.
		/// </summary>
		private void ReorderTable(PbSelectSelectStatement pbSelect)
		{
			if (pbSelect.Tables.Count < 1 || pbSelect.Joins.Count < 1)
				return;

			var newOrder = new List<PbSelectTableClause>();
			foreach (var join in pbSelect.Joins)
			{
				// An alias prefix is tried before the table name, so "a.id" picks the table
				// aliased "a" even if another table is named "a".
				var table = pbSelect.Tables.FirstOrDefault(m =>
					!string.IsNullOrWhiteSpace(m.Alias) && join.Left.StartsWith(m.Alias + "."));

				if (table == null)
					table = pbSelect.Tables.FirstOrDefault(m => join.Left.StartsWith(m.Name + "."));

				if (table != null && !newOrder.Contains(table))
					newOrder.Add(table);

				var right = pbSelect.Tables.FirstOrDefault(m =>
					!string.IsNullOrWhiteSpace(m.Alias) && join.Right.StartsWith(m.Alias + "."));

				if (right == null)
					right = pbSelect.Tables.FirstOrDefault(m => join.Right.StartsWith(m.Name + "."));

				if (right != null && !newOrder.Contains(right))
					newOrder.Add(right);
			}

			foreach (var t in pbSelect.Tables)
			{
				if (!newOrder.Contains(t))
					newOrder.Add(t);
			}

			pbSelect.Tables = newOrder;
		}


		/// <summary>
		/// Parser a string text with argument list of PowerBuilder statement into SnapObject Sql Builder.
		/// </summary>
		/// <param name="text">The power builder string text that to parser.</param>
		/// <param name="sqlBuilder">The SnapObject sql builder.</param>
		/// <returns>A parsered string.</returns>
		protected string ParseRawString(string text, ISqlBuilder sqlBuilder)
		{
			var builder = new StringBuilder();
			using (PbSelectBuilderTokenizer tokenizer = new PbSelectBuilderTokenizer(text, this._helper))
			{
				while (tokenizer.MoveNext())
				{
					if (tokenizer.Current is SqlParameterToken param)
					{
						// Argument names are matched case-insensitively; each match adds a typed
						// builder parameter and writes its placeholder in place of the
						// PowerBuilder reference.
						var arg = this._arguments.FirstOrDefault(x => x.Name.Equals(param.Name, StringComparison.OrdinalIgnoreCase));
						if (arg != null)
						{
							var parameter = SqlBuilder.Parameter(arg.ArgumentType, param.Name);
							sqlBuilder.AddParameters(parameter);
							builder.Append(((SqlBuilderParameter)parameter).PlaceholdName);
						}
						else
						{
							// An argument that is referenced but not declared stops the whole
							// parse.
							throw new ArgumentException($"The parameter '{param.Name}' is not defined.");
						}
					}
					else
					{
						builder.Append(tokenizer.Current.Text);
					}
				}
			}
			return builder.ToString();
		}

		private bool IsUnaided(string expression)
		{
			bool isLeftUnaided = true;
			if (string.IsNullOrWhiteSpace(expression))
				return isLeftUnaided;

			expression = expression.Trim();
			if (expression.StartsWith("("))
				isLeftUnaided = false;

			if (isLeftUnaided && expression.StartsWith("exists", StringComparison.OrdinalIgnoreCase))
				isLeftUnaided = false;

			// For "not exists", the left side is not unaided.
			if (isLeftUnaided && expression.StartsWith("not", StringComparison.OrdinalIgnoreCase) && expression.Length > 3 && char.IsWhiteSpace(expression[3]))
				isLeftUnaided = !expression.Substring(3).Trim().StartsWith("exists", StringComparison.OrdinalIgnoreCase);

			return isLeftUnaided;
		}
	}
}
