/*
 * Turns one DataWindow's parsed metadata into the T4 description of a generated C# model: typed
 * properties with optional default values, class-level attributes, optional inline data rows, XML
 * template files and per-property attributes. Class attributes go through a GenerateModelAttribute
 * and property attributes through a GeneratePropertyAttribute, both built from the same options.
 * ParseClassAttributes records whether the select SQL had its column list replaced by a
 * placeholder. ParsePropertyAttribute reads that flag to choose between the SQL-compute and column
 * attribute, so for a given DataWindow the class attributes must be parsed before its property
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PowerServer.NetBuild.DWExport
{
    public class DataWindowModelParser : DWModelParser
    {
        /// <summary>
        /// Set for each DataWindow by ParseClassAttributes. It is true only when
        /// CreateDwSelectAttribute replaced the select column list, and it stays false for
        /// procedures and for DataWindows without select text.
        /// </summary>
        private bool _sqlTextHasPlaceholder;
        private readonly IDWConvertOptions _options;
        private readonly GenerateModelAttribute _gmAttribute;
        private readonly GeneratePropertyAttribute _gpAttribute;
        /// <summary>
        /// Maps a template format to the extension added to its DataName. Only Xml has an entry, so
        /// a template in any other format makes the indexer in ParseDwTemplate throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<DataFormat, string> _templateExtension;

        public DataWindowModelParser(IDWConvertOptions options)
        {
            _options = options;
            _gmAttribute = new GenerateModelAttribute(options);
            _gpAttribute = new GeneratePropertyAttribute(options);
            _templateExtension = new Dictionary<DataFormat, string>
            {
                { DataFormat.Xml, ".xml" }
            };
        }

        protected override void ParseProperties(DWParameter parameter, DWT4Metadata metadata)
        {
            // Copies the regular columns so compute and report columns can be appended without
            // changing the metadata lists. Properties come out in this order: columns, then
            // compute columns, then report columns.
            List<IDWColumnMetadata> columns = new List<IDWColumnMetadata>(parameter.Metadata.Columns);
            if (_options.ExportDwComputeColumn)
            {
                columns.AddRange(parameter.Metadata.ComputeColumns);
            }
            if (_options.ExportDwReportColumn)
            {
                columns.AddRange(parameter.Metadata.ReportColumns);
            }
            foreach (var iColumn in columns)
            {
                var dw4Property = new DWT4Property()
                {
                    Name = iColumn.Name,
                };
                // A column without a type name becomes an object property. Report columns become
                // lists, typed by the child DataWindow's name when one is set and by their own
                // type name otherwise.
                if (!string.IsNullOrWhiteSpace(iColumn.TypeName))
                {
                    if (!iColumn.IsDwReport)
                    {
                        dw4Property.TypeName = GetPropertyTypeName(iColumn, parameter.Metadata.AllColumnNullable);
                    }
                    // 以  Reports(1...n)、 指定 Child Data Windows(1...n)的情况
                    else
                    {
                        dw4Property.TypeName = iColumn.ChildDW != null ? $"IList<{iColumn.ChildDW.Name}>" : $"IList<{iColumn.TypeName}>";
                    }
                }
                else
                {
                    dw4Property.TypeName = "object";
                }

                // A DataWindow default is emitted only when the database has no default of its
                // own. It is converted to literal text for the property's final type name, which
                // may already end in ?.
                if (_options.ExportPropertyDefaultValue && iColumn.DbDefaultValue == null && iColumn.DwDefaultValue != null)
                {
                    dw4Property.Value = DataTypeUtils
                        .ToSpecifiedTypeValueString(iColumn.DwDefaultValue, dw4Property.TypeName);
                }

                metadata.Properties.Add(dw4Property);
            }
        }

        protected override void ParseClassAttributes(DWParameter parameter, DWT4Metadata t4Metadata)
        {
            // Reset first so that a value from the previously parsed DataWindow cannot carry into
            // this one when neither the procedure nor the select branch runs.
            _sqlTextHasPlaceholder = false;

            _gmAttribute.CreateDataWindowAttribute(parameter.Metadata, t4Metadata);

            if (!string.IsNullOrWhiteSpace(parameter.Metadata.UpdateTable))
            {
                _gmAttribute.CreateUpdateTableAttribute(parameter.Metadata.UpdateTable, t4Metadata);
            }

            if (parameter.Metadata.IsProcedure)
            {
                _gmAttribute.CreateDwProcedureAttribute(parameter.Metadata, t4Metadata);
            }
            else if (!string.IsNullOrWhiteSpace(parameter.Metadata.DwSelectSqlText))
            {
                _sqlTextHasPlaceholder = _gmAttribute.CreateDwSelectAttribute(parameter.Metadata, t4Metadata);
            }

            // Attributes are appended in call order: DataWindow, Table, DwProcedure or DwSelect,
            // DwParameter, DwSort, DwFilter, DwUpdate, the two update strategies, then DwGroupBy,
            // each only when its condition holds.
            _gmAttribute.CreateDwParameterAttribute(parameter.Metadata, t4Metadata);
            if (_options.ExportDwSortAttribute)
                _gmAttribute.CreateDwSortAttribute(parameter.Metadata.Sort, t4Metadata);
            if (_options.ExportDwFilterAttribute)
                _gmAttribute.CreateDwFilterAttribute(parameter.Metadata.Filter, t4Metadata);
            _gmAttribute.CreateDwUpdateAttribute(parameter.Metadata.DwUpdateMetadatas, t4Metadata);

            // The where and key-modification strategies are only emitted when there is an update
            // table.
            if (!string.IsNullOrWhiteSpace(parameter.Metadata.UpdateTable))
            {
                _gmAttribute.CreateUpdateWhereStrategyAttribute(parameter.Metadata.UpdateWhereStrategy, t4Metadata);
                _gmAttribute.CreateDwKeyModificationStrategyAttribute(parameter.Metadata.UpdateKeyInPlace, t4Metadata);
            }

            if (_options.ExportDwGroupByAttribute)
                _gmAttribute.CreateDwGroupByAttribute(parameter.Metadata.GroupMetadatas, t4Metadata);
        }

        protected override void ParseDwMetadata(DWParameter parameter, DWT4Metadata t4Metadata)
        {
            // InitialDatas is one flat list of cell values in row order, and it is cut into rows
            // of Columns.Count values each. For example, 3 columns and 7 values give rows of 3, 3
            // and 1 value, with the last row short. The rows go into a companion class named after
            // the model plus _Data, which is referenced by a DwData attribute.
            if (_options.ExportDwDataAttribute && parameter.Metadata.InitialDatas.Count > 0)
            {
                DWDataT4Metadata data = new DWDataT4Metadata
                {
                    ClassName = t4Metadata.ClassName + "_Data",
                };

                IReadOnlyList<object> dwData = parameter.Metadata.InitialDatas;
                IReadOnlyList<IDWColumnMetadata> metadatas = parameter.Metadata.Columns;
                int dwDataIdx = 0;
                while (dwDataIdx < dwData.Count())
                {
                    DWDataItemT4Metadata item = new DWDataItemT4Metadata();

                    for (int columnIdx = 0; columnIdx < metadatas.Count && dwDataIdx < dwData.Count(); columnIdx++, dwDataIdx++)
                    {
                        object val = dwData.ElementAt(dwDataIdx);
                        // By precedence this reads as (not null and not the text "null") or the
                        // column is nullable. A null cell on a non-nullable column is left out of
                        // its row, while a nullable column keeps it as an item.
                        if (val != null && !val.ToString().Equals("null", StringComparison.OrdinalIgnoreCase) || metadatas[columnIdx].Nullable)
                        {
                            if (metadatas[columnIdx].Type == typeof(string))
                            {
                                val = val?.ToString()?.TrimEscapeCharacter();
                            }
                            else if (metadatas[columnIdx].Type == typeof(float))
                            {
                                // The suffix makes the emitted literal a float in C#. For example,
                                // 1.5 becomes "1.5f". A null value on a nullable float column
                                // stays null.
                                val = val == null || val.ToString().Equals("null", StringComparison.OrdinalIgnoreCase) ? null : val.ToString() + "f";
                            }
                            item.Items.Add(new DataItem(metadatas[columnIdx].Name, metadatas[columnIdx].Type, val));
                        }
                    }
                    // The inner loop advances dwDataIdx along with columnIdx, so each pass of the
                    // outer loop consumes one row's worth of values.
                    data.Datas.Add(item);
                }

                t4Metadata.Data = data;
                _gmAttribute.CreateDwDataAttribute(data.ClassName, t4Metadata);
            }
        }

        protected override void ParseDwTemplate(DWParameter parameter, DWT4Metadata t4Metadata)
        {
            if (_options.ExportDwTemplateAttribute)
            {
                // HandleTargetDirectory gives the folder that template paths are built in. Each
                // template becomes a DWT4TemplateItem holding its content and full path, plus a
                // DwTemplate attribute whose path is relative to parameter.TargetDirectory when it
                // lies inside it.
                string absoluteNamespacePath = HandleTargetDirectory(parameter);

                foreach (var o in parameter.Metadata.Templates)
                {
                    string filePath = "";
                    // With Create, a unique name is taken from the target directory so the
                    // template does not overwrite an existing file. Otherwise, DataName is used as
                    // it is.
                    if (_options.SaveModel == SaveModel.Create)
                    {
                        string fileName = NameUtils.GetUniqueFileName(absoluteNamespacePath, o.DataName, _templateExtension[o.DataFormat]);
                        filePath = Path.Combine(absoluteNamespacePath, fileName + _templateExtension[o.DataFormat]);
                    }
                    else
                    {
                        filePath = Path.Combine(absoluteNamespacePath, o.DataName + _templateExtension[o.DataFormat]);
                    }
                    DWT4TemplateItem template = new DWT4TemplateItem(o.DataFormat)
                    {
                        Content = o.Content,
                        Path = filePath
                    };
                    _gmAttribute.CreateDwTemplateAttribute(o, parameter.TargetDirectory, filePath, t4Metadata);
                    t4Metadata.Templates.Add(template);
                }
            }
        }

        protected override void ParsePropertyAttribute(DWParameter parameter, IDWColumnMetadata dWColumn, DWT4Property t4Property)
        {
            _gpAttribute.CreateKeyAttribute(dWColumn, parameter.Metadata, t4Property);
            _gpAttribute.CreateIdentityAttribute(dWColumn, parameter.Metadata, t4Property);
            _gpAttribute.CreateConcurrencyCheckAttribute(dWColumn, t4Property, parameter.Metadata.DwUpdateWhere);
            _gpAttribute.CreateNotInWhereAttribute(dWColumn, t4Property, parameter.Metadata.DwUpdateWhere);
            _gpAttribute.CreateStringLengthAttribute(dWColumn, t4Property);
            _gpAttribute.CreateRequiredAttribute(dWColumn, t4Property);
            _gpAttribute.CreatePropertySaveAttribute(dWColumn, t4Property, parameter.Metadata.UpdateTable);
            _gpAttribute.CreateSqlDefaultValueAttribute(dWColumn, t4Property);
            _gpAttribute.CreateJsonIgnoreAttribute(dWColumn, t4Property);
            _gpAttribute.CreateIgnoreDataMemberAttribute(dWColumn, t4Property);
            _gpAttribute.CreateDwChildAttribute(dWColumn, t4Property);
            _gpAttribute.CreateDwReportAttribute(dWColumn, t4Property);
            _gpAttribute.CreateDwComputeAttribute(dWColumn, t4Property);
            // A SQL-computed column gets a SqlCompute attribute only when the select text was
            // rewritten with the column placeholder. Otherwise it gets the ordinary column
            // attribute, which also receives the flag.
            if (dWColumn.IsSqlCompute && _sqlTextHasPlaceholder)
            {
                _gpAttribute.CreateSqlComputeAttribute(dWColumn, t4Property);
            }
            else
            {
                _gpAttribute.CreateDwColumnAttribute(dWColumn, t4Property, _sqlTextHasPlaceholder);
            }
            _gpAttribute.CreateTimestampAttribute(dWColumn, t4Property);
            _gpAttribute.CreateTableBlobAttribute(dWColumn, parameter.Metadata, t4Property);
            _gpAttribute.CreateInkPictureAttribute(dWColumn, parameter.Metadata, t4Property);
        }

        /// <summary>
        /// Starts from the column's type name and switches to the DataWindow CLR type when that is
        /// a wider numeric type than the column's. It then maps to a short name when DataTypeUtils
        /// knows one, and appends ? when the column or all columns are nullable and
        /// CheckTypeNullable allows it.
        /// </summary>
        private string GetPropertyTypeName(IDWColumnMetadata column, bool nullable)
        {
            string typeName = column.TypeName;

            if (column.DwClrType != null)
            {
                var dwClrType = Nullable.GetUnderlyingType(column.DwClrType) ?? column.DwClrType;
                if (column.Type != null)
                {
                    var code = Type.GetTypeCode(dwClrType);
                    var columnTypeCode = Type.GetTypeCode(Nullable.GetUnderlyingType(column.Type) ?? column.Type);
                    // TypeCode order is SByte, Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64,
                    // Single, Double, Decimal. The switch applies when the column type is below
                    // Int32 and the DataWindow type is a later code up to Double that is not
                    // unsigned. For example, an Int16 column with an Int32 DataWindow type takes
                    // Int32, while an Int32 column keeps its own name.
                    if (code != TypeCode.UInt16 && code != TypeCode.UInt32 && code != TypeCode.UInt64 &&
                        code >= TypeCode.SByte && code <= TypeCode.Double &&
                        columnTypeCode >= TypeCode.SByte && columnTypeCode < TypeCode.Int32 &&
                        code > columnTypeCode)
                    {
                        typeName = dwClrType.Name;
                    }
                    else if (code == TypeCode.Decimal && columnTypeCode >= TypeCode.SByte &&
                             columnTypeCode < TypeCode.Int32)
                    {
                        typeName = dwClrType.Name;
                    }
                }
            }

            if (DataTypeUtils.TryConverterShortTypeName(typeName, out string output))
            {
                typeName = output;
            }

            // decimal? byte[]? 会报错 : Nullable object must have a value
            if (nullable || column.Nullable)
            {
                if (DataTypeUtils.CheckTypeNullable(typeName))
                {
                    typeName += "?";
                }
            }

            return typeName;
        }
    }
}
