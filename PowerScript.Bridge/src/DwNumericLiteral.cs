/*
 * Tags a token's text and start position as a NumericLiteral token.
 */
namespace PowerScript.Bridge;

internal class DwNumericLiteral(string text, int beginPostion) : DwToken(text, beginPostion)
{
    public override DwTokenType Type => DwTokenType.NumericLiteral;
}
