/*
 * Tags a token's text and start position as an Operator token.
 */
namespace PowerScript.Bridge;

internal class DwOperator(string text, int beginPostion) : DwToken(text, beginPostion)
{
    public override DwTokenType Type => DwTokenType.Operator;
}
