/*
 * Token subclass whose Type always reports Binary for its stored text.
 */
namespace RalmeLia.Data
{
    internal class SqlBinaryToken : SqlToken
    {
        public SqlBinaryToken(string text) : base(text)
        {

        }

        public override SqlTokenType Type { get { return SqlTokenType.Binary; } }
    }
}
