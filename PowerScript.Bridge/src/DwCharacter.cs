/*
 * Tags a token's text and start position as a Character token.
 */
namespace PowerScript.Bridge;

internal class DwCharacter(string text, int beginPostion) : DwToken(text, beginPostion)
{
    public override DwTokenType Type => DwTokenType.Character;
}
