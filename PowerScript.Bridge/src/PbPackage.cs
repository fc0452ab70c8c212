/*
 * Serializes a named 'package' element with its data windows in a 'datawindows' array; Parent is
 * left out of the XML.
 */
using System.Xml.Serialization;

namespace PowerScript.Bridge;

[XmlType("package")]
public class PbPackage
{
    public PbPackage() : this(null)
    {
    }

    public PbPackage(string? name)
    {
        Name = name;
        DataWindows = new List<PbDataWindow>();
    }

    [XmlIgnore]
    public PbTarget? Parent { get; set; }

    [XmlAttribute("name")]
    public string? Name { get; set; }

    [XmlArray("datawindows")]
    public List<PbDataWindow> DataWindows { get; set; }
}
