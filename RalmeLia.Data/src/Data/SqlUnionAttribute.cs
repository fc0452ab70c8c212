using RalmeLia.Commons;

namespace RalmeLia.Data
{
    /// <summary>
    /// 指定 SQL Union Model类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true, Inherited = true)]
    public class SqlUnionAttribute : Attribute, ISqlUnion
    {
        /// <summary>
        /// 指定 Union Model类型
        /// </summary>
        public SqlUnionAttribute(Type modelType)
            : this(modelType, null)
        {

        }

        /// <summary>
        /// 指定 Union Model类型
        /// </summary>
        public SqlUnionAttribute(Type modelType, string selectName)
        {
            // The model form: SelectName may be null to use the model's default select.
            this.ModelType = modelType;
            this.SelectName = selectName;
            // IsRawSql separates the two forms. Only ModelType or only RawSql is set, never both.
            this.IsRawSql = false;

            Check.NotNull(modelType, nameof(modelType));
        }

        /// <summary>
        /// 指定 SQL 语句
        /// </summary>
        public SqlUnionAttribute(string rawSql)
        {
            this.RawSql = rawSql;
            this.IsRawSql = true;

            // In the raw form, ModelType and SelectName stay null.
            Check.NotEmpty(rawSql, nameof(rawSql));
        }

        public string RawSql { get; }

        /// <summary>
        /// 指定 Union Model类型
        /// </summary>
        public Type ModelType { get; }

        public string SelectName { get; }

        /// <summary>
        /// False when the attribute was built from a model type, and true when it was built from
        /// raw SQL.
        /// </summary>
        public bool IsRawSql { get; }

        /// <summary>
        /// 是否是UNION All
        /// </summary>
        public bool UnionAll { get; set; }

    }

}
