/*
 * Immutable holder for an ink picture column's name, table, key clause and back image, all fixed
 * by the constructor and exposed as read-only properties.
 */
namespace PowerServer.NetBuild.DWExport
{
    public class DWInkPictureMeta
    {
        public DWInkPictureMeta(string name, string table, string keyClause, string backImage)
        {
            Name = name;
            Table = table;
            KeyClause = keyClause;
            BackImage = backImage;
        }

        public string Name { get; }

        public string Table { get; }

        public string KeyClause { get; }

        public string BackImage { get; }
    }
}
