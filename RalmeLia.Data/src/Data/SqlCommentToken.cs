/*
 * Token subclass whose Type always reports Comment for its stored text.
 */
namespace RalmeLia.Data
{
    internal class SqlCommentToken : SqlToken
    {
        public SqlCommentToken(string text) : base(text)
        {
        }

        public override SqlTokenType Type { get { return SqlTokenType.Comment; } }
    }
}
