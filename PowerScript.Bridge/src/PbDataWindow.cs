/*
 * Describes one DataWindow entry, serialized as a 'datawindow' element with name, original and
 * type attributes and an 'srd' path element. The parent, children, data object and model type stay
 * out of the XML.
 */
using DallaVo.Data;
using System.IO;
using System.Xml.Serialization;

namespace PowerScript.Bridge;

[XmlType("datawindow")]
public class PbDataWindow
{
    private string? _path;
    public PbDataWindow()
    {
        Childs = new List<PbDataWindow>();
    }

    [XmlIgnore]
    public PbPackage? Parent { get; set; }

    [XmlIgnore]
    public Type? ModelType
    {
        get
        {
            // Returns null for a blank Type name and otherwise resolves it with Type.GetType.
            if (string.IsNullOrWhiteSpace(Type))
            {
                return null;
            }
            return System.Type.GetType(Type);
        }
    }

    [XmlAttribute("name")]
    public string? Name { get; set; }

    [XmlAttribute("original")]
    public string? Original { get; set; }

    [XmlAttribute("type")]
    public string? Type { get; set; }

    [XmlElement("srd")]
    public string? Path
    {
        get => _path;
        set
        {
            _path = value;
            // Separators are rewritten only when the value has no platform separator. On Linux,
            // dw\d_x.srd becomes dw/d_x.srd.
            if (value!.IndexOf(System.IO.Path.DirectorySeparatorChar) < 0)
            {
                if (value.IndexOf('\\') > 0)
                {
                    _path = value.Replace('\\', System.IO.Path.DirectorySeparatorChar);
                }
                else if (value.IndexOf('/') > 0)
                {
                    _path = value.Replace('/', System.IO.Path.DirectorySeparatorChar);
                }
            }
        }
    }

    [XmlIgnore]
    public List<PbDataWindow> Childs { get; }

    [XmlIgnore]
    public IReadOnlyDataObject? DataObject { get; set; }
}
