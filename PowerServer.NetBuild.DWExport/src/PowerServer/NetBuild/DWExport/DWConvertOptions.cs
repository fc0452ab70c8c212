/*
 * Holds the switches that decide which DataWindow attributes the export writes, plus the save
 * mode, column-placeholder flag and output encoding.
 */
using System.Text;

namespace PowerServer.NetBuild.DWExport
{
    class DWConvertOptions : IDWConvertOptions
    {
        /// <summary>
        /// Filled from GeneralColumnsPlaceholder by ToConvertOptions.
        /// </summary>
        public bool IsReplaceColumn { get; set; }
        public SaveModel SaveModel { get; set; } // 保存模式
        public bool ExportDwSortAttribute { get; set; }                 // 排序属性
        public bool ExportDwFilterAttribute { get; set; }               // 过滤属性
        public bool ExportDwGroupByAttribute { get; set; }              // 分组属性
        public bool ExportDwDataAttribute { get; set; }                 // Data属性
        public bool ExportDwChildAttribute { get; set; }                // 子表属性
        public bool ExportDwTableBlobAttribute { get; set; }            // 二进制属性
        public bool ExportDwInkPictureAttribute { get; set; }           // InkPicture属性
        public bool ExportDwColumnValidationParameter { get; set; }     // 校验属性
        public bool ExportDwComputeColumn { get; set; }                 // 表达式列属性
        public bool ExportDwReportColumn { get; set; }                  // report列属性
        public bool ExportPropertyDefaultValue { get; set; }             // 列defaultValue属性
        public bool ExportDwTemplateAttribute { get; set; }              // DwTemplate属性
        /// <summary>
        /// ToConvertOptions assigns neither this nor ExportRequiredAttribute, so after that call
        /// both stay false.
        /// </summary>
        public bool ExportStringLengthAttribute { get; set; }           // 字段长度属性
        public bool ExportRequiredAttribute { get; set; }               // 必须字段属性
        /// <summary>
        /// Defaults to UTF-16 little-endian, the encoding Encoding.Unicode stands for, unless a
        /// caller replaces it.
        /// </summary>
        public Encoding Encoding { get; set; } = Encoding.Unicode;
    }
}
