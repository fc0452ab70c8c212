/*
 * Tags a token's text and start position as an Identifier token.
 */
namespace PowerScript.Bridge;

internal class DwIdentifier(string text, int beginPostion) : DwToken(text, beginPostion)
{
    public override DwTokenType Type => DwTokenType.Identifier;
}
