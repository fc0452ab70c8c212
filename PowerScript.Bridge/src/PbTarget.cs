/*
 * Serializes a named 'target' element with its packages in a 'packages' array; Parent is left out
 * of the XML.
 */
using System.Xml.Serialization;

namespace PowerScript.Bridge;

[XmlType("target")]
public class PbTarget
{
    public PbTarget() : this(null)
    {
    }

    public PbTarget(string? name)
    {
        Name = name;
        Packages = new List<PbPackage>();
    }

    [XmlIgnore]
    public PbWorkspace? Parent { get; set; }

    [XmlAttribute("name")]
    public string? Name { get; set; }

    [XmlArray("packages")]
    public List<PbPackage> Packages { get; set; }
}
