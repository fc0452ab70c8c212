/*
 * Converts a conversion request into the option and parameter objects the exporter uses, and works
 * out which PowerBuilder objects to parse. ToConvertOptions sets the attribute switches either to
 * a fixed preset for the cloud service or from the ignore list, and ToDWParameter copies naming
 * and output-folder settings. GetParsePbItems resolves each parse source to targets, libraries or
 * folders, using the loaded workspace when one is given and loading from disk otherwise, then
 * drops libraries already covered by a listed target. GetCacheFilePath builds a cache file
 * location under a fixed DwConverter folder.
 */
using PowerBuilder.CodeAnalysis;
using System.IO;

namespace PowerServer.NetBuild.DWExport
{
    // 参数转换工具类
    internal static class DWDWExportExtensions
    {
        public static DWConvertOptions ToConvertOptions(this DWConverterParameter parameter)
        {
            var option = new DWConvertOptions
            {
                SaveModel = parameter.SaveModel,
                IsReplaceColumn = parameter.GeneralColumnsPlaceholder,
            };

            // The cloud-service preset ignores IgnoreAttributes entirely and leaves only the
            // table-blob and ink-picture attributes switched on.
            if (parameter.IsPowerCloudService)
            {
                option.ExportDwSortAttribute = false;            // 排序属性
                option.ExportDwFilterAttribute = false;          // 过滤属性
                option.ExportDwGroupByAttribute = false;         // 分组属性
                option.ExportDwChildAttribute = false;           // 子表属性
                option.ExportDwTableBlobAttribute = true;        // DwTableBlob属性,转于模板
                option.ExportDwInkPictureAttribute = true;       // DwInkPicture属性,转于模板
                option.ExportDwDataAttribute = false;            // Data属性
                option.ExportDwColumnValidationParameter = false;    // 校验属性
                option.ExportDwComputeColumn = false;            // 表达式列属性
                option.ExportDwReportColumn = false;             // report列属性
                option.ExportPropertyDefaultValue = false;       //  列defaultValue属性
                option.ExportDwTemplateAttribute = false;        //  DwTemplate属性
            }
            else
            {
                // Each switch is on unless IgnoreAttributes contains its key, matched by Contains
                // against the strings exactly as written, for example "DwStort" or
                // "DwColumn-Validation".
                option.ExportDwSortAttribute = !parameter.IgnoreAttributes.Contains("DwStort");           // 排序属性
                option.ExportDwFilterAttribute = !parameter.IgnoreAttributes.Contains("DwFilter");        // 过滤属性
                option.ExportDwGroupByAttribute = !parameter.IgnoreAttributes.Contains("DwGroupBy");      // 分组属性
                option.ExportDwChildAttribute = !parameter.IgnoreAttributes.Contains("DwChild");          // 子表属性
                option.ExportDwTableBlobAttribute = !parameter.IgnoreAttributes.Contains("DwTableBlob");    // DwTableBlob属性,转于模板
                option.ExportDwInkPictureAttribute = !parameter.IgnoreAttributes.Contains("DwInkPicture");     // DwInkPicture属性,转于模板
                option.ExportDwDataAttribute = !parameter.IgnoreAttributes.Contains("DwData");   // Data属性
                option.ExportDwColumnValidationParameter = !parameter.IgnoreAttributes.Contains("DwColumn-Validation");   // 校验属性
                option.ExportDwComputeColumn = !parameter.IgnoreAttributes.Contains("DwCompute");        // 表达式列属性
                option.ExportDwReportColumn = !parameter.IgnoreAttributes.Contains("DwReport");         // report列属性
                option.ExportPropertyDefaultValue = !parameter.IgnoreAttributes.Contains("DefaultValue"); // 列DefaultValue属性
                option.ExportDwTemplateAttribute = !parameter.IgnoreAttributes.Contains("DwTemplate");    // DwTemplate属性
            }
            return option;
        }

        public static DWParameter ToDWParameter(this DWConverterParameter parameter)
        {
            // UniqueClassName is true only when the save mode is Create; the other fields are
            // copied one to one.
            return new DWParameter
            {
                Namespace = parameter.Namespace,
                UniqueClassName = parameter.SaveModel == SaveModel.Create,
                CreatePblFolder = parameter.CreatePblDirectory,
                CreatePbtFolder = parameter.CreatePbtDirectory,
                TargetDirectory = parameter.ModelTargetDirectory,
                SrdTargetDirectory = parameter.SrdTargetDirectory,
            };
        }

