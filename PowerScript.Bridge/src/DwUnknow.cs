/*
 * Tags a token's text and start position as an Unknow token.
 */
namespace PowerScript.Bridge;

internal class DwUnknow(string text, int beginPostion) : DwToken(text, beginPostion)
{
    public override DwTokenType Type => DwTokenType.Unknow;
}
