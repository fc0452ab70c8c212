/*
 * Token subclass whose Type always reports GlobalVariable for its stored text.
 */
namespace RalmeLia.Data
{    
    internal class SqlGlobalVariableToken : SqlToken
    {
        public SqlGlobalVariableToken(string text) : base(text)
        {

        }

        public override SqlTokenType Type { get { return SqlTokenType.GlobalVariable; } }
    }
}
