/*
 * Immutable description of one blob column: its name, table, key clause and file type, all fixed
 * at construction.
 */
namespace PowerServer.NetBuild.DWExport;

public class DWTableBlobMeta
{
    public DWTableBlobMeta(string name, string table, string keyClause, DwFileType fileType)
    {
        Name = name;
        Table = table;
        KeyClause = keyClause;
        FileType = fileType;
    }

    public string Name { get; }
    public string Table { get; }
    public string KeyClause { get; }
    public DwFileType FileType { get; }
}
