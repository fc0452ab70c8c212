/*
 * A base token that holds its text and start offset; subclasses fix the token type, and keyword
 * checks go through a type test for DwKeyword.
 */
using System;
using DallaVo.Data;

namespace PowerScript.Bridge
{
    abstract class DwToken
    {
        public DwToken(string text, int beginPosition)
        {
            BeginPosition = beginPosition;
            Text = text ?? throw new ArgumentNullException("text");
            Length = Text.Length;
        }

        public abstract DwTokenType Type { get; }

        public int BeginPosition { get; }

        /// <summary>
        /// The end is inclusive: text "abc" at 10 ends at 12, and empty text ends one before its
        /// start.
        /// </summary>
        public int EndPosition
        {
            get { return BeginPosition + Length - 1; }
        }

        public string Text { get; }

        public int Length { get; }

        public override string ToString()
        {
            return Text;
        }

        public bool IsKeyword(DwNodeType keyword)
        {
            DwKeyword key = this as DwKeyword;
            return key != null && key.Keyword == keyword;
        }

        public DwKeyword AsKeyword()
        {
            return this as DwKeyword;
        }
    }
}
