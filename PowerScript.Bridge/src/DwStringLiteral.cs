/*
 * StringLiteral token whose ToString returns Text passed through TrimPbEscapeCharacter, so the two
 * may differ.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwStringLiteral(string text, int beginPostion) : DwToken(text, beginPostion)
{
    public override DwTokenType Type => DwTokenType.StringLiteral;
    
    public override string ToString()
    {
        return Text.TrimPbEscapeCharacter();
    }
}
