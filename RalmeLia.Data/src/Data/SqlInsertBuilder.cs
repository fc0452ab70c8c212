/*
 * Builds an INSERT with one target table and a list of columns, each bound either to a parameter
 * or to a literal value. All of it is stored in an InsertBuildStatement that Clone copies into a
 * new builder.
 */
using System;

namespace RalmeLia.Data
{
    public class SqlInsertBuilder : SqlBuilderBase, ISqlInsertBuilder
    {
        private readonly InsertBuildStatement _statement;

        public SqlInsertBuilder(string name = "")
            : this(name, new InsertBuildStatement())
        {
        }

        private SqlInsertBuilder(string name, InsertBuildStatement statement)
             : base(name)
        {
            this._statement = statement;
        }

        public override SqlStatementType SqlType => SqlStatementType.Insert;

        internal override SqlBuildStatement Statement => _statement;

        public ISqlInsertBuilder Insert(string table)
        {
            return Insert(table, "");
        }

        public ISqlInsertBuilder Insert(string table, string schema)
        {
            // Once the Table collection holds a TableElement, a further Insert call throws
            // InvalidOperationException, so one builder targets a single table through this
            // method. The found element itself is not used.
            if (_statement.Table.TryGet<TableElement>(out TableElement tableElement))
            {
                throw new InvalidOperationException("Invalid Insert call, setting up multiple tables.");
            }
            // The alias is null here, whereas the delete builder passes an empty string.
            _statement.Table.Add(new TableElement(schema, table, null));
            return this;
        }

        public ISqlInsertBuilder Column(string columnName, ISqlParameter parameter)
        {
            // The parameter is registered on the statement and also stored inside the column
            // element, keeping it in the statement's parameter list as well as in the column.
            _statement.AddParameters(parameter);
            _statement.Columns.Add(new ColumnElement(columnName, null, parameter, SqlRightType.Parameter));
            return this;
        }

        public ISqlInsertBuilder ColumnValue(string columnName, object value)
        {
            // No parameter is registered for a literal; the raw value is kept in the column with
            // SqlRightType.Value.
            _statement.Columns.Add(new ColumnElement(columnName, null, value, SqlRightType.Value));
            return this;
        }

        public override ISqlBuilder Clone()
        {
            return new SqlInsertBuilder(Name, (InsertBuildStatement)_statement.Clone());
        }
    }
}
