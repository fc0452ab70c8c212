/*
 * Declares a named subquery for a class, built either from another model type with an optional
 * select name or from raw SQL. IsRawSql tells which fields are filled, and several may be stacked
 * on one type.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true, Inherited = true)]
    public class SubQueryAttribute : Attribute, ISubQuery
    {
        /// <summary>
        /// Delegates with a null select name.
        /// </summary>
        public SubQueryAttribute(string name, Type modelType)
            : this(name, modelType, null)
        { }

        public SubQueryAttribute(string name, Type modelType, string selectName)
        {
            this.Name = name;
            this.ModelType = modelType;
            this.SelectName = selectName;
            // In this form RawSql stays null.
            this.IsRawSql = false;

            Check.NotEmpty(name, nameof(name));
            Check.NotNull(modelType, nameof(modelType));
        }

        public SubQueryAttribute(string name, string rawSql)
        {
            this.Name = name;
            this.RawSql = rawSql;
            // In this form ModelType and SelectName stay null.
            this.IsRawSql = true;

            Check.NotEmpty(name, nameof(name));
            Check.NotEmpty(rawSql, nameof(rawSql));
        }

        public string Name { get; }
        public string RawSql { get; }
        public Type ModelType { get; }
        public string SelectName { get; }

        public bool IsRawSql { get; }
    }

}
