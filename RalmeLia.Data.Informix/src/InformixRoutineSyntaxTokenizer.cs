/*
 * Routine tokenizer that maps each "(", ")" and ">" token to an empty string and passes every
 * other token to the base mapping.
 */
namespace RalmeLia.Data.Informix
{
    class InformixRoutineSyntaxTokenizer : RoutineSyntaxTokenizer
    {
        public InformixRoutineSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
            : base(sqlText, helper)
        {
        }

        protected override string ToStandardToken(string token)
        {
            if ("(".Equals(token) || ")".Equals(token) || ">".Equals(token))
                return string.Empty;

            return base.ToStandardToken(token);
        }
    }
}
