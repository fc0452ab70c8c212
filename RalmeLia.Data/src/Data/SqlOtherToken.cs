/*
 * Token subclass whose Type always reports Other for its stored text.
 */
namespace RalmeLia.Data
{
    public class SqlOtherToken : SqlToken
    {
        public SqlOtherToken(string text) : base(text)
        {
        }

        public override SqlTokenType Type { get { return SqlTokenType.Other; } }
    }
}