        /// <summary>
        /// For example ("C:\cache", "app", "d_x") gives C:\cache\DwConverter\app\d_x.data on
        /// Windows; the ".data" suffix is appended to fileName, not substituted for an extension.
        /// </summary>
        public static string GetCacheFilePath(this string cacheDirectory, string subDirectory, string fileName)
        {
            // 项目缓存目录
            return Path.Combine(cacheDirectory, "DwConverter", subDirectory, fileName + ".data");
        }

        /// <summary>
        /// Returns objects in source order; a PBT source with no listed pbls stands for the whole
        /// target.
        /// </summary>
        public static IReadOnlyList<PbObject> GetParsePbItems(this DWConverterParameter parameter, PbWorkspace? pbWorkspace)
        {
            var parseList = new List<PbObject>();
            if (parameter.ParseSources != null && parameter.ParseSources.Count > 0)
            {
                foreach (var item in parameter.ParseSources)
                {
                    PbObject? pbObject = null;
                    if (item.Type == ParseSourceType.PBT)
                    {
                        // With a workspace the target is matched by case-insensitive file path,
                        // and nothing is added when no target matches.
                        if (item.Pbls.Count == 0)
                        {
                            pbObject = pbWorkspace == null ? PbTarget.Load(item.SourcePath) :
                                pbWorkspace.Targets.FirstOrDefault(x => x.FilePath.Equals(item.SourcePath, StringComparison.OrdinalIgnoreCase));
                        }
                        else
                        {
                            // With a workspace, each listed pbl found in the target is added.
                            // Without one, the whole target is loaded from item.SourcePath.
                            foreach (var pbl in item.Pbls)
                            {
                                // Without a workspace pbObject is reloaded on every pass and added
                                // only after the loop, so one target is added however many pbls
                                // are listed.
                                pbObject = pbWorkspace != null
                                    ? pbWorkspace.Targets.FirstOrDefault(x => x.FilePath.Equals(item.SourcePath, StringComparison.OrdinalIgnoreCase))?.Libraries.FirstOrDefault(x => x.FilePath.Equals(pbl.PblPath, StringComparison.OrdinalIgnoreCase))
                                    : PbTarget.Load(item.SourcePath);
                                // Clearing pbObject after adding keeps the shared add below from
                                // adding the last library a second time.
                                if (pbWorkspace != null && pbObject != null)
                                {
                                    parseList.Add(pbObject);
                                    pbObject = null;
                                }
                            }
                        }
                    }
                    else if (item.Type == ParseSourceType.PBL)
                    {
                        // A workspace resolves the library by path through GetLibrary instead of
                        // loading it from disk.
                        pbObject = pbWorkspace == null ? PbLibrary.Load(item.SourcePath) : pbWorkspace.GetLibrary(item.SourcePath);
                    }
                    else if (item.Type == ParseSourceType.PBLFolder)
                    {
                        // Folders are always loaded from disk, whether or not a workspace is
                        // given.
                        pbObject = PbFolder.Load(item.SourcePath);
                    }
                    else if (item.Type == ParseSourceType.PbworkspaceFile && pbWorkspace != null)
                    {
                        // The workspace (loaded from PbwPath) stands for all of its targets.
                        parseList.AddRange(pbWorkspace.Targets);
                    }
                    // Sources that resolved to nothing, such as a workspace-file source with no
                    // workspace, add nothing.
                    if (pbObject != null)
                    {
                        parseList.Add(pbObject);
                    }
                }
                // 存在PBT一起解析配置PBL的情况
                foreach (var x in parseList.Where(x => x is PbLibrary pbl && pbl.Target != null && parseList.Any(y => y.FilePath.Equals(pbl.Target.FilePath, StringComparison.OrdinalIgnoreCase))).ToList())
                {
                    // Removes each library whose own target is also listed, matched by
                    // case-insensitive path: listing app.pbt and one of its pbls leaves only
                    // app.pbt. The ToList call takes a snapshot first, so removing does not change
                    // the sequence being enumerated.
                    parseList.Remove(x);
                }
            }
            else
            {
                // With no parse sources every workspace target is parsed, and without a workspace
                // the result is empty.
                if (pbWorkspace != null)
                {
                    parseList.AddRange(pbWorkspace.Targets);
                }
            }

            return parseList;
        }
    }
}
