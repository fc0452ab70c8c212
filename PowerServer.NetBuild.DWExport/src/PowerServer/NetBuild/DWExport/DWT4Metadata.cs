/*
 * Model of one generated C# class: file path, usings, access modifier, class name, namespace,
 * comment, attributes, properties, optional data and templates. Every list starts empty; Data
 * starts null.
 */
using System.Collections.Generic;

namespace PowerServer.NetBuild.DWExport;

public class DWT4Metadata
{
    public DWT4Metadata()
    {
        Usings = new List<string>();
        Attributes = new List<DWT4Attribute>();
        Properties = new List<DWT4Property>();
        Templates = new List<DWT4TemplateItem>();
    }

    public string Path { get; set; }
    public IList<string> Usings { get; set; }
    public DWT4AccessModifier Modifier { get; set; }

    public string ClassName { get; set; }

    public string Namespace { get; set; }

    public string Comment { get; set; }

    public IList<DWT4Attribute> Attributes { get; set; }

    public IList<DWT4Property> Properties { get; set; }

    public DWDataT4Metadata Data { get; set; }

    public IList<DWT4TemplateItem> Templates { get; set; }
}
