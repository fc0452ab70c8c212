/*
 * Embeds raw SQL for a property, which PropertyAttributeInfo marks as embedded; ParamValue can
 * only be set after construction.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class SqlEmbeddedAttribute : Attribute, ISqlEmbedded, IEmbedded
    {
        public SqlEmbeddedAttribute(string rawSql)
        {
            this.RawSql = rawSql;

            Check.NotEmpty(rawSql, nameof(rawSql));
        }

        public string RawSql { get; }

        public string ParamValue { get; set; }
    }
}
