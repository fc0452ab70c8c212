/*
 * Kind and text of a note that DWT4Attribute.ToString places before an attribute.
 */
namespace PowerServer.NetBuild.DWExport;

public class DWT4Note
{
    public DWT4Note(NoteType noteType, string content)
    {
        NoteType = noteType;
        Content = content;
    }


    public NoteType NoteType { get; set; }

    public string Content { get; set; }
}
