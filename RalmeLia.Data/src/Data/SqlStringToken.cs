/*
 * Token subclass whose Type always reports String for its stored text.
 */
namespace RalmeLia.Data
{
    internal class SqlStringToken : SqlToken
    {
        public SqlStringToken(string text) : base(text)
        {
        }

        public override SqlTokenType Type { get { return SqlTokenType.String; } }
    }
}
