/*
 * Maps a property to a SQL expression with an optional alias; Order starts at -1, and TypeName is
 * left for a named argument. PropertyAttributeInfo stores it as SqlComputer.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class SqlComputeAttribute : Attribute, ISqlCompute
    {
        public SqlComputeAttribute(string expression)
        {
            this.Expression = expression;
            this.Order = -1;

            Check.NotEmpty(expression, nameof(expression));
        }

        public SqlComputeAttribute(string expression, string alias)
        {
            this.Expression = expression;
            this.Alias = alias;
            this.Order = -1;

            Check.NotEmpty(expression, nameof(expression));
            Check.NotEmpty(alias, nameof(alias));
        }

        public string Expression { get; }

        public string Alias { get; }

        /// <summary>
        /// False for null or whitespace, which is always the case with the one-argument
        /// constructor.
        /// </summary>
        public bool AliasDefined => !string.IsNullOrWhiteSpace(Alias);

        public int Order { get; set; }

        public string TypeName { get; set; }

    }

}
