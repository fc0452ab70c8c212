/*
 * Operator token texts that visitors match against the text of a node's operator child, for
 * example "+" and "-" in the additive visitor. Matching is by exact string, so these must equal
 * the grammar's token text.
 */
namespace RalmeLia.Expressions {
    internal class ExpressionConstants {
        public const string TOKEN_OP_PLUS = "+";
        public const string TOKEN_OP_DASH = "-";
        /// <summary>
        /// The doubled tokens "||" and "&amp;&amp;" are separate from the single "|" and "&amp;"
        /// below.
        /// </summary>
        public const string TOKEN_OP_OR = "||";
        public const string TOKEN_OP_AND = "&&";
        public const string TOKEN_OP_STAR = "*";
        public const string TOKEN_OP_SLASH = "/";
        public const string TOKEN_OP_MODULUS = "%";
        public const string TOKEN_OP_GE = ">=";
        public const string TOKEN_OP_LE = "<=";
        public const string TOKEN_OP_EQUALEQUAL = "==";
        public const string TOKEN_OP_GT = ">";
        public const string TOKEN_OP_LT = "<";
        public const string TOKEN_OP_BANG = "!";
        public const string TOKEN_OP_VERSUS = "&";
        public const string TOKEN_OP_EITHER = "|";
    }
}
