/*
 * Template text with its format and use flag fixed at construction; DataName and TemplateName can
 * be set afterwards.
 */
namespace PowerServer.NetBuild.DWExport;

public class DWTemplateMetadata
{
    public DWTemplateMetadata(DataFormat dataFormat, string content, bool isUseTemplate)
    {
        this.DataFormat = dataFormat;
        this.Content = content;
        IsUseTemplate = isUseTemplate;
    }

    public string DataName { get; set; }
    public string TemplateName { get; set; }

    public DataFormat DataFormat { get; }

    public string Content { get; }
    public bool IsUseTemplate { get; }
}
