/*
 * Token subclass whose Type always reports Identifier for its stored text.
 */
namespace RalmeLia.Data
{
    internal class SqlIdentifierToken : SqlToken
    {
        public SqlIdentifierToken(string text) : base(text)
        {

        }

        public override SqlTokenType Type { get { return SqlTokenType.Identifier; } }
    }
}
