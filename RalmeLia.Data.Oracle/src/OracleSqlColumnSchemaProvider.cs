/*
 * Adjusts the Oracle column metadata that the base provider builds from a data reader. After the
 * base list is built, one column is marked unique when none is a primary key, and identity columns
 * are flagged from the identity-column dictionary views. The row-level identity check returns
 * false, because identity is set afterwards from those views. Read-only and alias flags come from
 * the schema table, and type names come from the reader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlColumnSchemaProvider : SqlColumnSchemaProvider
    {
        public OracleSqlColumnSchemaProvider(DataContext context)
            :base(context)
        { 
        }

        /// <summary>
        /// The unique pass runs before the identity pass. Both change the DbColumnInfo objects in
        /// the list in place.
        /// </summary>
        protected override List<DbColumnInfo> CreateDbColumnInfo(IDataReader reader)
        {
            var columnInfo = base.CreateDbColumnInfo(reader);
            SetUniqueColumn(columnInfo);
            SetIdentityColumn(columnInfo);
            return columnInfo;
        }

       
        protected override bool IsIdentity(DataRow row, IDataReader reader)
        {
            return false;
        }

        protected override bool IsReadOnly(DataRow row, IDataReader reader)
        {
            // The value is read by the ordinal of the schema table's isreadonly column and
            // converted with GetSchemaItemValue.
            var col = row.Table.Columns["isreadonly"];
            var item = row.ItemArray[col.Ordinal];
            return GetSchemaItemValue<bool>(item);
        }

        protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
        {
            int ordinal = ColumnOrdinal(row, reader);
            if (reader != null)
            {
                return reader.GetDataTypeName(ordinal);
            }
            return null;
        }

        protected override bool IsAliased(DataRow row, IDataReader reader)
        {
            var col = row.Table.Columns["isaliased"];
            var item = row.ItemArray[col.Ordinal];
            return GetSchemaItemValue<bool>(item);
        }

        /// <summary>
        /// Returns the LOB and long type names clob, nclob and long for the base class to use.
        /// </summary>
        protected override IList<string> GetNotInWhereType()
        {
            return new List<string> { "clob", "nclob", "long" };
        }

        /// <summary>
        /// Runs only when no column is a primary key. The table of the first column that has one is
        /// looked up, and the single unique-index column returned is matched to a column name
        /// ignoring case.
        /// </summary>
        private void SetUniqueColumn(List<DbColumnInfo> columnInfo)
        {
            if (columnInfo.Any(m => m.IsPrimaryKey))
            {
                return;
            }

            var column = columnInfo.FirstOrDefault(m => !string.IsNullOrWhiteSpace(m.Table));
            if (column != null)
            {
                var uniqueColumnName = GetUniqueColumn(column.Table);
                if (!string.IsNullOrWhiteSpace(uniqueColumnName))
                {
                    var item = columnInfo.FirstOrDefault(m => uniqueColumnName.Equals(m.ColumnName, StringComparison.OrdinalIgnoreCase));
                    if (item != null)
                    {
                        item.IsUnique = true;
                    }
                }
            }
        }

        /// <summary>
        /// Searches the current user's unique indexes only. The table name is upper-cased in SQL,
        /// and Scalar yields one column name.
        /// </summary>
        private string GetUniqueColumn(string tableName)
        {
            var sql = @"
select col.column_name 
  from user_indexes ind
 inner join user_ind_columns col
         on ind.index_name = col.index_name
        and ind.table_name = col.table_name
        and ind.uniqueness = 'UNIQUE'
 where ind.table_name = upper('{0}')";

            return _dataContext.SqlExecutor.Scalar<string>(string.Format(sql, EscapeLiteral(tableName)));
        }

        /// <summary>
        /// Caches the identity columns per table key, "schema.table" or just "table", so each table
        /// is queried once, even when many result columns come from it. Matching against
        /// BaseColumnName is an exact, case-sensitive comparison.
        /// </summary>
        private void SetIdentityColumn(List<DbColumnInfo> columnInfo)
        {
            var columns = new Dictionary<string, IList<string>>();
            foreach (var column in columnInfo)
            {
                if (!string.IsNullOrWhiteSpace(column.Table) && !string.IsNullOrWhiteSpace(column.BaseColumnName))
                {
                    var tableName = column.Table;
                    if (!string.IsNullOrWhiteSpace(column.TableSchema))
                    {
                        tableName = column.TableSchema + "." + column.Table;
                    }

                    IList<string> identityColumns;
                    if (!columns.TryGetValue(tableName, out identityColumns))
                    {
                        identityColumns = GetIdentityColumns(column.TableSchema, column.Table);
                        columns.Add(tableName, identityColumns);
                    }

                    if (identityColumns.FirstOrDefault(m => column.BaseColumnName.Equals(m)) != null)
                    {
                        column.IsIdentity = true;
                    }
                }
            }
        }

        /// <summary>
        /// Reads user_tab_identity_cols when no owner is given, or all_tab_identity_cols filtered
        /// by owner when one is. Both values are quote-escaped and compared as given.
        /// </summary>
        private IList<string> GetIdentityColumns(string owner, string table)
        {
            var userTable = "user_tab_identity_cols";
            var whereCondition = " where table_name = '" + EscapeLiteral(table) + "'";
            if (!string.IsNullOrWhiteSpace(owner))
            {
                userTable = "all_tab_identity_cols";
                whereCondition = whereCondition + " and owner = '" + EscapeLiteral(owner) + "'";
            }
            var sql = "select column_name from " + userTable + " " + whereCondition;
            return _dataContext.SqlExecutor.Select<DynamicModel>(sql).Select(m => m.GetValue<string>(0)).ToList();
        }

        private static string EscapeLiteral(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
