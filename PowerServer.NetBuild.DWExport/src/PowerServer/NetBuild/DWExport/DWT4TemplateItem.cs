/*
 * Pairs a data format, fixed at construction, with a settable path and content for one template
 * resource.
 */
namespace PowerServer.NetBuild.DWExport;

public class DWT4TemplateItem
{
    public DWT4TemplateItem(DataFormat dataFormat)
    {
        DataFormat = dataFormat;
    }

    /// <summary>
    ///     资源文件路径
    /// </summary>
    public string Path { get; set; }

    public DataFormat DataFormat { get; }

    /// <summary>
    ///     资源文件内容
    /// </summary>
    public string Content { get; set; }
}
