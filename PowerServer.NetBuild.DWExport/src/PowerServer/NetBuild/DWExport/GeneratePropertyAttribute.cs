/*
 * Builds the attribute list of one generated property from DataWindow column metadata. Each public
 * method checks a condition on the column, the options given to the constructor or the
 * DataWindow's update settings, and appends a DWT4Attribute with its DWT4Parameter list to the
 * property. The methods keep no state beyond the options and act only through the property's
 * Attributes list and TypeName, so call order matters. The table blob and ink picture methods
 * remove a DwColumn attribute added earlier, and CreateStringLengthAttribute reads the TypeName,
 * which must already be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PowerServer.NetBuild.DWExport;

class GeneratePropertyAttribute
{
    /// <summary>
    /// These options gate the Required, StringLength, DwChild, DwColumn validation, DwTableBlob and
    /// DwInkPicture output.
    /// </summary>
    private readonly IDWConvertOptions _options;

    public GeneratePropertyAttribute(IDWConvertOptions options)
    {
        _options = options;
    }

    /// <summary>
    /// 创建Key属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="dWMetadata">Datawindow元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateKeyAttribute(IDWColumnMetadata dwColumn, IDWMetadata dWMetadata, DWT4Property t4Property)
    {
        // Adds a Key attribute with no parameters. Non-key columns leave the property unchanged.
        if (dwColumn.IsKey)
        {
            var attribute = new DWT4Attribute
            {
                Name = "Key"                  
            };
            t4Property.Attributes.Add(attribute);
        }
    }

    /// <summary>
    /// 创建Identity属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="dWMetadata">Datawindow元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateIdentityAttribute(IDWColumnMetadata dwColumn, IDWMetadata dWMetadata, DWT4Property t4Property)
    {
        // A database identity column always qualifies. A column marked identity in the DataWindow
        // qualifies only when the DataWindow has a non-blank update table, so a DataWindow without
        // one gets no Identity attribute from that flag.
        if (dwColumn.IsDbIdentity || (!string.IsNullOrWhiteSpace(dWMetadata.UpdateTable) && dwColumn.IsIdentity))
        {
            var attribute = new DWT4Attribute
            {
                Name = "Identity"                    
            };
            t4Property.Attributes.Add(attribute);
        }
    }

    /// <summary>
    /// 创建ConcurrencyCheck属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>        
    /// <param name="t4Property">要追加到的目标数据集</param>
    /// <param name="updateWhere">更新标记</param>
    public void CreateConcurrencyCheckAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property, DwUpdateWhere updateWhere)
    {
        // This applies only in KeyAndUpdatableColumns mode, to an updatable, non-key column that
        // takes part in the where clause. In KeyColumns mode no column gets it, even when its
        // UpdateWhereClause flag is set.
        if (updateWhere == DwUpdateWhere.KeyAndUpdatableColumns
            && dwColumn.Update && dwColumn.UpdateWhereClause && !dwColumn.IsKey)
        {
            var attribute = new DWT4Attribute
            {
                Name = "ConcurrencyCheck"
            };
            t4Property.Attributes.Add(attribute);
        }
    }

    /// <summary>
    /// 创建Required属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>        
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateRequiredAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property)
    {
        // Both the export option and the column's required flag must be set.
        if (_options.ExportRequiredAttribute && dwColumn.IsRequired)
        {
            var attribute = new DWT4Attribute
            {
                Name = "Required"                    
            };
            t4Property.Attributes.Add(attribute);
        }
    }

    /// <summary>
    /// 创建StringLength属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateStringLengthAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property)
    {
        // Only the exact type name "string", compared case-insensitively, qualifies, so "string?"
        // or any other type gets no length. A zero or negative StringLength is skipped too.
        // Example: a string column of length 40 yields StringLength with the single parameter 40.
        if (_options.ExportStringLengthAttribute && (t4Property.TypeName.Equals("string", StringComparison.OrdinalIgnoreCase)
                                                    && dwColumn.StringLength > 0))
        {
            var attribute = new DWT4Attribute
            {
                Name = "StringLength"
            };
            attribute.Parameters.Add(new DWT4Parameter(dwColumn.StringLength));
            t4Property.Attributes.Add(attribute);
        }
    }

    /// <summary>
    /// 创建JsonIgnore属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateJsonIgnoreAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property)
    {
        if (dwColumn.IsJsonIgnore)
        {
            var attribute = CreateJsonIgnoreAttribute();
            t4Property.Attributes.Add(attribute);
        }
    }

    /// <summary>
    /// Shared by the public JsonIgnore method and by the table blob and ink picture methods, so all
    /// of them produce the same attribute shape.
    /// </summary>
    private DWT4Attribute CreateJsonIgnoreAttribute()
    {
        return new DWT4Attribute
        {
            Name = "JsonIgnore"
        };
    }

    /// <summary>
    /// 创建IgnoreDataMember属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateIgnoreDataMemberAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property)
    {
        if (dwColumn.IsIgnoreDataMember)
        {
            var attribute = CreateIgnoreDataMemberAttribute();
            t4Property.Attributes.Add(attribute);
        }
    }

    /// <summary>
    /// Shared by the public IgnoreDataMember method and by the table blob and ink picture methods.
    /// </summary>
    private DWT4Attribute CreateIgnoreDataMemberAttribute()
    {
        return new DWT4Attribute
        {
            Name = "IgnoreDataMember"
        };
    }

    /// <summary>
    /// 创建SqlDefaultValue属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateSqlDefaultValueAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property)
    {
        // A null or empty default adds nothing. The raw default is first converted using the
        // column's type, and if that conversion yields null, no attribute is emitted.
        if (!string.IsNullOrEmpty(dwColumn.DbDefaultValue))
        {
            var defaultValue = DataTypeUtils.ConverterByTypeValue(dwColumn.DbDefaultValue, dwColumn.Type);
            if (defaultValue != null)
            {
                // Each CRLF pair becomes a space, while a lone LF or CR character stays in the
                // text.
                defaultValue = defaultValue.ToString().Replace("\r\n", " ");
                var attribute = new DWT4Attribute
                {
                    Name = "SqlDefaultValue"
                };
                string defaultValueExp = defaultValue.ToString().FormatExpression();
                attribute.Parameters.Add(new DWT4Parameter(defaultValueExp));
                t4Property.Attributes.Add(attribute);
            }
        }
    }

    /// <summary>
    /// 创建PropertySave属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreatePropertySaveAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property, string updateTable)
    {
        // This applies only to DataWindows with a non-blank update table: a column not marked for
        // update gets PropertySave with SaveStrategy.Ignore. With a blank update table nothing is
        // added, even for non-updatable columns.
        if (!dwColumn.Update && !string.IsNullOrWhiteSpace(updateTable))
        {
            var attribute = new DWT4Attribute
            {
                Name = "PropertySave"
            };
            attribute.Parameters.Add(new DWT4Parameter(SaveStrategy.Ignore));
            t4Property.Attributes.Add(attribute);
        }
    }

    /// <summary>
    /// 创建NotInWhere属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    /// <param name="dwUpdateWhere">更新标记</param>
    public void CreateNotInWhereAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property, DwUpdateWhere dwUpdateWhere)
    {
        // In any mode except KeyColumns, an updatable column left out of the where clause is
        // marked NotInWhere. For updatable non-key columns in KeyAndUpdatableColumns mode, exactly
        // one of NotInWhere and ConcurrencyCheck applies.
        if (dwUpdateWhere != DwUpdateWhere.KeyColumns && dwColumn.Update
                                                   && !dwColumn.UpdateWhereClause)
        {
            var attribute = new DWT4Attribute
            {
                Name = "NotInWhere"
            };
            t4Property.Attributes.Add(attribute);
        }
    }

    /// <summary>
    /// 创建DwReport属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateDwReportAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property)
    {
        if (dwColumn.IsDwReport)
        {
            var dwReportAttribute = new DWT4Attribute
            {
                Name = "DwReport"
            };

            // The first parameter is always present. It is typeof(ChildName) written as raw code
            // when a named child DataWindow exists, and otherwise a null parameter fills that
            // slot.
            if (dwColumn.ChildDW != null && !string.IsNullOrEmpty(dwColumn.ChildDW.Name))
            {
                var dwChildType = new DWT4Parameter($"typeof({dwColumn.ChildDW.Name})") { IsValueMachining = false };
                dwReportAttribute.Parameters.Add(dwChildType);
            }
            else
            {
                var dwChildType = new DWT4Parameter(null) { IsValueMachining = false };
                dwReportAttribute.Parameters.Add(dwChildType);
            }

            // Nest arguments are joined with commas, so ["a","b"] gives "a,b". The comma depends
            // on the text built so far, so leading empty arguments vanish: ["", "x"] gives "x". An
            // empty result adds no ParamValues parameter.
            var nestArguments = "";
            foreach (var nestArgument in dwColumn.Nest_Arguments)
            {
                if(nestArguments != "")
                    nestArguments += ",";
                nestArguments += nestArgument;
            }

            if (!string.IsNullOrEmpty(nestArguments))
            {
                var nestArgumentsParameter = new DWT4Parameter("ParamValues", nestArguments);
                dwReportAttribute.Parameters.Add(nestArgumentsParameter);
            }

            t4Property.Attributes.Add(dwReportAttribute);
        }
    }

    /// <summary>
    /// 创建DwChild属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateDwChildAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property)
    {
        // This requires the option and a column that is neither computed nor a report. A column
        // without a child DataWindow returns early with nothing added.
        if (_options.ExportDwChildAttribute && !dwColumn.IsDwCompute && !dwColumn.IsDwReport)
        {
            if (dwColumn.ChildDW == null)
                return;

            var dwChildAttribute = new DWT4Attribute
            {
                Name = "DwChild"
            };

            // Fallback names come from the column's own data and display column names, sanitized
            // and title-cased. They are used when no child is named or the child has no matching
            // column.
            var dataColumn = NameUtils.ReplaceIllegalClassName(dwColumn.DataColumn);
            dataColumn = NameUtils.ToUpperTitle(dataColumn);
            var displayColumn = NameUtils.ReplaceIllegalClassName(dwColumn.DisplayColumn);
            displayColumn = NameUtils.ToUpperTitle(displayColumn);
            if (!string.IsNullOrEmpty(dwColumn.ChildDW.Name))
            {
                if (!string.IsNullOrEmpty(dwColumn.DataColumn))
                {
                    // When the child has a column whose DwName matches case-insensitively, that
                    // column's Name replaces the derived name. The display column below follows
                    // the same rule.
                    var dataColumnName =
                        dwColumn.ChildDW.Columns.FirstOrDefault(x =>
                            x.DwName.Equals(dwColumn.DataColumn, StringComparison.OrdinalIgnoreCase));
                    if (dataColumnName != null)
                        dataColumn = dataColumnName.Name;
                }

                if (!string.IsNullOrEmpty(dwColumn.DisplayColumn))
                {
                    var displayColumnName =
                        dwColumn.ChildDW.Columns.FirstOrDefault(x =>
                            x.DwName.Equals(dwColumn.DisplayColumn, StringComparison.OrdinalIgnoreCase));
                    if (displayColumnName != null)
                        displayColumn = displayColumnName.Name;
                }

                // Empty names are skipped, so positions shift: with no data column, the display
                // column becomes the first parameter, followed by the type.
                if (!string.IsNullOrEmpty(dataColumn))
                    dwChildAttribute.Parameters.Add(new DWT4Parameter(dataColumn));

                if (!string.IsNullOrEmpty(displayColumn))
                    dwChildAttribute.Parameters.Add(new DWT4Parameter(displayColumn));

                var dwChildType = new DWT4Parameter($"typeof({dwColumn.ChildDW.Name})") { IsValueMachining = false };

                dwChildAttribute.Parameters.Add(dwChildType);
            }
            else
            {
                if (!string.IsNullOrEmpty(dataColumn))
                    dwChildAttribute.Parameters.Add(new DWT4Parameter(dataColumn));

                if (!string.IsNullOrEmpty(displayColumn))
                    dwChildAttribute.Parameters.Add(new DWT4Parameter(displayColumn));

                // Without a named child, the type slot holds a null parameter.
                var dwChildType = new DWT4Parameter(null) { IsValueMachining = false };

                dwChildAttribute.Parameters.Add(dwChildType);
            }

            // AutoRetrieve is added as a named parameter only when it is true.
            if (dwColumn.AutoRetrieve)
            {
                var autoRetrieveParameter = new DWT4Parameter("AutoRetrieve", dwColumn.AutoRetrieve);
                dwChildAttribute.Parameters.Add(autoRetrieveParameter);
            }

            t4Property.Attributes.Add(dwChildAttribute);
        }
    }

    /// <summary>
    /// 创建DwCompute属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateDwComputeAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property)
    {
        // The compute expression, passed through FormatExpression, is the only parameter.
        if (dwColumn.IsDwCompute)
        {
            var dwComputeAttribute = new DWT4Attribute
            {
                Name = "DwCompute"
            };
            dwComputeAttribute.Parameters.Add(new DWT4Parameter(dwColumn.DwComputeExpression.FormatExpression()));
            t4Property.Attributes.Add(dwComputeAttribute);
        }
    }

    /// <summary>
    /// 创建SqlCompute属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateSqlComputeAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property)
    {
        // This method has no condition of its own, so every call adds one SqlCompute attribute.
        var dwComputeAttribute = new DWT4Attribute
        {
            Name = "SqlCompute"
        };

        var sqlColumn = dwColumn.SqlColumn;
        // When the column has a delimiter, the SQL column text goes through DelimiterExpression
        // before FormatExpression.
        if (dwColumn.HasDelimiter)
            sqlColumn = sqlColumn.DelimiterExpression();                

        dwComputeAttribute.Parameters.Add(new DWT4Parameter(sqlColumn.FormatExpression()));
        t4Property.Attributes.Add(dwComputeAttribute);
    }

    /// <summary>
    /// 创建DwColumn属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    /// <param name="sqlTextHasPlaceholder">SQLSelect语法是否包含占位符</param>
    public void CreateDwColumnAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property, bool sqlTextHasPlaceholder)
    {
        // Only DWColumnMetadata instances with a non-empty ColumnName produce DwColumn. Other
        // implementations of the interface add nothing.
        var dbColumn = dwColumn as DWColumnMetadata;
        if (dbColumn != null && !string.IsNullOrEmpty(dbColumn.ColumnName))
        {
            var dbColumnAttribute = new DWT4Attribute
            {
                Name = "DwColumn"
            };

            // This is the column name with escape characters trimmed, and it is kept unchanged
            // when the SQL has a placeholder.
            string minColumnName = dbColumn.ColumnName.TrimEscapeCharacter();
            if (!sqlTextHasPlaceholder)
            {
                // Without a placeholder, a DbName not ending in a dot is split by ParseColumnName:
                // "dbo.orders.id" gives table "dbo.orders" as the first parameter and column "id".
                // A DbName with no dot adds no table parameter.
                if (!string.IsNullOrWhiteSpace(dwColumn.DbName) &&
                    !dwColumn.DbName.EndsWith("."))
                {
                    var dbNameGroup = ParseColumnName(dbColumn.DbName);
                    if (!string.IsNullOrWhiteSpace(dbNameGroup.Item2))
                    {
                        var tableNameParameter = new DWT4Parameter(dbNameGroup.Item2.TrimEscapeCharacter());
                        dbColumnAttribute.Parameters.Add(tableNameParameter);
                    }

                    minColumnName = dbNameGroup.Item1.TrimEscapeCharacter();
                }
                else
                {
                    // A blank or dot-terminated DbName falls back to the column's Name, or to the
                    // trimmed column name when Name is blank.
                    minColumnName = !string.IsNullOrWhiteSpace(dbColumn.Name) ? dbColumn.Name : minColumnName;
                }
            }
            var columnNameParameter = new DWT4Parameter(minColumnName);
            dbColumnAttribute.Parameters.Add(columnNameParameter);

            // Validation and ValidationMsg are named parameters appended after the column name.
            // Each is added only when the option is on and the value is non-null, and an empty
            // string still counts.
            if (_options.ExportDwColumnValidationParameter && dbColumn.Validation != null)
            {
                var validationParameter = new DWT4Parameter("Validation", dbColumn.Validation.TrimEscapeCharacter().FormatExpression());
                dbColumnAttribute.Parameters.Add(validationParameter);
            }

            if (_options.ExportDwColumnValidationParameter && dbColumn.ValidationMsg != null)
            {
                var validationMsgParameter = new DWT4Parameter("ValidationMsg", dbColumn.ValidationMsg.TrimEscapeCharacter().FormatExpression());
                dbColumnAttribute.Parameters.Add(validationMsgParameter);
            }

            // With a placeholder, table information comes from the parsed aliases instead of
            // DbName. A table alias, prefixed by its schema when one is present, is inserted at
            // index 0 ahead of the column name.
            if (sqlTextHasPlaceholder)
            {
                if (!string.IsNullOrWhiteSpace(dbColumn.TableAlias))
                {
                    var tableNameExtend = dbColumn.TableAlias;
                    if (!string.IsNullOrWhiteSpace(dbColumn.TableSchema))
                    {
                        tableNameExtend = $"{dbColumn.TableSchema}.{tableNameExtend}";
                    }

                    var tableNameParameter = new DWT4Parameter(tableNameExtend.TrimEscapeCharacter());
                    dbColumnAttribute.Parameters.Insert(0, tableNameParameter);
                }

                // The column alias is positional when a table alias exists and named ColumnAlias
                // otherwise.
                if (!string.IsNullOrWhiteSpace(dbColumn.ColumnAlias))
                {
                    var columnAlais = dbColumn.ColumnAlias.TrimEscapeCharacter();
                    DWT4Parameter columnAliasParameter;
                    if (!string.IsNullOrWhiteSpace(dbColumn.TableAlias))
                    {
                        columnAliasParameter = new DWT4Parameter(columnAlais);
                    }
                    else
                    {
                        columnAliasParameter = new DWT4Parameter("ColumnAlias", columnAlais);
                    }

                    // The alias is appended when at most two parameters exist, and otherwise
                    // inserted at index 2. Example: with table t, column id and a Validation
                    // parameter, the alias goes in at index 2, ahead of Validation.
                    if (dbColumnAttribute.Parameters.Count <= 2)
                    {
                        dbColumnAttribute.Parameters.Add(columnAliasParameter);
                    }
                    else
                    {
                        dbColumnAttribute.Parameters.Insert(2, columnAliasParameter);
                    }
                }
            }

            // When the column requests it, the database type name is appended last as the named
            // parameter TypeName.
            if (dbColumn.IsAssignDwColumnTypeName)
            {
                var dwColumnTypeName = new DWT4Parameter("TypeName", dwColumn.DbTypeName);
                dbColumnAttribute.Parameters.Add(dwColumnTypeName);
            }

            t4Property.Attributes.Add(dbColumnAttribute);
        }
    }

    /// <summary>
    /// 创建Timestamp属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateTimestampAttribute(IDWColumnMetadata dwColumn, DWT4Property t4Property)
    {
        // Only a DataWindow type of timestamp, in any case, gets this attribute. Blank type names
        // are skipped.
        if (!string.IsNullOrWhiteSpace(dwColumn.DwTypeName) &&
            dwColumn.DwTypeName.Equals("timestamp", StringComparison.OrdinalIgnoreCase))
        {
            var dbColumnAttribute = new DWT4Attribute
            {
                Name = "Timestamp"
            };
            t4Property.Attributes.Add(dbColumnAttribute);
        }
    }

    /// <summary>
    /// 创建DwTableBlob属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateTableBlobAttribute(IDWColumnMetadata dwColumn, IDWMetadata dWMetadata, DWT4Property t4Property)
    {
        // Blob columns that are not ink pictures, computed or report columns qualify when the
        // option is on. An attribute is added only if the DataWindow has a table blob entry whose
        // Name equals the column's DwName, compared case-sensitively.
        if (!dwColumn.IsDwCompute && !dwColumn.IsDwReport && _options.ExportDwTableBlobAttribute &&
            dwColumn.DwTypeName.Equals("blob", StringComparison.OrdinalIgnoreCase) &&
            !((DWColumnMetadata)dwColumn).IsDwInkPicture)
        {
            var tableBlobMeta = dWMetadata.TableBlobMetas
                .FirstOrDefault(x => x.Name.Equals(dwColumn.DwName));
            if (tableBlobMeta != null)
            {
                var tableBlobAttribute = new DWT4Attribute
                {
                    Name = "DwTableBlob"
                };

                // The parameter order is table, column name, key clause, file type.
                tableBlobAttribute.Parameters.Add(new DWT4Parameter(tableBlobMeta.Table));
                tableBlobAttribute.Parameters.Add(new DWT4Parameter(((DWColumnMetadata)dwColumn).ColumnName));
                tableBlobAttribute.Parameters.Add(new DWT4Parameter(tableBlobMeta.KeyClause));
                tableBlobAttribute.Parameters.Add(new DWT4Parameter(tableBlobMeta.FileType));

                // JsonIgnore and IgnoreDataMember are added only when the column's own flags are
                // off, because with a flag set the flag-driven methods would add the same
                // attribute and create a duplicate.
                if (!dwColumn.IsJsonIgnore)
                {
                    var attribute = CreateJsonIgnoreAttribute();
                    t4Property.Attributes.Add(attribute);
                }

                if (!dwColumn.IsIgnoreDataMember)
                {
                    var attribute = CreateIgnoreDataMemberAttribute();
                    t4Property.Attributes.Add(attribute);
                }

                // The first DwColumn attribute already present is removed and DwTableBlob takes
                // its place, so this must run after CreateDwColumnAttribute to have that effect.
                var existAttribute = t4Property.Attributes.FirstOrDefault(x => x.Name.Equals("DwColumn", StringComparison.OrdinalIgnoreCase));
                if (existAttribute != null)
                {
                    t4Property.Attributes.Remove(existAttribute);
                }

                t4Property.Attributes.Add(tableBlobAttribute);
            }
        }
    }

    /// <summary>
    /// 创建DwInkPicture属性
    /// </summary>
    /// <param name="dwColumn">Datawindow列元数据</param>
    /// <param name="t4Property">要追加到的目标数据集</param>
    public void CreateInkPictureAttribute(IDWColumnMetadata dwColumn, IDWMetadata dWMetadata, DWT4Property t4Property)
    {
        // This uses the same gate as the table blob method, but only for ink picture blobs, with
        // its own option and an InkPictureMetas lookup by case-sensitive name.
        if (!dwColumn.IsDwCompute && !dwColumn.IsDwReport &&
            _options.ExportDwInkPictureAttribute &&
            dwColumn.DwTypeName.Equals("blob", StringComparison.OrdinalIgnoreCase) &&
            ((DWColumnMetadata)dwColumn).IsDwInkPicture)
        {
            var dwInkPictureMeta = dWMetadata.InkPictureMetas
                .FirstOrDefault(x => x.Name.Equals(dwColumn.DwName));
            if (dwInkPictureMeta != null)
            {
                var inkPictureAttribute = new DWT4Attribute
                {
                    Name = "DwInkPicture"
                };

                // The parameter order here is table, column name, back image, key clause.
                inkPictureAttribute.Parameters.Add(new DWT4Parameter(dwInkPictureMeta.Table));
                inkPictureAttribute.Parameters.Add(new DWT4Parameter(((DWColumnMetadata)dwColumn).ColumnName));
                inkPictureAttribute.Parameters.Add(new DWT4Parameter(dwInkPictureMeta.BackImage));
                inkPictureAttribute.Parameters.Add(new DWT4Parameter(dwInkPictureMeta.KeyClause));

                if (!dwColumn.IsJsonIgnore)
                {
                    var attribute = CreateJsonIgnoreAttribute();
                    t4Property.Attributes.Add(attribute);
                }

                if (!dwColumn.IsIgnoreDataMember)
                {
                    var attribute = CreateIgnoreDataMemberAttribute();
                    t4Property.Attributes.Add(attribute);
                }

                var existAttribute = t4Property.Attributes.FirstOrDefault(x => x.Name.Equals("DwColumn", StringComparison.OrdinalIgnoreCase));
                if (existAttribute != null)
                {
                    t4Property.Attributes.Remove(existAttribute);
                }

                t4Property.Attributes.Add(inkPictureAttribute);

                // The property's type becomes nullable InkPicture, replacing whatever type name
                // was set before.
                t4Property.TypeName = "InkPicture?";
            }
        }
    }

    private Tuple<string, string> ParseColumnName(string columnName)
    {
        // The name is split at every dot; the last part is the column and the rest, rejoined with
        // dots, is the table. "s.t.c" gives ("c", "s.t") and "c" gives ("c", empty).
        var words = columnName.Split('.');
        if (words.Length == 1)
        {
            return new Tuple<string, string>(words[0], string.Empty);
        }

        if (words.Length > 1)
        {
            return new Tuple<string, string>(words[^1], string.Join('.', words[..^1]));
        }

        return new Tuple<string, string>(string.Empty, string.Empty);
    }

}
