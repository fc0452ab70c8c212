/*
 * Fills a TableMeta from a DwModelMeta in this order: the update table name, sort and filter text,
 * the update-where strategy, key update mode, table arguments, procedure-based update methods and
 * then the columns. Any other IDwTable implementation is left untouched. Each column is built with
 * the model builder's property builder for its index, so the key, update and identity flags set
 * here also reach the entity model.
 */
using System.Data;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class TableMetaBuilder : ITableMetaBuilder
    {
        private readonly DwModelMeta _modelMeta;

        public TableMetaBuilder(DwModelMeta modelMeta)
        {
            this._modelMeta = modelMeta;
        }

        public void Build(IDwTable tableMeta)
        {
            var table = tableMeta as TableMeta;
            if (table == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(this._modelMeta.MappedTable))
            {
                // With a schema the two parts are joined by a dot, so schema 'dbo' and table
                // 'Orders' give 'dbo.Orders'; without a schema the table name is used alone. With
                // no mapped table, UpdateTable keeps its previous value.
                table.UpdateTable = !string.IsNullOrEmpty(this._modelMeta.MappedSchema)
                    ? this._modelMeta.MappedSchema + "." + this._modelMeta.MappedTable
                    : this._modelMeta.MappedTable;
            }

            table.Sort.Expression = this._modelMeta.SortExpression;
            table.Filter.Expression = this._modelMeta.FilterExpression;
            table.UpdateWhere = this.GetUpdateWhere(this._modelMeta.UpdateWhereStrategy);
            // Keys are updated in place for every strategy except DeleteThenInsert.
            table.UpdateKeyInPlace = this._modelMeta.UpdateSqlStrategy != RalmeLia.Data.UpdateSqlStrategy.DeleteThenInsert;

            this.BuildArgument(table);
            this.BuildProcedureUpdateMethod(table);
            this.BuildColumn(table);
        }

        private void BuildArgument(TableMeta tableMeta)
        {
            foreach (var argument in this._modelMeta.Argumetns)
            {
                tableMeta.AddArgument(argument.Key, argument.Value);
            }
        }

        private void BuildProcedureUpdateMethod(TableMeta tableMeta)
        {
            foreach (var method in this._modelMeta.UpdateMethods)
            {
                // The action chooses which of the table's Update, Insert or Delete objects becomes
                // a procedure call. Any other action throws InvalidOperationException.
                switch (method.Key)
                {
                    case DwUpdateAction.Update:
                        this.BuildUpdateMethod(tableMeta, tableMeta.Update, method.Value);
                        break;
                    case DwUpdateAction.Insert:
                        this.BuildUpdateMethod(tableMeta, tableMeta.Insert, method.Value);
                        break;
                    case DwUpdateAction.Delete:
                        this.BuildUpdateMethod(tableMeta, tableMeta.Delete, method.Value);
                        break;
                    default:
                        throw new System.InvalidOperationException();
                }
            }
        }

        private DwUpdateWhere GetUpdateWhere(RalmeLia.Data.UpdateWhereStrategy updateWhere)
        {
            // KeyAndConcurrencyCheckColumns maps to KeyAndUpdatableColumns. Any other strategy
            // throws NotSupportedException carrying the strategy's name.
            switch (this._modelMeta.UpdateWhereStrategy)
            {
                case RalmeLia.Data.UpdateWhereStrategy.KeyColumns:
                    return DwUpdateWhere.KeyColumns;
                case RalmeLia.Data.UpdateWhereStrategy.KeyAndConcurrencyCheckColumns:
                    return DwUpdateWhere.KeyAndUpdatableColumns;
                case RalmeLia.Data.UpdateWhereStrategy.KeyAndModifiedColumns:
                    return DwUpdateWhere.KeyAndModifiedColumns;
                default:
                    throw new System.NotSupportedException(this._modelMeta.UpdateWhereStrategy.ToString());
            }
        }

        private void BuildUpdateMethod(TableMeta tableMeta, IDwUpdate dwUpdate, DwUpdateInfo updateInfo)
        {
            // The cast needs the concrete DwUpdate and throws InvalidCastException otherwise.
            DwUpdate update = (DwUpdate)dwUpdate;
            update.IsProcedure = true;
            update.Method = updateInfo.Name;
            foreach (var argument in updateInfo.Arguments)
            {
                // The list is created only when a first argument arrives, so a method without
                // arguments leaves Arguments as it was.
                if (update.Arguments == null)
                {
                    update.Arguments = new System.Collections.Generic.List<IDwArgument>();
                }

                var arg = new DwArgument(tableMeta.ExprManager)
                {
                    Name = argument.Name,
                    Source = argument.Source,
                    Direction = argument.Direction,
                    UseOriginal = argument.UseOriginal,
                    ColumnName = argument.ColumnName,
                    ComputeName = argument.ComputeName
                };
                if (arg.Expression != null && argument.Expression != null)
                {
                    arg.Expression.Expression = argument.Expression.Expression;
                }

                update.Arguments.Add(arg);
            }
        }

        private void BuildColumn(TableMeta tableMeta)
        {
            foreach (var property in this._modelMeta.Properties)
            {
                // Only DwPropertyMeta entries become columns, and compute and report properties
                // are skipped.
                if (!(property is DwPropertyMeta col))
                {
                    continue;
                }
                if (col.IsDwCompute || col.IsReport)
                {
                    continue;
                }
	            // The builder goes to the constructor, so the Key, UpdateWhereClause, Update and
	            // Identity values in the initializer are each forwarded to it as they are set.
	            var builder = this._modelMeta.ModelBuilder.Property(property.Index);
                DwColumn column = new DwColumn((short)property.Index, builder)
                {
                    ColumnName = col.DwColumnName,
                    Name = col.Name,
                    ClrType = col.DataType,
                    Key = col.IsKey,
                    UpdateWhereClause = col.Attribute.IsConcurrencyCheck,
                    Update = this.IsUpdatable(col), //IsUpdateable
                    Identity = col.IsIdentity
                };
                // Not-mapped properties get only these basic settings, with no database name,
                // table or validation.
                if (col.IsNotMapped)
                {
                    tableMeta.AddColumn(column);
                    continue;
                }
                // Three cases are tried in order. A SQL-computed column carries its SQL text and
                // no DbName. A column with SqlColumn info gets its mapped name, table, alias and
                // validation. Any other column gets the mapped name only when the select text is
                // blank or lacks the '@(_COLUMNS_PLACEHOLDER_)' token.
                if (col.Attribute.SqlComputerDefined)
                {
                    column.SqlColumn = col.Attribute.SqlComputer.Expression;
                    column.IsSqlCompute = true;
                }
                else if (col.SqlColumn != null)
                {
                    column.DbName = col.DwMappedColumn;
                    if (col.SqlColumn.TableAliasDefined)
                    {
                        var table = this.GetTable(col.DwTableAlias);
                        // If the alias is not found among the model's tables, TableAlias is still
                        // set but TableName and TableSchema stay null.
                        if (table != null)
                        {
                            column.TableName = table.Name;
                            column.TableSchema = table.Schema;
                        }

                        column.TableAlias = col.DwTableAlias;
                    }

                    if (col.SqlColumn.ColumnAliasDefined)
                    {
                        column.ColumnAlias = col.DwColumnAlias;
                    }

                    if (!string.IsNullOrEmpty(col.Validation))
                    {
                        column.Validation.Expression = col.Validation;
                        // A validation message is applied only together with a validation rule.
                        if (!string.IsNullOrEmpty(col.ValidationMsg))
                        {
                            column.ValidationMsg.Expression = col.ValidationMsg;
                        }
                    }
                }
                else if (string.IsNullOrWhiteSpace(this._modelMeta.Select) || !this._modelMeta.Select.Contains(" @(_COLUMNS_PLACEHOLDER_) ".Trim()))
                {
		            column.DbName = col.DwMappedColumn;
                }
                tableMeta.AddColumn(column);
            }
        }

        /// <summary>
        /// Tables are checked in list order and the first match wins. A FromTableAttribute matches
        /// on its alias first, and any table also matches on its name, both ignoring case.
        /// </summary>
        private TableAttribute GetTable(string tableAlias)
        {
            foreach (var table in this._modelMeta.Tables)
            {
                if (table is FromTableAttribute from)
                {
                    if (!string.IsNullOrEmpty(from.Alias) &&
                        from.Alias.Equals(tableAlias, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return from;
                    }
                }

                if (!string.IsNullOrEmpty(table.Name) &&
                    table.Name.Equals(tableAlias, System.StringComparison.OrdinalIgnoreCase))
                {
                    return table;
                }
            }

            return null;
        }

        private bool IsUpdatable(DwPropertyMeta property)
        {
            // Any one of these makes the column read-only: embedded, not mapped, read after save,
            // SQL-computed, database-generated, compute or report.
            if (property.IsEmbedded || property.IsNotMapped || property.Attribute.PropertySave.SaveStrategy == SaveStrategy.ReadAfterSave ||
                property.Attribute.SqlComputerDefined || property.Attribute.DatabaseGeneratedDefined || property.IsDwCompute || property.IsReport)
            {
                return false;
            }

            return true;
        }
    }
}
