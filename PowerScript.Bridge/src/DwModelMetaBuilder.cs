/*
 * Passes a DataWindow's table metadata to a model builder. Build first applies model-level update
 * settings, such as the mapped table, key update strategy and where-clause strategy. It then
 * configures one property per table column with its key, identity, mapping and update flags.
 */
using System;
using DallaVo.Data;
using RalmeLia.Data;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	internal class DwModelMetaBuilder
	{
		private readonly DallaVo.Data.IDwModelBuilder _builder;

		public DwModelMetaBuilder(IDwModelBuilder builder)
		{
			_builder = builder;
		}

		public void Build(DallaVo.Data.IDwMeta dwMeta)
		{
			BuildModel(dwMeta);
			BuildProperty(dwMeta);
		}

		private void BuildModel(DallaVo.Data.IDwMeta dwMeta)
		{
			var dwTable = dwMeta.DataWindow.Table as DwTableBase;

			// A builder is attached only when the table is a DwTableBase without one already, so
			// an existing builder is kept.
			if (dwTable?.ModelBuilder == null)
				dwTable?.SetModelBuilder(_builder);

			// Without an update table the model gets no mapped table and no update strategies at
			// all.
			if (!string.IsNullOrWhiteSpace(dwMeta.DataWindow.Table.UpdateTable))
			{
				_builder.MappedTable(dwMeta.DataWindow.Table.UpdateTable);
				// With key update in place, keys are changed by UPDATE; otherwise the row is
				// deleted and then inserted again.
				if (dwMeta.DataWindow.Table.UpdateKeyInPlace)
				{
					_builder.KeyModificationStrategy(UpdateSqlStrategy.Update);
				}
				else
				{
					_builder.KeyModificationStrategy(UpdateSqlStrategy.DeleteThenInsert);
				}

				var updateWhere = GetWhereStrategy(dwMeta.DataWindow.Table.UpdateWhere);
				_builder.UpdateWhereStrategy(updateWhere);
			}
		}

		/// <summary>
		/// Values without a case throw NotSupportedException. KeyAndUpdatableColumns maps to the
		/// concurrency-check strategy.
		/// </summary>
		private UpdateWhereStrategy GetWhereStrategy(DwUpdateWhere value)
		{
			switch (value)
			{
				case DwUpdateWhere.KeyColumns:
					return UpdateWhereStrategy.KeyColumns;
				case DwUpdateWhere.KeyAndModifiedColumns:
					return UpdateWhereStrategy.KeyAndModifiedColumns;
				case DwUpdateWhere.KeyAndUpdatableColumns:
					return UpdateWhereStrategy.KeyAndConcurrencyCheckColumns;
				default:
					throw new NotSupportedException();
			}
		}

		private void BuildProperty(IDwMeta dwMeta)
		{
			foreach (var column in dwMeta.DataWindow.Table.Columns)
			{
				var modelPropertyBuilder = GetPropertyBuilder(column);
				var dwColumn = column as DwColumn;
				// The column keeps any builder it already has; otherwise it receives the one just
				// looked up, even when that is null.
				if (dwColumn != null && dwColumn.PropertyBuilder == null)
				{
					dwColumn.SetPropertyBuilder(modelPropertyBuilder);
				}

				if (modelPropertyBuilder == null)
					continue;

				if (column.Key)
					modelPropertyBuilder.Key();
				else
					modelPropertyBuilder.NoKey();

				if (column.Identity)
					modelPropertyBuilder.Identity();
				else
					modelPropertyBuilder.NoIdentity();

				// A blank column name falls back to the column's own Name as the mapped column.
				if (!string.IsNullOrWhiteSpace(column.ColumnName))
					modelPropertyBuilder.MappedColumn(column.ColumnName);
				else
					modelPropertyBuilder.MappedColumn(column.Name);

				modelPropertyBuilder.Updatable(column.Update);
				modelPropertyBuilder.UpdateWhereClause(column.UpdateWhereClause);

			}
		}

		/// <summary>
		/// The property is looked up by column name first, and by the column's ID only when the
		/// name lookup returns null.
		/// </summary>
		private IDwModelPropertyBuilder GetPropertyBuilder(IDwColumn column)
		{
			IDwModelPropertyBuilder result = _builder.Property(column.Name);

			if (result == null)
				result = _builder.Property(column.ID);

			return result;
		}

	}
}
