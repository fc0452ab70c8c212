using System.Data;

namespace RalmeLia.Data
{
    public class SqlParameterToken : SqlToken
    {
        public SqlParameterToken(string text) : base(text)
        {
            // When the first character is not a letter, it is taken as a delimiter: it is dropped
            // from Name and IsDelimit is set.
            if (!char.IsLetter(text[0]))
            {
                Name = text.Substring(1);
                IsDelimit = true;
            }
            else
            {
                Name = text;
            }
        }
        /// <summary>
        /// Gets the parameter name
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Determines if the parameter is preceded by an at sign "@"
        /// </summary>
        public bool IsDelimit { get; }

        public string Text { get => _text; set => _text = value; }

        public ParameterDirection Direction { get; set; }

        public override SqlTokenType Type { get { return SqlTokenType.Parameter; } }
    }
}
