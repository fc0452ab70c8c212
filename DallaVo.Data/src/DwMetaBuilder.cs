using System;
using System.Linq;
using System.Text;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Fills a DataWindow meta from the attributes of its typed model: window, table, columns,
    /// computes, groups, reports, table blobs and ink pictures.
    /// </summary>
    internal class DwMetaBuilder
    {
        private readonly DwModelMeta _modelMeta;

        public DwMetaBuilder(IModelMeta modelMeta)
        {
            // Throws InvalidCastException for any IModelMeta that is not a DwModelMeta.
            _modelMeta = (DwModelMeta)modelMeta;
        }

        public void Build(DwMeta dwMeta)
        {
            dwMeta.Name = _modelMeta.DataObjectName;

            new WindowMetaBuilder(_modelMeta).Build(dwMeta.DataWindow);
            // BuildSelect reads the table's columns, so it runs after the window builder has
            // filled the same window.
            BuildSelect(dwMeta.DataWindow.Table);

            // Sorting by Index keeps columns, computes and reports in property order. Properties
            // that are not DwPropertyMeta are skipped.
            foreach (var property in _modelMeta.Properties.OfType<DwPropertyMeta>().OrderBy(m => m.Index))
            {
                // Compute takes precedence over report. A property that is neither becomes a
                // column.
                if (property.IsDwCompute)
                {
                    var compute = new ComputeMeta { Name = property.Name };
                    compute.Expression.Expression = property.ComputeExpression;
                    dwMeta.Computes.Add(compute);
                }
                else if (property.IsReport)
                {
                    var report = new ReportMeta
                    {
                        Name = property.Name,
                        DataObject = DwMetaFactory.GetModelMeta(property.ReportType).DataObjectName
                    };
                    if (!string.IsNullOrWhiteSpace(property.ReportParamValues))
                    {
                        // "a, b" adds the arguments "a" and "b". "a,,b" also adds an empty
                        // argument.
                        foreach (var argument in property.ReportParamValues.Split(','))
                        {
                            report.AddArgument(argument.Trim());
                        }
                    }
                    dwMeta.Reports.Add(report);
                }
                else
                {
                    // Index is narrowed to short, so values above 32767 wrap around.
                    var column = new ColumnMeta((short)property.Index, _modelMeta.ModelBuilder.Property(property.Index)) { Name = property.Name };
                    if (property.ChildDefined)
                    {
                        column.Dddw.Name = DwMetaFactory.GetModelMeta(property.ChildModelType).DataObjectName;
                        column.Dddw.DataColumn = property.ChildDataColumn;
                        column.Dddw.DisplayColumn = property.ChildDisplayColumn;
                        column.Dddw.AutoRetrieve = property.AutoRetrieve;
                    }
                    dwMeta.Columns.Add(column);
                }

                // Checked apart from the branch above, so a property can give both a column and a
                // table blob or ink picture entry.
                if (property.IsDwTableBlob)
                {
                    var blob = property.Attribute.DwTableBlob;
                    dwMeta.TableBlobs.Add(new TableBlobMeta
                    {
                        Name = property.Name,
                        Table = blob.Table,
                        Column = blob.Column,
                        KeyClause = blob.KeyClause,
                        FileType = blob.FileType
                    });
                }

                if (property.IsInkPicture)
                {
                    var ink = property.Attribute.DwInkPicture;
                    dwMeta.InkPictures.Add(new InkPictureMeta
                    {
                        Name = property.Name,
                        Table = ink.Table,
                        Column = ink.Column,
                        KeyClause = ink.KeyClause,
                        BackImage = ink.BackImageColumn
                    });
                }
            }

            foreach (var group in _modelMeta.Groups.OrderBy(m => m.Key))
            {
                // The name is the level as text, for example level 2 gives "2".
                var groupMeta = new GroupMeta(group.Value.Level) { Name = group.Value.Level.ToString() };
                // A null GroupBy gives a group with no group-by columns.
                foreach (var by in group.Value.GroupBy ?? Array.Empty<string>())
                {
                    groupMeta.AddGroupBy(by);
                }
                if (!string.IsNullOrWhiteSpace(group.Value.SortBy))
                {
                    groupMeta.Sort.Expression = group.Value.SortBy;
                }
                dwMeta.Groups.Add(groupMeta);
            }
        }

        /// <summary>
        /// The select of the model becomes the table's select (or procedure). Its columns
        /// placeholder is replaced by one COLUMN (or COMPUTE) clause per mapped table column.
        /// </summary>
        private void BuildSelect(IDwTable table)
        {
            // A blank select leaves the table's select and procedure untouched.
            if (string.IsNullOrWhiteSpace(_modelMeta.Select))
            {
                return;
            }

            // A procedure is taken as is. The placeholder is not replaced and SelectAttribute is
            // not set.
            if (_modelMeta.IsProcedure)
            {
                table.Procedure = _modelMeta.Select;
                return;
            }

            var select = _modelMeta.Select;
            // Trimmed, so whitespace around the constant need not appear in the select.
            var placeholder = DwTableBase.COLUMNSREPLACER.Trim();
            if (select.Contains(placeholder))
            {
                var columns = new StringBuilder();
                foreach (var column in table.Columns.OfType<DwColumn>())
                {
                    if (column.IsSqlCompute)
                    {
                        // A SQL compute column "total" gives COMPUTE(NAME="total").
                        columns.Append($"COMPUTE(NAME=\"{column.SqlColumn}\") ");
                    }
                    else if (!string.IsNullOrEmpty(column.DbName))
                    {
                        // The alias wins over the table name. For alias "c" and DbName "id" the
                        // clause is COLUMN(NAME="c.id"), and with neither it is COLUMN(NAME="id").
                        var tableName = column.TableAlias ?? column.TableName;
                        var name = string.IsNullOrEmpty(tableName) ? column.DbName : tableName + "." + column.DbName;
                        columns.Append($"COLUMN(NAME=\"{name}\") ");
                    }
                }
                // Every occurrence is replaced. The trailing space of the last clause is trimmed
                // first, and no columns gives an empty string.
                select = select.Replace(placeholder, columns.ToString().TrimEnd());
            }

            ((TableMeta)table).SelectAttribute = select;
        }
    }

    /// <summary>
    /// Fills a DataWindow meta from a dynamic model: its select or procedure, its arguments and
    /// one table column and column meta for each property.
    /// </summary>
    internal class DwDynamicMetaBuilder
    {
        private readonly DwDynamicModelMeta _modelMeta;

        public DwDynamicMetaBuilder(IModelMeta modelMeta)
        {
            _modelMeta = (DwDynamicModelMeta)modelMeta;
        }

        public void Build(DwMeta dwMeta)
        {
            // Throws InvalidCastException when the table is not a TableMeta.
            var table = (TableMeta)dwMeta.DataWindow.Table;
            if (!string.IsNullOrEmpty(_modelMeta.MappedTable))
            {
                // Schema "sales" and table "orders" give "sales.orders". With no mapped table,
                // UpdateTable is left unchanged.
                table.UpdateTable = !string.IsNullOrEmpty(_modelMeta.MappedSchema)
                    ? _modelMeta.MappedSchema + "." + _modelMeta.MappedTable
                    : _modelMeta.MappedTable;
            }

            if (_modelMeta.Arguments != null)
            {
                foreach (var argument in _modelMeta.Arguments)
                {
                    table.AddArgument(argument.Key, argument.Value);
                }
            }

            foreach (var property in _modelMeta.Properties.OfType<IUpdatableProperty>().OrderBy(m => m.Index))
            {
                // With no ModelBuilder the column gets a null builder.
                var builder = _modelMeta.ModelBuilder?.Property(property.Index);
                // The mapped column falls back to the property name. Every save strategy except
                // Ignore makes the column updatable.
                table.AddColumn(new DwColumn((short)property.Index, builder)
                {
                    Name = property.Name,
                    ColumnName = property.MappedColumn ?? property.Name,
                    DbName = property.MappedColumn ?? property.Name,
                    ClrType = property.DataType,
                    Key = property.IsKey,
                    Identity = property.IsIdentity,
                    Update = property.SaveStrategy != SaveStrategy.Ignore
                });
                // Unlike the typed builder, the column meta is created without a property builder.
                dwMeta.Columns.Add(new ColumnMeta((short)property.Index) { Name = property.Name });
            }

            // Unlike the typed builder, the select is assigned even when blank, and no placeholder
            // is replaced.
            if (_modelMeta.IsProcedure)
            {
                table.Procedure = _modelMeta.Select;
            }
            else
            {
                table.SelectAttribute = _modelMeta.Select;
            }
        }
    }
}
