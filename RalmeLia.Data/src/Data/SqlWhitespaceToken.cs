/*
 * One shared token whose text is a single space; the private constructor makes Whitespace the only
 * instance.
 */
namespace RalmeLia.Data
{
    internal class SqlWhitespaceToken : SqlToken
    {
        public static readonly SqlWhitespaceToken Whitespace = new SqlWhitespaceToken();

        private SqlWhitespaceToken() : base(" ")
        {

        }

        public override SqlTokenType Type { get { return SqlTokenType.Whitespace; } }
    }
}
