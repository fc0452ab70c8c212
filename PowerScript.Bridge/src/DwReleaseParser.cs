/*
 * Reads a release node: Parse builds a DwRelease with a fresh expression manager and runs
 * TryParse, which keeps the text after the release keyword as Version.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwReleaseParser : DwNodeParser<IDwRelease>
    {
        public override IDwRelease Parse(string syntax)
        {
            var item = new DwRelease(new DwExpressionManager(null));
            TryParse(syntax, item);
            return item;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwRelease node)
        {
            var obj = (DwRelease)node;
            var release = syntaxTree.ToString();
            if (release.StartsWith("release"))
            {
                // Index 8 skips the seven letters of release and one separator, so "release 12"
                // yields Version "12".
                obj.Version = release[8..];
                return true;
            }

            obj.Version = string.Empty;
            return false;
        }
    }
}
