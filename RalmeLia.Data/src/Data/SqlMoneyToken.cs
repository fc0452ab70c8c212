/*
 * Token subclass whose Type always reports Money for its stored text.
 */
namespace RalmeLia.Data
{
    internal class SqlMoneyToken : SqlToken
    {
        public SqlMoneyToken(string text) : base(text)
        {
        }

        public override SqlTokenType Type { get { return SqlTokenType.Money; } }
    }
}
