using System.Text;

namespace PowerServer.NetBuild.DWExport;

/// <summary>
/// What the model export writes (DWConvertOptions, made by ToConvertOptions).
/// </summary>
public interface IDWConvertOptions
{
    /// <summary>
    /// Every option is get-only, so a consumer reads the options as fixed and cannot change them
    /// through this interface.
    /// </summary>
    bool IsReplaceColumn { get; }

    SaveModel SaveModel { get; }

    bool ExportDwSortAttribute { get; }

    bool ExportDwFilterAttribute { get; }

    bool ExportDwGroupByAttribute { get; }

    bool ExportDwDataAttribute { get; }

    bool ExportDwChildAttribute { get; }

    bool ExportDwTableBlobAttribute { get; }

    bool ExportDwInkPictureAttribute { get; }

    bool ExportDwColumnValidationParameter { get; }

    bool ExportDwComputeColumn { get; }

    bool ExportDwReportColumn { get; }

    bool ExportPropertyDefaultValue { get; }

    bool ExportDwTemplateAttribute { get; }

    bool ExportStringLengthAttribute { get; }

    bool ExportRequiredAttribute { get; }

    Encoding Encoding { get; }
}
