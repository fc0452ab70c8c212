/*
 * Parses a text band by running the base band parsing and, when that succeeds, reading the band's
 * Text value.
 */
using DallaVo.Data;
using PowerScript.Bridge;

namespace PowerScript.Bridge
{
    class DwTextBandParser : DwBandParser, IDwNodeParser<IDwTextBand>
    {

        public DwTextBandParser()
            : base("")
        {
        }

        public new IDwTextBand Parse(string syntax)
        {
            return (DwBand)base.Parse(syntax);
        }

        public bool TryParse(string syntax, IDwTextBand node)
        {
            return base.TryParse(syntax, node);
        }

        public bool TryParse(DwSyntaxTree syntaxTree, IDwTextBand node)
        {
            // The node must be a DwBand, and Text is left unset if the base TryParse returns
            // false.
            DwBand band = (DwBand)node;
            bool result = base.TryParse(syntaxTree, band);
            if (result)
            {
                band.Text = syntaxTree.GetValue("Text");
            }

            return result;
        }
    }
}
