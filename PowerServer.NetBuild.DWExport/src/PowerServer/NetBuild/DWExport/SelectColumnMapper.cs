/*
 * Maps DataWindow columns onto the select list of a plain SQL statement, one whose trimmed text
 * starts with "select" in any letter case. SqlSelectAnalyzer parses the trimmed text. A failed
 * parse, a union, a wildcard, or a list whose length differs from the column count all return
 * false. Otherwise each column takes its offsets, text and names from the select item at the same
 * index.
 */
using DallaVo.Data;
using PowerScript.Bridge;
using System;
using System.Linq;

namespace PowerServer.NetBuild.DWExport
{
    internal class SelectColumnMapper : SelectColumnMapperBase , ISelectColumnMapper
    {
        public override bool CanMappingDwColumn(IDwMeta dwMeta)
        {
            if (base.CanMappingDwColumn(dwMeta))
            {
                string sql = dwMeta.DataWindow.Table.SelectAttribute;
                if (!string.IsNullOrEmpty(sql) && sql.Trim().StartsWith("select", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
     
        public override bool MappingDwColumn(IDwMeta dwMeta)
        {
            var sqlSelect = SqlSelectAnalyzer.Analyze(dwMeta.DataWindow.Table.SelectAttribute.Trim());
            if (sqlSelect == null)
            {
                return false;
            }
            if (sqlSelect.HasUnion)
            {
                ((PowerScript.Bridge.DwTable)dwMeta.DataWindow.Table).HasUnion = true;
                return false;
            }

            var dwColumns = dwMeta.DataWindow.Table.Columns;
            var selectItems = sqlSelect.SelectClause.SelectList;          
            // A count mismatch is rejected too, because pairing by position would then attach
            // items to the wrong columns.
            if(selectItems.Count != dwColumns.Count || selectItems.Any(x => x.IsWildcard))
            {
                // 查询中存在的通配符，无法正确映射，放弃
                return false;
            }

            for (int i = 0; i < dwColumns.Count; i++)
            {
                var dwColumn = (DwColumn)dwColumns[i];
                // The offsets come from the trimmed select text that was passed to Analyze.
                dwColumn.StartIndex = selectItems[i].Offset;
                dwColumn.EndIndex = selectItems[i].EndOffset;
                dwColumn.SqlColumn = selectItems[i].Text;
                dwColumn.IsSqlCompute = selectItems[i].IsExpression;

                // Expressions get only text and offsets. ColumnAlias is set only when the alias is
                // not blank, so a blank alias leaves any earlier value in place.
                if (!dwColumn.IsSqlCompute)
                {
                    dwColumn.ColumnName = selectItems[i].Name;
                    dwColumn.TableAlias = selectItems[i].TableName;
                    dwColumn.TableSchema = selectItems[i].SchemaName;
                    if(!string.IsNullOrWhiteSpace(selectItems[i].Alias))
                    {
                        dwColumn.ColumnAlias = selectItems[i].Alias;
                    }
                }
            }
            return true;
        }
    }
}
