namespace RalmeLia.Data
{
    /// <summary>
    /// The lexical token categories the SQL tokenizer produces. Whitespace and Comment are tokens
    /// too, so the original text can be rebuilt from them.
    /// </summary>
    public enum SqlTokenType
    {
        Whitespace,
        Keyword,
        Character,
        Identifier,
        Operator,
        Parameter,
        Numeric,
        String,
        Money,
        Binary,
        Value,
        Function,
        Statement,
        Comment,
        Other,
        GlobalVariable,
        /// <summary>
        /// No token kind: the tokenizers give every token one of the kinds above.
        /// </summary>
        None,
    }
}
