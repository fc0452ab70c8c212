/*
 * A token that carries the DwNodeType its keyword text maps to, and always reports its token type
 * as Keyword.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    class DwKeyword : DwToken
    {
        public DwKeyword(string text, DwNodeType keyword, int beginPosition)
            : base(text, beginPosition)
        {
            Keyword = keyword;
        }

        public override DwTokenType Type
        {
            get { return DwTokenType.Keyword; }
        }

        public DwNodeType Keyword { get; }
    }
}
