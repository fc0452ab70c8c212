/*
 * A whitespace token; if its text also parses as a DwNodeType name, ignoring case, that value is
 * kept in keyword.
 */
using System;
using DallaVo.Data;

namespace PowerScript.Bridge
{
    class DwWhitespace : DwToken
    {
        public DwWhitespace(string text, int beginPosition)
            : base(text, beginPosition)
        {
            if (Enum.TryParse(text, true, out DwNodeType nodeType))
            {
                keyword = nodeType;
            }
        }

        public override DwTokenType Type
        {
            get { return DwTokenType.Whitespace; }
        }

        /// <summary>
        /// Stays at the enum default when the text is not a member name.
        /// </summary>
        public DwNodeType keyword { get; }
    }
}
