/*
 * Serializes the root 'workspace' element with its targets in a 'targets' array; Path is kept only
 * in memory.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PowerScript.Bridge;

[XmlType("workspace")]
public class PbWorkspace
{
    public PbWorkspace() : this(null)
    {
    }

    public PbWorkspace(string? name)
    {
        Name = name;
        Targets = new List<PbTarget>();
    }

    [XmlAttribute("name")]
    public string? Name { get; set; }

    [XmlArray("targets")]
    public List<PbTarget> Targets { get; set; }

    [XmlIgnore]
    public string? Path { get; set; }
}
