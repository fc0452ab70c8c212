/*
 * Maps DataWindow columns onto the columns of a PBSELECT statement, pairing them by position.
 * CanMappingDwColumn accepts a DataWindow when the base style check passes and its select
 * attribute, after trimming, starts with "PBSELECT" in any letter case. MappingDwColumn parses
 * that text and gives up on unions. It flags outer joins, then hands each column pair to
 * MappingColumnToDwColumn. That method fills in the SQL name, and either marks the column as a
 * computed one or splits the name into schema, table alias and column name.
 */
using DallaVo.Data;
using PowerScript.Bridge;
using System;
using System.Linq;

namespace PowerServer.NetBuild.DWExport
{
    internal class PbSelectColumnMapper : SelectColumnMapperBase
    {
        public override bool CanMappingDwColumn(IDwMeta dwMeta)
        {
            if (base.CanMappingDwColumn(dwMeta))
            {
                string sql = dwMeta.DataWindow.Table.SelectAttribute;
                if(!string.IsNullOrEmpty(sql) && sql.Trim().StartsWith("PBSELECT", StringComparison.OrdinalIgnoreCase) )
                {
                    return true;
                }
            }
            return false;
        }

        public override bool MappingDwColumn(IDwMeta dwMeta)
        {
            PbSelectStatement pbSelect = new PbSelectStatementParser().Parse(dwMeta.DataWindow.Table.SelectAttribute);
            // A union sets HasUnion on the table and returns false before any column is touched.
            if (pbSelect.Unions.Count > 0)
            {
                ((PowerScript.Bridge.DwTable)dwMeta.DataWindow.Table).HasUnion = true;
                return false;
            }

            // Only joins with OuterId above zero are counted, and a null PbSelect counts as zero.
            // Such a join only sets HasJoin; mapping still goes on.
            var joinCount = pbSelect.PbSelect == null ? 0 : pbSelect.PbSelect.Joins.Where(m => m.OuterId > 0).Count();
            if(joinCount > 0)
            {
                ((PowerScript.Bridge.DwTable)dwMeta.DataWindow.Table).HasJoin = true;
            }

            var dwTable = dwMeta.DataWindow.Table;
            var dwColumns = dwTable.Columns;
            if (pbSelect.PbSelect != null && pbSelect.PbSelect.Columns.Count > 0 && dwColumns.Count > 0)
            {
                // Pairing is by index. DataWindow columns past the end of the parsed list keep
                // their old values, and extra parsed columns are ignored.
                for (int i = 0; i < dwColumns.Count; i++)
                {
                    DwColumn dwColumn = (DwColumn)dwColumns[i];
                    if (i < pbSelect.PbSelect.Columns.Count)
                    {
                        var column = pbSelect.PbSelect.Columns[i];
                        var hasComputeColumn = column.ClauseType == PbSelectClauseType.COMPUTE;
                        MappingColumnToDwColumn(dwColumn, column, hasComputeColumn);
                    }
                }
            }
            return true;
        }
     
        private void MappingColumnToDwColumn(DwColumn dwColumn, PbSelectColumnClause sqlColumn, bool isCompute)
        {
            dwColumn.SqlColumn = sqlColumn.Name;
            // Computed columns copy the delimiter flag and get no schema, alias or column name.
            if (isCompute)
            {
                dwColumn.HasDelimiter = sqlColumn.HasDelimiter;
                dwColumn.IsSqlCompute = true;
            }
            else
            {
                string tableAlias = string.Empty;
                string tableSchema = string.Empty;
                string columnName = string.Empty;

                // For example, "emp.id" gives alias "emp" and column "id", and "dbo.emp.id" adds
                // schema "dbo". "srv.dbo.emp.id" gives schema "srv.dbo", alias "emp" and column
                // "id".
                string[] sqlColumns = dwColumn.SqlColumn.Split('.');
                if (sqlColumns.Length == 2)
                {
                    tableAlias = sqlColumns[0];
                    columnName = sqlColumns[1];
                }
                else if (sqlColumns.Length == 3)
                {
                    tableSchema = sqlColumns[0]; tableAlias = sqlColumns[1];
                    columnName = sqlColumns[2];
                }
                else if (sqlColumns.Length == 4)
                {
                    tableSchema = sqlColumns[0] + "." + sqlColumns[1];
                    tableAlias = sqlColumns[2];
                    columnName = sqlColumns[3];
                }
                else if (sqlColumns.Length > 1)
                {
                    columnName = sqlColumns[sqlColumns.Length - 1];
                    string[] newTableAliases = new string[sqlColumns.Length - 1];
                    Array.Copy(sqlColumns, 0, newTableAliases, 0, newTableAliases.Length);
                    tableAlias = string.Join(".", newTableAliases);
                }
                dwColumn.TableSchema = tableSchema;
                dwColumn.TableAlias = tableAlias;
                dwColumn.ColumnName = columnName;
            }
        }
    }
}
