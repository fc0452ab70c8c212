/*
 * Token subclass whose Type always reports Numeric for its stored text.
 */
namespace RalmeLia.Data
{
    internal class SqlNumericToken : SqlToken
    {
        public SqlNumericToken(string text) : base(text)
        {
        }

        public override SqlTokenType Type { get { return SqlTokenType.Numeric; } }
    } 
}
