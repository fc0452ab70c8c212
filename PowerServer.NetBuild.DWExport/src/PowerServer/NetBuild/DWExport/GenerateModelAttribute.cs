/*
 * Builds the class-level attributes of a generated model, each one a DWT4Attribute with a name and
 * ordered parameters appended to DWT4Metadata.Attributes, so the order of calls is the order of
 * output. Most builders copy metadata values directly. The select builder can also rewrite the
 * SQL, replacing its column list with a fixed placeholder and reporting whether it did. The
 * parameter builder merges table arguments with cursor procedure parameters at their given
 * positions, and each DwUpdate is followed by its own DwUpdateParameter attributes.
 */
using System.Collections.Generic;
using DallaVo;
using System.Linq;
using System.Text.RegularExpressions;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PowerServer.NetBuild.DWExport
{
    /// <summary>
    /// 实体类头生成类
    /// </summary>
    internal class GenerateModelAttribute
    {
        private readonly IDWConvertOptions _options;
        /// <summary>
        /// Inserted where the select column list was, and its trailing space separates it from the
        /// text that follows. CreateDwSelectAttribute detects the substitution only by comparing
        /// the result with the original SQL.
        /// </summary>
        private const string COLUMNSREPLACER = $"@(_COLUMNS_PLACEHOLDER_) ";

        /// <summary>
        /// 构造函数
        /// </summary>
        public GenerateModelAttribute(IDWConvertOptions options)
        {
            _options = options;
        }
        /// <summary>
        /// 构建datawindow特性
        /// </summary>
        public void CreateDataWindowAttribute(IDWMetadata dWMetadata, DWT4Metadata t4Metadata)
        {
            var attribute = new DWT4Attribute()
            {
                Name = "DataWindow",
            };
            attribute.Parameters.Add(new DWT4Parameter(dWMetadata.DwName));
            attribute.Parameters.Add(new DWT4Parameter(dWMetadata.Style));
            t4Metadata.Attributes.Add(attribute);
        }

        public void CreateUpdateTableAttribute(string updateTable, DWT4Metadata t4Metadata)
        {
            var attribute = new DWT4Attribute()
            {
                Name = "Table",
            };
            // 格式 Schema+.Table
            string tableName = updateTable;
            string schema = "";
            // Everything before the last dot is the schema. For example, dbo.sales.orders gives
            // table orders, lastIndex 16 - 6 - 1 = 9 and schema dbo.sales. A name without a dot
            // keeps an empty schema and gets no Schema parameter.
            if (updateTable.Split('.').Count() > 1)
            {
                var names = updateTable.Split('.');
                tableName = names[names.Length - 1];
                int lastIndex = updateTable.Length - tableName.Length - 1;
                schema = updateTable.Remove(lastIndex);
            }
            attribute.Parameters.Add(new DWT4Parameter(tableName));
            if (!string.IsNullOrWhiteSpace(schema))
            {
                attribute.Parameters.Add(new DWT4Parameter("Schema", schema));
            }
            t4Metadata.Attributes.Add(attribute);
        }

        public void CreateUpdateWhereStrategyAttribute(UpdateWhereStrategy updateWhereStrategy, DWT4Metadata t4Metadata)
        {
            var attribute = new DWT4Attribute()
            {
                Name = "UpdateWhereStrategy",
            };
            attribute.Parameters.Add(new DWT4Parameter(updateWhereStrategy));
            t4Metadata.Attributes.Add(attribute);
        }
        /// <summary>
        /// 构建DwProcedure特性
        /// </summary>
        public void CreateDwProcedureAttribute(IDWMetadata dWMetadata, DWT4Metadata t4Metadata)
        {
            var attribute = new DWT4Attribute()
            {
                Name = "DwProcedure",
            };
            var formatSqlText = dWMetadata.DwSelectSqlText.FormatExpression();
            attribute.Parameters.Add(new DWT4Parameter(formatSqlText));
            if (dWMetadata.ProcedureParameters != null && dWMetadata.ProcedureParameters.Count > 0)
            {
                // Only the first non-cursor procedure parameter is attached here, with its type as
                // the parameter name and its value as the value. Cursor parameters are emitted as
                // DwParameter attributes by CreateDwParameterAttribute instead.
                var cursorParameter = dWMetadata.ProcedureParameters.Where(x => !x.IsCursor).FirstOrDefault();
                if (cursorParameter != null)
                {
                    var t4Parameter = new DWT4Parameter()
                    {
                        Value = cursorParameter.Value,
                        Name = cursorParameter.Type,
                    };
                    attribute.Parameters.Add(t4Parameter);
                }
            }
            t4Metadata.Attributes.Add(attribute);
        }
        /// <summary>
        /// 构造数据窗口sql select文本特性
        /// </summary>
        public bool CreateDwSelectAttribute(IDWMetadata dWMetadata, DWT4Metadata t4Metadata)
        {
            var attribute = new DWT4Attribute()
            {
                Name = "DwSelect",
                Note = new DWT4Note(NoteType.Region, "DwSelectAttribute"),
            };
            var hasPlaceholder = false;
            var sqlText = dWMetadata.DwSelectSqlText;
            // With IsReplaceColumn off, the SQL is only formatted and the method returns false.
            // PBSELECT text is rewritten by regex over its COLUMN and COMPUTE entries, and other
            // SQL by the columns' recorded start and end positions. Both return the input
            // unchanged when they cannot rewrite it, so any difference means the placeholder was
            // inserted.
            if (_options.IsReplaceColumn)
            {
                if (dWMetadata.DwSelectSqlText.StartsWith("PBSELECT"))
                {
                    sqlText = PbSelectColumnsReplacer(dWMetadata.Columns, dWMetadata.DwSelectSqlText);
                }
                else
                {
                    sqlText = SelectColumnsReplacer(dWMetadata.Columns, dWMetadata.DwSelectSqlText);
                }
                hasPlaceholder = !sqlText.Equals(dWMetadata.DwSelectSqlText);
            }
            // 优化格式化
            sqlText = sqlText.SqlFormatExpression();
            attribute.Parameters.Add(new DWT4Parameter(sqlText));
            t4Metadata.Attributes.Add(attribute);
            return hasPlaceholder;
        }

        /// <summary>
        /// 替换select字段 低版本解析转换为 select
        /// </summary>
        /// <param name="dWColumns"></param>
        /// <param name="sqlText"></param>
        /// <returns></returns>
        private string PbSelectColumnsReplacer(IEnumerable<IDWColumnMetadata> dWColumns, string sqlText)
        {
            try
            {
                int start = 0;
                string newSql = sqlText;
                // Matches COLUMN or COMPUTE, then ( NAME = "name" ) with optional spaces, then
                // trailing spaces. {0} is filled with the escaped column text.
                var replacerTemplate = @"(COLUMN|COMPUTE)\s*\(\s*NAME\s*=\s*""{0}""\s*\)\s*";
                var replaceColumns = dWColumns.Where(x => !string.IsNullOrWhiteSpace(x.SqlColumn));
                if (replaceColumns.Count() == 0)
                {
                    return sqlText;
                }
                foreach (var column in replaceColumns)
                {
                    // Escapes $, +, ", ., (, ) and * so these characters in the column text are
                    // matched literally inside the pattern.
                    string sqlColumn = column.SqlColumn.Replace("$", @"\$");
                    if (!string.IsNullOrEmpty(sqlColumn))
                    {
                        sqlColumn = sqlColumn.Replace("+", @"\+")
                                        .Replace("\"", "\\\"")
                                        .Replace(".", @"\.")
                                        .Replace("(", @"\(")
                                        .Replace(")", @"\)")
                                        .Replace("*", @"\*");
                        var sqlReplacer = string.Format(replacerTemplate, sqlColumn);
                        var match = Regex.Match(newSql, sqlReplacer).Value;
                        if (!string.IsNullOrWhiteSpace(match))
                        {
                            // Each matched entry is removed from the working copy, and start keeps
                            // the position of the last one removed, which is where the placeholder
                            // goes. If any column has no matching entry, the rewrite is abandoned
                            // and the original text is returned.
                            start = newSql.IndexOf(match);
                            newSql = newSql.Remove(start, match.Length);
                        }
                        else
                        {
                            return sqlText;

                        }
                    }
                }

                // 重组select字段 从第一次插入的位置截取后, 取剩余的最后字符串, 例如 from table
                string suffix = newSql;
                // The placeholder is inserted at start, ahead of whatever followed the removed
                // entries. When the last removal reached the end of the text, the final character
                // is dropped and ) is written after the placeholder instead.
                if (start < newSql.Length)
                {
                    suffix = newSql.Substring(start, newSql.Length - start);
                }
                else
                {
                    start = newSql.Length - 1;
                    suffix = ")";
                }
                return newSql.Substring(0, start) + COLUMNSREPLACER + suffix;
            }
            catch (Exception ex)
            {
                // Any exception during matching or cutting yields the unmodified SQL.
                return sqlText;
            }
        }

        /// <summary>
        /// 替换select字段
        /// </summary>
        /// <param name="dWColumns"></param>
        /// <param name="sqlText"></param>
        /// <returns></returns>
        public string SelectColumnsReplacer(IEnumerable<IDWColumnMetadata> dWColumns, string sqlText)
        {
            try
            {
                // Works on the SqlStartIndex to SqlEndIndex span of each column, both ends
                // inclusive. The text before the first span and after the last is kept, and the
                // spans are removed from the last one back, so earlier indices stay valid. If
                // anything other than whitespace and commas remains, the original SQL is returned.
                // For example, SELECT a, b FROM t with a at 7..7 and b at 10..10 leaves ", ",
                // which clears, so the result is "SELECT ", then the placeholder, then " FROM t".
                if (dWColumns.Any(x => !string.IsNullOrWhiteSpace(x.SqlColumn)))
                {
                    var newSql = sqlText;

                    var columns = dWColumns.OrderByDescending(x => x.SqlEndIndex).ToList();
                    var minSelectStart = columns.Min(x => x.SqlStartIndex);
                    var maxSelectEnd = columns.Max(x => x.SqlEndIndex);

                    string prefix = newSql.Substring(0, minSelectStart);
                    // 加一是因为 EndIndex 是从 0 开始计算的
                    string suffix = newSql.Substring(maxSelectEnd + 1);
                    newSql = newSql.Substring(0, maxSelectEnd + 1);

                    foreach (var column in columns)
                    {
                        newSql = newSql.Remove(column.SqlStartIndex, column.SqlEndIndex - column.SqlStartIndex + 1);
                    }

                    newSql = newSql.Remove(0, minSelectStart);

                    // Line breaks and runs of whitespace collapse to single spaces and commas are
                    // blanked, so only leftover select-list text survives the emptiness test.
                    newSql = Regex.Replace(newSql, "\r\n", " ");
                    newSql = Regex.Replace(newSql, @"\s+", " ");
                    newSql = newSql.Replace(',', ' ').Trim();

                    if (!string.IsNullOrWhiteSpace(newSql))
                    {
                        return sqlText;
                    }
                    return prefix + COLUMNSREPLACER + suffix;
                }
                else
                {
                    return sqlText;
                }
            }
            catch (Exception ex)
            {
                return sqlText;
            }
        }
        /// <summary>
        /// 构建DataWindow参数特性
        /// </summary>
        public void CreateDwParameterAttribute(IDWMetadata dWMetadata, DWT4Metadata t4Metadata)
        {
            var parameterAttributes = new List<DWT4Attribute>();
            // Each table argument becomes DwParameter(name, typeof(type)). A Nullable<T> is
            // unwrapped to T and shortened when DataTypeUtils knows a short name. It gets ? back
            // only if CheckTypeNullable allows it, and the typeof text is added with
            // IsValueMachining off.
            foreach (var dwParameter in dWMetadata.DwTableArguments)
            {
                var parameterAttribute = new DWT4Attribute()
                {
                    Name = "DwParameter",
                };
                parameterAttribute.Parameters.Add(new DWT4Parameter(dwParameter.Key));
                Type type = Nullable.GetUnderlyingType(dwParameter.Value) ?? dwParameter.Value;
                bool isNullable = Nullable.GetUnderlyingType(dwParameter.Value) != null;
                var typeName = type.Name;
                if (DataTypeUtils.TryConverterShortTypeName(type.Name, out string output))
                {
                    typeName = output;
                }
                if (isNullable && DataTypeUtils.CheckTypeNullable(typeName))
                {
                    typeName += "?";
                }
                DWT4Parameter typeParameter = new DWT4Parameter($"typeof({typeName})") { IsValueMachining = false };
                parameterAttribute.Parameters.Add(typeParameter);
                parameterAttributes.Add(parameterAttribute);
            }

            if (dWMetadata.ProcedureParameters != null)
            {
                if (dWMetadata.ProcedureParameters.Any(x => x.IsCursor))
                {
                    foreach (var item in dWMetadata.ProcedureParameters.Where(x => x.IsCursor))
                    {
                        var parameterAttribute = new DWT4Attribute()
                        {
                            Name = "DwParameter",
                        };
                        parameterAttribute.Parameters.Add(new DWT4Parameter(item.Value));
                        DWT4Parameter typeParameter = new DWT4Parameter($"typeof({item.Type})") { IsValueMachining = false };
                        parameterAttribute.Parameters.Add(typeParameter);
                        // Cursor procedure parameters are placed at their Index, and an index at
                        // or past the current count appends. For example, with two table
                        // arguments, a cursor at index 0 comes first and one at index 5 goes last.
                        if (item.Index >= parameterAttributes.Count)
                        {
                            parameterAttributes.Add(parameterAttribute);
                        }
                        else
                        {
                            parameterAttributes.Insert(item.Index, parameterAttribute);
                        }
                    }
                }
            }

            foreach (var parameterAttribute in parameterAttributes)
            {
                t4Metadata.Attributes.Add(parameterAttribute);
            }
        }

        /// <summary>
        /// 构建DwSort特性
        /// </summary>
        public void CreateDwSortAttribute(string sort, DWT4Metadata t4Metadata)
        {
            // Empty or whitespace sort text adds no attribute, and the same holds for the filter
            // below, which also passes through TrimEscapeCharacter before FormatExpression.
            if (string.IsNullOrWhiteSpace(sort))
            {
                return;
            }
            var attribute = new DWT4Attribute()
            {
                Name = "DwSort",
            };
            // format string
            sort = sort.FormatExpression();
            attribute.Parameters.Add(new DWT4Parameter(sort));
            t4Metadata.Attributes.Add(attribute);
        }
        /// <summary>
        /// 构建DwFilter特性
        /// </summary>
        public void CreateDwFilterAttribute(string filter, DWT4Metadata t4Metadata)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return;
            }
            var attribute = new DWT4Attribute()
            {
                Name = "DwFilter",
            };
            filter = filter.TrimEscapeCharacter().FormatExpression();
            attribute.Parameters.Add(new DWT4Parameter(filter));
            t4Metadata.Attributes.Add(attribute);
        }
        /// <summary>
        /// 构建DwGroupBy特性
        /// </summary>
        public void CreateDwGroupByAttribute(IEnumerable<DWGroupMetadata> dWGroups, DWT4Metadata t4Metadata)
        {
            // One DwGroupBy is built per group: its level, then each non-empty by-expression, then
            // an optional named SortBy parameter.
            foreach (var group in dWGroups)
            {
                var attribute = new DWT4Attribute()
                {
                    Name = "DwGroupBy",
                };
                attribute.Parameters.Add(new DWT4Parameter(group.Level));
                foreach (var by in group.By)
                {
                    if (!string.IsNullOrEmpty(by))
                    {
                        var format = by.FormatExpression();
                        attribute.Parameters.Add(new DWT4Parameter(format));
                    }
                }
                if (!string.IsNullOrEmpty(group.Sort))
                {
                    var sortParam = new DWT4Parameter("SortBy", group.Sort.FormatExpression());
                    attribute.Parameters.Add(sortParam);
                }
                t4Metadata.Attributes.Add(attribute);
            }
        }

        /// <summary>
        /// 构建DwUpdate特性
        /// </summary>
        public void CreateDwUpdateAttribute(IEnumerable<DWUpdateMetadata> updateMetadatas, DWT4Metadata t4Metadata)
        {
            foreach (var updateMetadata in updateMetadatas)
            {
                // Entries without a method are skipped together with their arguments. Otherwise
                // each DwUpdate is followed directly by the DwUpdateParameter attributes for the
                // same action.
                if (!string.IsNullOrWhiteSpace(updateMetadata.Method))
                {
                    var attribute = new DWT4Attribute()
                    {
                        Name = "DwUpdate",
                    };
                    attribute.Parameters.Add(new DWT4Parameter(updateMetadata.Action));
                    attribute.Parameters.Add(new DWT4Parameter(updateMetadata.Method));
                    t4Metadata.Attributes.Add(attribute);

                    CreateDwUpdateParameterAttribute(updateMetadata.Action, updateMetadata.Arguments, t4Metadata);
                }
            }
        }

        /// <summary>
        /// 构建DwData特性
        /// </summary>
        public void CreateDwDataAttribute(string dwDataClassName, DWT4Metadata t4Metadata)
        {
            var attribute = new DWT4Attribute()
            {
                Name = "DwData",
            };
            DWT4Parameter valueParameter = new DWT4Parameter($"typeof({dwDataClassName})") { IsValueMachining = false };
            attribute.Parameters.Add(valueParameter);
            t4Metadata.Attributes.Add(attribute);
        }


        /// <summary>
        /// 构建DwUpdateParameter特性
        /// </summary>
        public void CreateDwUpdateParameterAttribute(DwUpdateAction action, IEnumerable<DWArgument> arguments, DWT4Metadata t4Metadata)
        {
            string name = string.Empty;
            foreach (var input in arguments)
            {
                // The bound name depends on the argument source, and any other source falls back
                // to the column name. name is reassigned on every pass, so no value carries over
                // between arguments.
                switch (input.Source)
                {
                    case DwArgumentSource.Column: name = input.ColumnName; break;
                    case DwArgumentSource.Compute: name = input.ComputeName; break;
                    case DwArgumentSource.Expression: name = input.Expression; break;
                    default: name = input.ColumnName; break;
                }

                var attribute = new DWT4Attribute()
                {
                    Name = "DwUpdateParameter",
                };
                attribute.Parameters.Add(new DWT4Parameter(action));
                attribute.Parameters.Add(new DWT4Parameter(input.Source));
                attribute.Parameters.Add(new DWT4Parameter(input.Name));
                attribute.Parameters.Add(new DWT4Parameter(name));
                // UseOriginal and Direction are emitted only for arguments that have a column
                // name, and the Direction parameter is flagged IsUseTypeFullName.
                if (!string.IsNullOrEmpty(input.ColumnName))
                {
                    attribute.Parameters.Add(new DWT4Parameter("UseOriginal", input.UseOriginal));
                    DWT4Parameter parameter = new DWT4Parameter("Direction", input.Direction)
                    {
                        IsUseTypeFullName = true
                    };
                    attribute.Parameters.Add(parameter);
                }
                t4Metadata.Attributes.Add(attribute);
            }
        }

        public void CreateDwKeyModificationStrategyAttribute(bool updateKeyInPlace, DWT4Metadata t4Metadata)
        {
            // UpdateKeyInPlace true maps to Update, and false maps to DeleteThenInsert.
            var sqlStrategy = UpdateSqlStrategy.DeleteThenInsert;
            if (updateKeyInPlace)
            {
                sqlStrategy = UpdateSqlStrategy.Update;
            }
            var attribute = new DWT4Attribute()
            {
                Name = "DwKeyModificationStrategy",
            };
            attribute.Parameters.Add(new DWT4Parameter(sqlStrategy));
            t4Metadata.Attributes.Add(attribute);
        }

        public void CreateDwTemplateAttribute(DWTemplateMetadata template, string rootPath, string path, DWT4Metadata t4Metadata)
        {
            var attribute = new DWT4Attribute()
            {
                Name = "DwTemplate",
            };

            attribute.Parameters.Add(new DWT4Parameter(template.DataFormat));
            attribute.Parameters.Add(new DWT4Parameter(template.TemplateName));

            string p = path;
            // A template path inside rootPath is stored relative to it and otherwise kept as
            // given. Backslashes are then doubled, so each separator takes two characters in the
            // parameter text. IsDefault is added only for templates with IsUseTemplate set.
            if (path.PathIsChild(rootPath))
            {
                p = path.MakeRelative(rootPath);
            }

            attribute.Parameters.Add(new DWT4Parameter(p.Replace("\\", "\\\\")));

            if (template.IsUseTemplate)
            {
                var parameter = new DWT4Parameter("IsDefault", true);
                attribute.Parameters.Add(parameter);
            }

            t4Metadata.Attributes.Add(attribute);
        }

    }
}
