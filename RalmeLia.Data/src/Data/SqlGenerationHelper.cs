using System.Text;

namespace RalmeLia.Data
{
    /// <summary>
    /// Base of every provider's SQL generation helper: parameter names start with '@',
    /// statements end with ';', literals double their single quotes and identifiers are quoted
    /// with double quotes when the context options ask for delimited identifiers (or when no
    /// options are given).
    /// </summary>
    public abstract class SqlGenerationHelper : ISqlGenerationHelper
    {
        protected SqlGenerationHelper()
        {
        }

        protected SqlGenerationHelper(IDataContextOptions options)
        {
            Options = options;
        }

        protected IDataContextOptions Options { get; }

        protected virtual string LeftDelimitIdentifier => "\"";

        protected virtual string RightDelimitIdentifier => "\"";

        public virtual char ParameterIdentifier => '@';

        /// <summary>
        /// Text in save SQL that stands for the output parameter that returns the row count.
        /// </summary>
        public virtual string OutputParameterPlacehold => "{OUTPUT}";

        public virtual string SqlBegin => string.Empty;

        public virtual string SqlEnd => string.Empty;

        public virtual string StatementTerminator => ";";

        public virtual string BatchTerminator => string.Empty;

        public virtual bool IsDelimitIdentifier(string left, string right)
            => LeftDelimitIdentifier.Equals(left) && RightDelimitIdentifier.Equals(right);

        public virtual bool IsParameterPlaceholder(char c) => c == '?';

        /// <summary>
        /// Adds the parameter identifier unless the name already starts with it: "id" gives "@id".
        /// </summary>
        public virtual string GenerateParameterName(string name)
            => !string.IsNullOrEmpty(name) && name[0] == ParameterIdentifier ? name : ParameterIdentifier + name;

        public virtual void GenerateParameterName(StringBuilder builder, string name)
            => builder.Append(GenerateParameterName(name));

        public virtual string EscapeLiteral(string literal) => literal.Replace("'", "''");

        public virtual void EscapeLiteral(StringBuilder builder, string literal)
            => builder.Append(EscapeLiteral(literal));

        public virtual string EscapeIdentifier(string identifier)
            => identifier.Replace(RightDelimitIdentifier, RightDelimitIdentifier + RightDelimitIdentifier);

        public virtual void EscapeIdentifier(StringBuilder builder, string identifier)
            => builder.Append(EscapeIdentifier(identifier));

        /// <summary>
        /// Quotes the name only when the options ask for delimited identifiers (always without
        /// options): name gives "name".
        /// </summary>
        public virtual string DelimitIdentifier(string identifier)
            => Options == null || Options.DelimitIdentifier
                ? LeftDelimitIdentifier + EscapeIdentifier(identifier) + RightDelimitIdentifier
                : identifier;

        public virtual void DelimitIdentifier(StringBuilder builder, string identifier)
            => builder.Append(DelimitIdentifier(identifier));

        /// <summary>
        /// A schema, when given, goes in front with a dot: schema.name.
        /// </summary>
        public virtual string DelimitIdentifier(string name, string schema)
            => (!string.IsNullOrEmpty(schema) ? DelimitIdentifier(schema) + "." : string.Empty) + DelimitIdentifier(name);

        public virtual void DelimitIdentifier(StringBuilder builder, string name, string schema)
            => builder.Append(DelimitIdentifier(name, schema));

        /// <summary>
        /// "p" with "@a, @b" gives "call p(@a, @b)"; a blank procedure is returned as given.
        /// </summary>
        public virtual string GenerateProcedureQuery(string procedure, string parameters)
        {
            if (string.IsNullOrWhiteSpace(procedure))
            {
                return procedure;
            }

            return "call " + procedure + "(" + parameters + ")";
        }

        /// <summary>
        /// Takes the delimiters off a name: "name" gives name; other names are returned as given.
        /// </summary>
        public virtual string RemoveDelimitIdentifier(string objectName)
        {
            TryRemoveDelimitIdentifier(objectName, LeftDelimitIdentifier, RightDelimitIdentifier, out var result);
            return result;
        }

        /// <summary>
        /// True when the name starts with left and ends with right; result is the name without
        /// them, or the name as given.
        /// </summary>
        protected bool TryRemoveDelimitIdentifier(string objectName, string left, string right, out string result)
        {
            if (!string.IsNullOrEmpty(objectName)
                && objectName.Length >= left.Length + right.Length
                && objectName.StartsWith(left)
                && objectName.EndsWith(right))
            {
                result = objectName.Substring(left.Length, objectName.Length - left.Length - right.Length);
                return true;
            }

            result = objectName;
            return false;
        }
    }
}
