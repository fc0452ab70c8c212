/*
 * Token subclass whose Type always reports Function for its stored text.
 */
namespace RalmeLia.Data
{
    public class SqlFunctionToken : SqlToken
    {
        public SqlFunctionToken(string text) : base(text)
        {

        }

        public override SqlTokenType Type { get { return SqlTokenType.Function; } }
    }
}
