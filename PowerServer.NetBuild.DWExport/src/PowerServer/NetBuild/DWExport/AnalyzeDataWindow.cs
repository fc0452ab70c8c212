/*
 * Builds DWMetadata for a DataWindow from its srd source text. It parses the text into a
 * DataWindow object and copies table, update, group, template and column settings onto the
 * metadata. Drop-down child and nested report DataWindows are analyzed recursively, looked up
 * through the current library, its target or the workspace. One dictionary is created per public
 * call and passed through every recursive step; it collects each analyzed DataWindow, and its
 * values are the result. A name list shared by the column passes hands out generated names. After
 * the columns are built, names are made unique, the optional expression and schema parsers run,
 * and progress is reported for each DataWindow.
 */
using Microsoft.Extensions.Logging;
using PowerBuilder.CodeAnalysis;
using PowerScript.Bridge;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace PowerServer.NetBuild.DWExport
{
    internal class AnalyzeDataWindow
    {
        /// <summary>
        /// Prefixes for generated names given to renamed elements, such as column_1, report_1 or
        /// compute_1; ComputeDefaultDwColumnName appends the running index.
        /// </summary>
        private const string COLUMN_DEFAULT_NAME = "column";
        private const string COLUMN_REPORT_DEFAULT_NAME = "report";
        private const string COLUMN_COMPUTE_DEFAULT_NAME = "compute";

        private readonly ILogger _logger;
        /// <summary>
        /// Stays null when no schema providers are configured; the schema step in AnalyzeAsync is
        /// then skipped.
        /// </summary>
        private readonly IDataWindowDbParser _dwDbParser;
        private readonly IDataWindowExpressionParser _expressionParser;
        private readonly DataObjectParser _objectParser;
        private readonly DWParserOptions _options;

        /// <summary>
        /// Set by the public AnalyzeAsync and read by every recursive call, so child DataWindows
        /// are reported through the same progress sink as the root.
        /// </summary>
        private IProgress<IDWMetadata> _progress;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="options">配置</param>
        /// <param name="logger">日志kit</param>
        public AnalyzeDataWindow(DWParserOptions options, ILogger logger)
        {
            _logger = logger;
            _options = options;
            _objectParser = new PowerScript.Bridge.DataObjectParser();
            _expressionParser = new DataWindowExpressionParser(logger);

            // The database schema parser is only built when providers exist; everything else works
            // without it.
            if (options.SchemaProviders != null)
            {
                _dwDbParser = new DataWindowDbParser(options.SchemaProviders, logger);
            }
        }

        /// <summary>
        /// 获取或设置当前 library
        /// </summary>
        public PbLibrary CurrentLibrary { get; set; }

        /// <summary>
        /// Analyze async
        /// </summary>
        /// <param name="srdPath">srd 路径</param>
        /// <param name="srdContent">srd 内容</param>
        /// <param name="progress">转换进度</param>
        /// <param name="cancellationToken">cancellation token</param>
        /// <exception cref="ArgumentNullException">method throw.</exception>
        /// <exception cref="Exception">method throw.</exception>
        /// <returns>list IDWMetadata</returns>
        public Task<IEnumerable<DWMetadata>> AnalyzeAsync(string srdPath, string srdContent, IProgress<IDWMetadata> progress, CancellationToken cancellationToken)
        {
            // A fresh dictionary per public call means DataWindows analyzed in one call are not
            // shared with the next, but within one call children reached twice are analyzed once.
            var cacheDic = new Dictionary<string, DWMetadata>();
            _progress = progress;
            return AnalyzeAsync(srdPath, srdContent, cacheDic, cancellationToken);
        }

        /// <summary>
        /// Analyzes one DataWindow and, through its columns and reports, its children, adding each
        /// to cacheDic. Returns null when the cache manager already holds this DataWindow or when
        /// cancellation is seen; otherwise returns all values collected in cacheDic so far, not
        /// only this DataWindow's entry.
        /// </summary>
        private async Task<IEnumerable<DWMetadata>> AnalyzeAsync(string srdPath, string srdContent, Dictionary<string, DWMetadata> cacheDic, CancellationToken cancellationToken)
        {
            var list = new List<string>();
            DWMetadata dWMetadata = null;
            try
            {
                // Built before parsing so that later errors can be logged against this
                // DataWindow's name and folders.
                dWMetadata = CreateDwMetaData(srdPath, srdContent);

                // 判断当前DW是否存在缓存
                var cachePath = "";
                // Exists fills cachePath, which is then handed to AddCache; without a cache
                // manager the condition short-circuits and cachePath stays empty.
                if (_options?.CacheManager != null && _options.CacheManager.Exists(dWMetadata, out cachePath))
                {
                    // Null rather than the dictionary values; AnalyzeChildDWAsync treats null as
                    // an empty result.
                    return null;
                }

                // 加入当前DW进行缓存
                _options?.CacheManager?.AddCache(dWMetadata.ToString(), cachePath);

                // Null when the srd text fails to parse (status already set to Error). The
                // metadata is then reported as it is and the method returns without adding it to
                // cacheDic. Blank text makes GetDwMeta throw; the catch below logs that failure.
                var DwMeta = GetDwMeta(srdContent, dWMetadata);

                if (DwMeta != null)
                {
                    // 加入初始化datas
                    if (_options.ParseDwInitialData)
                    {
                        // Data is used as an object array; any failure here is caught below and
                        // logged against this DataWindow.
                        dWMetadata.InitialDatas = ((object[])DwMeta.Data).ToList();
                    }

                    dWMetadata.IsProcedure = !string.IsNullOrWhiteSpace(DwMeta.DataWindow.Table.Procedure);
                    dWMetadata.Style = DwMeta.DataWindow.Processing;
                    dWMetadata.DwUpdateWhere = DwMeta.DataWindow.Table.UpdateWhere;
                    // Default strategy. It is only replaced when an update table is set and the
                    // DataWindow's where setting is one of the three cases handled below; any
                    // other setting keeps this default.
                    dWMetadata.UpdateWhereStrategy = UpdateWhereStrategy.KeyAndModifiedColumns;

                    if (!string.IsNullOrWhiteSpace(DwMeta.DataWindow.Table.UpdateTable))
                    {
                        // Table in PowerBuilder has Update-Table, Wizard automatical normal-update key,
                        // InPlace update and where=0 is no effect, ignore them.
                        switch (dWMetadata.DwUpdateWhere)
                        {
                            case DwUpdateWhere.KeyAndModifiedColumns:
                                dWMetadata.UpdateWhereStrategy = UpdateWhereStrategy.KeyAndModifiedColumns;
                                break;

                            case DwUpdateWhere.KeyAndUpdatableColumns:
                                // Key and updatable columns in the DataWindow map to the
                                // key-and-concurrency-check strategy.
                                dWMetadata.UpdateWhereStrategy = UpdateWhereStrategy.KeyAndConcurrencyCheckColumns;
                                break;

                            case DwUpdateWhere.KeyColumns:
                                dWMetadata.UpdateWhereStrategy = UpdateWhereStrategy.KeyColumns;
                                break;
                        }
                    }

                    dWMetadata.UpdateKeyInPlace = DwMeta.DataWindow.Table.UpdateKeyInPlace;
                    dWMetadata.Sort = DwMeta.DataWindow.Table.Sort?.Expression;
                    dWMetadata.Filter = DwMeta.DataWindow.Table.Filter?.Expression;

                    if (_options.ParseDwTemplate)
                    {
                        dWMetadata.Templates = GetTemplateMetadatas(DwMeta, dWMetadata.DwName);
                    }

                    dWMetadata.UpdateTable = DwMeta.DataWindow.Table.UpdateTable;

                    // 存储datawindow table arguments
                    if (DwMeta.DataWindow.Table is DallaVo.Data.DwTableBase pbtable)
                    {
                       // Copies the table's own argument pairs into a new dictionary held by the
                       // metadata.
                       dWMetadata.PbArguments = pbtable.PbArguments.ToDictionary(x => x.Key, v => v.Value);
                    }

                    // 判断datawindow是否存储过程，获取Select Attribute
                    if (dWMetadata.IsProcedure)
                    {
                        // For procedures the original procedure text from the table base is
                        // preferred; other table types fall back to the Procedure property.
                        if (DwMeta.DataWindow.Table is DallaVo.Data.DwTableBase pbprocTable)
                        {
                            dWMetadata.DwSelectSqlText = pbprocTable.OriginalProcedure;
                        }
                        else
                        {
                            dWMetadata.DwSelectSqlText = DwMeta.DataWindow.Table.Procedure;
                        }
                    }
                    else
                    {
                        dWMetadata.DwSelectSqlText = DwMeta.DataWindow.Table.SelectAttribute;
                    }

                    dWMetadata.DwTableArguments = DwMeta.DataWindow.Table.Arguments.ToDictionary(x => x.Key, v => v.Value);
                    dWMetadata.DwUpdateMetadatas = GetUpdateMetadatas(DwMeta.DataWindow.Table);
                    dWMetadata.TableBlobMetas = DwMeta.TableBlobs.Select(x => new DWTableBlobMeta(x.Name, x.Table, x.KeyClause, x.FileType)).ToList();
                    dWMetadata.InkPictureMetas = DwMeta.InkPictures
                        .Select(x => new DWInkPictureMeta(x.Name, x.Table, x.KeyClause, x.BackImage))
                        .ToList();

                    if (DwMeta.Groups != null)
                    {
                        dWMetadata.GroupMetadatas = GetGroupMetadatas(DwMeta.Groups);
                    }

                    if (DwMeta.DataWindow.Table is DwTable dwTable)
                    {
                        // Joins and unions can produce nulls in any column, so the whole
                        // DataWindow is marked nullable in that case.
                        dWMetadata.AllColumnNullable = dwTable.HasJoin || dwTable.HasUnion;
                    }

                    // 是否释放cancel
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // Cancellation before registration leaves this DataWindow out of the
                        // results and skips the progress report.
                        return null;
                    }

                    // 判断是否存在缓存
                    if (!cacheDic.ContainsKey(dWMetadata.ToString()))
                    {
                        cacheDic.Add(dWMetadata.ToString(), dWMetadata);
                    }

                    // The same name list goes to the column, compute and report passes, so each
                    // generated name is taken only once across all three.
                    dWMetadata.Columns = await GetColumnsAsync(DwMeta, cacheDic, list, cancellationToken);

                    if (_options.ParseDwComputeColumn)
                    {
                        dWMetadata.ComputeColumns = GetComputeColumns(DwMeta, list, cancellationToken);
                    }

                    if (_options.ParseDwReportColumn)
                    {
                        dWMetadata.ReportColumns = await GetReportColumnsAsync(DwMeta, cacheDic, list, cancellationToken);
                    }

                    // Runs after all three column lists are filled because uniqueness is checked
                    // across columns, computes and reports together.
                    ComputeColumnName(dWMetadata);

                    // Marked completed before the optional parsers run; a failure in them is
                    // logged but does not reset the status.
                    dWMetadata.Status = DWStatus.DWCompleted;

                    if (_options.ExpressionAnalysis)
                    {
                        // 处理表达式解析
                        await _expressionParser.ParseAsync(dWMetadata, DwMeta, cancellationToken);
                    }

                    // 处理Schema数据库字段解析
                    if (_dwDbParser != null && !cancellationToken.IsCancellationRequested)
                    {
                        await _dwDbParser.ParseAsync(dWMetadata, cancellationToken);
                    }

                    // 已取消进度报告
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // Cancellation after the parsers skips the progress report and returns
                        // null even though the entry is already in cacheDic.
                        return null;
                    }
                }

                _progress?.Report(dWMetadata);
                // Drops the parsed object reference once its data has been copied onto the
                // metadata.
                DwMeta = null;
            }
            catch (Exception ex)
            {
                // Cancel parsing
                if (ex is ParseStopException stop)
                {
                    // A stop request is rethrown so it unwinds every recursive level. Any other
                    // exception is logged and the collected values are still returned.
                    throw ex;
                }

                if (dWMetadata != null)
                {
                    DWConverterLogger.Log(_logger, new DWLogMessage(LogLevel.Error, dWMetadata)
                    {
                        Message = ex.Message,
                    });
                }
            }

            return cacheDic.Values;
        }

        /// <summary>
        /// Parses srd text into the bridge DataObject and applies the select-column mapper when one
        /// exists for it. Parse failure or an exception sets Error status and returns null. Blank
        /// text reaches the throw at the end, which sits outside the try and so goes to the caller.
        /// </summary>
        private DallaVo.Data.IDwMeta GetDwMeta(string srdContent, DWMetadata dWMetadata)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(srdContent))
                {
                    var dataObj = new PowerScript.Bridge.DataObject(dWMetadata.DwName, "");
                    var parserResult = _objectParser.TryParse(srdContent, dataObj, null);
                    if (parserResult)
                    {
                        // The factory may return no mapper for a DataObject; the object is
                        // returned unmapped in that case.
                        var mapper = SelectColumnMapperFactory.GetSelectColumnMapper(dataObj);
                        if (mapper != null)
                        {
                            mapper.MappingDwColumn(dataObj);
                        }

                        return dataObj;
                    }
                    else
                    {
                        dWMetadata.Status = DWStatus.Error;
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                dWMetadata.Status = DWStatus.Error;
                DWConverterLogger.Log(_logger, new DWLogMessage(LogLevel.Error, dWMetadata)
                {
                    Message = ex.Message,
                });
                return null;
            }

            // Reached only for null or whitespace srd text.
            throw new Exception(Lang.DATAWINDOW_PARSER_SRD_ERROR);
        }

        /// <summary>
        /// Resolves folders and lazy content for a DataWindow path. With a current library, "d_emp"
        /// becomes "d_emp.srd" for the lookup and folders come from that library and its target. In
        /// PBL-folder mode, for a path like C:\ws\app.pbl\d_emp.srd, packageFolder is C:\ws\app.pbl
        /// and pbtFolder is C:\ws. Otherwise both stay empty. The stored name drops folder and
        /// extension, here d_emp.
        /// </summary>
        private DWMetadata CreateDwMetaData(string dwName, string srdContent)
        {
            var packageFolder = string.Empty;
            var pbtFolder = string.Empty;
            PblObject dwObject = null;

            if (this.CurrentLibrary != null)
            {
                dwName = Path.GetFileName(dwName);

                if (!dwName.EndsWith(".srd"))
                {
                    dwName += ".srd";
                }

                // May return null when the library has no such DataWindow; the null-conditional
                // reads below then leave both folders null.
                dwObject = this.CurrentLibrary.GetDataWindow(dwName);

                // 随便取一个library属性
                packageFolder = dwObject?.Library.FilePath;
                pbtFolder = dwObject?.Library.Target?.FilePath;
            }
            else if (_options.IsPblFolder == true)
            {
                // 直接解析文件夹
                packageFolder = Directory.GetParent(dwName).FullName;
                pbtFolder = Directory.GetParent(packageFolder).FullName;
            }

            dwName = Path.GetFileNameWithoutExtension(dwName);
            var dWMetadata = new DWMetadata(dwName, packageFolder, pbtFolder, dwObject?.Library.Target?.Workspace?.FilePath)
            {
                Name = NameUtils.ToUpperTitle(dwName),
            };

            // 加载DataWindow Lazy
            if (dwObject != null)
            {
                // Content is read from the library object only when first requested; without an
                // object the supplied srd text is returned instead.
                dWMetadata.LoadDataWindow = new Lazy<string>(() =>
                {
                    return dwObject.GetContent();
                });
            }
            else
            {
                dWMetadata.LoadDataWindow = new Lazy<string>(() =>
                {
                    return srdContent;
                });
            }

            return dWMetadata;
        }

        /// <summary>
        /// Produces at most three entries, in the order update, insert, delete; a missing section
        /// adds nothing.
        /// </summary>
        private List<DWUpdateMetadata> GetUpdateMetadatas(DallaVo.Data.IDwTable dwTable)
        {
            var list = new List<DWUpdateMetadata>();
            if (dwTable.Update != null)
            {
                var metadata = GetUpdateMetadata(dwTable.Update, DwUpdateAction.Update);
                list.Add(metadata);
            }

            if (dwTable.Insert != null)
            {
                var metadata = GetUpdateMetadata(dwTable.Insert, DwUpdateAction.Insert);
                list.Add(metadata);
            }

            if (dwTable.Delete != null)
            {
                var metadata = GetUpdateMetadata(dwTable.Delete, DwUpdateAction.Delete);
                list.Add(metadata);
            }

            return list;
        }

        private DWUpdateMetadata GetUpdateMetadata(DallaVo.Data.IDwUpdate dwUpdate, DwUpdateAction action)
        {
            var updateMetadata = new DWUpdateMetadata(dwUpdate.Method, action);
            // Each update argument keeps its source, names, original-value flag, expression text
            // and direction.
            var lst = dwUpdate.Arguments.Select(x => new DWArgument(x.Source, x.Name, x.ColumnName, x.ComputeName, x.UseOriginal,
                x.Expression?.Expression, x.Direction));
            updateMetadata.Arguments = lst.ToList();

            return updateMetadata;
        }

        private List<DWGroupMetadata> GetGroupMetadatas(IEnumerable<DallaVo.Data.IGroupMeta> groups)
        {
            var list = new List<DWGroupMetadata>();

            foreach (var group in groups)
            {
                var metadata = new DWGroupMetadata(group.Level, group.Sort?.Expression);

                // By is left unset for groups without any group-by expressions.
                if (group.By != null && group.By.Count > 0)
                {
                    metadata.By = group.By.Select(x => { return x.Expression; }).ToList();
                }

                list.Add(metadata);
            }

            return list;
        }

        /// <summary>
        /// Converts every XML export template of the DataWindow to text. The cast relies on
        /// GetDwMeta returning a bridge DataObject. Templates that convert to empty text are
        /// skipped. The one whose key matches the DataWindow's use-template value, ignoring case,
        /// is flagged as default. DataName is built as, for example, d_emp.tpl.t1.
        /// </summary>
        private List<DWTemplateMetadata> GetTemplateMetadatas(DallaVo.Data.IDwMeta dwMeta, string dataWindowName)
        {
            var lst = new List<DWTemplateMetadata>();

            PowerScript.Bridge.IDataObject dataObject = (PowerScript.Bridge.IDataObject)dwMeta;

            var defaultTemplateName = dataObject.DataWindow.Export.Xml.UseTemplate?.Value;

            // 获取模板列表
            var templates = dataObject.GetExportTemplates(RalmeLia.Data.DataFormat.Xml);

            DallaVo.Data.IDwTemplateConverter converter = new DallaVo.Data.DwTemplateConverterFactory().Create(RalmeLia.Data.DataFormat.Xml);

            foreach (var item in templates.ToList())
            {
                var content = converter.Convert(dwMeta, item.Value);

                if (!string.IsNullOrEmpty(content))
                {
                    var defaultTemplate = !string.IsNullOrEmpty(defaultTemplateName) && defaultTemplateName.Equals(item.Key, StringComparison.OrdinalIgnoreCase);
                    var template = new DWTemplateMetadata(DataFormat.Xml, content, defaultTemplate)
                    {
                        DataName = dataWindowName + ".tpl." + item.Key,
                        TemplateName = item.Key,
                    };

                    lst.Add(template);
                }
            }

            return lst;
        }

        /// <summary>
        /// Builds one metadata entry per table column. Cancellation returns an empty list,
        /// discarding the columns built so far. With ParseDwChild on, each drop-down DataWindow
        /// column triggers recursive analysis of its child through AnalyzeChildDWAsync.
        /// </summary>
        private async Task<List<DWColumnMetadata>> GetColumnsAsync(DallaVo.Data.IDwMeta dwMeta, Dictionary<string, DWMetadata> cacheDic, List<string> nameList, CancellationToken cancellationToken)
        {
            var columnList = new List<DWColumnMetadata>();
            var name = "";

            var lst = dwMeta.DataWindow.Table.Columns.ToList();
            foreach (var dwColumn in lst)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return new List<DWColumnMetadata>();
                }

                name = dwColumn.Name;

                // Naming order: a renamed element gets a generated name such as column_1. A blank
                // name falls back to ColumnName, then to the last dotted part of DbName, so
                // "emp.emp_id" gives "emp_id". If all three are blank the name stays blank.
                if (dwColumn is DallaVo.Data.DwElement dwEle && dwEle.IsRenamed)
                {
                    name = ComputeDefaultDwColumnName(nameList, COLUMN_DEFAULT_NAME, 1);
                }
                else if (string.IsNullOrWhiteSpace(name))
                {
                    if (!string.IsNullOrWhiteSpace(dwColumn.ColumnName))
                    {
                        name = dwColumn.ColumnName;
                    }
                    else if (!string.IsNullOrWhiteSpace(dwColumn.DbName))
                    {
                        var dbName = dwColumn.DbName.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                        name = dbName[dbName.Length - 1];
                    }
                }

                // A SQL computed column has no database column name, so its DataWindow name
                // without double quotes is used instead.
                var dbColumn = dwColumn.IsSqlCompute ? dwColumn.Name.Replace("\"", "") : dwColumn.ColumnName;
                name = NameUtils.ReplaceIllegalClassName(name);
                var column = new DWColumnMetadata(name)
                {
                    DwName = dwColumn.Name,
                    SqlColumn = dwColumn.SqlColumn,
                    DwTypeName = dwColumn.Type,
                    DwClrType = dwColumn.ClrType,
                    TableName = dwColumn.TableName,
                    TableSchema = dwColumn.TableSchema,
                    TableAlias = dwColumn.TableAlias,
                    DbName = dwColumn.DbName,
                    ColumnName = dbColumn,
                    ColumnAlias = dwColumn.ColumnAlias,
                };

                // Nullable types are unwrapped: int? gives Type Int32, TypeName "Int32" and
                // Nullable true, while a plain int gives Nullable false.
                if (Nullable.GetUnderlyingType(dwColumn.ClrType) != null)
                {
                    column.Type = Nullable.GetUnderlyingType(dwColumn.ClrType);
                    column.TypeName = column.Type.Name;
                }
                else
                {
                    column.TypeName = dwColumn.ClrType.Name;
                    column.Type = dwColumn.ClrType;
                }

                column.Nullable = Nullable.GetUnderlyingType(dwColumn.ClrType) == null ? false : true;

                // Only concrete DwColumn instances carry the column's start and end positions in
                // the SQL text and its delimiter flag.
                if (dwColumn is DallaVo.Data.DwColumn target)
                {
                    column.SqlStartIndex = target.StartIndex;
                    column.SqlEndIndex = target.EndIndex;
                    column.HasDelimiter = target.HasDelimiter;
                }

                if (_options.parseDwColumnDefaultValue && dwColumn.Initial != null)
                {
                    // DataWindow
                    string strDefaultValue = "";
                    // An initial value written as two double quotes is stored as an empty string;
                    // any other value is kept as its text.
                    if (dwColumn.Initial.ToString() != "\"\"")
                    {
                        strDefaultValue = dwColumn.Initial.ToString();
                    }
                    column.DwDefaultValue = strDefaultValue;
                }

                column.IsRequired = GetColumnRequired(dwMeta, dwColumn.ID);

                if (_options.ParseDwColumnLength)
                {
                    column.StringLength = GetStringLenthg(dwMeta, dwColumn.ID);
                }

                column.Update = dwColumn.Update;
                column.UpdateWhereClause = dwColumn.UpdateWhereClause;
                column.IsSqlCompute = dwColumn.IsSqlCompute;
                column.Validation = dwColumn.Validation?.Expression;
                column.ValidationMsg = dwColumn.ValidationMsg?.Expression;
                column.IsKey = dwColumn.Key;
                column.IsIdentity = dwColumn.Identity;
                // Ink-picture columns are found by exact, case-sensitive name match against the
                // DataWindow's ink picture list.
                column.IsDwInkPicture = dwMeta.InkPictures.Any(w => w.Name.Equals(dwColumn.Name));

                if (_options.ParseDwChild)
                {
                    // 解析Datawindow.Dddw
                    var childDw = GetColumnDependDW(dwMeta, dwColumn.ID);
                    if (childDw != null)
                    {
                        column.DataColumn = childDw.Dddw.DataColumn;
                        column.DisplayColumn = childDw.Dddw.DisplayColumn;
                        column.AutoRetrieve = childDw.Dddw.AutoRetrieve;

                        // The child result holds every DataWindow collected so far, so the entry
                        // whose name matches the drop-down name, ignoring case, is picked out.
                        var dwList = await AnalyzeChildDWAsync(childDw.Dddw.Name, cacheDic, cancellationToken);
                        if (dwList != null && dwList.Count > 0)
                        {
                            column.ChildDW = dwList.FirstOrDefault(x => x.DwName.Equals(childDw.Dddw.Name, StringComparison.OrdinalIgnoreCase));
                        }
                    }
                }

                columnList.Add(column);
            }

            return columnList;
        }

        /// <summary>
        /// Finds the column with this ID when it uses the drop-down DataWindow edit style and its
        /// child name, data column and display column are set and none of them is "none" (any
        /// case). Otherwise returns null.
        /// </summary>
        private DallaVo.Data.IColumnMeta GetColumnDependDW(DallaVo.Data.IDwMeta dwMeta, short dwColumnId)
        {
            return dwMeta.Columns.FirstOrDefault(m => !string.IsNullOrWhiteSpace(m.Dddw.Name) &&
                                                               !m.Dddw.Name.Equals("none", StringComparison.OrdinalIgnoreCase) &&
                                                               !m.Dddw.DataColumn.Equals("none", StringComparison.OrdinalIgnoreCase) &&
                                                               !m.Dddw.DisplayColumn.Equals("none", StringComparison.OrdinalIgnoreCase) &&
                                                                m.ID == dwColumnId && m.Edit.Style == DallaVo.Data.DwEditStyle.Dddw);
        }

        /// <summary>
        /// Compute fields become columns flagged as compute that are left out of JSON and
        /// data-member serialization and keep their expression text. No child analysis happens
        /// here; cancellation returns an empty list.
        /// </summary>
        private List<DWColumnMetadata> GetComputeColumns(DallaVo.Data.IDwMeta dwMeta, List<string> nameList, CancellationToken cancellationToken)
        {
            var list = new List<DWColumnMetadata>();
            foreach (var compute in dwMeta.Computes.ToList())
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return new List<DWColumnMetadata>();
                }

                var name = compute.Name;
                if (compute is DallaVo.Data.DwElement dwEle && dwEle.IsRenamed)
                {
                    name = ComputeDefaultDwColumnName(nameList, COLUMN_COMPUTE_DEFAULT_NAME, 1);
                }

                name = NameUtils.ReplaceIllegalClassName(name);

                var item = new DWColumnMetadata(name)
                {
                    IsDwCompute = true,
                    IsJsonIgnore = true,
                    DwName = compute.Name,
                    IsIgnoreDataMember = true,
                    DwComputeExpression = compute.Expression?.Expression,
                };

                list.Add(item);
            }

            return list;
        }

        private async Task<List<DWColumnMetadata>> GetReportColumnsAsync(DallaVo.Data.IDwMeta dwMeta, Dictionary<string, DWMetadata> cacheDic, List<string> nameList, CancellationToken cancellationToken)
        {
            var columnList = new List<DWColumnMetadata>();
            var report = dwMeta.Reports.ToList();
            var name = "";

            foreach (var dwReport in report)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return new List<DWColumnMetadata>();
                }

                name = dwReport.Name;
                if (dwReport is DallaVo.Data.DwElement dwEle && dwEle.IsRenamed)
                {
                    name = ComputeDefaultDwColumnName(nameList, COLUMN_REPORT_DEFAULT_NAME, 1);
                }

                name = NameUtils.ReplaceIllegalClassName(name);
                // For nested reports, DwName and both type names hold the nested DataObject name,
                // which is also used to analyze and pick the child below.
                var column = new DWColumnMetadata(name)
                {
                    IsDwReport = true,
                    IsJsonIgnore = true,
                    IsIgnoreDataMember = true,
                    DwName = dwReport.DataObject,
                    DwTypeName = dwReport.DataObject,
                    TypeName = dwReport.DataObject,
                };

                // Nest arguments are copied only when present; otherwise the property is left
                // unset.
                if (dwReport.Nest_Arguments != null && dwReport.Nest_Arguments.Count > 0)
                {
                    column.Nest_Arguments = dwReport.Nest_Arguments.ToList();
                }

                var dwList = await AnalyzeChildDWAsync(dwReport.DataObject, cacheDic, cancellationToken);

                if (dwList != null && dwList.Count > 0)
                {
                    column.ChildDW = dwList.FirstOrDefault(x => x.DwName.Equals(dwReport.DataObject, StringComparison.OrdinalIgnoreCase));
                }

                columnList.Add(column);
            }

            return columnList;
        }

        /// <summary>
        /// Returns metadata for a child DataWindow. If no library object is found, a placeholder
        /// with only a name and null folders is returned. If the library path plus "|" plus the
        /// object name is already a key in cacheDic, that entry is reused. Otherwise CurrentLibrary
        /// is switched to the child's library and the child is analyzed recursively with the shared
        /// dictionary.
        /// </summary>
        private async Task<IList<DWMetadata>> AnalyzeChildDWAsync(string childDwName, Dictionary<string, DWMetadata> cacheDic, CancellationToken cancellationToken)
        {
            var dwList = new List<DWMetadata>();

            var dwObj = FindChildDwObject(childDwName);
            if (dwObj != null)
            {
                var objectName = Path.GetFileNameWithoutExtension(dwObj.Name);
                var cachePath = dwObj.Library.FilePath + "|" + objectName;

                if (!cacheDic.ContainsKey(cachePath))
                {
                    // Set before the recursive call so that the child's own folders and
                    // grandchildren are resolved against the child's library; the value is left
                    // there after the call.
                    CurrentLibrary = dwObj.Library;
                    var objectContent = dwObj.GetContent();

                    var analyzeResult = await AnalyzeAsync(dwObj.Name, objectContent, cacheDic, cancellationToken);
                    // A null result (already cached by the cache manager, or cancelled) adds
                    // nothing, and the caller then leaves ChildDW unset.
                    if (analyzeResult != null && analyzeResult.Count() > 0)
                    {
                        dwList.AddRange(analyzeResult);
                    }
                }
                else
                {
                    dwList.Add(cacheDic[cachePath]);
                }
            }
            else
            {
                // Metadata Fill Missing

                var subDWMetadata = new DWMetadata(childDwName, null, null, null)
                {
                    Name = NameUtils.ToUpperTitle(childDwName),
                };
                dwList.Add(subDWMetadata);
            }

            return dwList;
        }

        /// <summary>
        /// Search order for "&lt;name&gt;.srd": the current library, then its target, then the
        /// workspace target that has the same path and contains the current library, then the whole
        /// workspace. The first match wins; null if none.
        /// </summary>
        private PblObject FindChildDwObject(string dwName)
        {
            PblObject pblObject = null;
            dwName += ".srd";
            if (this.CurrentLibrary != null)
            {
                pblObject = this.CurrentLibrary.GetDataWindow(dwName);
            }

            if (pblObject == null)
            {
                if (this.CurrentLibrary?.Target != null)
                {
                    pblObject = this.CurrentLibrary.Target.GetDataWindow(dwName);
                }
            }

            if (pblObject == null && _options.Workspace != null)
            {
                if (this.CurrentLibrary != null)
                {
                    if (this.CurrentLibrary?.Target != null)
                    {
                        var currentTarget = _options.Workspace.Targets.FirstOrDefault(x => x.FilePath.Equals(this.CurrentLibrary.Target.FilePath, StringComparison.OrdinalIgnoreCase)
                        && x.Libraries.Any(l => l.FilePath.Equals(this.CurrentLibrary.FilePath, StringComparison.OrdinalIgnoreCase)));
                        if (currentTarget != null)
                        {
                            pblObject = currentTarget.GetDataWindow(dwName);
                        }
                    }
                }

                if (pblObject == null)
                {
                    pblObject = _options.Workspace.GetDataWindow(dwName);
                }
            }

            return pblObject;
        }

        /// <summary>
        /// Looks up the column by ID and reads the Required flag from the edit settings matching
        /// its edit style. Columns that are not IDwoColumn, or are not found, give false.
        /// </summary>
        private bool GetColumnRequired(DallaVo.Data.IDwMeta dwMeta, int id)
        {
            var currentColumn = dwMeta.Columns.Where(w => w.ID == id).FirstOrDefault();

            if (currentColumn is IDwoColumn dwoColumn)
            {
                switch (currentColumn.Edit.Style)
                {
                    case DallaVo.Data.DwEditStyle.Dddw:
                        return currentColumn?.Dddw.Required ?? false;
                    case DallaVo.Data.DwEditStyle.EditMask:
                        return dwoColumn?.EditMask?.Required ?? false;
                    case DallaVo.Data.DwEditStyle.InkEdit:
                        return dwoColumn?.InkEdit?.Required ?? false;
                    case DallaVo.Data.DwEditStyle.RichEdit:
                        return dwoColumn?.RichEdit?.Required ?? false;
                    case DallaVo.Data.DwEditStyle.Ddlb:
                        return dwoColumn?.Ddlb?.Required ?? false;
                    default:
                        return currentColumn?.Edit?.Required ?? false;
                }
            }

            return false;
        }

        /// <summary>
        /// Same lookup as GetColumnRequired but reads the length limit; 0 when not found or unset.
        /// The edit-mask style has no case here, so it falls to the plain Edit limit.
        /// </summary>
        private int GetStringLenthg(DallaVo.Data.IDwMeta dwMeta, int id)
        {
            var currentColumn = dwMeta.Columns.Where(w => w.ID == id).FirstOrDefault();
            if (currentColumn is IDwoColumn dwoColumn)
            {
                switch (currentColumn.Edit.Style)
                {
                    case DallaVo.Data.DwEditStyle.Dddw:
                        return currentColumn?.Dddw.Limit ?? 0;
                    case DallaVo.Data.DwEditStyle.InkEdit:
                        return dwoColumn?.InkEdit?.Limit ?? 0;
                    case DallaVo.Data.DwEditStyle.RichEdit:
                        return dwoColumn?.RichEdit?.Limit ?? 0;
                    case DallaVo.Data.DwEditStyle.Ddlb:
                        return dwoColumn?.Ddlb?.Limit ?? 0;
                    default:
                        return currentColumn?.Edit?.Limit ?? 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// Tries prefix_index and moves up by one until the name is not in nameList, using an
        /// exact, case-sensitive match. The name is then recorded in the list. With column_1 and
        /// column_2 taken, a call returns column_3 and adds it.
        /// </summary>
        private string ComputeDefaultDwColumnName(List<string> nameList, string columnName, int index = 1)
        {
            var name = $"{columnName}_{index}";

            if (!nameList.Any(x => x.Equals(name)))
            {
                nameList.Add(name);
                return name;
            }

            return ComputeDefaultDwColumnName(nameList, columnName, index += 1);
        }

        /// <summary>
        /// Makes names unique across columns, computes and reports, then title-cases every one. The
        /// checks run in list order on the names before title-casing. Two columns named "id" become
        /// "id_1" and "id": the first is renamed because the second still clashes, and the second
        /// then no longer clashes.
        /// </summary>
        private void ComputeColumnName(DWMetadata dWMetadata)
        {
            var columnList = new List<IDWColumnMetadata>(dWMetadata.Columns);
            columnList.AddRange(dWMetadata.ComputeColumns);
            columnList.AddRange(dWMetadata.ReportColumns);
            foreach (var column in columnList)
            {
               column.Name = ComputeUniqueName(columnList, column, dWMetadata.Name);
            }

            columnList.ForEach(x =>
            {
                x.Name = NameUtils.ToUpperTitle(x.Name);
            });
        }

        private string ComputeUniqueName(IEnumerable<IDWColumnMetadata> columnList, IDWColumnMetadata column, string dwMetadataName)
        {
            int i = 1;
            var name = column.Name;
            // A name also needs a suffix when its title-cased form equals the DataWindow's own
            // Name. Suffixes always build on the column's current name: id_1, then id_2, and so
            // on.
            while (columnList.Any(x => x != column && x.Name.Equals(name)) || NameUtils.ToUpperTitle(name).Equals(dwMetadataName))
            {
                name = $"{column.Name}_{i}";
                i++;
            }

            return name;
        }
    }
}
